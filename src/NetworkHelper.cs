/*
 * Sends the game's server traffic through one LGScoketClient and brings results back to Unity's
 * main thread. Connect runs the blocking socket connect as a task. Update polls that task, then
 * drains the client's queue each frame: replies that carry an id go to the callback stored by
 * Request, and pushes without one go to the handler stored by On for their route. A disconnect
 * flag set from another thread is also checked in Update, so the prompt appears on the main
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace LGBaseDLL
{
    /// <summary>
    /// 网络管理：连接服务器，发送请求，在主线程上把回复交给回调
    /// </summary>
    public class NetworkHelper : MonoBehaviour
    {
        private static NetworkHelper m_instance;

        private LGScoketClient m_client;
        private int m_requestId = 0;
        /// <summary>
        /// Pending reply callbacks by request id; each entry is removed when its reply arrives.
        /// </summary>
        private Dictionary<int, Action<Dictionary<string, object>>> m_callbacks = new Dictionary<int, Action<Dictionary<string, object>>>();
        /// <summary>
        /// One handler per push route; registering the same route again replaces the earlier
        /// handler.
        /// </summary>
        private Dictionary<string, Action<Dictionary<string, object>>> m_pushHandlers = new Dictionary<string, Action<Dictionary<string, object>>>();
        private Task m_connecting;
        private Action m_onConnect;
        /// <summary>
        /// Written by OnDisconnected off the main thread and read and reset by Update.
        /// </summary>
        private bool m_disconnected = false;

        public static NetworkHelper instance
        {
            get
            {
                if (m_instance == null)
                {
                    GameObject go = new GameObject("NetworkHelper");
                    // Kept across scene loads, so the connection and pending callbacks outlive
                    // scene changes.
                    DontDestroyOnLoad(go);
                    m_instance = go.AddComponent<NetworkHelper>();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// 连接服务器，连上后在主线程调用onConnect
        /// </summary>
        public void Connect(string ip, int port, Action onConnect)
        {
            if (m_client != null)
                m_client.Close();
            m_client = new LGScoketClient();
            m_onConnect = onConnect;
            // Captured locally so the task connects this client even if m_client is replaced
            // before it runs.
            LGScoketClient client = m_client;
            m_connecting = Task.Run(delegate() { client.Connect(ip, port); });
        }

        public void Request(string route, Dictionary<string, object> body, Action<Dictionary<string, object>> callback)
        {
            if (m_client == null || !m_client.IsConnected)
            {
                Debug.LogError("not connected: " + route);
                return;
            }
            // Incremented before use, so the first request id is 1.
            m_requestId++;
            // With a null callback no entry is stored, so the reply is dropped on arrival.
            if (callback != null)
                m_callbacks[m_requestId] = callback;
            m_client.Send(m_requestId, route, body);
        }

        /// <summary>
        /// 监听服务器的推送
        /// </summary>
        public void On(string route, Action<Dictionary<string, object>> handler)
        {
            m_pushHandlers[route] = handler;
        }

        /// <summary>
        /// 连接断开（在接收线程上调用，提示在主线程显示）
        /// </summary>
        public void OnDisconnected()
        {
            m_disconnected = true;
        }

        void Update()
        {
            // Reports the connect result once, then clears the task; a failure is only logged and
            // onConnect is not called.
            if (m_connecting != null && m_connecting.IsCompleted)
            {
                if (m_connecting.IsFaulted)
                    Debug.LogError("connect failed: " + m_connecting.Exception.InnerException.Message);
                else if (m_onConnect != null)
                    m_onConnect();
                m_connecting = null;
            }

            Dictionary<string, object> msg;
            while (m_client != null && m_client.TryReceive(out msg))
            {
                Dictionary<string, object> body = DictionaryUnity.GetSafeDictionaryValue(msg, "body");
                Action<Dictionary<string, object>> handler;
                // Any message with an "id" counts as a reply; if no callback is stored for that id
                // it is discarded and never tried as a push.
                if (msg.ContainsKey("id"))
                {
                    int id = DictionaryUnity.GetSafeIntValue(msg, "id");
                    if (m_callbacks.TryGetValue(id, out handler))
                    {
                        // Removed before the call so a callback that sends a new request starts
                        // with a clean table.
                        m_callbacks.Remove(id);
                        handler(body);
                    }
                }
                else if (m_pushHandlers.TryGetValue(DictionaryUnity.GetSafeStringValue(msg, "route"), out handler))
                {
                    handler(body);
                }
            }

            if (m_disconnected)
            {
                // Reset first so the prompt appears once per disconnect and not every frame.
                m_disconnected = false;
                CommonPromptUIManage.Show(LanguageManager.GetInstance().Get(200010), CommonPromptBtnType.ok);
            }
        }
    }
}
