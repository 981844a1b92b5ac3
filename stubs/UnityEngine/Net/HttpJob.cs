// Stand-in for Unity's native web transport: one HTTP or file request on a background task (not a Unity type).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine.StandIn
{
    internal sealed class HttpJob
    {
        public readonly string Url, Method;
        public byte[] Body;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public int TimeoutSeconds = 30;
        public byte[] Bytes = new byte[0];
        public long Code;
        public string Status, Error;
        public bool NetworkError, HttpError;
        public Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Task task;
        volatile bool done;
        HttpWebRequest request;

        static HttpJob() { ServicePointManager.Expect100Continue = false; }

        public HttpJob(string url, string method) { Url = url; Method = method; }

        // A downloaded texture's name: its address without the host (Unity leaves it empty; the host's tree shows it).
        public static string Name(string url) { Uri u; return Uri.TryCreate(url, UriKind.Absolute, out u) && !u.IsFile ? u.PathAndQuery : url; }

        int startFrame = -1;

        // As in Unity, a network request is never done in the frame it was sent (a local file read may be).
        public bool IsDone { get { return done && Time.frameCount != startFrame; } }

        public void Start()
        {
            if (task != null) return;
            string file = FilePath(Url);
            if (file == null) startFrame = Time.frameCount;
            task = Task.Run(() =>
            {
                try { if (file != null) ReadFile(file); else Send(); }
                catch (Exception e) { Fail(e.Message); }
                done = true;
            });
        }

        public HttpJob Wait()
        {
            if (task == null || done) return this;
            if (!task.Wait((TimeoutSeconds > 0 ? TimeoutSeconds : 30) * 1000 + 1000))
            {
                Abort();
                Fail("Request timeout");
                done = true;
            }
            return this;
        }

        public void Abort()
        {
            var r = request;
            if (r != null && !done) r.Abort();
        }

        void Fail(string message) { Error = message; NetworkError = true; }

        static string FilePath(string url)
        {
            if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
            {
                int i = url.IndexOf("!/assets/", StringComparison.Ordinal);
                // A jar:file URL into an APK's assets folder is read from
                // Application.streamingAssetsPath on disk in this stub, while on Android Unity
                // reads the file from inside the APK.
                if (i >= 0) return Path.Combine(Application.streamingAssetsPath, url.Substring(i + 9));
                return url.Substring(11).Replace("!/", "/");
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring(7));
            return null;
        }

        void ReadFile(string path)
        {
            if (!File.Exists(path)) { Fail("Couldn't open file " + path); return; }
            Bytes = File.ReadAllBytes(path);
            Code = 0;
        }

        internal static IWebProxy ProxyFor(Uri uri)
        {
            string host = uri.Host.ToLowerInvariant();
            if (host == "localhost" || host == "127.0.0.1" || host == "::1" || host == "[::1]") return null;
            string proxy = uri.Scheme == "https" ? Env("https_proxy") : Env("http_proxy");
            if (string.IsNullOrEmpty(proxy)) return null;
            string noProxy = Env("no_proxy") ?? "";
            foreach (string raw in noProxy.Split(','))
            {
                string e = raw.Trim().ToLowerInvariant();
                int colon = e.IndexOf(':');
                if (colon > 0 && e.IndexOf(']') < 0) e = e.Substring(0, colon);
                if (e == "*" || (e.Length > 0 && (host == e.TrimStart('.') || host.EndsWith("." + e.TrimStart('.'))))) return null;
            }
            if (!proxy.Contains("://")) proxy = "http://" + proxy;
            return new WebProxy(new Uri(proxy));
        }

        static string Env(string name)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? Environment.GetEnvironmentVariable(name.ToUpperInvariant()) : v;
        }

        void Send()
        {
            var uri = new Uri(Url);
            var req = (HttpWebRequest)WebRequest.Create(uri);
            request = req;
            req.Method = Method;
            req.Proxy = ProxyFor(uri);
            req.Timeout = req.ReadWriteTimeout = (TimeoutSeconds > 0 ? TimeoutSeconds : 30) * 1000;
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            foreach (var h in Headers)
            {
                if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = h.Value;
                else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase)) req.UserAgent = h.Value;
                else if (string.Equals(h.Key, "Accept", StringComparison.OrdinalIgnoreCase)) req.Accept = h.Value;
                else req.Headers[h.Key] = h.Value;
            }
            if (Body != null && Method != "GET" && Method != "HEAD")
            {
                req.ContentLength = Body.Length;
                using (var s = req.GetRequestStream()) s.Write(Body, 0, Body.Length);
            }
            HttpWebResponse resp;
            try { resp = (HttpWebResponse)req.GetResponse(); }
            catch (WebException e)
            {
                resp = e.Response as HttpWebResponse;
                if (resp == null) throw;
            }
            using (resp)
            {
                Code = (long)resp.StatusCode;
                Status = Code + " " + resp.StatusDescription;
                foreach (string k in resp.Headers.AllKeys) ResponseHeaders[k] = resp.Headers[k];
                using (var s = resp.GetResponseStream())
                using (var m = new MemoryStream())
                {
                    s.CopyTo(m);
                    Bytes = m.ToArray();
                }
                if (Code >= 400) { HttpError = true; Error = Status; }
            }
        }
    }
}
