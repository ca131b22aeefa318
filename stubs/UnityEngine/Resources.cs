// Stand-in for UnityEngine's Resources and TextAsset (Unity itself is not here): assets are files under EngineHost.ResourcesRoot.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_bytes = new byte[0];

        public TextAsset() { }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_bytes = bytes;
        }

        public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }

        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        internal static void ClearCache() { s_cache.Clear(); }

        static readonly string[] ViewExt = { ".view" };
        static readonly string[] TextExt = { ".txt", ".bytes", ".json", ".xml", ".csv" };
        static readonly string[] AudioExt = { ".ogg", ".wav", ".mp3" };
        static readonly string[] TextureExt = { ".png", ".jpg" };
        static readonly string[] MaterialExt = { ".mat" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Type want = systemTypeInstance ?? typeof(Object);
            string file;
            if (Wants(want, typeof(GameObject)) && (file = FindFile(path, ViewExt)) != null)
                return Cached(file, () => ViewLoader.Load(file, path, built => s_cache[file] = built));
            if (Wants(want, typeof(TextAsset)) && (file = FindFile(path, TextExt)) != null)
                return Cached(file, () => new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
            if (Wants(want, typeof(AudioClip)) && (file = FindFile(path, AudioExt)) != null)
                return Cached(file, () => new AudioClip(Path.GetFileNameWithoutExtension(file), 0f));
            if (Wants(want, typeof(Texture2D)) && (file = FindFile(path, TextureExt)) != null)
            {
                return Cached(file, () =>
                {
                    Texture2D tex = new Texture2D(1, 1);
                    tex.LoadImage(File.ReadAllBytes(file));
                    tex.name = Path.GetFileNameWithoutExtension(file);
                    return tex;
                });
            }
            // Unity reads the saved material; this stub uses only the file's name, and every
            // property keeps its default.
            if (Wants(want, typeof(Material)) && (file = FindFile(path, MaterialExt)) != null)
                return Cached(file, () => new Material(Path.GetFileNameWithoutExtension(file)));
            return null;
        }

        // One object per file, so every Load of a path gives the same asset.
        static Object Cached(string file, Func<Object> make)
        {
            Object cached;
            if (s_cache.TryGetValue(file, out cached) && !Object.IsNullOrDestroyed(cached)) return cached;
            Object made = make();
            if (!ReferenceEquals(made, null)) s_cache[file] = made;
            return made;
        }

        static bool Wants(Type want, Type have) { return want.IsAssignableFrom(have); }

        // Unity's resource paths ignore case; so does this lookup.
        static string FindFile(string path, string[] extensions)
        {
            string root = EngineHost.ResourcesRoot;
            if (!Directory.Exists(root)) return null;
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            string dir = root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                string exact = Path.Combine(dir, parts[i]);
                if (Directory.Exists(exact)) { dir = exact; continue; }
                string match = null;
                foreach (string d in Directory.GetDirectories(dir))
                {
                    if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { match = d; break; }
                }
                if (match == null) return null;
                dir = match;
            }
            string leaf = parts[parts.Length - 1];
            foreach (string ext in extensions)
            {
                string exact = Path.Combine(dir, leaf + ext);
                if (File.Exists(exact)) return exact;
            }
            foreach (string ext in extensions)
            {
                foreach (string f in Directory.GetFiles(dir))
                {
                    if (string.Equals(Path.GetFileName(f), leaf + ext, StringComparison.OrdinalIgnoreCase)) return f;
                }
            }
            return null;
        }

        /// <summary>
        /// Unity frees unreferenced assets; this stub unloads nothing, the cache keeps what it
        /// loaded, and UnloadAsset below is empty.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { m_done = true };
        }

        public static void UnloadAsset(Object assetToUnload) { }
    }
}
