// Stand-in for UnityEngine.Networking (UnityWebRequest and its handlers): real HTTP and file reads; isDone waits for the answer (a network one from the next frame on).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpJob job;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null); }
        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data));
            foreach (var h in form.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (job == null)
            {
                job = new HttpJob(url, method) { TimeoutSeconds = timeout > 0 ? timeout : 30 };
                foreach (var h in headers) job.Headers[h.Key] = h.Value;
                if (uploadHandler != null)
                {
                    job.Body = uploadHandler.data;
                    if (uploadHandler.contentType != null && !headers.ContainsKey("Content-Type")) job.Headers["Content-Type"] = uploadHandler.contentType;
                }
                if (downloadHandler != null) downloadHandler.job = job;
                job.Start();
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>
        /// Each response getter below blocks on the job through this, for up to the timeout plus
        /// one second, while Unity's return the state so far without waiting.
        /// </summary>
        HttpJob Done() { return job == null ? null : job.Wait(); }

        /// <summary>
        /// Reading isDone here blocks until the answer arrives, then stays false only while it is
        /// still the frame of sending, while Unity's isDone returns at once.
        /// </summary>
        public bool isDone { get { return job != null && job.Wait().IsDone; } }
        public bool isNetworkError { get { var j = Done(); return j != null && j.NetworkError; } }
        public bool isHttpError { get { var j = Done(); return j != null && j.HttpError; } }
        public long responseCode { get { var j = Done(); return j == null ? 0 : j.Code; } }
        public string error
        {
            get
            {
                var j = Done();
                if (j == null || j.Error == null) return null;
                return j.HttpError ? "HTTP/1.1 " + j.Error : j.Error;
            }
        }
        /// <summary>
        /// Progress is only -1 before sending, 0, or 1 when done, with no partial values as Unity
        /// reports.
        /// </summary>
        public float downloadProgress { get { return job != null && job.IsDone ? 1f : job == null ? -1f : 0f; } }
        /// <summary>
        /// Upload progress just mirrors download progress in this stub, while Unity tracks the
        /// upload separately.
        /// </summary>
        public float uploadProgress { get { return downloadProgress; } }

        public string GetResponseHeader(string name)
        {
            var j = Done(); string v;
            return j != null && j.ResponseHeaders.TryGetValue(name, out v) ? v : null;
        }
        public Dictionary<string, string> GetResponseHeaders()
        {
            var j = Done();
            return j == null ? null : new Dictionary<string, string>(j.ResponseHeaders);
        }

        public void Abort() { if (job != null) job.Abort(); }
        public void Dispose()
        {
            Abort();
            if (downloadHandler != null) downloadHandler.Dispose();
            if (uploadHandler != null) uploadHandler.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; private set; }
        public override bool isDone { get { return webRequest.isDone; } }
        public override float progress { get { return webRequest.downloadProgress; } }
    }

    public class DownloadHandler : IDisposable
    {
        internal HttpJob job;
        /// <summary>
        /// Reading data blocks until the job ends, while in Unity it does not wait.
        /// </summary>
        public byte[] data { get { return job == null ? null : job.Wait().Bytes; } }
        public string text { get { var d = data; return d == null ? null : Encoding.UTF8.GetString(d); } }
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D tex;
        bool loaded;
        public DownloadHandlerTexture() { }
        /// <summary>
        /// The readable flag is ignored, so the texture stays readable, while Unity makes it
        /// non-readable when false is passed.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        public Texture2D texture
        {
            get
            {
                if (!loaded && data != null)
                {
                    loaded = true;
                    var t = new Texture2D(2, 2) { name = HttpJob.Name(job.Url) };
                    if (t.LoadImage(data)) tex = t;
                }
                return tex;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return GetTexture(uri, false); }
        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
