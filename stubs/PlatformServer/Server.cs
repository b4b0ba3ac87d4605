// Stand-in for the social platform's REST server: people and friends, activities, messages, payment,
// ignore list, user texts (inspection), thumbnails, the User.St command and makeRequest, relayed to the
// game's server (RelayBase), all from an in-memory store. Every request must carry an OAuth 1.0
// HMAC-SHA1 signature made with the consumer (and token) of Game/Data/torvatra.json. Payments stay unpaid.
// It listens on 127.0.0.1 only; the platform's hosts reach it as proxied requests (stubs/Plugins/Torvatra).
// Run: dotnet run --project stubs/PlatformServer -- [--port 18090]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace PlatformServer
{
    public sealed class Server : IDisposable
    {
        private TcpListener listener_;
        private readonly object lock_ = new object();
        private readonly string consumerKey_, endpoint_, exploitId_, me_, appId_;
        private readonly Dictionary<string, (string secret, string user)> tokens_ = new Dictionary<string, (string, string)>();
        private readonly Dictionary<string, DateTime> securityTokens_ = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, JsonObject> people_ = new Dictionary<string, JsonObject>();
        private readonly Dictionary<string, List<string>> friends_ = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, List<string>> ignored_ = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, JsonObject> payments_ = new Dictionary<string, JsonObject>();
        private readonly Dictionary<string, JsonObject> texts_ = new Dictionary<string, JsonObject>();
        private int nextId_ = 1;

        /// <summary>Posted activities and sent messages, as received.</summary>
        public readonly List<JsonObject> Activities = new List<JsonObject>(), Messages = new List<JsonObject>();
        public int Port { get; private set; }
        public string ConsumerSecret { get; set; }
        /// <summary>The game's server that makeRequest relays to (the callback URL's path and query go under it).</summary>
        public string RelayBase { get; set; }

        public Server(int port = 18090, string settingsFile = null)
        {
            Port = port;
            var s = JsonNode.Parse(File.ReadAllText(settingsFile ?? findSettings()));
            var c = s["config"];
            consumerKey_ = (string)c["consumer"]["consumerKey"];
            ConsumerSecret = (string)c["consumer"]["consumerSecret"];
            endpoint_ = ((string)c["socialApiEndpoint"]["endpoint"]).Trim('/');
            me_ = (string)c["coreSettings"]["userId"];
            exploitId_ = (string)c["coreSettings"]["uniqueId"];
            appId_ = (string)c["settings"]["appId"];
            tokens_[(string)c["consumer"]["token"]] = ((string)c["consumer"]["tokenSecret"], me_);
            RelayBase = (string)s["gameServer"];
            // The platform's people are fixed here: five, with 1003 lacking the app, three of them
            // friends of the configured user, 1005 on that user's ignore list, and nothing in this
            // file adds any more later.
            person(me_, "Player", true);
            person("1002", "Aoi", true);
            person("1003", "Ren", false);
            person("1004", "Sora", true);
            person("1005", "Kai", true);
            friends_[me_] = new List<string> { "1002", "1003", "1004" };
            friends_["1002"] = new List<string> { me_ };
            ignored_[me_] = new List<string> { "1005" };
        }

        private static string findSettings()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    var f = Path.Combine(d.FullName, "Game", "Data", "torvatra.json");
                    if (File.Exists(f)) return f;
                }
            throw new FileNotFoundException("Game/Data/torvatra.json");
        }

        private void person(string id, string name, bool hasApp)
        {
            people_[id] = new JsonObject { ["id"] = id, ["nickname"] = name, ["displayName"] = name, ["hasApp"] = hasApp, ["userType"] = "general" };
        }

        public void Start()
        {
            listener_ = new TcpListener(IPAddress.Loopback, Port);
            listener_.Start();
            Port = ((IPEndPoint)listener_.LocalEndpoint).Port;
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient c;
                    try { c = await listener_.AcceptTcpClientAsync(); }
                    catch (Exception) { return; }
                    _ = Task.Run(() => serve(c));
                }
            });
        }

        public void Dispose() { listener_?.Stop(); }

        private sealed class Fail : Exception
        {
            public readonly int Status;
            public Fail(int status, string message) : base(message) { Status = status; }
        }

        /// <summary>
        /// One HTTP/1.1 exchange a connection. Read by hand, since the proxied requests name the platform's
        /// hosts, which HttpListener takes only when it listens on every interface.
        /// </summary>
        private void serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                int status = 200;
                string reply;
                try
                {
                    var head = new List<byte>();
                    while (head.Count < 4 || head[^1] != '\n' || head[^3] != '\n')
                    {
                        var b = stream.ReadByte();
                        if (b < 0) return;
                        head.Add((byte)b);
                    }
                    var lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
                    var start = lines[0].Split(' ');
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in lines.Skip(1).Where(l => l.Contains(':'))) headers[h.Substring(0, h.IndexOf(':'))] = h.Substring(h.IndexOf(':') + 1).Trim();
                    // The body is read by Content-Length alone, so a chunked request body counts
                    // as empty here.
                    var body = new byte[int.Parse(headers.GetValueOrDefault("Content-Length", "0"))];
                    stream.ReadExactly(body);
                    // Proxied requests keep the address the client signed.
                    var uri = start[1].StartsWith("http") ? new Uri(start[1]) : new Uri("http://" + headers["Host"] + start[1]);
                    lock (lock_) reply = route(start[0], uri, headers.GetValueOrDefault("Authorization"), Encoding.UTF8.GetString(body));
                }
                catch (Fail f) { status = f.Status; reply = f.Message; }
                catch (Exception e) { status = 400; reply = new JsonObject { ["error"] = e.Message }.ToJsonString(); }
                var bytes = Encoding.UTF8.GetBytes(reply);
                // Every connection carries exactly one exchange and is closed after the reply, so
                // a client that reuses a connection has to open a new one.
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + (HttpStatusCode)status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                    + bytes.Length + "\r\nConnection: close\r\n\r\n"));
                stream.Write(bytes);
            }
        }

        private static Dictionary<string, string> pairs(string text, char separator = '&')
        {
            var d = new Dictionary<string, string>();
            foreach (var p in text.TrimStart('?').Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = p.Split(new[] { '=' }, 2);
                d[Uri.UnescapeDataString(kv[0].Trim().Replace('+', ' '))] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Trim().Trim('"').Replace('+', ' ')) : "";
            }
            return d;
        }

        /// <summary>Checks the OAuth signature; gives the requesting user (the token's, else xoauth_requestor_id).</summary>
        private string authorize(string method, Uri uri, string header)
        {
            if (header == null || !header.StartsWith("OAuth ")) throw new Fail(401, "no OAuth signature");
            var p = pairs(header.Substring(6), ',');
            if (!p.TryGetValue("oauth_consumer_key", out var key) || key != consumerKey_) throw new Fail(401, "unknown consumer");
            var token = (secret: "", user: (string)null);
            if (p.TryGetValue("oauth_token", out var t) && !tokens_.TryGetValue(t, out token)) throw new Fail(401, "unknown token");
            var all = p.Where(x => x.Key != "oauth_signature" && x.Key != "realm").Concat(pairs(uri.Query));
            // The base string takes only the Authorization and query parameters, whereas OAuth 1.0
            // also signs form-encoded body parameters, so a client that signs those gets a 401
            // here.
            var baseString = method + "&" + Uri.EscapeDataString(uri.GetLeftPart(UriPartial.Path)) + "&"
                + Uri.EscapeDataString(string.Join("&", all.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)).OrderBy(x => x, StringComparer.Ordinal)));
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Uri.EscapeDataString(ConsumerSecret) + "&" + Uri.EscapeDataString(token.secret))))
            {
                if (!p.TryGetValue("oauth_signature", out var sig) || sig != Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString))))
                    throw new Fail(401, "invalid signature");
            }
            return token.user ?? (p.TryGetValue("xoauth_requestor_id", out var r) ? r : null);
        }

        private string route(string method, Uri uri, string auth, string body)
        {
            var user = authorize(method, uri, auth);
            var path = uri.AbsolutePath.Trim('/');
            if (path.EndsWith("gadgets/makeRequest")) return makeRequest(pairs(body));
            if (path.EndsWith("sp/api/android")) return command(JsonNode.Parse(body));
            if (!path.StartsWith(endpoint_ + "/")) throw new Fail(404, "not found");
            var seg = path.Substring(endpoint_.Length + 1).Split('/').Select(Uri.UnescapeDataString).ToArray();
            var q = pairs(uri.Query);
            string at(int i) { return seg.Length > i ? seg[i] : null; }
            string guid() { return at(1) == "@me" ? user ?? throw new Fail(400, "no requestor for @me") : at(1); }
            JsonObject data() { return JsonNode.Parse(body).AsObject(); }
            switch (seg[0] + " " + method)
            {
                case "people GET":
                    {
                        var ids = at(2) == "@self" ? new List<string> { guid() } : friends_.GetValueOrDefault(guid()) ?? new List<string>();
                        var found = ids.Where(id => (at(3) == null || id == at(3)) && people_.ContainsKey(id)).Select(id => people_[id]);
                        if (q.GetValueOrDefault("filterBy") == "hasApp") found = found.Where(x => (bool)x["hasApp"] == (q.GetValueOrDefault("filterValue") == "true"));
                        var fields = q.GetValueOrDefault("fields", "").Split(',', StringSplitOptions.RemoveEmptyEntries);
                        return page(found.Select(x => fields.Length == 0 ? x : new JsonObject(x.Where(f => f.Key == "id" || fields.Contains(f.Key)).Select(f => KeyValuePair.Create(f.Key, f.Value?.DeepClone())))), q);
                    }
                case "activities POST":
                    {
                        var a = data();
                        a["userId"] = guid();
                        Activities.Add(a);
                        return entry(a);
                    }
                case "messages POST":
                    {
                        var m = data();
                        if (m["recipients"] is not JsonArray to || to.Any(r => !(friends_.GetValueOrDefault(guid())?.Contains((string)r) ?? false))) throw new Fail(400, "recipients must be friends");
                        m["senderId"] = guid();
                        Messages.Add(m);
                        return entry(m);
                    }
                case "payment POST":
                    {
                        var pay = data();
                        var id = "p" + nextId_++;
                        pay["paymentId"] = id;
                        pay["appId"] = appId_;
                        pay["userId"] = guid();
                        pay["status"] = 1; // ordered, never paid here
                        pay["orderedTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        pay["transactionUrl"] = "http://127.0.0.1:" + Port + "/payment/transaction/" + id;
                        payments_[id] = pay;
                        return entry(pay);
                    }
                case "payment GET":
                    {
                        var list = payments_.Values.Where(x => (string)x["userId"] == guid() && (at(4) == null || (string)x["paymentId"] == at(4))).ToList();
                        if (at(4) != null && list.Count == 0) throw new Fail(404, "no payment " + at(4));
                        return page(list, q);
                    }
                case "ignorelist GET":
                    return page((ignored_.GetValueOrDefault(guid()) ?? new List<string>()).Where(x => at(3) == null || x == at(3)).Select(x => new JsonObject { ["id"] = guid(), ["ignorelistId"] = x }), q);
                case "inspection GET":
                    if (at(2) != null && !texts_.ContainsKey(at(2))) throw new Fail(404, "no text " + at(2));
                    return page(texts_.Values.Where(x => at(2) == null ? (string)x["ownerId"] == user : (string)x["textId"] == at(2)), q);
                case "inspection POST":
                case "inspection PUT":
                    {
                        var now = DateTime.Now.ToString("yyyy-MM-dd\\THH:mm:ss");
                        var text = method == "POST" ? new JsonObject { ["textId"] = "t" + nextId_++, ["appId"] = appId_, ["authorId"] = user, ["ownerId"] = user, ["ctime"] = now }
                            : texts_.GetValueOrDefault(at(2)) ?? throw new Fail(404, "no text " + at(2));
                        text["data"] = (string)data()["data"];
                        text["status"] = 0; // waits for inspection
                        text["mtime"] = now;
                        texts_[(string)text["textId"]] = text;
                        return entry(text);
                    }
                case "inspection DELETE":
                    if (!texts_.Remove(at(2) ?? "")) throw new Fail(404, "no text " + at(2));
                    return "{}";
                case "thumbnail GET":
                    {
                        var size = int.Parse(q.GetValueOrDefault("size", "96"));
                        if (size < 20 || size > 1024) throw new Fail(400, "size must be 20 to 1024");
                        return page(at(2).Split(',').Where(people_.ContainsKey).Select(id => new JsonObject { ["id"] = id, ["url"] = "http://127.0.0.1:" + Port + "/thumbnail/" + id + "_" + size + ".png" }), q);
                    }
            }
            throw new Fail(404, "not found");
        }

        private static string entry(JsonObject o) { return new JsonObject { ["entry"] = new JsonArray(o.DeepClone()) }.ToJsonString(); }

        private static string page(IEnumerable<JsonObject> items, Dictionary<string, string> q)
        {
            var all = items.ToList();
            var start = int.Parse(q.GetValueOrDefault("startIndex", "0"));
            var count = int.Parse(q.GetValueOrDefault("count", "0"));
            var shown = all.Skip(start).Take(count > 0 ? count : all.Count).Select(x => x.DeepClone()).ToArray();
            return new JsonObject { ["totalResults"] = all.Count, ["startIndex"] = start, ["itemsPerPage"] = shown.Length, ["entry"] = new JsonArray(shown) }.ToJsonString();
        }

        /// <summary>User.St issues a new security token (good for 30 minutes) to the app's user.</summary>
        private string command(JsonNode body)
        {
            if ((string)body["command"] != "User.St") throw new Fail(400, "{\"error\":\"unknown command\"}");
            if ((string)body["params"]["exploit_id"] != exploitId_ || (string)body["params"]["app_id"] != appId_) throw new Fail(403, "{\"error\":\"unknown user\"}");
            var st = Guid.NewGuid().ToString("N");
            securityTokens_[st] = DateTime.UtcNow;
            return new JsonObject { ["result"] = new JsonObject { ["st"] = st } }.ToJsonString();
        }

        private string makeRequest(Dictionary<string, string> form)
        {
            if (!securityTokens_.TryGetValue(form.GetValueOrDefault("st", ""), out var issued) || DateTime.UtcNow - issued > TimeSpan.FromMinutes(30))
                throw new Fail(401, "{\"error\":\"INVALID_GADGET_TOKEN\"}");
            var url = form["url"];
            var target = RelayBase.TrimEnd('/') + new Uri(url).PathAndQuery;
            JsonObject result;
            try
            {
                using (var client = new HttpClient())
                {
                    // The relay is always a form POST of postData. Other makeRequest fields, such
                    // as httpMethod or headers, are ignored here.
                    var r = client.PostAsync(target, new StringContent(form.GetValueOrDefault("postData", ""), Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
                    result = new JsonObject { ["rc"] = (int)r.StatusCode, ["body"] = r.Content.ReadAsStringAsync().Result };
                }
            }
            catch (AggregateException e)
            {
                result = new JsonObject { ["rc"] = 502, ["body"] = e.InnerException.Message };
            }
            return "throw 1; < don't be evil' >" + new JsonObject { [url] = result }.ToJsonString();
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var i = Array.IndexOf(args, "--port");
            using (var server = new Server(i >= 0 ? int.Parse(args[i + 1]) : 18090))
            {
                server.Start();
                Console.WriteLine("Platform stand-in on port " + server.Port + ", relaying makeRequest to " + server.RelayBase + " (Ctrl+C to stop)");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
