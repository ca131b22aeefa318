// Stand-in for the game's server (the real one is not here): the console entry.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int httpPort = ReadPort("GAME_SERVER_HTTP_PORT", 8080);
            int socketPort = ReadPort("GAME_SERVER_SOCKET_PORT", 3010);
            Server server = new Server(httpPort, socketPort);
            server.Start();
            Console.WriteLine("game server: http 127.0.0.1:" + server.HttpPort + ", socket 127.0.0.1:" + server.SocketPort);
            Thread.Sleep(Timeout.Infinite);
        }

        static int ReadPort(string name, int fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            int port;
            if (!string.IsNullOrEmpty(value) && int.TryParse(value, out port))
                return port;
            return fallback;
        }
    }
}
