using UnityEngine;
using System.Collections;
using DG;
using DG.Tweening;
using System;

public class Diamond : MonoBehaviour {

	public double value;
	public GameObject shadow;
	public GameObject GoldParticle;
	public bool collected;
	bool alreadyGetted = false;

	// Use this for initialization
	void Start () {

		// The shadow must be the first child of the diamond.
		shadow = transform.GetChild (0).gameObject;
		// A diamond that is never tapped collects itself after 6 seconds.
		StartCoroutine (AutoGetCoin (6f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	public void GetCoin(){

		// A tap and the 6 second timer may both call this; only the first one counts.
		if (alreadyGetted) return;
		alreadyGetted = true;

		// value is added here and then zeroed, so Collect later adds nothing more.
		GameManager._instance.HardCurrency += value;
		value = 0;
		GameManager._instance.PlayTakeCoinSound();

		Vector3[] path = new Vector3[2];

		path [1] = GameManager._instance.DragonEyeSink.transform.position;
		// The midpoint between the diamond and the sink serves as the CatmullRom waypoint.
		path [0] = (path [1] + transform.position) / 2f;

		transform.DOPath (path, 1f, PathType.CatmullRom, PathMode.TopDown2D, 5).OnComplete (DestroyThis);

		shadow.SetActive (false);
	}

	public IEnumerator AutoGetCoin(float seconds){
		yield return new WaitForSeconds (seconds);
		GetCoin ();
	}


	void OnCollisionEnter(Collision other) {
        
        if (other.gameObject.tag == "CoinFloor") {
            shadow.SetActive(true);
            shadow.GetComponent<SpriteRenderer>().DOColor(new Color(1f, 1f, 1f, 0.5f), 0.5f);
            Vector3 position = transform.position;
            position.Set (transform.position.x, transform.position.y, -2.2f);
            transform.position = position;
        }
	}

	void DestroyThis(){
		Collect ();
		GameObject go = GameObject.Instantiate (GoldParticle);
		go.transform.position = GameManager._instance.DragonEyeSink.transform.position;
		go.transform.parent = GameManager._instance.DragonEyeSink.transform;
		go.transform.localScale = Vector3.one;
		GameManager._instance.PlayWhenUpCoinSound ();
		Destroy (gameObject);
	}

	public void OnDestroy(){
		Collect ();
	}

	public void OnApplicationPause(){
		Collect ();
		GameManager._instance.SaveData();
	}

	/// <summary>
	/// collected guards against crediting twice when DestroyThis, OnDestroy and pause all call
	/// Collect.
	/// </summary>
	public void Collect(){
		if (!collected) {
			GameManager._instance.HardCurrency += value;
			value = 0;
			collected = true;
		}
	}
}
