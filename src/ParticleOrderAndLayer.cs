using UnityEngine;

/// <summary>
/// At Start, sets this particle system's renderer sorting layer and order from the inspector
/// fields.
/// </summary>
public class ParticleOrderAndLayer : MonoBehaviour {
	private ParticleSystem ps;
	public string SortingLayerName = "Scenario";
	public int SortingOrder = 9999;
	// Use this for initialization
	void Start () {
		ps = this.GetComponent<ParticleSystem>();
		ps.GetComponent<Renderer>().sortingLayerName = SortingLayerName;
		ps.GetComponent<Renderer>().sortingOrder = SortingOrder;
	}
}
