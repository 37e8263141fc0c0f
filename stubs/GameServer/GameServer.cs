// Stand-in for the game's server: every HTTP service the scripts call and the SignalR hub MyHub,
// in memory, on loopback. Bodies are "=" + Rijndael-256 encrypted JSON (or plain JSON where the
// client sends it plain); replies are encrypted JSON or a bare code, as the scripts parse them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace GameServer
{
    public class Server
    {
        /// <summary>The key and IV the game's EncDec is given.</summary>
        public const string Key = "WordPuzzleServerStandInKey-2026!";
        public const string IV = "WordPuzzleServerStandIn-IV-2026!";
        static readonly Dictionary<string, int> points = new Dictionary<string, int> { ["2"] = 2, ["3"] = 4, ["4"] = 7, ["5"] = 12, ["6"] = 18, ["7"] = 30 };
        static readonly byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/x8AAwMCAO+ip1sAAAAASUVORK5CYII=");

        public JObject Data;
        public string Day;
        public readonly Dictionary<string, JObject> Users = new Dictionary<string, JObject>();
        public readonly Dictionary<string, JObject> Profiles = new Dictionary<string, JObject>();
        readonly Dictionary<string, JObject> backups = new Dictionary<string, JObject>();
        readonly Dictionary<string, JObject> multiBackups = new Dictionary<string, JObject>();
        public readonly Dictionary<string, string> Codes = new Dictionary<string, string>();
        readonly Random random = new Random();
        internal readonly object gate = new object();
        internal string waiting;
        internal int games;
        WebApplication app;
        public Action<string> Log = Console.WriteLine;
        public string Url { get; private set; }

        /// <summary>Starts on loopback at the port given (0: any free port) with the data file given.</summary>
        public static Server Start(int port, string dataFile)
        {
            var server = new Server();
            server.Load(dataFile);
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            builder.Services.AddSignalR();
            builder.Services.AddSingleton(server);
            server.app = builder.Build();
            server.Routes(server.app);
            server.app.MapHub<MyHub>("/signalr");
            server.app.StartAsync().Wait();
            server.Url = server.app.Urls.First();
            return server;
        }

        public void Stop() => app.StopAsync().Wait();

        public void Load(string dataFile)
        {
            Data = JObject.Parse(File.ReadAllText(dataFile));
            Day = (string)Data["day"] ?? DateTime.Now.DayOfYear + ",1";
            foreach (JObject user in (JArray)Data["users"] ?? new JArray())
            {
                foreach (JObject score in (JArray)user["Scores"]) score["Date"] = DateTime.Now.AddDays(-(int)score["DaysAgo"]);
                Users[(string)user["DeviceID"]] = user;
            }
        }

        public static string Encrypt(string text) => Convert.ToBase64String(Run(true, System.Text.Encoding.UTF8.GetBytes(text)));
        public static string Decrypt(string text) => System.Text.Encoding.UTF8.GetString(Run(false, Convert.FromBase64String(text)));
        static byte[] Run(bool encrypt, byte[] input)
        {
            var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new Pkcs7Padding());
            cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(System.Text.Encoding.UTF8.GetBytes(Key)), System.Text.Encoding.UTF8.GetBytes(IV)));
            return cipher.DoFinal(input);
        }

        /// <summary>Encrypted JSON written with single quotes, as ServicesManager reads it.</summary>
        static string Single(JToken json) => Encrypt(json.ToString(Formatting.None).Replace("\"", "'"));
        /// <summary>Encrypted double-quoted JSON, as ServiceManagerMulti reads it.</summary>
        static string Double(JToken json) => Encrypt(json.ToString(Formatting.None));

        static async Task<JObject> Body(HttpRequest request)
        {
            // The raw body: form decoding would turn the base64 '+' into spaces.
            var text = (await new StreamReader(request.Body).ReadToEndAsync()).TrimStart('=');
            return JObject.Parse(text.TrimStart().StartsWith("{") ? text : Decrypt(text));
        }

        void Post(WebApplication app, string path, Func<JObject, string> handler) =>
            app.MapPost(path, async (HttpRequest request) =>
            {
                var body = await Body(request);
                lock (gate) return handler(body);
            });

        JObject User(string deviceId) => deviceId != null && Users.TryGetValue(deviceId, out var u) ? u : null;
        int Total(JObject user, int days) => user["Scores"].Where(s => days == 0 || (DateTime)s["Date"] >= DateTime.Now.AddDays(-days)).Sum(s => (int)s["Points"]);

        void Routes(WebApplication app)
        {
            app.MapGet("/api/day", () => Day);
            app.MapGet("/api/grid/{**date}", () => Single(new JObject { ["Data"] = new JArray(Data["tables"].Select(t => new JObject { ["Data"] = t })) }));
            app.MapGet("/api/notifications", () => Single(Data["notifications"] ?? new JArray()));
            app.MapGet("/api/pictures/{name}", (string name) =>
            {
                lock (gate) return Data["picture"] is JObject picture && (string)picture["ImgUrl"] == name ? Results.Bytes(blankPng, "image/png") : Results.NotFound();
            });

            Post(app, "/api/register", b =>
            {
                var id = (string)b["DeviceID"];
                if (!Users.ContainsKey(id)) Users[id] = new JObject { ["DeviceID"] = id, ["UserName"] = "-", ["Email"] = "", ["PLevel"] = 1, ["Coin"] = 0, ["Scores"] = new JArray() };
                return "1";
            });
            Post(app, "/api/setProfile", b =>
            {
                var user = User((string)b["DeviceID"]);
                if (user == null) return "0";
                foreach (var field in new[] { "UserName", "Email", "PLevel", "Coin" })
                    if (!string.IsNullOrEmpty((string)b[field]) && (string)b[field] != "0") user[field] = b[field];
                return "1";
            });
            Post(app, "/api/getProfile", b =>
            {
                var user = User((string)b["DeviceID"]);
                return user == null ? "0" : Single(new JObject { ["UserName"] = user["UserName"], ["Score"] = Total(user, 0) });
            });
            Post(app, "/api/backup", b =>
            {
                backups[(string)b["Email"]] = b;
                return "1";
            });
            Post(app, "/api/secretCode", b =>
            {
                var email = (string)b["Email"];
                if (!backups.ContainsKey(email) && !multiBackups.ContainsKey(email)) return "2";
                Codes[email] = random.Next(10000, 100000).ToString();
                Log("[mail] to " + email + ": your recovery code is " + Codes[email]);
                return "1";
            });
            Post(app, "/api/recover", b =>
            {
                var email = (string)b["Email"];
                if (!backups.TryGetValue(email, out var backup) || !Codes.TryGetValue(email, out var code) || code != (string)b["SecretCode"]) return "0";
                Codes.Remove(email);
                var id = (string)b["DeviceID"];
                var user = User(id) ?? (Users[id] = new JObject { ["DeviceID"] = id, ["Scores"] = new JArray() });
                user["UserName"] = backup["UserName"]; user["Email"] = email;
                return Single(new JObject { ["UserName"] = backup["UserName"], ["Coin"] = int.Parse((string)backup["Coin"]), ["Score"] = int.Parse((string)backup["Score"]), ["Email"] = email, ["PLevel"] = int.Parse((string)backup["PLevel"]) });
            });
            Post(app, "/api/privateNotification", b =>
            {
                var id = (string)b["DeviceID"];
                var gifts = (JObject)Data["gifts"] ?? new JObject();
                if ((string)b["Recieved"] == "1") { gifts.Remove(id); return "1"; }
                return gifts[id] is JObject gift ? Single(gift) : "0";
            });
            Post(app, "/api/pictureNotification", b => Data["picture"] is JObject picture ? Single(new JArray(picture)) : "0");
            Post(app, "/api/setScore", b =>
            {
                var user = User((string)b["DeviceID"]);
                if (user == null) return "0";
                foreach (var table in b["Solved"]) ((JArray)user["Scores"]).Add(new JObject { ["Date"] = DateTime.Now, ["Day"] = b["DayOfYear"], ["Points"] = points.TryGetValue((string)table, out var p) ? p : 0 });
                return "1";
            });
            Post(app, "/api/getLeaderBoard", b =>
            {
                var me = User((string)b["DeviceID"]);
                if (me == null) return "0";
                var result = new JObject();
                foreach (var (board, mine, days) in new[] { ("Total", "MyRankT", 0), ("Week", "MyRankW", 7), ("Month", "MyRankM", 30) })
                {
                    var ranked = Users.Values.Select(u => (user: u, score: Total(u, days))).Where(r => r.score > 0).OrderByDescending(r => r.score).ToList();
                    result[board] = new JArray(ranked.Select((r, i) => new JObject { ["Name"] = r.user["UserName"], ["Rank"] = i + 1, ["Score"] = r.score }));
                    result[mine] = ranked.FindIndex(r => r.user == me) + 1;
                }
                return Single(result);
            });

            // ServiceManagerMulti's services: double-quoted JSON, or a code "0", "-1" ... "-5".
            Post(app, "/multi/registerProfile", b =>
            {
                var id = (string)b["DeviceID"];
                if (Profiles.Values.Any(p => (string)p["UserName"] == (string)b["Name"] && (string)p["DeviceID"] != id)) return "-2";
                var profile = Profiles.TryGetValue(id, out var old) ? old : new JObject { ["ID"] = Profiles.Count + 1, ["DeviceID"] = id, ["Token"] = Guid.NewGuid().ToString("N"), ["Coin"] = 0, ["PLevel"] = 1, ["Friends"] = new JArray() };
                profile["UserName"] = b["Name"]; profile["Icon"] = b["Icon"];
                Profiles[id] = profile;
                return Double(new JObject { ["Data"] = profile });
            });
            Post(app, "/multi/gameProfile", b =>
            {
                if (!Profiles.TryGetValue((string)b["DeviceID"], out var profile)) return "0";
                if ((int)b["Coin"] >= 0) profile["Coin"] = b["Coin"];
                profile["PLevel"] = b["PLevel"];
                return Double(new JObject { ["Data"] = profile });
            });
            Post(app, "/multi/friendRequest", b =>
            {
                if (!Profiles.TryGetValue((string)b["DeviceID"], out var me)) return "0";
                var friend = Profiles.Values.FirstOrDefault(p => (string)p["UserName"] == (string)b["FriendUserName"]);
                if (friend == null || friend == me) return "-2";
                if (me["Friends"].Any(f => (string)f["Name"] == (string)friend["UserName"])) return "-3";
                ((JArray)me["Friends"]).Add(new JObject { ["Name"] = friend["UserName"], ["Icon"] = friend["Icon"], ["Approved"] = false, ["Applicator"] = true });
                ((JArray)friend["Friends"]).Add(new JObject { ["Name"] = me["UserName"], ["Icon"] = me["Icon"], ["Approved"] = false, ["Applicator"] = false });
                return Double(new JObject { ["Data"] = me });
            });
            Post(app, "/multi/friendResponse", b =>
            {
                if (!Profiles.TryGetValue((string)b["DeviceID"], out var me)) return "0";
                var friend = Profiles.Values.FirstOrDefault(p => (string)p["UserName"] == (string)b["FriendUserName"]);
                var mine = me["Friends"].FirstOrDefault(f => (string)f["Name"] == (string)b["FriendUserName"] && !(bool)f["Applicator"]);
                if (friend == null || mine == null) return "-2";
                var theirs = friend["Friends"].First(f => (string)f["Name"] == (string)me["UserName"]);
                if ((bool)b["Approved"]) { mine["Approved"] = true; theirs["Approved"] = true; }
                else { mine.Remove(); theirs.Remove(); }
                return Double(new JObject { ["Data"] = me });
            });
            Post(app, "/multi/backup", b =>
            {
                multiBackups[(string)b["Email"]] = b;
                return Double(new JObject { ["Email"] = b["Email"], ["Saved"] = true });
            });
            Post(app, "/multi/recover", b =>
            {
                var email = (string)b["Email"];
                if (!multiBackups.TryGetValue(email, out var backup) || !Codes.TryGetValue(email, out var code) || code != (string)b["SecretCode"]) return "-3";
                Codes.Remove(email);
                return Double(new JObject { ["Data"] = backup });
            });
            Post(app, "/multi/gameResult", b => Double(new JObject { ["GameID"] = b["GameID"], ["Completed"] = b["Completed"] }));
            Post(app, "/multi/profile", b =>
            {
                var user = User((string)b["DeviceID"]);
                return user == null ? "0" : Double(new JObject { ["UserName"] = user["UserName"], ["Score"] = Total(user, 0) });
            });
        }

        /// <summary>A ranked game of the profiles of two devices (as the hub makes it).</summary>
        public string NewGameFor(string first, string second) { lock (gate) return NewGame(Profiles[first], Profiles[second]); }

        /// <summary>A ranked game of two profiles on one of the day's tables, in the shape of MultiplyerMatchData.RootObject.</summary>
        internal string NewGame(JObject first, JObject second)
        {
            var tables = (JArray)Data["tables"];
            var table = (JObject)tables[games % tables.Count];
            int id = ++games;
            JObject Gamer(JObject p) => new JObject { ["ID"] = p["ID"], ["Icon"] = p["Icon"], ["Experience"] = p["PLevel"], ["UserName"] = p["UserName"] };
            var match = new JObject
            {
                ["Game"] = new JObject { ["ID"] = id, ["Gamer1"] = Gamer(first), ["Gamer2"] = Gamer(second), ["TableID"] = id, ["StartTime"] = DateTime.Now, ["HostID"] = first["ID"], ["WinnerID"] = 0 },
                ["Table"] = new JObject
                {
                    ["TableData"] = new JObject { ["ID"] = id, ["Date_Time"] = DateTime.Now, ["GridSize"] = table["Grid"], ["JSONContent"] = new JObject { ["Data"] = table, ["GDate"] = DateTime.Now } },
                    ["GameID"] = id, ["Error"] = false
                }
            };
            return match.ToString(Formatting.None);
        }
    }

    /// <summary>The hub: it knows the user by the "Token" header; "Send" with "req,game,-" asks for a ranked match.</summary>
    public class MyHub : Hub
    {
        readonly Server server;
        public MyHub(Server server) { this.server = server; }

        JObject Me()
        {
            var token = (string)Context.GetHttpContext()?.Request.Headers["Token"];
            lock (server.gate) return server.Profiles.Values.FirstOrDefault(p => (string)p["Token"] == token);
        }

        public async Task Send(string message)
        {
            var me = Me();
            if (me == null || message != "req,game,-") { await Clients.Caller.SendAsync("GameResp", message, "-1"); return; }
            string other = null, game = null;
            lock (server.gate)
            {
                var waiting = server.waiting == null ? null : server.waiting.Split('|');
                if (waiting == null || waiting[0] == (string)me["Token"]) server.waiting = me["Token"] + "|" + Context.ConnectionId;
                else
                {
                    server.waiting = null;
                    other = waiting[1];
                    game = server.NewGame(server.Profiles.Values.First(p => (string)p["Token"] == waiting[0]), me);
                }
            }
            if (game == null) { await Clients.Caller.SendAsync("GameResp", message, "0"); return; }
            await Clients.Client(other).SendAsync("GameResp", message, game);
            await Clients.Caller.SendAsync("GameResp", message, game);
        }
    }
}
