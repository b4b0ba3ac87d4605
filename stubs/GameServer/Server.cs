// The stand-in for the game's server (a game's server can't be had here): HTTP, JSON/MessagePack and the reply envelope.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using MessagePack;
using MessagePack.Resolvers;

namespace GameServer
{
    /// <summary>
    /// Answers POST /&lt;route of WebApi.URL&gt; (also under /alt/) on 127.0.0.1. The request is a
    /// JSON object, or a MessagePack map when Content-Type is application/x-msgpack (the reply
    /// then is MessagePack too). Every reply is the envelope result, result_code, error_code,
    /// server_time, session_id, expire_at.
    /// </summary>
    public sealed class Server : IDisposable
    {
        /// <summary>Routes that need no session.</summary>
        static readonly HashSet<string> Open = new HashSet<string>
        {
            "servers", "server/maintenance_status", "server/status", "server/ping",
            "account/create", "account/login", "account/handoff", "debug/account/login_by_name",
        };
        static readonly HashSet<string> Known = new HashSet<string>(WebApi.URL.list_g);
        static readonly MessagePackSerializerOptions Pack = ContractlessStandardResolver.Options;
        readonly HttpListener listener = new HttpListener();

        public Store Store { get; } = new Store();
        public int Port { get; }
        public bool Maintenance { get; set; }
        /// <summary>Login ids or names whose login answers banned (-5).</summary>
        public HashSet<string> Banned { get; set; } = new HashSet<string>();
        /// <summary>The app version server/maintenance_status reports.</summary>
        public string Version { get; set; } = "1.0.0";

        /// <summary>Port 0 picks a free port.</summary>
        public Server(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c;
                    try
                    {
                        c = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(_ => Serve(c));
                }
            }) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Dispose()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
        }

        void Serve(HttpListenerContext c)
        {
            var res = c.Response;
            try
            {
                string path = c.Request.Url.AbsolutePath.Trim('/');
                path = path.StartsWith("alt/") ? path.Substring(4) : path;
                bool pack = (c.Request.ContentType ?? "").Contains("msgpack");
                if (path.StartsWith("asset/web_assets/") && path.EndsWith(".html"))
                {
                    // The web view's pages (info, help, agreements): a plain page each, naming its path.
                    var page = System.Text.Encoding.UTF8.GetBytes("<html><body>" + path + "</body></html>");
                    res.ContentType = "text/html; charset=utf-8";
                    res.OutputStream.Write(page, 0, page.Length);
                    res.Close();
                    return;
                }
                if (!Known.Contains(path) || (c.Request.HttpMethod != "POST" && path != "servers"))
                {
                    res.StatusCode = 404;
                    res.Close();
                    return;
                }
                var body = new MemoryStream();
                c.Request.InputStream.CopyTo(body);
                Dictionary<string, object> p;
                try
                {
                    p = body.Length == 0 ? new Dictionary<string, object>() : (Dictionary<string, object>)Decode(body.ToArray(), pack, c.Request.ContentType);
                }
                catch (Exception)
                {
                    res.StatusCode = 400;
                    res.Close();
                    return;
                }
                byte[] o;
                lock (Store.Sync)
                {
                    // Encoded under the lock too: the reply shares maps with the store.
                    var reply = Handle(path, p);
                    o = pack ? MessagePackSerializer.Serialize<object>(reply, Pack) : JsonSerializer.SerializeToUtf8Bytes<object>(reply);
                }
                res.ContentType = pack ? "application/x-msgpack" : "application/json; charset=utf-8";
                res.ContentLength64 = o.Length;
                res.OutputStream.Write(o, 0, o.Length);
                res.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try
                {
                    res.StatusCode = 500;
                    res.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>The envelope; without a live session, routes outside Open answer result_code 6 and a null result.</summary>
        Dictionary<string, object> Handle(string path, Dictionary<string, object> p)
        {
            var c = new Call(this, p);
            object result = null;
            long code = 0;
            if (c.A == null && !Open.Contains(path))
            {
                code = 6;
            }
            else
            {
                result = Routes.Table.TryGetValue(path, out var f) ? f(c) : c.Fail(-8);
            }
            return Store.D("result", result, "result_code", code, "error_code", c.Error, "server_time", Store.Now,
                "session_id", c.A?.Session ?? "", "expire_at", c.A?.SessionExpire ?? 0L);
        }

        /// <summary>Turns a request body into maps of string keys, lists, longs, doubles, bools and strings; a form body into a map of strings.</summary>
        static object Decode(byte[] b, bool pack, string type) => pack ? Norm(MessagePackSerializer.Deserialize<object>(b, Pack))
            : (type ?? "").Contains("form-urlencoded") ? Form(System.Web.HttpUtility.ParseQueryString(System.Text.Encoding.UTF8.GetString(b))) : Json(JsonDocument.Parse(b).RootElement);

        static Dictionary<string, object> Form(System.Collections.Specialized.NameValueCollection f) => f.AllKeys.Where(k => k != null).ToDictionary(k => k, k => (object)f[k]);

        static object Json(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(x => x.Name, x => Json(x.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Json).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out var l) ? (object)l : e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null,
        };

        static object Norm(object o)
        {
            switch (o)
            {
                case null: case string: case bool: return o;
                case float: case double: return Convert.ToDouble(o, CultureInfo.InvariantCulture);
                case ulong u: return u > long.MaxValue ? (object)(double)u : (long)u;
                case IDictionary d:
                    var r = new Dictionary<string, object>();
                    foreach (DictionaryEntry x in d)
                    {
                        r[Convert.ToString(x.Key, CultureInfo.InvariantCulture)] = Norm(x.Value);
                    }
                    return r;
                case IList l: return l.Cast<object>().Select(Norm).ToList();
                default: return Convert.ToInt64(o, CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>One request: its parameters, the caller's account (null without a session) and the error code to answer.</summary>
    public sealed class Call
    {
        public readonly Server Server;
        public readonly Store Store;
        public readonly Dictionary<string, object> P;
        public Account A;
        public long Error;

        public Call(Server s, Dictionary<string, object> p)
        {
            Server = s;
            Store = s.Store;
            P = p;
            A = Store.BySession(Str("session_id"));
        }

        public string Str(string k) => P.TryGetValue(k, out var v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : null;

        public long Num(string k, long def = 0) => P.TryGetValue(k, out var v) && v != null ? Long(v) : def;

        public List<object> List(string k) => Seq(P.TryGetValue(k, out var v) ? v : null);

        /// <summary>Sets the error code and returns the result to answer with it (null, or the given value).</summary>
        public object Fail(long code) => Fail<object>(code, null);

        public T Fail<T>(long code, T result)
        {
            Error = code;
            return result;
        }

        public static long Long(object v) => double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (long)d : 0;

        /// <summary>A list, the values of a map ({"0": x, "1": y}), or one value as a list.</summary>
        public static List<object> Seq(object v) => v is List<object> l ? l : v is Dictionary<string, object> d ? d.Values.ToList() : v == null ? new List<object>() : new List<object> { v };

        /// <summary>The items as a map keyed "first", "first+1", ...</summary>
        public static Dictionary<string, object> Map(IEnumerable<object> items, int first = 1)
        {
            var d = new Dictionary<string, object>();
            foreach (var x in items)
            {
                d[(first++).ToString()] = x;
            }
            return d;
        }
    }
}
