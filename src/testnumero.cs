using UnityEngine;
using System;

public class testnumero : MonoBehaviour {

	void Start () {
		int level = 2500;
		// Up to level 156 only the 1.57 factor grows; each level beyond multiplies by 1.17
		// instead.
		Debug.Log("El numero es: " + 30d * Math.Pow(1.57, Math.Min(level, 156)) * Math.Pow(1.17, Math.Max(0, level - 156)));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
