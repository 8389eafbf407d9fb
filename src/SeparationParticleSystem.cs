using UnityEngine;

/// <summary>
/// Each frame, gives this particle system a sorting order on the "Scenario" layer from its full 3D
/// distance to the camera. Nearer means a higher order, as in Separation.
/// </summary>
public class SeparationParticleSystem : MonoBehaviour {

	public string SortingLayerName;

	private ParticleSystem ps;
	public Transform cam;
	// Use this for initialization

	void Start () {
		if (cam == null)
		{
			cam = GameManager._instance.WorldCamera.transform;
		}
		ps = this.GetComponent<ParticleSystem> ();
		ps.GetComponent<Renderer> ().sortingLayerName = "Scenario";
	}

	// Update is called once per frame
	void Update () {
		ps.GetComponent<Renderer> ().sortingOrder = -(int)(Vector3.Distance(this.transform.position, cam.position) * 100);

	}
}
