/*
 * Keeps one TCP connection that exchanges newline-delimited JSON with the server. Connect opens
 * the socket and starts a background thread that parses each incoming line into a dictionary and
 * queues it. The owner polls TryReceive to take replies and pushes on its own thread. Send wraps
 * id, route and body into one object and writes it as one line. Close clears m_client before
 * closing the socket, so the reader thread can tell a deliberate close from a dropped connection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LGBaseDLL
{
    /// <summary>
    /// 与服务器的socket连接：每行一个JSON对象。
    /// 请求 {"id":n,"route":"...","body":{...}}，回复 {"id":n,"body":{...}}，推送 {"route":"...","body":{...}}
    /// </summary>
    public class LGScoketClient
    {
        public static Action OnClientDisconnected;      //连接断开时在接收线程上调用

        private TcpClient m_client;
        private StreamWriter m_writer;
        /// <summary>
        /// Filled by the reader thread and emptied by TryReceive on the caller's thread; the
        /// concurrent queue lets both sides use it without a lock.
        /// </summary>
        private ConcurrentQueue<Dictionary<string, object>> m_received = new ConcurrentQueue<Dictionary<string, object>>();

        public bool IsConnected
        {
            get { return m_client != null && m_client.Connected; }
        }

        public void Connect(string ip, int port)
        {
            m_client = new TcpClient();
            m_client.Connect(ip, port);
            NetworkStream stream = m_client.GetStream();
            // UTF-8 without a byte-order mark, so the first line sent does not begin with BOM
            // bytes the server would have to strip.
            m_writer = new StreamWriter(stream, new UTF8Encoding(false));
            // Each WriteLine is pushed to the socket at once instead of waiting in the writer's
            // buffer.
            m_writer.AutoFlush = true;
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            Thread thread = new Thread(delegate() { Receive(reader); });
            // A background thread does not keep the process alive after the game exits.
            thread.IsBackground = true;
            thread.Start();
        }

        private void Receive(StreamReader reader)
        {
            try
            {
                string line;
                // ReadLine returns null when the server closes the stream, and that ends the loop
                // normally.
                while ((line = reader.ReadLine()) != null)
                {
                    Dictionary<string, object> msg = Json.Deserialize(line) as Dictionary<string, object>;
                    // Lines that do not parse to a JSON object are dropped without notice.
                    if (msg != null)
                        m_received.Enqueue(msg);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            // After Close has set m_client to null, the read error it causes ends the loop here
            // and the disconnect callback is skipped.
            if (m_client != null && OnClientDisconnected != null)
                OnClientDisconnected();
        }

        public void Send(int id, string route, Dictionary<string, object> body)
        {
            Dictionary<string, object> msg = new Dictionary<string, object>();
            msg["id"] = id;
            msg["route"] = route;
            msg["body"] = body;
            // Locking the writer keeps lines from different callers from mixing together on the
            // stream.
            lock (m_writer)
                m_writer.WriteLine(Json.Serialize(msg));
        }

        /// <summary>
        /// 取出一条收到的消息（回复或推送）
        /// </summary>
        public bool TryReceive(out Dictionary<string, object> msg)
        {
            return m_received.TryDequeue(out msg);
        }

        public void Close()
        {
            TcpClient client = m_client;
            // Cleared before Close so that Receive sees null when the closed socket makes its read
            // fail.
            m_client = null;
            if (client != null)
                client.Close();
        }
    }
}
