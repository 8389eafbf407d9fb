/*
 * Wipes progress on start. It writes a fresh GameState that keeps only total play time to the save
 * file and the cloud save, resets bonuses and pending gold, and then reloads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using LitJson;
using System;

public class DeleteGameAndRestart : MonoBehaviour {

	// Use this for initialization
	void Start () {

		GameState gs = GameManager._instance.state;
		double totalPlayed = gs.totalTimePlayed;
		GameState savedState = new GameState ();
		savedState.totalTimePlayed = totalPlayed;
		Bonuses.RESET ();

		string jsonString = LitJson.JsonMapper.ToJson (savedState);
		File.WriteAllText (GameManager.getFilePath (), jsonString);	
		PlayerPrefs.SetString ("pendingGold", "0");
		// The TimeSpan is built from whole seconds, so fractional play time is dropped from the
		// cloud save's played time.
		GPManager.instance.SaveGame (jsonString, new TimeSpan (0, 0, (int)totalPlayed));
		SceneManager.LoadScene ("Game");
	}

}
