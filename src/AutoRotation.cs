/*
 * While rotate is set, turns the object every frame by speed degrees about the local axis a.
 */
using UnityEngine;

public class AutoRotation : MonoBehaviour 
{
	public float speed;
	public bool rotate;
	public Vector3 a = new Vector3 (1f, 0f, 0f);

	void Update () 
	{
		if (rotate)
		{
			transform.Rotate(a, speed);
		}
	}
}
