using UnityEngine;

/// <summary>
/// While its renderer is visible, turns the object toward the main camera, then overrides chosen
/// local Euler angles with fixed values.
/// </summary>
public class LookAtPlayerOnVisible : MonoBehaviour {
	public bool inverse;
	public bool isVisible;
	public bool enableFixXAngle = true;
	public bool enableFixYAngle = true;
	public bool enableFixZAngle = true;
	private Vector3 v = new Vector3();
	public float fixXAngle;
	public float fixYAngle;
	public float fixZAngle;
	
	// Update is called once per frame
	void Update () {
		if(isVisible && Camera.main != null){
			transform.LookAt(Camera.main.transform);
			v = transform.localEulerAngles;
			v.x = (enableFixXAngle) ? fixXAngle : v.x;
			v.z = (enableFixZAngle) ? fixZAngle : v.z;
			if (enableFixYAngle) {
				v.y = fixYAngle;
			} else if (inverse) {
				v.y += 180;
				v.y = v.y%360;
			}
			transform.localEulerAngles = v;
		}
	}
	void OnBecameVisible() {
		isVisible = true;
	}

	void OnBecameInvisible() {
		isVisible = false;
	}
}
