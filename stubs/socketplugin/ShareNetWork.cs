// Stand-in for the socket plugin's client (namespace socketplugin: ShareNetWork, Ranking): one TCP
// link to the game server, messages as lines "command json", and the shared state the server pushes.
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

namespace socketplugin
{
    /// <summary>One row of the server's ranking.</summary>
    public class Ranking
    {
        public int i;
        public string name;
        public string countrycode;
        public long score;
    }

    public static class ShareNetWork
    {
        /// <summary>The last ranking the server pushed; null until then.</summary>
        public static List<Ranking> liranking;
        /// <summary>Players in countdown and in survival matches, as the server last told.</summary>
        public static int timesmodenumberonline;
        public static int survalmodenumberonline;

        /// <summary>Called with each message's command and JSON, on the link's thread.</summary>
        public static System.Action<string, string> onReceive;
        static TcpClient client;
        static StreamWriter writer;
        static volatile bool open;

        public static bool connected { get { return open; } }

        /// <summary>Closes any earlier link and connects; false when nothing answers there.</summary>
        public static bool Connect(string host, int port)
        {
            Close();
            var tcp = new TcpClient();
            try { tcp.Connect(host, port); }
            catch (SocketException) { tcp.Dispose(); return false; }
            var stream = tcp.GetStream();
            client = tcp;
            writer = new StreamWriter(stream) { AutoFlush = true };
            open = true;
            new Thread(() => Read(tcp, new StreamReader(stream))) { IsBackground = true }.Start();
            return true;
        }

        static void Read(TcpClient tcp, StreamReader reader)
        {
            try
            {
                for (string line; (line = reader.ReadLine()) != null;)
                {
                    int space = line.IndexOf(' ');
                    if (client == tcp) Receive(space < 0 ? line : line.Substring(0, space), space < 0 ? "" : line.Substring(space + 1));
                }
            }
            catch (IOException) { }
            catch (System.ObjectDisposedException) { }
            if (client == tcp) open = false;
        }

        /// <summary>Sends one message; a closed link drops it.</summary>
        public static void Send(string command, string json)
        {
            if (!open) return;
            try { lock (writer) writer.WriteLine(command + " " + json); }
            catch (IOException) { open = false; }
            catch (System.ObjectDisposedException) { open = false; }
        }

        /// <summary>
        /// Hands each message that arrives to onReceive, on the link's own thread. Rankings and player
        /// counts first update the shared state above.
        /// </summary>
        static void Receive(string command, string json)
        {
            var options = new JsonSerializerOptions { IncludeFields = true };
            if (command == "ranking")
                liranking = JsonSerializer.Deserialize<List<Ranking>>(json, options);
            else if (command == "count")
            {
                var count = JsonSerializer.Deserialize<Dictionary<string, int>>(json);
                timesmodenumberonline = count["countdown"];
                survalmodenumberonline = count["survival"];
            }
            onReceive?.Invoke(command, json);
        }

        public static void Close()
        {
            open = false;
            var tcp = client;
            client = null;
            tcp?.Close();
        }
    }
}
