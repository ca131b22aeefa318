// Stand-in for UnityEngine's WWW (Unity itself is not here): a real HTTP GET on a background task.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Runs an HTTP GET on a shared HttpClient from the constructor and lets callers poll it. The
    /// background task writes bytes, error and progress, then sets the volatile done flag last.
    /// Until that flag is set, error and bytes stay hidden.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        // new HttpClient() honours the http_proxy setting.
        static readonly HttpClient s_client = new HttpClient();

        readonly string m_url;
        volatile bool m_done;
        volatile float m_progress;
        string m_error;
        byte[] m_bytes = new byte[0];

        public WWW(string url)
        {
            m_url = url;
            if (!EngineHost.NetworkReachable)
            {
                // no network on this "device": the request fails at once
                m_error = "Could not resolve host: no network";
                m_progress = 1f;
                m_done = true;
                return;
            }
            Task.Run(() => Fetch());
        }

        async Task Fetch()
        {
            try
            {
                using (HttpResponseMessage response = await s_client.GetAsync(m_url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                {
                    long? total = response.Content.Headers.ContentLength;
                    using (System.IO.Stream body = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        byte[] buffer = new byte[16384];
                        int read;
                        while ((read = await body.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
                        {
                            ms.Write(buffer, 0, read);
                            if (total.HasValue && total.Value > 0) m_progress = Math.Min(0.99f, (float)ms.Length / total.Value);
                        }
                        m_bytes = ms.ToArray();
                    }
                    if (!response.IsSuccessStatusCode)
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message;
            }
            m_progress = 1f;
            m_done = true;
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        public float progress { get { return m_progress; } }
        public string error { get { return m_done ? m_error : null; } }
        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
        public int size { get { return bytes.Length; } }

        public string text
        {
            get
            {
                if (!m_done) return "";
                byte[] b = m_bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>
        /// Does nothing in this stub, so a request in flight keeps running. Unity's Dispose aborts
        /// the download.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
    }
}
