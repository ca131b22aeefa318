// Stand-in for the game's server (the real one is not here): the HTTP files and the socket.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Serves, on loopback, the platform config, the announcement file and the host reply over
    /// HTTP, and the game's routes over a socket carrying one JSON object per line.
    /// </summary>
    public class Server
    {
        public const string PlatformConfigPath = "/2t1y/PlatformConfig.txt";
        public const string AnnouncementPath = "/2t1y/Announcement.txt";
        public const string HostPath = "/host";
        public const string OpenLogPath = "/Partner/2T1Y/OpenLog.ashx";
        public const string PackagePath = "/2t1y/LTYY.apk";
        public const string AssetBundlePath = "/2t1y/ResourceBundle.zip";

        /// <summary>The client version the announcement file names (the GAME_SERVER_VERSION setting, else the game's own); a newer one than the client's makes it download the package.</summary>
        public string Version
        {
            get { return Environment.GetEnvironmentVariable("GAME_SERVER_VERSION") ?? "1.0.1"; }
        }
        /// <summary>The asset bundle version the announcement file names (0: none named).</summary>
        public int AssetBundleVer = 1;
        /// <summary>The code the host reply carries (200: the lookup gives the host and port).</summary>
        public int HostCode = 200;
        /// <summary>The packed asset bundle served at AssetBundlePath, made at start.</summary>
        public readonly byte[] AssetBundleLzma = AssetBundleFile.Pack(AssetBundleFile.Content);

        private readonly int m_httpPort;
        private readonly int m_socketPort;
        private TcpListener m_http;
        private TcpListener m_socket;
        private readonly List<TcpClient> m_clients = new List<TcpClient>();
        private volatile bool m_running;

        /// <summary>The game's state and routes.</summary>
        public Game Game { get; private set; }
        public int HttpPort { get; private set; }
        public int SocketPort { get; private set; }

        /// <param name="httpPort">0 picks a free port</param>
        /// <param name="socketPort">0 picks a free port</param>
        public Server(int httpPort, int socketPort)
        {
            m_httpPort = httpPort;
            m_socketPort = socketPort;
            Game = new Game();
        }

        public void Start()
        {
            // a restart keeps the ports picked the first time
            m_http = new TcpListener(IPAddress.Loopback, HttpPort != 0 ? HttpPort : m_httpPort);
            m_http.Start();
            HttpPort = ((IPEndPoint)m_http.LocalEndpoint).Port;
            m_socket = new TcpListener(IPAddress.Loopback, SocketPort != 0 ? SocketPort : m_socketPort);
            m_socket.Start();
            SocketPort = ((IPEndPoint)m_socket.LocalEndpoint).Port;
            m_running = true;
            StartThread(delegate() { AcceptLoop(m_http, ServeHttp); });
            StartThread(delegate() { AcceptLoop(m_socket, ServeSocket); });
        }

        public void Stop()
        {
            m_running = false;
            m_http.Stop();
            m_socket.Stop();
            lock (m_clients)
            {
                foreach (TcpClient client in m_clients)
                    client.Close();
                m_clients.Clear();
            }
        }

        private static void StartThread(ThreadStart work)
        {
            Thread thread = new Thread(work);
            thread.IsBackground = true;
            thread.Start();
        }

        private void AcceptLoop(TcpListener listener, Action<TcpClient> serve)
        {
            while (m_running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                lock (m_clients)
                    m_clients.Add(client);
                StartThread(delegate()
                {
                    try
                    {
                        serve(client);
                    }
                    catch (Exception)
                    {
                        // a dropped or broken connection ends only itself
                    }
                    finally
                    {
                        lock (m_clients)
                            m_clients.Remove(client);
                        client.Close();
                    }
                });
            }
        }

        // ---------------------------------------------------------------- HTTP

        /// <summary>
        /// One HTTP/1.x GET, answered by path and closed. The request line may carry an absolute
        /// URI when the client comes through its http_proxy setting.
        /// </summary>
        private void ServeHttp(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine();
            if (requestLine == null)
                return;
            string line;
            while ((line = reader.ReadLine()) != null && line.Length > 0)
            {
            }

            string[] parts = requestLine.Split(' ');
            string target = parts.Length > 1 ? parts[1] : "/";
            string path = target;
            Uri absolute;
            if (Uri.TryCreate(target, UriKind.Absolute, out absolute) && (absolute.Scheme == "http" || absolute.Scheme == "https"))
                path = absolute.AbsolutePath;
            int query = path.IndexOf('?');
            if (query >= 0)
                path = path.Substring(0, query);

            int status = 200;
            string contentType = "application/json; charset=utf-8";
            string body;
            byte[] content = null;
            if (path == PlatformConfigPath)
                body = PlatformConfig().ToJsonString();
            else if (path == AnnouncementPath)
                body = Announcement().ToJsonString();
            else if (path == HostPath)
                body = Host().ToJsonString();
            else if (path == PackagePath || path == AssetBundlePath)
            {
                contentType = "application/octet-stream";
                body = null;
                content = path == PackagePath ? Encoding.ASCII.GetBytes("stand-in package") : AssetBundleLzma;
            }
            else if (path == OpenLogPath)
            {
                contentType = "text/plain; charset=utf-8";
                body = "ok";
            }
            else
            {
                status = 404;
                contentType = "text/plain; charset=utf-8";
                body = "not found";
            }

            if (content == null)
                content = Encoding.UTF8.GetBytes(body);
            string head = "HTTP/1.0 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
                + "Content-Type: " + contentType + "\r\n"
                + "Content-Length: " + content.Length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }

        private string BaseUrl
        {
            get { return "http://127.0.0.1:" + HttpPort; }
        }

        /// <summary>"3IN1" names the announcement file ("betaIOS" the same, the client drops it).</summary>
        public JsonObject PlatformConfig()
        {
            return new JsonObject
            {
                ["betaIOS"] = BaseUrl + AnnouncementPath,
                ["3IN1"] = BaseUrl + AnnouncementPath,
            };
        }

        /// <summary>The announcement file: where the host reply is, the version, the QQ group, the announcements, the asset bundle.</summary>
        public JsonObject Announcement()
        {
            JsonObject file = new JsonObject
            {
                ["hosturl"] = BaseUrl + HostPath,
                ["version"] = Version,
                ["package"] = BaseUrl + PackagePath,
                ["qq"] = "123456789",
                ["announcements"] = new JsonArray
                {
                    new JsonObject { ["title"] = "Welcome", ["content"] = "Welcome to the band! Run, collect the notes and dodge the traffic." },
                    new JsonObject { ["title"] = "Daily sign-in", ["content"] = "Sign in every day for silver and diamonds. Day 7 brings a surprise." },
                    new JsonObject { ["title"] = "Collect event", ["content"] = "Collect items in your runs and exchange them for rewards in the activity." },
                },
            };
            if (AssetBundleVer > 0)
            {
                file["AssetBundleVer"] = AssetBundleVer;
                file["AssetBundleUrl"] = BaseUrl + AssetBundlePath;
            }
            return file;
        }

        public JsonObject Host()
        {
            return new JsonObject
            {
                ["code"] = HostCode,
                ["msg"] = new JsonObject { ["host"] = "127.0.0.1", ["port"] = SocketPort },
            };
        }

        // ---------------------------------------------------------------- socket

        /// <summary>
        /// Reads requests {"id":n,"route":"...","body":{...}}, one a line, and writes each reply
        /// {"id":n,"body":{...}} on its own line. The connection is bound to a player after entry.
        /// </summary>
        private void ServeSocket(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
            StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
            writer.NewLine = "\n";
            Session session = new Session();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                JsonObject request;
                try
                {
                    request = JsonNode.Parse(line) as JsonObject;
                }
                catch (System.Text.Json.JsonException)
                {
                    request = null;
                }
                if (request == null)
                    continue;
                JsonNode id = request["id"];
                JsonValue routeValue = request["route"] as JsonValue;
                string route;
                if (routeValue == null || !routeValue.TryGetValue(out route))
                    route = string.Empty;
                JsonObject body = request["body"] as JsonObject;

                JsonObject replyBody;
                try
                {
                    replyBody = Game.Handle(session, route, body);
                }
                catch (Exception e)
                {
                    replyBody = Game.Refuse(500, "Server error: " + e.Message);
                }

                JsonObject reply = new JsonObject();
                if (id != null)
                    reply["id"] = id.DeepClone();
                else
                    reply["route"] = route;
                reply["body"] = replyBody;
                lock (writer)
                {
                    writer.WriteLine(reply.ToJsonString());
                    writer.Flush();
                }
            }
        }
    }

    /// <summary>One socket connection: the player it is bound to after entry.</summary>
    public class Session
    {
        public Player Player;
    }
}
