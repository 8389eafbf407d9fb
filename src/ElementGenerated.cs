/*
 * Moves a spawned element from its spawn point to EndPoint along a DOTween path over secondsOfLife
 * seconds, then destroys it at the same moment. Without a path, it slides by direction every frame
 * instead. Generator fills in EndPoint, GeneratorHeight and GeneratorYPoint right after
 * Instantiate, which is before Start runs. Start reads those values once to build the path and,
 * for sprites, to set sorting order and alpha from height.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Spine.Unity;

public class ElementGenerated : MonoBehaviour {
	public bool usePath = true;
	public bool useRandomPath = true;
	public int NumberOfWayPoints = 3;
	public List<Transform> path;
	public Transform StartPoint;
	public Transform EndPoint;
	public Vector3 direction = new Vector3(1,0,0);
	public float secondsOfLife = 3;
	public float dispersion =0;
	public bool OrderInLayerUsingY;
	public float GeneratorHeight;
	public float GeneratorYPoint;
	private Vector3[] pathArray;
	private Vector3 auxPosPath;
	public bool usingSpine;
	[HideInInspector]
	public SkeletonAnimation skeletonAnimation;
	[HideInInspector]
	public SpriteRenderer rend;
	// Use this for initialization
	void Start () {
		// Negative inspector values are made positive, so -2 behaves like 2.
		dispersion = (dispersion<0)?-dispersion:dispersion;
		NumberOfWayPoints = (NumberOfWayPoints < 0) ? -NumberOfWayPoints : NumberOfWayPoints;
		secondsOfLife = (secondsOfLife < 0) ? -secondsOfLife : secondsOfLife;
		StartPoint = transform;
		Vector3 aux = EndPoint.position;
		aux.Set(EndPoint.position.x,transform.position.y,EndPoint.position.z);
		if(usingSpine){
			skeletonAnimation = GetComponent<SkeletonAnimation>();
		}else{
			rend = GetComponent<SpriteRenderer>();
		}
		if(OrderInLayerUsingY){
			if(!usingSpine){
				// Higher elements get a higher sorting order: y = 2.35 gives (int)23.5 = 23.
				rend.sortingOrder = (int)(transform.position.y * 10f);
				Color alphaaux = rend.color;
				// Alpha is the element's place in [GeneratorYPoint - h, GeneratorYPoint + h]. With
				// Y = 0 and h = 4, y = 2 gives 0.75. Generator spawns within ±h/2, so alpha stays
				// in 0.25 to 0.75.
				alphaaux.a = Mathf.InverseLerp((GeneratorYPoint - GeneratorHeight),(GeneratorYPoint + GeneratorHeight),transform.position.y);
				rend.color = alphaaux;
			}
			
		}
		if(usePath){
			if(useRandomPath){
				pathArray = new Vector3[NumberOfWayPoints];
				for (var i = 0; i < NumberOfWayPoints; i++)
				{
					if(i==0){
						pathArray [i] = StartPoint.position;
					}else if(i==NumberOfWayPoints-1){
						pathArray [i] = EndPoint.position;
					}else{
						// Interior points sit at i/(N-1) of the way. With 3 points the middle one is
						// halfway.
						auxPosPath = Vector3.Lerp(StartPoint.position, EndPoint.position, i*1f/(NumberOfWayPoints-1));
						// Each interior waypoint is jittered by up to ±dispersion/2 on x and y.
						// The end points stay exact.
						if(dispersion > 0){
							auxPosPath.x += Random.Range(-dispersion/2, dispersion/2);
							auxPosPath.y += Random.Range(-dispersion/2, dispersion/2);
						}
						pathArray [i] = auxPosPath;
					}
				}
			}else{
				pathArray = new Vector3[path.Count];
				for (var i = 0; i < path.Count; i++)
				{
					pathArray [i] = path[i].position;
				}
			}
			// The tween lasts as long as the object lives, so the element reaches its last
			// waypoint just as Destroy removes it.
			transform.DOPath(pathArray,secondsOfLife);
		}
		Destroy(gameObject,secondsOfLife);
	}
	
	// Update is called once per frame
	void Update () {
		if(!usePath){
			// Translate uses local space by default, and the step is per frame, not per second.
			transform.Translate(direction);
		}
	}
}
