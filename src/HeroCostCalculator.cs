/*
 * On start, adds heroBaseCost × 1.075^i for each i from 0 through heroMaxLevel into resultado.
 */
using UnityEngine;

public class HeroCostCalculator : MonoBehaviour {

	public double heroBaseCost;
	public int heroMaxLevel;
	public double resultado = 0;
	
	void Start () 
	{	
		for(int i = 0; i <= heroMaxLevel; i++)
		{
			resultado += heroBaseCost * System.Math.Pow(1.075, i);
		}
	}
	
	void Update () {
	
	}
}
