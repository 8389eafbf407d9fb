// Stand-in for UnityEngine.WWW and WWWForm, with no real network: a WWW request (a GET) is answered by the
// in-process web replacement registered for its URL's host (StandIns.WebHosts, below; the default
// replacements are in stubs/WebServices.cs). The replacement answers at once, but the WWW reports done
// only a frame later (a coroutine yielding it resumes on the next frame), or after WebHosts.Latency of
// real time when the caller polls isDone without letting frames run. A host without a replacement
// answers as unreachable (error set, empty text). A WWWForm is filled but never sent, so it keeps nothing.
using System;
using System.Collections.Generic;
using System.Net;

namespace UnityEngine
{
    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly string response, failure;
        readonly int frame = Time.frameCount;
        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public WWW(string url)
        {
            this.url = url;
            response = StandIns.WebHosts.Fetch(url, out failure);
        }

        public string url { get; }
        public bool isDone => Time.frameCount != frame || clock.Elapsed >= StandIns.WebHosts.Latency;
        public override bool keepWaiting => !isDone;
        /// <summary>Null while pending and on success; the failure otherwise.</summary>
        public string error => isDone ? failure : null;
        public string text => isDone ? response ?? string.Empty : string.Empty;

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}

namespace StandIns
{
    /// <summary>
    /// Registry of in-process web replacements by host name (case-insensitive). A handler gets the path
    /// with its query of a GET and returns the response text; returning null answers "404 Not Found",
    /// throwing answers with the exception's message as the error.
    /// The default replacements (WebServices.Install) are registered when the registry is first used.
    /// </summary>
    public static class WebHosts
    {
        static readonly Dictionary<string, Func<string, string>> hosts = new Dictionary<string, Func<string, string>>(StringComparer.OrdinalIgnoreCase);

        static WebHosts() { WebServices.Install(); }

        /// <summary>How long a request takes in real time when no frame runs meanwhile.</summary>
        public static TimeSpan Latency = TimeSpan.FromMilliseconds(100);

        public static void Register(string host, Func<string, string> handler) => hosts[host] = handler;

        /// <summary>Takes a host off the registry: it then answers as unreachable (e.g. to test "no internet").</summary>
        public static void Unregister(string host) => hosts.Remove(host);

        public static string Fetch(string url, out string error)
        {
            error = null;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                error = "Malformed URL: " + url;
                return string.Empty;
            }
            if (!hosts.TryGetValue(uri.Host, out var handler))
            {
                error = "Cannot resolve destination host: " + uri.Host;
                return string.Empty;
            }
            try
            {
                string response = handler(uri.PathAndQuery);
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
