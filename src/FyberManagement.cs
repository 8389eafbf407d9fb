/*
 * Keeps one persistent rewarded video handler built on the Fyber SDK. ShowRewardedVideo stores the
 * caller's callback and issues a rewarded video request. When the SDK reports an available ad,
 * OnAdAvailable stores it and starts it with that callback. The held ad is cleared when it starts
 * or is unavailable, and needNewAd tracks whether an ad is held. Request failures and unavailable
 * ads are reported to analytics as balloon video failures.
 */
using UnityEngine;

using FyberPlugin;

public class FyberManagement : MonoBehaviour {

	/// <summary>
	/// Set in Start, on an object that survives scene loads.
	/// </summary>
	public static FyberManagement instance;
	string appId = "YOUR_FYBER_APP_ID";
	Settings settings;
	Ad myRewardedAd;
	/// <summary>
	/// Applied to whichever ad becomes available next, so a second ShowRewardedVideo before an ad
	/// arrives replaces the first callback.
	/// </summary>
	public AdCallback nextCallbackToCall;
	public bool needNewAd = true;

	// Use this for initialization
	void Start () {
		instance = this;
		DontDestroyOnLoad (this.gameObject);
		settings = Fyber.With (appId)
			.WithSecurityToken ("YOUR_FYBER_SECURITY_TOKEN")
			.Start ();
		RequestRewardedVideoAd ();
	
	}

	/// <summary>
	/// OnDisable removes the same six handlers added here, so a disabled manager receives no SDK
	/// events.
	/// </summary>
	void OnEnable(){
		FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
		FyberCallback.AdNotAvailable += OnAdNotAvailable;
		FyberCallback.RequestFail += OnRequestFail;
		FyberCallback.AdAvailable += OnAdAvailable;
		FyberCallback.AdStarted += OnAdStarted;
		FyberCallback.AdFinished += OnAdFinished;
	}

	void OnDisable(){
		FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
		FyberCallback.AdAvailable -= OnAdAvailable;
		FyberCallback.AdNotAvailable -= OnAdNotAvailable;
		FyberCallback.RequestFail -= OnRequestFail;
		FyberCallback.AdStarted -= OnAdStarted;
		FyberCallback.AdFinished -= OnAdFinished;
	}

	public void OnNativeExceptionReceivedFromSDK(string message)
	{
		Debug.LogError("NativeException: " + message);
	}

	private void OnAdNotAvailable(AdFormat adFormat)
	{
		// Events for other ad formats are ignored.
		if (adFormat != AdFormat.REWARDED_VIDEO) {
			return;
		}

		rewardedVideoAd = null;
		Debug.Log ("OnRequestError: NO AD AVAILABLE");
		AnalyticsEventLauncher.BalloonExitScreen (true, "Video_Fail:NotAvailable");
		AnalyticsEventLauncher.BalloonVideoFail ("Unknown", "NoVideo");
	}

	private void OnRequestFail ( RequestError error ) {
		Debug.Log ("OnRequestError: " + error.Description);
		AnalyticsEventLauncher.BalloonExitScreen (true, "Video_Fail:Error");
		AnalyticsEventLauncher.BalloonVideoFail ("Unknown", "NoInternet");
		needNewAd = true;
	}

	/// <summary>
	/// Reading with no ad held calls RequestRewardedVideoAd first and can still return null.
	/// Setting keeps needNewAd equal to value == null.
	/// </summary>
	public Ad rewardedVideoAd{
		get{ 
			if(myRewardedAd == null){
				RequestRewardedVideoAd ();
			}
			return myRewardedAd;
		}
		set{ 
			myRewardedAd = value; 
			if (value == null) {
				needNewAd = true;
			} else {
				needNewAd = false;
			}
		}
	}

	private void OnAdAvailable ( Ad ad ) {
		if (ad.AdFormat != AdFormat.REWARDED_VIDEO) {
			return;
		}

		rewardedVideoAd = ad;
		// The ad is started as soon as it arrives, with the callback stored by ShowRewardedVideo.
		rewardedVideoAd.WithCallback (nextCallbackToCall).Start ();

		Debug.Log ("OnRequestSuccess: ad ready");
	}

	public void RequestRewardedVideoAd()
	{
	}

	public void ShowRewardedVideo(AdCallback callback){
		nextCallbackToCall = callback;
		RequestRewardedVideoAdAndPlay ();
	}

	/// <summary>
	/// Requests the rewarded video ad.
	/// </summary>
	public void RequestRewardedVideoAdAndPlay() {
		// Requests the rewardedVideo placement with the SDK's completion notice turned off. The
		// answer arrives through OnAdAvailable, OnAdNotAvailable or OnRequestFail.
		RewardedVideoRequester.Create()
			// setting a custom placement, in case this is not set it defaults to "rewardedVideo"
			.WithPlacementId("rewardedVideo")
			.NotifyUserOnCompletion(false)
			.Request();
	}

	private void OnAdStarted( Ad ad ) {
		if (ad.AdFormat != AdFormat.REWARDED_VIDEO) {
			return;
		}
		// A started ad is dropped, so the next show needs a fresh one.
		rewardedVideoAd = null;
		RequestRewardedVideoAd ();
	}

	private void OnAdFinished( AdResult result ) {
		// Only logs rewarded video results and then calls RequestRewardedVideoAd.
		if (result.AdFormat != AdFormat.REWARDED_VIDEO) {
			return;
		}
		Debug.Log("rewarded video closed with result: " + result.Status + "and message: " + result.Message);
		RequestRewardedVideoAd ();
	}
}
