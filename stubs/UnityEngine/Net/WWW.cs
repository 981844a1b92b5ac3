// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm: real HTTP and file reads; isDone waits for the answer (a network one from the next frame on).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpJob job;
        Texture2D tex;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            job = new HttpJob(url, postData == null ? "GET" : "POST") { Body = postData };
            if (headers != null) foreach (var h in headers) job.Headers[h.Key] = h.Value;
            job.Start();
        }

        public string url { get; private set; }
        public bool isDone { get { return job.Wait().IsDone; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// Progress jumps from 0 to 1 with no partial values, unlike Unity's.
        /// </summary>
        public float progress { get { return job.IsDone ? 1f : 0f; } }
        public string error { get { return job.Wait().Error; } }
        public byte[] bytes { get { return job.Wait().Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Dictionary<string, string> responseHeaders
        {
            get
            {
                var d = new Dictionary<string, string>();
                foreach (var h in job.Wait().ResponseHeaders) d[h.Key.ToUpperInvariant()] = h.Value;
                if (job.Status != null) d["STATUS"] = "HTTP/1.1 " + job.Status;
                return d;
            }
        }

        public Texture2D texture
        {
            get
            {
                // The texture is built once and then reused, while Unity allocates a new Texture2D
                // on each read of this property.
                if (tex == null) { tex = new Texture2D(2, 2) { name = HttpJob.Name(url) }; tex.LoadImage(bytes); }
                return tex;
            }
        }
        /// <summary>
        /// A readable texture is returned here, unlike Unity, which gives a non-readable one.
        /// </summary>
        public Texture2D textureNonReadable { get { return texture; } }
        public void LoadImageIntoTexture(Texture2D t) { t.LoadImage(bytes); }

        public void Dispose() { job.Abort(); }
    }

    public class WWWForm
    {
        readonly List<string> names = new List<string>(), files = new List<string>(), types = new List<string>();
        readonly List<byte[]> values = new List<byte[]>();
        bool multipart;
        const string Boundary = "UnityStandInFormBoundary7f3a9c2e41d8b605";

        public void AddField(string fieldName, string value) { Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\""); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            multipart = true;
            Add(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
        }

        void Add(string name, byte[] value, string file, string type) { names.Add(name); values.Add(value); files.Add(file); types.Add(type); }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", multipart ? "multipart/form-data; boundary=" + Boundary : "application/x-www-form-urlencoded" } };
            }
        }

        public byte[] data
        {
            get
            {
                var m = new MemoryStream();
                for (int i = 0; i < names.Count; i++)
                {
                    if (!multipart)
                    {
                        Write(m, (i > 0 ? "&" : "") + WebUtility.UrlEncode(names[i]) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(values[i])));
                        continue;
                    }
                    Write(m, "--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + names[i] + "\"" + (files[i] != null ? "; filename=\"" + files[i] + "\"" : "") + "\r\nContent-Type: " + types[i] + "\r\n\r\n");
                    m.Write(values[i], 0, values[i].Length);
                    Write(m, "\r\n");
                }
                if (multipart) Write(m, "--" + Boundary + "--\r\n");
                return m.ToArray();
            }
        }

        static void Write(MemoryStream m, string s) { var b = Encoding.UTF8.GetBytes(s); m.Write(b, 0, b.Length); }
    }
}
