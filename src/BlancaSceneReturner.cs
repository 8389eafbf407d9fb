/*
 * Loads the "Game" scene as soon as this component starts, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class BlancaSceneReturner : MonoBehaviour {

	void Start () {
        SceneManager.LoadScene("Game");
	}
	
}
