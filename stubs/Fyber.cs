// Stand-in for the Fyber rewarded-video SDK (namespace FyberPlugin): only the members the scripts call.
// A requested rewarded video is always available: a frame after Request() FyberCallback.AdAvailable is
// raised; Ad.Start() plays it: a frame later the ad's callback and FyberCallback.AdStarted get
// OnAdStarted, the next frame OnAdFinished with status Ok and message "CLOSE_FINISHED" (or
// "CLOSE_ABORTED" when a test set Fyber.AbortNextVideo). Requests before Fyber.With(..).Start() fail, and
// so does the next one after a test set Fyber.FailNextRequest (FyberCallback.RequestFail).
using System;
using StandIns;

namespace FyberPlugin
{
    public enum AdFormat { REWARDED_VIDEO }

    public enum AdStatus { Ok, Error }

    public interface AdCallback
    {
        void OnAdStarted(Ad ad);
        void OnAdFinished(AdResult result);
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; internal set; }
        public AdStatus Status { get; internal set; }
        public string Message { get; internal set; }
        public override string ToString() => AdFormat + " " + Status + " " + Message;
    }

    public class RequestError
    {
        public string Description { get; internal set; }
    }

    public class Settings { }

    public static class FyberCallback
    {
        public static event Action<string> NativeError;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<Ad> AdAvailable;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;

        internal static void RaiseRequestFail(RequestError e) => RequestFail?.Invoke(e);
        internal static void RaiseAdAvailable(Ad ad) => AdAvailable?.Invoke(ad);
        internal static void RaiseAdStarted(Ad ad) => AdStarted?.Invoke(ad);
        internal static void RaiseAdFinished(AdResult r) => AdFinished?.Invoke(r);
        internal static void RaiseNativeError(string m) => NativeError?.Invoke(m);
    }

    public class Fyber
    {
        /// <summary>Test switch: the next video that plays is closed by the user before its end.</summary>
        public static bool AbortNextVideo;
        /// <summary>Test switch: the next video request fails (no network reached the SDK's server).</summary>
        public static bool FailNextRequest;
        internal static bool started;

        public static Fyber With(string appId) => new Fyber();
        public Fyber WithSecurityToken(string token) => this;
        public Settings Start()
        {
            started = true;
            return new Settings();
        }
    }

    public class RewardedVideoRequester
    {
        string placementId = "rewardedVideo";

        public static RewardedVideoRequester Create() => new RewardedVideoRequester();
        public RewardedVideoRequester WithPlacementId(string placementId) { this.placementId = placementId; return this; }
        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) => this;

        public void Request()
        {
            string placement = placementId;
            NextFrame.Run(() =>
            {
                bool fail = Fyber.FailNextRequest;
                Fyber.FailNextRequest = false;
                if (!Fyber.started || fail)
                    FyberCallback.RaiseRequestFail(new RequestError { Description = fail ? "Request failed" : "The SDK was not started" });
                else
                    FyberCallback.RaiseAdAvailable(new Ad(AdFormat.REWARDED_VIDEO, placement));
            });
        }
    }

    public class Ad
    {
        AdCallback callback;
        bool used;

        internal Ad(AdFormat format, string placementId) { AdFormat = format; PlacementId = placementId; }

        public AdFormat AdFormat { get; }
        public string PlacementId { get; }

        public Ad WithCallback(AdCallback callback) { this.callback = callback; return this; }

        public void Start()
        {
            if (used)
            {
                NextFrame.Run(() => FyberCallback.RaiseNativeError("This ad was already shown"));
                return;
            }
            used = true;
            AdCallback cb = callback;
            NextFrame.Run(() =>
            {
                cb?.OnAdStarted(this);
                FyberCallback.RaiseAdStarted(this);
                NextFrame.Run(() =>
                {
                    bool aborted = Fyber.AbortNextVideo;
                    Fyber.AbortNextVideo = false;
                    var result = new AdResult { AdFormat = AdFormat, Status = AdStatus.Ok, Message = aborted ? "CLOSE_ABORTED" : "CLOSE_FINISHED" };
                    cb?.OnAdFinished(result);
                    FyberCallback.RaiseAdFinished(result);
                });
            });
        }
    }
}
