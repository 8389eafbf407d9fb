/*
 * Logs TimeSpan arithmetic. Add returns a new value and leaves t1 unchanged, so t1' logs 00:00:00,
 * t2 logs 00:00:01, and t3 logs 00:10:00.
 */
using System;
using UnityEngine;

public class TimeSpanTest : MonoBehaviour {


	void Start () {
		TimeSpan t1 = new TimeSpan(0, 0, 0);
		Debug.Log("t1: " + t1.ToString());
		t1.Add(new TimeSpan(0, 0, 1 ));
		Debug.Log("t1': " + t1.ToString());
		TimeSpan t2 = t1.Add(new TimeSpan(0, 0, 1 ));
		Debug.Log("t2: " + t2.ToString());
		TimeSpan t3 = t1.Add(new TimeSpan(0, 0, 600 ));
		Debug.Log("t3: " + t3.ToString());
	}

	// Update is called once per frame
	void Update () {

	}
}
