// Stand-in for the Facebook SDK for Unity (namespaces Facebook.Unity, Facebook, Facebook.MiniJSON): only
// the members the scripts call. Init and login succeed (a frame later, like the SDK's asynchronous
// calls) for a stand-in user that holds the permissions it asked for; logout; ShareLink completes (the
// share is recorded, and its photo URL is fetched through the in-process web hosts, as Facebook's
// crawler would fetch it); the Graph API call "/me/permissions" answers plain JSON for the logged-in
// user. MiniJSON's Json.Deserialize is real (on System.Text.Json).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using StandIns;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface IGraphResult : IResult { }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IShareResult : IResult { }

    class Result : IGraphResult, ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    /// <summary>A link shared through FB.ShareLink, with what the photo URL answered.</summary>
    public class SharedLink
    {
        public Uri ContentURL, PhotoURL;
        public string Title, Description, PhotoResponse, PhotoError;
    }

    public static class FB
    {
        public const string StandInUserId = "100000000000001";

        /// <summary>Every link shared, in order.</summary>
        public static readonly List<SharedLink> Shared = new List<SharedLink>();
        static readonly HashSet<string> granted = new HashSet<string>();
        static int posts;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null)
        {
            NextFrame.Run(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        /// <summary>
        /// Does nothing in this stub, whereas the SDK's FB.ActivateApp logs an app-activation event
        /// to Facebook.
        /// </summary>
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
            => LogIn(permissions, callback);

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
            => LogIn(permissions, callback);

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var asked = (permissions ?? Enumerable.Empty<string>()).ToList();
            NextFrame.Run(() =>
            {
                var result = new Result();
                if (!IsInitialized)
                    result.Error = "FB.Init has not been called";
                else
                {
                    granted.UnionWith(asked);
                    AccessToken.CurrentAccessToken = new AccessToken { Permissions = granted.ToList() };
                    result.AccessToken = AccessToken.CurrentAccessToken;
                    result.RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "user_id", StandInUserId }, { "granted_permissions", string.Join(",", granted) } });
                }
                callback?.Invoke(result);
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            granted.Clear();
        }

        /// <summary>
        /// Unlike the SDK, which sends any Graph API path to Facebook with the given method and
        /// form data, this stub ignores method and formData and answers only "/me/permissions";
        /// every other path gets an error result.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            NextFrame.Run(() =>
            {
                var result = new Result();
                string path = query.Split('?')[0].TrimEnd('/');
                if (!IsLoggedIn)
                    result.Error = "An active access token must be used to query information about the current user.";
                else if (path == "/me/permissions" || path == "me/permissions")
                    result.RawResult = JsonSerializer.Serialize(new Dictionary<string, object> {
                        { "data", granted.Select(p => (object)new Dictionary<string, object> { { "permission", p }, { "status", "granted" } }).ToList() } });
                else
                    result.Error = "Unknown path components: " + query;
                callback?.Invoke(result);
            });
        }

        /// <summary>
        /// This stub shows no share dialog and never reports Cancelled, where the SDK opens a
        /// dialog that the user can dismiss.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            var share = new SharedLink { ContentURL = contentURL, PhotoURL = photoURL, Title = contentTitle, Description = contentDescription };
            if (photoURL != null)
            {
                string error;
                share.PhotoResponse = WebHosts.Fetch(photoURL.OriginalString, out error);
                share.PhotoError = error;
            }
            NextFrame.Run(() =>
            {
                Shared.Add(share);
                callback?.Invoke(new Result { RawResult = "{\"postId\":\"" + StandInUserId + "_" + (++posts) + "\"}" });
            });
        }
    }
}

namespace Facebook.MiniJSON
{
    /// <summary>JSON text to Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool and null.</summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) d[p.Name] = ToObject(p.Value);
                    return d;
                case JsonValueKind.Array: return e.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
