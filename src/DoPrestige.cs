/*
 * Labels the next rebirth as the prestige name plus one more than prestiges done, then calls
 * Prestigio.
 */
using UnityEngine.UI;
using UnityEngine;
using SmartLocalization;

public class DoPrestige : MonoBehaviour {

	public Text reborn;

	public void Do() {
		reborn.text = LanguageManager.Instance.GetTextValue("Prestige.Name") + (GameManager._instance.state.prestigesDone + 1);
		GameManager._instance.Prestigio ();
	}
}
