// Backend stand-in: a minimal HTTP/1.1 server on 127.0.0.1 that also accepts proxy-form request lines (full URLs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    public class Request
    {
        public string Method, Path, ContentType = string.Empty;
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
    }

    public class Response
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body = new byte[0];
    }

    public class HttpServer
    {
        TcpListener listener;
        Thread thread;
        Func<Request, Response> handler;
        volatile bool running;
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public HttpServer(int port, Func<Request, Response> handler)
        {
            this.handler = handler;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            running = true;
            thread = new Thread(Accept) { IsBackground = true, Name = "server-accept" };
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
        }

        void Accept()
        {
            while (running)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); }
                catch (Exception) { if (running) continue; return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(c));
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream s = client.GetStream())
            {
                try
                {
                    s.ReadTimeout = 30000;
                    // Each connection carries exactly one request. The reply always says
                    // Connection: close, while HTTP/1.1 otherwise keeps a connection open for
                    // further requests.
                    Request req = Read(s);
                    if (req == null) return;
                    Response res;
                    try { res = handler(req); }
                    catch (Exception e) { res = new Response { Status = 500, ContentType = "text/plain", Body = Encoding.UTF8.GetBytes(e.ToString()) }; Console.WriteLine("error: " + e); }
                    // Only 200 and 404 get their standard reason phrases. Every other status, such
                    // as 400 or 500, goes out with the phrase "Error".
                    string head = "HTTP/1.1 " + res.Status + " " + (res.Status == 200 ? "OK" : res.Status == 404 ? "Not Found" : "Error") + "\r\n" +
                        "Content-Type: " + res.ContentType + "\r\nContent-Length: " + res.Body.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] h = Encoding.ASCII.GetBytes(head);
                    s.Write(h, 0, h.Length);
                    if (req.Method != "HEAD") s.Write(res.Body, 0, res.Body.Length);
                }
                catch (IOException) { }
            }
        }

        static string Line(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0 && b != '\n') if (b != '\r') sb.Append((char)b);
            return b < 0 && sb.Length == 0 ? null : sb.ToString();
        }

        static byte[] ReadN(Stream s, int n)
        {
            byte[] buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = s.Read(buf, got, n - got);
                if (r <= 0) throw new IOException("connection closed");
                got += r;
            }
            return buf;
        }

        static Request Read(NetworkStream s)
        {
            string first = Line(s);
            if (string.IsNullOrEmpty(first)) return null;
            string[] parts = first.Split(' ');
            Request req = new Request { Method = parts[0].ToUpperInvariant() };
            string target = parts.Length > 1 ? parts[1] : "/";
            int scheme = target.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                int slash = target.IndexOf('/', scheme + 3);
                target = slash < 0 ? "/" : target.Substring(slash);
            }
            int q = target.IndexOf('?');
            if (q >= 0) { ParseUrlEncoded(target.Substring(q + 1), req.Fields); target = target.Substring(0, q); }
            req.Path = target;
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string line;
            while (!string.IsNullOrEmpty(line = Line(s)))
            {
                int c = line.IndexOf(':');
                if (c > 0) headers[line.Substring(0, c).Trim()] = line.Substring(c + 1).Trim();
            }
            string v;
            if (headers.TryGetValue("Expect", out v) && v.ToLowerInvariant().Contains("100-continue"))
            {
                byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                s.Write(cont, 0, cont.Length);
            }
            byte[] body = new byte[0];
            if (headers.TryGetValue("Content-Length", out v)) body = ReadN(s, int.Parse(v));
            else if (headers.TryGetValue("Transfer-Encoding", out v) && v.ToLowerInvariant().Contains("chunked"))
            {
                MemoryStream ms = new MemoryStream();
                int n;
                while ((n = Convert.ToInt32(Line(s).Split(';')[0].Trim(), 16)) > 0)
                {
                    ms.Write(ReadN(s, n), 0, n);
                    Line(s);
                }
                while (!string.IsNullOrEmpty(Line(s))) { }
                body = ms.ToArray();
            }
            headers.TryGetValue("Content-Type", out req.ContentType);
            req.ContentType = req.ContentType ?? string.Empty;
            if (req.ContentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)) ParseMultipart(body, req);
            else if (body.Length > 0) ParseUrlEncoded(Encoding.UTF8.GetString(body), req.Fields);
            return req;
        }

        static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int e = pair.IndexOf('=');
                string k = e < 0 ? pair : pair.Substring(0, e), val = e < 0 ? string.Empty : pair.Substring(e + 1);
                fields[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(val.Replace('+', ' '));
            }
        }

        static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (int i = from; i <= hay.Length - needle.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && hay[i + j] == needle[j]) j++;
                if (j == needle.Length) return i;
            }
            return -1;
        }

        static void ParseMultipart(byte[] body, Request req)
        {
            int bi = req.ContentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (bi < 0) return;
            string boundary = req.ContentType.Substring(bi + 9).Split(';')[0].Trim().Trim('"');
            byte[] delim = Encoding.ASCII.GetBytes("--" + boundary);
            byte[] crlf2 = Encoding.ASCII.GetBytes("\r\n\r\n");
            int pos = IndexOf(body, delim, 0);
            while (pos >= 0)
            {
                int start = pos + delim.Length;
                if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-') break;
                int headEnd = IndexOf(body, crlf2, start);
                if (headEnd < 0) break;
                string head = Encoding.UTF8.GetString(body, start, headEnd - start);
                int dataStart = headEnd + 4;
                int next = IndexOf(body, delim, dataStart);
                if (next < 0) break;
                int dataEnd = next - 2;
                string name = Attr(head, "name"), file = Attr(head, "filename");
                byte[] data = new byte[Math.Max(0, dataEnd - dataStart)];
                Array.Copy(body, dataStart, data, 0, data.Length);
                if (name != null)
                {
                    if (file != null || head.IndexOf("application/octet-stream", StringComparison.OrdinalIgnoreCase) >= 0) req.Files[name] = data;
                    else req.Fields[name] = Encoding.UTF8.GetString(data);
                }
                pos = next;
            }
        }

        static string Attr(string head, string key)
        {
            int i = head.IndexOf(" " + key + "=\"", StringComparison.OrdinalIgnoreCase);
            if (i < 0) i = head.IndexOf(";" + key + "=\"", StringComparison.OrdinalIgnoreCase);
            if (i < 0) return null;
            int st = i + key.Length + 3;
            int en = head.IndexOf('"', st);
            return en < 0 ? null : head.Substring(st, en - st);
        }
    }
}
