/*
 * Destroys its GameObject on request, either at once or after a delay, or by itself from Awake
 * after DestroyCountDown seconds when DestroyCountDownOnAwake is set.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

	public bool DestroyCountDownOnAwake = false;
	public float DestroyCountDown;

	public void Awake()
	{
		if (DestroyCountDownOnAwake) {
			DestroyGameObject (DestroyCountDown);
		}
	}

	public void DestroyGameObject()
	{
		Destroy (gameObject);
	}

	public void DestroyGameObject(float seconds)
	{
		Destroy (gameObject, seconds);
	}

}
