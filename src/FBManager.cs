/*
 * Handles Facebook login, permission checks and stats sharing for the game. Awake initializes the
 * SDK and logs app activation, and Start publishes the instance. Login and RequestPermissions both
 * report to onLoginComplete, which notifies FBLoginOrOut listeners, records analytics and resumes
 * a share that was waiting on login through the pending flags. ShareStats captures a screenshot
 * and shares a link whose image URL carries the player's stats as Base64 JSON. A successful share
 * sets sharedToFB in the game state and shows a confirmation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;
using SmartLocalization;
using System.Linq;
using Facebook;
using LitJson;
using System.Text;

public class FBManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so objects reading it before this Start has run get null.
	/// </summary>
	public static FBManager _instance;

	/// <summary>
	/// Raised after every login result and after logout, whatever the outcome.
	/// </summary>
	public event Action FBLoginOrOut;

	public GameObject ShareStatsConfirmed;

	/// <summary>
	/// Set when ShareStats runs while logged out; onLoginComplete clears it and retries the share
	/// once login succeeds.
	/// </summary>
	private bool sharingNeededFromLogin = false;
	/// <summary>
	/// Consumed in onLoginComplete only when the current token holds publish_actions and no login
	/// share was pending.
	/// </summary>
	private bool sharingNeededFromPermissions = false;

	/// <summary>
	/// Last known grant state per permission name; only publish_actions is recorded.
	/// </summary>
	public Dictionary<string, bool> permisos = new Dictionary<string, bool>();

	void Awake(){
		if (FB.IsInitialized) {
			FB.ActivateApp();
		} else {
			FB.Init(() =>
				{
					FB.ActivateApp();
				});
		}
	}

	void Start () {
		_instance = this;
	}
		
	public void onInitComplete(){
		FB.ActivateApp();
		CallPermissionCheck ();
	}
		
	// Call FB API for permissions
	void CallPermissionCheck()
	{
		FB.API("/me/permissions", HttpMethod.GET, PermissionCallback);
	}
	// Handle response
	void PermissionCallback(IGraphResult result)
	{
		// The data array holds one entry per permission with permission and status fields. A
		// publish_actions entry that isn't granted triggers a publish login before its state is
		// stored. The entry is added or overwritten, so repeated checks don't throw on a duplicate
		// key.
		if (String.IsNullOrEmpty (result.Error)) {
			Debug.Log ("Get user's permissions was successful!");
			Debug.Log ("Result: " + result.RawResult);
			var responseObject = Json.Deserialize (result.RawResult) as Dictionary<string, object>;
			var entries = (List<object>)responseObject ["data"];

			foreach (IDictionary<string, object> ithPer in entries) {
				if (((string)ithPer ["permission"]) == "publish_actions") {
					string status = ((string)ithPer ["status"]);
					if (status != "granted") {
						RequestPermissions ();
					}

					if (!(permisos.ContainsKey ((string)ithPer ["permission"]))) {
						permisos.Add ((string)ithPer ["permission"], status == "granted");
					} else {
						permisos [(string)ithPer ["permission"]] = status == "granted";
					}
				}
			}
		} else {
			Debug.Log ("Error Response:\n" + result.Error);
		}
	}

	public void RequestPermissions(){
		var perms = new List<string>(){"publish_actions"};
		FB.LogInWithPublishPermissions(perms, onLoginComplete);
	}

	public void onLoginComplete(ILoginResult result){
	
		if (FBLoginOrOut != null) {
			FBLoginOrOut ();
		}

		// A share pending from login takes precedence, and the permission-based share runs only
		// when no login share was waiting.
		if (FB.IsLoggedIn) {
			if (sharingNeededFromLogin) {
				sharingNeededFromLogin = false;
				ShareStats ();
			} else if (AccessToken.CurrentAccessToken.Permissions.Contains ("publish_actions") && sharingNeededFromPermissions) {
				sharingNeededFromPermissions = false;
				ShareStats ();

			}
			// The Connected dimension is set only while no share has happened, so it never
			// replaces Shared.
			if (!GameManager._instance.state.sharedToFB)
			{
				AnalyticsEventLauncher.SetCustomDimensionFacebook (AnalyticsEventLauncher.CustomFacebook.Connected);
			}
			AnalyticsEventLauncher.FinnishFBLogin(true, false);
		} else{

			// A failed login without an error string is reported apart from one that carries an
			// error.
			if (string.IsNullOrEmpty (result.Error)) {
				AnalyticsEventLauncher.FinnishFBLogin (false, false);
			} else {
				AnalyticsEventLauncher.FinnishFBLogin (false, true);
			}
		}
	}

	public void Login(){
		AnalyticsEventLauncher.StartFBLogin ();
		var perms = new List<string>(){"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions(perms, onLoginComplete);
	}

	public void LogOut(){
		FB.LogOut ();
		if (FBLoginOrOut != null) {
			FBLoginOrOut ();
		}
		AnalyticsEventLauncher.FBLogoff ();
	}

	/// <summary>
	/// Gathers the stats as formatted strings and marks purchased heroes unlocked. Current heroes
	/// are then overwritten with current, and the result is serialized to JSON.
	/// </summary>
	public string GetShareImageUrl(){

		FBShareData data = new FBShareData ();
		data.dps = GameManager._instance.formatBigNum (GameManager._instance.GetHeroesDPS ());
		data.levelReach = GameManager._instance.level.ToString ();
		data.monstersKilled = GameManager._instance.formatBigNum (GameManager._instance.state.monstersKilled);
		data.totalDragonsKilled = GameManager._instance.formatBigNum (GameManager._instance.state.totalBossKilled);
		data.totalGold =  GameManager._instance.formatBigNum (GameManager._instance.state.totalGold);
		data.totalRelics = GameManager._instance.formatBigNum (GameManager._instance.state.totalRelics);
		data.maxLevelReach = GameManager._instance.state.maxLevel.ToString ();
		data.totalReborns = GameManager._instance.state.prestigesDone.ToString ();

		foreach (string key in HeroManager.instance.PurchasedHeroes) {
			data.heroesUnlocked.Add (key, "unlocked");
		}	
		foreach (KeyValuePair<string, Hero> item in HeroManager.instance.CurrentHeroes) {
			data.heroesUnlocked [item.Key] = "current";
		}

		string json = JsonMapper.ToJson (data);
		// The JSON is UTF-8 encoded, Base64 encoded and URL-escaped into the data parameter, next
		// to the loaded language code. E.g. the JSON {} becomes e30= and then e30%3D.
		string url = "http://highscore.example/TapsDragonsHighScore/?lang=" + LanguageManager.Instance.CurrentlyLoadedCulture.languageCode + "&data=" + Uri.EscapeDataString(Convert.ToBase64String (Encoding.UTF8.GetBytes (json))).Replace("%20", "+");
		Debug.Log (url);
		return url;
	}

	/// <summary>
	/// When logged out, this records the pending share and starts a login, and onLoginComplete then
	/// calls back here.
	/// </summary>
	public void ShareStats(){
		if (FB.IsLoggedIn) {
			if (!(AccessToken.CurrentAccessToken.Permissions.Contains ("publish_actions"))) {
			}

			// CaptureScreenshot writes asynchronously, at the end of the frame, so the file is
			// read in ConfirmShared, frames later.
			Application.CaptureScreenshot ("statsShot.png");

			// The link's image is the stats URL, so the shared preview shows the player's current
			// stats.
			FB.ShareLink (new System.Uri ("https://game-page.example/"), LanguageManager.Instance.GetTextValue("ShareString1") + " " + GameManager._instance.level + " " + LanguageManager.Instance.GetTextValue("ShareString2"), "Taps & Dragons", 
				new System.Uri (GetShareImageUrl()), callback: ShareCallBack);
		} else {
			sharingNeededFromLogin = true;
			Login ();
		}

	}

	private void ShareCallBack(IShareResult result){
		// A share that is neither cancelled nor failed marks the player as having shared, and
		// the confirmation appears two frames later.
		if (!result.Cancelled && string.IsNullOrEmpty (result.Error)) {
			GameManager._instance.state.sharedToFB = true;
			AnalyticsEventLauncher.SetCustomDimensionFacebook (AnalyticsEventLauncher.CustomFacebook.Shared);
			AnalyticsEventLauncher.FBShare ();
			StartCoroutine (ConfirmShared ());
		}
	}

	/// <summary>
	/// Reads the screenshot saved under persistentDataPath before showing the confirmation; if the
	/// file can't be read, ReadAllBytes throws and the confirmation stays hidden.
	/// </summary>
	IEnumerator ConfirmShared(){
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		byte[] ssBytes =  File.ReadAllBytes (Application.persistentDataPath + "/statsShot.png");

		WWWForm wwwForm = new WWWForm ();
		wwwForm.AddField ("message","My AWESOME stats =D");
		wwwForm.AddBinaryData ("source", ssBytes, "statsshot.png", "multipart/form-data");
		ShareStatsConfirmed.SetActive (true);
	}

	void OnPhotoPost(IGraphResult result)
	{
	}

}


/// <summary>
/// JsonMapper turns these fields into the JSON keys of the share URL's data. heroesUnlocked maps
/// each hero key to unlocked or current.
/// </summary>
public class FBShareData{

	public string levelReach = string.Empty;
	public string maxLevelReach = string.Empty;
	public string dps = string.Empty;
	public string totalGold = string.Empty;
	public string monstersKilled = string.Empty;
	public string totalRelics = string.Empty;
	public string totalDragonsKilled = string.Empty;
	public string totalReborns = string.Empty;
	public Dictionary<string, string> heroesUnlocked = new Dictionary<string, string> ();

}
