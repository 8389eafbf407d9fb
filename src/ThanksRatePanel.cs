/*
 * On start, hides the rating panel, then after two seconds hides itself and its parent object.
 */
using UnityEngine;
using System.Collections;

public class ThanksRatePanel : MonoBehaviour {

	public RatePanel ratePanel;

	// Use this for initialization
	void Start () {
		ratePanel.gameObject.SetActive(false);
		StartCoroutine(Time_Waiting());
	}
	
	IEnumerator Time_Waiting(){
		yield return new WaitForSeconds(2.0F);
		Hide();
	}
	
	public void Hide(){
		gameObject.SetActive(false);
		transform.parent.gameObject.SetActive(false);
	}
}
