/*
 * Each frame clamps factorActualTime to 0–100 and writes it to Unity's global time scale.
 */
using UnityEngine;

public class ControlTime : MonoBehaviour 
{
    public float factorActualTime = 1.0f;

	void Update () 
    {
        factorActualTime = Mathf.Clamp(factorActualTime, 0f, 100f);
        Time.timeScale = factorActualTime;
	}
}
