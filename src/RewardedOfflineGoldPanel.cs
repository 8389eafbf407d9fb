/*
 * Shows or hides this panel's parent object as a whole.
 */
using UnityEngine;

public class RewardedOfflineGoldPanel : MonoBehaviour {

	public void Show() {
		transform.parent.gameObject.SetActive (true);
	}
	
	public void Hide () {
		transform.parent.gameObject.SetActive (false);
	}
}
