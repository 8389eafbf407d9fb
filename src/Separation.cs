using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Pushes a scenery element away along local z when it comes closer to the camera than
/// Desplazamiento. Its child's sprite or Spine renderer gets a sorting order from the z distance.
/// GameManager supplies a default camera and whether the renderer is shown at all.
/// </summary>
public class Separation : MonoBehaviour {
	public float Desplazamiento = 8;
	public Transform cam;
	public bool inverse;
	public Vector2 RandomTimeMove = new Vector2(2,4);
	private float ammount = 0;
	private float distanceToCamera = 0;
	private Vector3 baseTrans;
	private SpriteRenderer SRenderer;
	public bool usingSpine;
	public SkeletonAnimation skanim;
	private bool moving;
	public bool firstEnable = true;
	public bool FixedToScene; //disables this effect
	public bool AnimationLoopForever;

	// Use this for initialization
	void Start () {
		if (cam == null)
		{
			cam = GameManager._instance.WorldCamera.transform;
		}
		baseTrans = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		// The sign of the starting local z picks which way Update pushes the object.
		inverse = transform.localPosition.z > 0;
		if(usingSpine){
			// The renderer is expected on the first child. Without a child, GetChild throws.
			skanim = transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>();
			skanim.GetComponent<Renderer>().sortingLayerName = "Scenario";
			skanim.enabled = GameManager.EnableSeparations;
			skanim.state.SetAnimation(0, "Move", true);
		}else{
			SRenderer = transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
			SRenderer.sortingLayerName = "Scenario";
			SRenderer.enabled = GameManager.EnableSeparations;
		}
		// Marks Start as done. The first OnEnable runs before Start and must not reset to a
		// baseTrans that isn't set yet.
		firstEnable = false;
	}

	void OnEnable()
	{
		if (firstEnable == false)
		{
			transform.localPosition = baseTrans;
			// On re-enable, the element goes back to its base spot with a random z offset in
			// [-0.1, 0.1].
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + Random.Range(-0.1f, 0.1f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		ammount = Mathf.Abs(this.transform.position.z - cam.position.z);
		distanceToCamera = ammount;
		ammount -= Desplazamiento;
		// With Desplazamiento 8 and a z distance of 5, ammount is -3. Local z becomes base - 3, or
		// base + 3 when inverse.
		if(ammount < 0 && !FixedToScene){
			transform.localPosition = new Vector3(baseTrans.x, baseTrans.y, baseTrans.z + (inverse ? -ammount : ammount));
		}
		if (!usingSpine)
		{
			// Nearer objects draw on top: a distance of 5 gives order -500.
			SRenderer.sortingOrder = -(int)(distanceToCamera*100);
		}
		else
		{
			skanim.GetComponent<Renderer>().sortingOrder = -(int)(distanceToCamera*100);
		}
		
	}
	private IEnumerator AnimationMove(){
		while (moving) {
			if(!AnimationLoopForever){
				skanim.state.SetAnimation(0, "Move", true);
				yield return new WaitForSeconds (Random.Range (99999,99999));
			}else{
				skanim.state.SetAnimation(0, "Move", true);
				yield return new WaitForSeconds (Random.Range (RandomTimeMove.x,RandomTimeMove.y));
			}
		}
		skanim.state.AddAnimation(0,"Idle",true,0);
	}
}
