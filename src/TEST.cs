using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TEST : MonoBehaviour {

	private Canvas c;
	// Use this for initialization
	void Start () {
		c = this.GetComponent<Canvas>();
		// Started by name, so StopCoroutine("ToggleCanvas") can end it.
		StartCoroutine("ToggleCanvas");
	}

	private IEnumerator ToggleCanvas(){
		while (true) {
			// Toggles this object's Canvas every 7 seconds for as long as the object is active.
			yield return new WaitForSeconds (7);
			c.enabled = !c.enabled;
		}
	}
}
