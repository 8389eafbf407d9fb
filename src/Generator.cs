/*
 * Spawns random prefabs from elements at random intervals, each at a random point in a width ×
 * height box centred on this object. Each new element is set up to fly to EndPosition. The editor
 * gizmo outlines that same box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Generator : MonoBehaviour {

	public List<GameObject> elements;
	public float minSeconds;
	public float maxSeconds = 1;
	public float height;
	public float width;
	public bool startOnStart = true;
	private bool isLaunched;
	public Transform EndPosition;
	public bool drawGizmos = true;
	Vector3 pos;
	GameObject e;
	Vector3 aux1;
	Vector3 aux2;
	Vector3 aux3;
	Vector3 aux4;

	// Use this for initialization
	public void Start () {
		if(startOnStart){
			Launch();
		}
	}
	
	/// <summary>
	/// Runs until the object stops it. Each prefab needs an ElementGenerated component, and
	/// elements must not be empty. The integer Random.Range excludes its upper bound, so the index
	/// runs from 0 to Count-1.
	/// </summary>
	IEnumerator StartGeneration () {
		while(true){
			yield return new WaitForSeconds (Random.Range(minSeconds,maxSeconds));

			pos = transform.position;
			pos.x += Random.Range(-width/2,width/2);
			pos.y += Random.Range(-height/2,height/2);
			e = Instantiate(elements[Random.Range(0,(elements.Count))],pos,transform.rotation);
			e.transform.parent = transform;
			ElementGenerated el = e.GetComponent<ElementGenerated>();
			el.EndPoint = EndPosition;
			el.GeneratorHeight = height;
			el.GeneratorYPoint = transform.position.y;
			// el.rend is only assigned in the element's Start, so it is read after this yield
			// rather than right after Instantiate.
			yield return new WaitForEndOfFrame();
			if(!el.usingSpine){
				el.rend.sortingLayerName = "Clouds";
			}
		}
	}
	public void Launch(){
		// The flag makes repeated Launch calls, including the one from Start, run a single
		// coroutine.
		if(!isLaunched){
			isLaunched = true;
			StartCoroutine(StartGeneration ());
		}
	}

	public void OnDrawGizmos()
	{
		if(drawGizmos){
			aux1 = new Vector3(-width/2,height/2,0);
			aux2 = new Vector3(width/2,height/2,0);
			// Corners are the position minus each aux. With width 4 and height 2 they are (2,-1),
			// (-2,-1), (-2,1) and (2,1), which trace the spawn box.
			aux3 = -aux1;
			aux4 = -aux2;

			Gizmos.DrawLine(transform.position - aux1, transform.position - aux2);
			Gizmos.DrawLine(transform.position - aux2, transform.position - aux3);
			Gizmos.DrawLine(transform.position - aux3, transform.position - aux4);
			Gizmos.DrawLine(transform.position - aux4, transform.position - aux1);
		}
	}
}
