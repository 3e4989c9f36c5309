// Stand-in for the game's server: a small HTTP server on 127.0.0.1, routed by path only, that records every request.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
    public class Request
    {
        public string Method, Path;
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public class Server : IDisposable
    {
        public string Url;
        public List<Request> Requests = new List<Request>();
        public State State = new State();
        public Dictionary<string, Func<Request, JsonNode>> Routes = new Dictionary<string, Func<Request, JsonNode>>();
        Dictionary<string, int> fails = new Dictionary<string, int>();
        Dictionary<string, string> replies = new Dictionary<string, string>();
        TcpListener listener;

        public static Server Start(int port = 0)
        {
            var s = new Server();
            RoutesTitle.Add(s); RoutesWorld.Add(s); RoutesPlay.Add(s); RoutesCreatures.Add(s); RoutesStore.Add(s);
            s.listener = new TcpListener(IPAddress.Loopback, port);
            s.listener.Start();
            s.Url = "http://127.0.0.1:" + ((IPEndPoint)s.listener.LocalEndpoint).Port;
            new Thread(s.Loop) { IsBackground = true }.Start();
            return s;
        }

        public void Fail(string path, int status) { lock (State) fails[Norm(path)] = status; }
        public void Reply(string path, string json) { lock (State) replies[Norm(path)] = json; }
        public void Dispose() { listener.Stop(); }

        static string Norm(string path) => Regex.Replace(path, "/+", "/");

        void Loop()
        {
            try { while (true) { var c = listener.AcceptTcpClient(); ThreadPool.QueueUserWorkItem(_ => Serve(c)); } }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Serve(TcpClient c)
        {
            using (c)
            try
            {
                var st = new BufferedStream(c.GetStream());
                var req = Read(st);
                if (req == null) return;
                int status = 200; string type = "application/json"; byte[] body = new byte[0];
                lock (State)
                {
                    Requests.Add(req);
                    try
                    {
                        if (fails.Remove(req.Path, out var f)) status = f;
                        else if (replies.Remove(req.Path, out var j)) body = Encoding.UTF8.GetBytes(j);
                        else if (Routes.TryGetValue(req.Path, out var h)) body = Encoding.UTF8.GetBytes(J.Text(h(req)));
                        else if ((body = Assets.Get(req.Path, out type)) == null) { status = 404; body = new byte[0]; }
                    }
                    catch (Exception e) { status = 500; type = "text/plain"; body = Encoding.UTF8.GetBytes(e.ToString()); }
                }
                string reason = Enum.IsDefined(typeof(HttpStatusCode), status) ? Regex.Replace(((HttpStatusCode)status).ToString(), "(?<=[a-z])(?=[A-Z])", " ") : "Error";
                var head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                st.Write(Encoding.ASCII.GetBytes(head));
                st.Write(body);
                st.Flush();
            }
            catch (IOException) { }
        }

        static Request Read(Stream s)
        {
            var head = new StringBuilder();
            while (!(head.Length >= 4 && head[head.Length - 1] == '\n' && head[head.Length - 3] == '\n'))
            {
                int b = s.ReadByte();
                if (b < 0) return null;
                head.Append((char)b);
            }
            var lines = head.ToString().Split("\r\n", StringSplitOptions.RemoveEmptyEntries);
            var first = lines[0].Split(' ');
            var req = new Request { Method = first[0] };
            foreach (var l in lines.Skip(1)) { int i = l.IndexOf(':'); if (i > 0) req.Headers[l.Substring(0, i).Trim()] = l.Substring(i + 1).Trim(); }
            string target = Regex.Replace(first[1], "^[a-z]+://[^/]*", "");
            req.Path = Norm(target.Split('?')[0]);
            int len = req.Headers.TryGetValue("Content-Length", out var cl) ? int.Parse(cl) : 0;
            var body = new byte[len];
            for (int n = 0; n < len;) { int k = s.Read(body, n, len - n); if (k <= 0) break; n += k; }
            foreach (var p in Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = p.Split('=', 2);
                req.Form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            return req;
        }
    }

    // Terse JSON building: numbers only where given as int, every other value a string.
    public static class J
    {
        static readonly JsonSerializerOptions opts = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        public static string Text(JsonNode n) => n.ToJsonString(opts);
        public static JsonObject O(params object[] kv) => Put(new JsonObject(), kv);
        public static JsonObject Ok(params object[] kv) => Put(O("result", 0), kv);
        public static JsonObject Err(string message) => O("result", 1, "message", message);
        public static JsonObject Put(JsonObject o, params object[] kv) { for (int i = 0; i < kv.Length; i += 2) o[(string)kv[i]] = N(kv[i + 1]); return o; }
        public static JsonObject P(Dictionary<string, string> row, params string[] keys) { var o = new JsonObject(); foreach (var k in keys) o[k] = row.G(k); return o; }
        public static JsonNode N(object v) => v switch
        {
            null => null,
            JsonNode n => n,
            string s => JsonValue.Create(s),
            int i => JsonValue.Create(i),
            Dictionary<string, string> d => P(d, d.Keys.ToArray()),
            IEnumerable e => new JsonArray(e.Cast<object>().Select(N).ToArray()),
            _ => JsonValue.Create(v.ToString()),
        };
        public static string G(this Dictionary<string, string> d, string k) => d.TryGetValue(k, out var v) ? v : "";
        public static int I(string s) => int.TryParse(s, out var i) ? i : 0;
        public static string Inc(this Dictionary<string, string> d, string k, int delta) => d[k] = "" + (I(d.G(k)) + delta);
    }
}
