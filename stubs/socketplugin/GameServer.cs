// Stand-in for the game server: logs in any name, pairs each player with a stand-in opponent who does
// nothing on its own, runs the match, keeps records and the ranking of the players it has seen. It
// listens on this machine only; the host's own calls (Opponent*, Drop) play the opponent's part.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace socketplugin
{
    public sealed class GameServer : IDisposable
    {
        /// <summary>How long a death waits before the match ends, so deaths that cross end in a draw.</summary>
        const float settleSeconds = 0.5f;
        /// <summary>How long a countdown match (mode 1) lasts; the start answer tells the game.</summary>
        public float countdownSeconds = 60;
        public readonly int port;

        class Player
        {
            public string name;
            public int win, draw, lose, mwin, streak, kills, headshot;
            public float best_survival_time;
            public int best_countdown_score;
            public long score;
        }

        class Side { public int score, kills, headshots; public float health = 1; }

        class Match
        {
            public Session session;
            public int mode;
            public long bet;
            public string opponent;
            public Side player = new Side(), competitor = new Side();
            public Stopwatch clock = Stopwatch.StartNew();
            public List<string> chat = new List<string>();
            public bool settling, over;
        }

        class Session
        {
            public TcpClient tcp;
            public StreamWriter writer;
            public Player player;
            public Match match;
        }

        readonly object gate = new object();
        readonly TcpListener listener;
        readonly List<Session> sessions = new List<Session>();
        readonly List<Player> players = new List<Player>();
        readonly Dictionary<string, string> lists = new Dictionary<string, string>();
        int opponents;

        /// <summary>Listens on the loopback address; port 0 takes a free one (see port).</summary>
        public GameServer(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var tcp = listener.AcceptTcpClient();
                    var session = new Session { tcp = tcp, writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true } };
                    lock (gate) sessions.Add(session);
                    new Thread(() => Serve(session)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        void Serve(Session session)
        {
            try
            {
                var reader = new StreamReader(session.tcp.GetStream());
                for (string line; (line = reader.ReadLine()) != null;)
                {
                    int space = line.IndexOf(' ');
                    string json = space < 0 ? "" : line.Substring(space + 1);
                    lock (gate) Handle(session, space < 0 ? line : line.Substring(0, space), json.Length == 0 ? null : JsonNode.Parse(json));
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (gate) Close(session);
        }

        void Handle(Session session, string command, JsonNode data)
        {
            if (command == "login")
            {
                string name = (string)data["name"];
                session.player = players.Find(p => p.name == name);
                if (session.player == null) players.Add(session.player = new Player { name = name });
                Send(session, "count", new { countdown = Count(1), survival = Count(0) });
                Send(session, "login", new { name });
                Send(session, "ranking", RankingFor(session.player));
                return;
            }
            if (command == "list")
            {
                string name = (string)data["name"];
                // A list it does not hold is answered empty.
                Send(session, name, lists.TryGetValue(name, out var list) ? list : "");
                return;
            }
            if (session.player == null) return;
            var match = session.match;
            switch (command)
            {
                case "logout":
                    Leave(session);
                    session.player = null;
                    break;
                case "pair":
                    Leave(session);
                    session.match = new Match { session = session, mode = (int)data["mode"], bet = (long)data["bet"], opponent = "Archer " + ++opponents };
                    Send(session, "paired", new { name = session.match.opponent });
                    if (session.match.mode == 1) TimeUp(session.match);
                    break;
                case "ready":
                    if (match == null) Send(session, "gameover", new { gameOverType = new { Type = 3, PlayerScore = 0, CompetitorScore = 0 } });
                    else Send(session, "start", new { latency = (float)match.clock.Elapsed.TotalSeconds, duration = countdownSeconds });
                    break;
                case "score":
                    if (match == null) break;
                    match.player.score = (int)data["score"];
                    match.player.kills++;
                    if ((int)data["scoreID"] == 1) match.player.headshots++;
                    break;
                case "health":
                case "item":
                    if (match == null) break;
                    match.player.health = (float)data[command == "item" ? "health" : "currentHealth"];
                    if (match.player.health <= 0) Settle(match);
                    break;
                case "leave":
                    Leave(session);
                    break;
                case "chat":
                    match?.chat.Add((string)data["message"]);
                    break;
                case "ranking":
                    Send(session, "ranking", RankingFor(session.player));
                    break;
                case "record":
                    var p = session.player;
                    Send(session, "record", new { p.win, p.draw, p.lose, p.mwin, p.kills, p.headshot, p.best_survival_time, p.best_countdown_score });
                    break;
            }
        }

        int Count(int mode) { return 2 * sessions.Count(s => s.match != null && s.match.mode == mode); }

        List<Ranking> RankingFor(Player player)
        {
            var order = players.OrderByDescending(p => p.score).ToList();
            var rows = order.Select((p, i) => new Ranking { i = i, name = p.name, countrycode = "", score = p.score }).ToList();
            int own = order.IndexOf(player);
            return rows.Take(10).Concat(own >= 10 ? new[] { rows[own] } : new Ranking[0]).ToList();
        }

        /// <summary>The first death ends the match a moment later; whoever is still alive then wins.</summary>
        void Settle(Match match)
        {
            if (match.settling) return;
            match.settling = true;
            Task.Delay(TimeSpan.FromSeconds(settleSeconds)).ContinueWith(_ =>
            {
                lock (gate)
                {
                    bool playerDead = match.player.health <= 0, competitorDead = match.competitor.health <= 0;
                    End(match, playerDead && competitorDead ? 1 : playerDead ? 2 : 0, true);
                }
            });
        }

        /// <summary>A countdown match ends when its time is up: the higher score wins, equal scores draw.</summary>
        void TimeUp(Match match)
        {
            Task.Delay(TimeSpan.FromSeconds(countdownSeconds)).ContinueWith(_ =>
            {
                lock (gate) End(match, 1 - Math.Sign(match.player.score - match.competitor.score), true);
            });
        }

        /// <summary>A player who leaves or drops loses, and is told nothing.</summary>
        void Leave(Session session)
        {
            if (session.match != null) End(session.match, 2, false);
        }

        /// <summary>Result for the player: 0 win, 1 draw, 2 lose.</summary>
        void End(Match match, int result, bool tell)
        {
            if (match.over) return;
            match.over = true;
            var session = match.session;
            if (session.match == match) session.match = null;
            var p = session.player;
            if (p == null) return;
            if (result == 0) { p.win++; p.streak++; p.score += match.bet; }
            else if (result == 1) p.draw++;
            else { p.lose++; p.streak = 0; }
            p.mwin = Math.Max(p.mwin, p.streak);
            p.kills += match.player.kills;
            p.headshot += match.player.headshots;
            if (match.mode == 0) p.best_survival_time = Math.Max(p.best_survival_time, (float)match.clock.Elapsed.TotalSeconds);
            else p.best_countdown_score = Math.Max(p.best_countdown_score, match.player.score);
            if (tell) Send(session, "gameover", new { gameOverType = new { Type = result, PlayerScore = match.player.score, CompetitorScore = match.competitor.score } });
        }

        void Send(Session session, string command, object data)
        {
            try { session.writer.WriteLine(command + " " + (data as string ?? Json(data))); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        static string Json(object data) { return JsonSerializer.Serialize(data, new JsonSerializerOptions { IncludeFields = true }); }

        void Close(Session session)
        {
            Leave(session);
            sessions.Remove(session);
            session.tcp.Close();
        }

        Match MatchOf(string player)
        {
            return sessions.Select(s => s.match).FirstOrDefault(m => m != null && m.session.player.name == player);
        }

        // ---- the host's part: the lists the server keeps, and what a match's stand-in opponent does ----

        /// <summary>Holds a list the game may ask for by name (request "list"); none is held unless set. A string is held as its text.</summary>
        public void SetList(string name, object list)
        {
            lock (gate) lists[name] = list as string ?? Json(list);
        }

        public void OpponentScore(string player, int score, byte scoreID)
        {
            lock (gate)
            {
                var match = MatchOf(player);
                match.competitor.score = score;
                Send(match.session, "score", new { score, scoreID });
            }
        }

        public void OpponentHealth(string player, float currentHealth, byte healthChangeType)
        {
            lock (gate)
            {
                var match = MatchOf(player);
                match.competitor.health = currentHealth;
                Send(match.session, "health", new { currentHealth, healthChangeType });
                if (currentHealth <= 0) Settle(match);
            }
        }

        public void OpponentItem(string player, byte itemID, float health)
        {
            lock (gate)
            {
                var match = MatchOf(player);
                match.competitor.health = health;
                Send(match.session, "item", new { itemID, health });
            }
        }

        public void OpponentChat(string player, string message)
        {
            lock (gate) Send(MatchOf(player).session, "chat", new { message });
        }

        /// <summary>The opponent leaves: the player wins.</summary>
        public void OpponentLeave(string player)
        {
            lock (gate) End(MatchOf(player), 0, true);
        }

        /// <summary>
        /// The ranking's period ends: each player online among the first five is granted the reward
        /// of their rank (0 is the first).
        /// </summary>
        public void RewardTopPlayers()
        {
            lock (gate)
            {
                var top = players.OrderByDescending(p => p.score).Take(5).ToList();
                foreach (var session in sessions.Where(s => top.Contains(s.player)))
                    Send(session, "reward", new { rank = top.IndexOf(session.player) });
            }
        }

        /// <summary>What the player said in the chat of the current match.</summary>
        public List<string> Said(string player)
        {
            lock (gate) return MatchOf(player).chat.ToList();
        }

        /// <summary>Cuts the player's link without a word, as a lost connection does.</summary>
        public void Drop(string player)
        {
            lock (gate) foreach (var s in sessions.Where(s => s.player != null && s.player.name == player).ToList()) s.tcp.Close();
        }

        /// <summary>Stops: players in a match are told the server closes, then every link is cut.</summary>
        public void Dispose()
        {
            listener.Stop();
            lock (gate)
                foreach (var s in sessions.ToList())
                {
                    if (s.match != null) Send(s, "disconnect", new { });
                    s.tcp.Close();
                }
        }
    }
}
