// Stand-in for the game's server (backend API, object-store uploads, CDN and bundle files): a plain HTTP server on
// loopback, started in-process by the start (host/) and by tests. It sets AVATAR_SERVER_URL, which the engine
// stand-in's networking sends every request to. What a client saves it keeps and gives back on later reads;
// catalogues come from catalog.json beside this file, CDN files from the cdn/ folder beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace ServerStandIn
{
    public class ServerRequest
    {
        public string Path;
        public string Method = "GET";
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public byte[] Body;
        /// <summary>The signed-in user, from the uid header the app's HttpClient sends.</summary>
        public string Uid = GameServer.DefaultUid;
    }

    public partial class GameServer : IDisposable
    {
        public const string DefaultUid = "10001";
        public static GameServer Current { get; private set; }

        public string Url { get; private set; }
        /// <summary>Folder of CDN files and uploads served under /files/.</summary>
        public string FilesDir { get; private set; }
        public JsonData Catalog { get; private set; }
        /// <summary>Every request path in arrival order (tests read it).</summary>
        public readonly List<string> Log = new List<string>();

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<ServerRequest, object>> routes = new Dictionary<string, Func<ServerRequest, object>>();
        readonly object gate = new object();

        public static GameServer Start()
        {
            Current?.Dispose();
            var server = new GameServer();
            server.Begin();
            Current = server;
            return server;
        }

        public static string StandInDir()
        {
            // above the program, the current folder, or the Resources folder the engine stand-in is pointed at
            foreach (var start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory, Environment.GetEnvironmentVariable("AVATAR_RESOURCES_DIR") })
                for (var dir = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = System.IO.Path.Combine(dir.FullName, "stubs", "Server");
                    if (Directory.Exists(candidate)) return candidate;
                }
            throw new DirectoryNotFoundException("stubs/Server not found above " + AppContext.BaseDirectory);
        }

        void Begin()
        {
            var dir = StandInDir();
            Catalog = JsonMapper.ToObject(File.ReadAllText(System.IO.Path.Combine(dir, "catalog.json")));
            FilesDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "avatar-server-" + Guid.NewGuid().ToString("N"));
            CopyDir(System.IO.Path.Combine(dir, "cdn"), FilesDir);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Environment.SetEnvironmentVariable("AVATAR_SERVER_URL", Url);
            RegisterRoutes();
            new Thread(Serve) { IsBackground = true, Name = "GameServerStandIn" }.Start();
        }

        static void CopyDir(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from)) return;
            foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var target = System.IO.Path.Combine(to, System.IO.Path.GetRelativePath(from, f));
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                File.Copy(f, target, true);
            }
        }

        public void Route(string path, Func<ServerRequest, object> handler) => routes[path] = handler;

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    // a fault in one exchange must not end the process (it runs on a pool thread)
                    try { Handle(ctx); }
                    catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); try { ctx.Response.Abort(); } catch (Exception) { } }
                });
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = Read(ctx.Request);
            lock (Log) Log.Add(req.Path);
            int status = 200;
            byte[] body;
            string type = "application/json";
            try
            {
                if (req.Path.StartsWith("/files/"))
                {
                    var file = System.IO.Path.Combine(FilesDir, Uri.UnescapeDataString(req.Path.Substring(7)).Replace("//", "/").TrimStart('/'));
                    var manifest = File.Exists(file) ? null : DependManifest(file);
                    if (File.Exists(file)) { body = File.ReadAllBytes(file); type = "application/octet-stream"; }
                    else if (manifest != null) { body = Encoding.UTF8.GetBytes(manifest); type = "application/octet-stream"; }
                    else { status = 404; body = new byte[0]; }
                }
                else if (req.Path.StartsWith("/oss/") && !routes.ContainsKey(req.Path) && req.Method == "GET")
                {
                    // an uploaded object read back at the address it was put to
                    var file = System.IO.Path.Combine(FilesDir, req.Path.Substring(5).TrimStart('/'));
                    if (File.Exists(file)) { body = File.ReadAllBytes(file); type = "application/octet-stream"; }
                    else { status = 404; body = new byte[0]; }
                }
                else if (req.Path.StartsWith("/oss/") && !routes.ContainsKey(req.Path))
                {
                    // object-store upload: kept under the files folder and served from there
                    var name = req.Path.Substring(5).TrimStart('/');
                    var file = System.IO.Path.Combine(FilesDir, name);
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, req.Files.Count > 0 ? new List<byte[]>(req.Files.Values)[0] : req.Body);
                    body = Encoding.UTF8.GetBytes(Text(ToData(Ok(new Dictionary<string, object> { ["url"] = Url + "/files/" + name }))));
                }
                else if (!routes.ContainsKey(req.Path) && File.Exists(System.IO.Path.Combine(FilesDir, req.Path.TrimStart('/'))))
                {
                    // CDN files the code names by their own path (e.g. the default face file)
                    body = File.ReadAllBytes(System.IO.Path.Combine(FilesDir, req.Path.TrimStart('/')));
                    type = "application/octet-stream";
                }
                else if (routes.TryGetValue(req.Path, out var handler))
                {
                    // answers share the store's JsonData, so they are written out while the store is held
                    lock (gate)
                    {
                        var answer = handler(req);
                        body = Encoding.UTF8.GetBytes(answer as string ?? Text(ToData(answer)));
                    }
                }
                else
                {
                    status = 404;
                    body = Encoding.UTF8.GetBytes("{\"code\":404,\"message\":\"no such endpoint\"}");
                }
            }
            catch (Exception e)
            {
                status = 500;
                Console.Error.WriteLine("GameServer " + req.Path + ": " + e);
                body = Encoding.UTF8.GetBytes(Text(ToData(Fail(500, e.Message))));
            }
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        static ServerRequest Read(HttpListenerRequest r)
        {
            var req = new ServerRequest { Path = r.Url.AbsolutePath, Method = r.HttpMethod };
            if (!string.IsNullOrEmpty(r.Headers["uid"]) && r.Headers["uid"] != "0") req.Uid = r.Headers["uid"];
            foreach (string key in r.QueryString.Keys)
                if (key != null) req.Form[key] = r.QueryString[key];
            using (var ms = new MemoryStream()) { r.InputStream.CopyTo(ms); req.Body = ms.ToArray(); }
            var contentType = r.ContentType ?? "";
            if (contentType.StartsWith("application/x-www-form-urlencoded"))
            {
                foreach (var pair in Encoding.UTF8.GetString(req.Body).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    var kv = pair.Split('=', 2);
                    req.Form[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
                }
            }
            else if (contentType.StartsWith("multipart/form-data"))
                ReadMultipart(req, contentType);
            return req;
        }

        static void ReadMultipart(ServerRequest req, string contentType)
        {
            var boundary = Encoding.ASCII.GetBytes("--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"'));
            var body = req.Body;
            int pos = IndexOf(body, boundary, 0);
            while (pos >= 0)
            {
                int start = pos + boundary.Length + 2;
                int next = IndexOf(body, boundary, start);
                if (next < 0 || start >= body.Length) break;
                int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
                var header = Encoding.UTF8.GetString(body, start, headerEnd - start);
                var content = new byte[next - 2 - (headerEnd + 4)];
                Array.Copy(body, headerEnd + 4, content, 0, content.Length);
                string name = Between(header, "name=\"", "\"");
                if (header.Contains("filename=")) req.Files[name] = content;
                else req.Form[name] = Encoding.UTF8.GetString(content);
                pos = next;
            }
        }

        static string Between(string s, string a, string b)
        {
            int i = s.IndexOf(a) + a.Length;
            return s.Substring(i, s.IndexOf(b, i) - i);
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }

        /// <summary>
        /// The dependency manifest bundle of a bundle type (<c>NewAssetBundle/Android/&lt;Type&gt;/assets/depend&lt;type&gt;.bytes_&lt;ver&gt;</c>),
        /// made from the bundle files under that type's folder: one <c>key:dep;dep</c> line each (a bare key without deps), the deps read from a
        /// <c># deps: a;b</c> line of the bundle file.
        /// </summary>
        string DependManifest(string file)
        {
            var name = System.IO.Path.GetFileName(file);
            var assets = System.IO.Path.GetDirectoryName(file);
            if (!name.StartsWith("depend") || !name.Contains(".bytes_") || System.IO.Path.GetFileName(assets) != "assets") return null;
            var typeDir = System.IO.Path.GetDirectoryName(assets);
            var abType = System.IO.Path.GetFileName(typeDir);
            if (!Directory.Exists(typeDir)) return null;
            var lines = new List<string>();
            foreach (var bundle in Directory.GetFiles(typeDir, "*", SearchOption.AllDirectories))
            {
                var key = System.IO.Path.GetRelativePath(typeDir, bundle).Replace('\\', '/');
                if (key.StartsWith("assets/")) continue;
                string deps = "";
                foreach (var line in File.ReadLines(bundle))
                    if (line.StartsWith("# deps:")) deps = line.Substring(7).Trim();
                // a bundle without dependencies is a bare key (LocalAssetBundleManifest reads "key:" as one empty dependency)
                lines.Add(deps == "" ? key : key + ":" + deps);
            }
            lines.Sort(StringComparer.Ordinal);
            return "#AvatarBundle 1\ndepend" + abType + "\tTextAsset\ttext:" + string.Join("\\n", lines) + "\n";
        }

        /// <summary>
        /// An answer (dictionaries, lists, plain values and stored JsonData) as one JsonData tree. LitJson's
        /// JsonMapper.ToJson writes a JsonData inside a dictionary as raw text and then refuses to close the object.
        /// </summary>
        public static JsonData ToData(object value)
        {
            switch (value)
            {
                case null: return null;
                case JsonData d: return d;
                case string s: return new JsonData(s);
                case bool b: return new JsonData(b);
                case int i: return new JsonData(i);
                case long l: return new JsonData(l);
                case float f: return new JsonData((double)f);
                case double x: return new JsonData(x);
                case System.Collections.IDictionary dict:
                    {
                        var o = new JsonData();
                        o.SetJsonType(JsonType.Object);
                        foreach (System.Collections.DictionaryEntry e in dict) o[(string)e.Key] = ToData(e.Value);
                        return o;
                    }
                case System.Collections.IEnumerable list:
                    {
                        var a = new JsonData();
                        a.SetJsonType(JsonType.Array);
                        foreach (var item in list) a.Add(ToData(item));
                        return a;
                    }
                default: return new JsonData(value.ToString());
            }
        }

        /// <summary>
        /// The JSON text of a JsonData as it is now (JsonData.ToJson() keeps the first text it made even after a
        /// nested value changes, so stored users are always written afresh).
        /// </summary>
        public static string Text(JsonData data)
        {
            if (data == null) return "null";
            var writer = new JsonWriter();
            data.ToJson(writer);
            return writer.ToString();
        }

        /// <summary>The usual answer: code 200 and the data the client reads.</summary>
        public static Dictionary<string, object> Ok(object data = null)
        {
            var answer = new Dictionary<string, object> { ["code"] = 200, ["message"] = "ok" };
            if (data != null) answer["data"] = data;
            return answer;
        }

        public void Dispose()
        {
            if (Current == this) Current = null;
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
        }
    }
}
