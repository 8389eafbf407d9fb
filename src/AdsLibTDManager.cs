/*
 * Keeps one persistent object that starts an ad library under its own object name and logs the
 * library's result callbacks. An interstitial is shown in two steps: ShowInterstitial only asks
 * for a cache, and OnCacheInterstitialSucceeded then shows it.
 */
using UnityEngine;

public class AdsLibTDManager : MonoBehaviour {

	public static AdsLibTDManager instance;

	void Awake()
	{
		AdsLibTDManager.instance = this;
	}
		
	void Start () {
		
		// Kept across scene loads so that instance keeps pointing at a live object.
		DontDestroyOnLoad(gameObject);
		AdsLibManager.Init (gameObject.name);

		
	}
	
	public void ShowInterstitial() {
		AdsLibManager.CacheInterstitial (gameObject.name);
	}

	public void OnInitSucceeded(string message) {
		Debug.Log ("OnInitSucceeded " + message);
	}

	public void OnInitFailed(string message) {
		Debug.Log ("OnInitFailed " + message);
	}
	
	public void OnCacheInterstitialSucceeded(string message) {
		Debug.Log ("OnCacheInterstitialSucceeded " + message);
		AdsLibManager.ShowCachedInterstitial (gameObject.name);
	}
	
	public void OnCacheInterstitialFailed(string message) {
		Debug.Log ("OnCacheInterstitialFailed " + message);
	}
	
	public void OnInterstitialDismissed(string message) {
		Debug.Log ("OnInterstitialDismissed " + message);
	}

}
