// Stand-in for UnityEngine.WWW and WWWForm, with no real network: a WWW request is answered by the
// in-process web replacement registered for its URL's host (StandIns.WebHosts, below; the default
// replacements are in stubs/WebServices.cs). The replacement answers at once, but the WWW reports done
// only a frame later (a coroutine yielding it resumes on the next frame), or after WebHosts.Latency of
// real time when the caller polls isDone without letting frames run. A host without a replacement
// answers as unreachable (error set, empty text).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<(string field, byte[] contents, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();
        const string boundary = "standin-form-boundary";

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
            => files.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));

        /// <summary>The request body: url-encoded fields, or multipart/form-data when binary data was added.</summary>
        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.ConvertAll(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))));
                var body = new MemoryStream();
                void Write(string s) { var b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); }
                foreach (var f in fields)
                    Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in files)
                {
                    Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.field + "\"; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType + "\r\n\r\n");
                    body.Write(f.contents, 0, f.contents.Length);
                    Write("\r\n");
                }
                Write("--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string response, failure;
        readonly int frame = Time.frameCount;
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public WWW(string url) : this(url, "GET", null) { }
        public WWW(string url, WWWForm form) : this(url, "POST", form.data) { }

        WWW(string url, string method, byte[] body)
        {
            this.url = url;
            response = StandIns.WebHosts.Fetch(url, method, body, out failure);
        }

        public string url { get; }
        public bool isDone => Time.frameCount != frame || clock.Elapsed >= StandIns.WebHosts.Latency;
        public override bool keepWaiting => !isDone;
        /// <summary>Null while pending and on success; the failure otherwise.</summary>
        public string error => isDone ? failure : null;
        public string text => isDone ? response ?? string.Empty : string.Empty;
        public byte[] bytes => Encoding.UTF8.GetBytes(text);

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        public void Dispose() { }
    }
}

namespace StandIns
{
    /// <summary>
    /// Registry of in-process web replacements by host name (case-insensitive). A handler gets the path
    /// with its query, the method and the body, and returns the response text; returning null answers
    /// "404 Not Found", throwing answers with the exception's message as the error.
    /// The default replacements (WebServices.Install) are registered when the registry is first used.
    /// </summary>
    public static class WebHosts
    {
        static readonly Dictionary<string, Func<string, string, byte[], string>> hosts =
            new Dictionary<string, Func<string, string, byte[], string>>(StringComparer.OrdinalIgnoreCase);

        static WebHosts() { WebServices.Install(); }

        /// <summary>How long a request takes in real time when no frame runs meanwhile.</summary>
        public static TimeSpan Latency = TimeSpan.FromMilliseconds(100);

        public static void Register(string host, Func<string, string, byte[], string> handler)
        {
            lock (hosts) hosts[host] = handler;
        }

        /// <summary>Takes a host off the registry: it then answers as unreachable (e.g. to test "no internet").</summary>
        public static void Unregister(string host)
        {
            lock (hosts) hosts.Remove(host);
        }

        public static string Fetch(string url, string method, byte[] body, out string error)
        {
            error = null;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                error = "Malformed URL: " + url;
                return string.Empty;
            }
            Func<string, string, byte[], string> handler;
            lock (hosts) hosts.TryGetValue(uri.Host, out handler);
            if (handler == null)
            {
                error = "Cannot resolve destination host: " + uri.Host;
                return string.Empty;
            }
            try
            {
                string response = handler(uri.PathAndQuery, method, body ?? new byte[0]);
                if (response == null) error = "404 Not Found";
                return response ?? string.Empty;
            }
            catch (Exception e)
            {
                error = e.Message;
                return string.Empty;
            }
        }
    }
}
