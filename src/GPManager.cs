using UnityEngine;
using System;
using System.Text;
using LitJson;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Google Play Games: makes it the social platform, signs the player in at start, shows the
/// achievements and the saved games, and keeps a cloud copy of the save. It survives scene loads
/// (BorrarPartida saves through it); a second one from a reloaded scene removes itself.
/// </summary>
public class GPManager : MonoBehaviour {

	public static GPManager instance;
	const string saveName = "GameSave";

	void Awake () {
		if (instance != null && instance != this) {
			Destroy (this);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		PlayGamesPlatform.Activate ();
	}

	void Start () {
		if (instance == this && !Social.localUser.authenticated)
			AuthenticateLocalUser ();
	}

	public void AuthenticateLocalUser () {
		Social.localUser.Authenticate ((bool success) => {
			Debug.Log ("Google Play sign-in: " + success);
		});
	}

	public void ShowAchievementsUI () {
		Social.ShowAchievementsUI ();
	}

	/// <summary>Cloud-saves the current game, as the local save just wrote it.</summary>
	public void SaveGame () {
		GameState state = GameManager._instance.state;
		SaveGame (JsonMapper.ToJson (state), TimeSpan.FromSeconds (state.totalTimePlayed));
	}

	/// <summary>Only for a signed-in player; the open and the commit answer later.</summary>
	public void SaveGame (string json, TimeSpan totalPlayTime) {
		if (!Social.localUser.authenticated)
			return;
		ISavedGameClient savedGames = PlayGamesPlatform.Instance.SavedGame;
		byte[] data = Encoding.UTF8.GetBytes (json);
		savedGames.OpenWithAutomaticConflictResolution (saveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
			(SavedGameRequestStatus status, ISavedGameMetadata game) => {
				if (status != SavedGameRequestStatus.Success) {
					Debug.Log ("Cloud save open failed: " + status);
					return;
				}
				SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder ()
					.WithUpdatedPlayedTime (totalPlayTime)
					.WithUpdatedDescription ("Saved " + DateTime.Now.ToString ("yyyy-MM-dd HH:mm"))
					.Build ();
				savedGames.CommitUpdate (game, update, data, (SavedGameRequestStatus commitStatus, ISavedGameMetadata saved) => {
					Debug.Log ("Cloud save: " + commitStatus);
				});
			});
	}

	public void ShowSelectUI () {
		PlayGamesPlatform.Instance.SavedGame.ShowSelectSavedGameUI ("Saved games", 4, false, false, (SelectUIStatus status, ISavedGameMetadata game) => {
			if (status == SelectUIStatus.SavedGameSelected)
				Debug.Log ("Cloud save selected: " + game.Filename + ", played " + game.TotalTimePlayed);
			else
				Debug.Log ("Saved games UI closed: " + status);
		});
	}
}
