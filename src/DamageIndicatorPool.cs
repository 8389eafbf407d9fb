/*
 * Cycles through a fixed ring of damage indicators, launching the next one on each hit.
 */
using UnityEngine;

public class DamageIndicatorPool : MonoBehaviour {

	public DamageIndicatorBehaviour[] Indicators;
	int current;

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// current wraps to 0 after the last indicator, so with 4 indicators the fifth hit reuses the
	/// first, even if its animation is still playing.
	/// </summary>
	public void SendIndicator(double ammount, bool isCritical = false)
	{
		Indicators [current].Launch (ammount, isCritical);
		current ++;
		current = current % Indicators.Length;
	}

}
