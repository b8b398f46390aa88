// Stand-in for UnityEngine's networking transport: every http(s) request goes to the server named by AVATAR_SERVER_URL (path and query kept); file:// and plain paths read the local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>The result of one exchange, filled on a background task and read once isDone is true.</summary>
    internal sealed class WebExchange
    {
        public volatile bool Done;
        readonly List<Action> whenDone = new List<Action>();

        /// <summary>Runs the action once the exchange is done (now, if it already is).</summary>
        public void WhenDone(Action a)
        {
            lock (whenDone)
            {
                if (!Done)
                {
                    whenDone.Add(a);
                    return;
                }
            }
            a();
        }

        internal void Finish()
        {
            Action[] run;
            lock (whenDone)
            {
                Done = true;
                run = whenDone.ToArray();
                whenDone.Clear();
            }
            foreach (var a in run) a();
        }
        public long ResponseCode;
        public byte[] Body;
        public string Error;
        public bool NetworkError;
    }

    internal static class AvatarServerRoute
    {
        /// <summary>Environment variable naming the game-server stand-in, e.g. http://127.0.0.1:PORT.</summary>
        public const string EnvVar = "AVATAR_SERVER_URL";

        // fully qualified: the project has its own global HttpClient class
        static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new HttpClientHandler { AllowAutoRedirect = true })
        {
            Timeout = System.Threading.Timeout.InfiniteTimeSpan
        };

        public static bool IsRemote(string url)
        {
            return url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                                   url.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The path and query of an http(s) URL, as given (no decoding).</summary>
        public static string PathAndQuery(string url)
        {
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            string rest = scheme >= 0 ? url.Substring(scheme + 3) : url;
            int cut = rest.IndexOfAny(new[] { '/', '?', '#' });
            if (cut < 0) return "/";
            string tail = rest.Substring(cut);
            int hash = tail.IndexOf('#');
            if (hash >= 0) tail = tail.Substring(0, hash);
            if (tail.StartsWith("?")) tail = "/" + tail;
            return tail;
        }

        /// <summary>The URL actually called: the server stand-in's address with the code's path and query.</summary>
        public static string Rewrite(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable(EnvVar);
            if (string.IsNullOrEmpty(baseUrl))
                throw new InvalidOperationException(EnvVar + " is not set; no server to send " + PathAndQuery(url) + " to");
            return baseUrl.TrimEnd('/') + PathAndQuery(url);
        }

        /// <summary>A local path for file:// URLs and plain paths.</summary>
        public static string LocalPath(string url)
        {
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return url;
            // file:///abs/path (escaped, as Uri.AbsoluteUri gives it) or file://abs/path
            return Uri.UnescapeDataString(url.Substring(7));
        }

        /// <summary>Starts the exchange on a background task; the returned object's Done flips when the answer is in.</summary>
        public static WebExchange Start(string url, string method, byte[] body, string contentType,
            Dictionary<string, string> headers, int timeoutSeconds, CancellationToken cancel)
        {
            var ex = new WebExchange();
            Task.Run(async () =>
            {
                try
                {
                    if (!IsRemote(url))
                    {
                        string path = LocalPath(url);
                        if (File.Exists(path))
                        {
                            ex.Body = File.ReadAllBytes(path);
                            ex.ResponseCode = 0;
                        }
                        else
                        {
                            ex.NetworkError = true;
                            ex.Error = "Cannot connect to destination host";
                            ex.Body = new byte[0];
                        }
                        return;
                    }
                    var msg = new HttpRequestMessage(new HttpMethod(string.IsNullOrEmpty(method) ? "GET" : method), Rewrite(url));
                    if (body != null)
                    {
                        msg.Content = new ByteArrayContent(body);
                        if (!string.IsNullOrEmpty(contentType))
                            msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    if (headers != null)
                        foreach (var kv in headers)
                        {
                            if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && msg.Content != null)
                            {
                                msg.Content.Headers.Remove("Content-Type");
                                msg.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                            }
                            else if (!msg.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && msg.Content != null)
                                msg.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                    using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancel))
                    {
                        if (timeoutSeconds > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                        using (var resp = await client.SendAsync(msg, cts.Token).ConfigureAwait(false))
                        {
                            ex.Body = await resp.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                            ex.ResponseCode = (long)resp.StatusCode;
                            if (ex.ResponseCode >= 400)
                                ex.Error = "HTTP/1.1 " + ex.ResponseCode + " " + resp.ReasonPhrase;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    ex.NetworkError = true;
                    ex.Error = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
                    ex.Body = ex.Body ?? new byte[0];
                }
                catch (Exception e)
                {
                    ex.NetworkError = true;
                    ex.Error = e is InvalidOperationException ? e.Message : "Cannot connect to destination host";
                    ex.Body = ex.Body ?? new byte[0];
                }
                finally
                {
                    ex.Finish();
                }
            });
            return ex;
        }
    }
}
