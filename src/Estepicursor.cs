/*
 * An endless coroutine started in Start shows the estepi object for five seconds, hides it for
 * SecondsBetween seconds, and repeats.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Estepicursor : MonoBehaviour
{	
	public bool moving;
	public float SecondsBetween;
	public GameObject estepi;

	void Start()
	{
		StartCoroutine(MoveEstepi());
	}
	private IEnumerator MoveEstepi()
	{
		while (true)
		{
			estepi.SetActive(true);
			yield return new WaitForSeconds(5f);
			estepi.SetActive(false);
			yield return new WaitForSeconds(SecondsBetween);
		}
	}
}
