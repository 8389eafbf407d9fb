/*
 * Sets up one level phase. Awake finds the LevelFaseManager and world camera when they are
 * unassigned, saves the camera's starting position, and fills monsterSpawnPoints from the scene
 * hierarchy when the array is empty or shorter than the phase count. CameraShake shakes the camera
 * for half a second, then puts it back at the saved position. Gizmos show the spawn points as a
 * closed loop, with a line from the middle of each edge to cilinder.
 */
using UnityEngine;
using DG.Tweening;

public class LevelFase : MonoBehaviour {
	public LevelFaseManager LFManager;
	public GameObject[] monsterSpawnPoints; 
	public GameObject cilinder;


	public Transform cameraTransform;
	public Vector3 cameraPostion;
	public Tweener tw;

		// Use this for initialization
		void Awake () {
		if(LFManager==null)
		{
			LFManager = GameObject.FindObjectOfType<LevelFaseManager>();
		}

		if(cameraTransform==null)
		{
			cameraTransform = LFManager.gManager.WorldCamera.transform;
			// The position is saved only when the camera is looked up here; a camera set in the
			// inspector keeps the serialized cameraPostion.
			cameraPostion= cameraTransform.position;
				}

		if(monsterSpawnPoints == null || monsterSpawnPoints.Length==0)
		{
            var points = new System.Collections.Generic.List<GameObject>();
			// Spawn points are taken from the first child of child 1, from its first child
			// up to numberOfPhases or its last child.
			for(int i=0;i<LFManager.numberOfPhases && i<transform.GetChild(1).GetChild(0).childCount;i++)
			{
                points.Add(transform.GetChild(1).GetChild(0).GetChild(i).gameObject);
			}
            monsterSpawnPoints = points.ToArray();
		}
		else
			 if(monsterSpawnPoints.Length < LFManager.numberOfPhases)
		{
            var points = new System.Collections.Generic.List<GameObject>();
            // The count is capped by the number of children, so the rebuilt array can still be
            // shorter than numberOfPhases.
            for (int i = 0; i < LFManager.numberOfPhases && i < transform.GetChild(1).GetChild(0).childCount; i++)
			{
                points.Add(transform.GetChild(1).GetChild(0).GetChild(i).gameObject);
			}
            monsterSpawnPoints = points.ToArray();
		}
	
	}

	public void CameraShake()
	{

		if(tw!=null)
		{
			// Completing the running shake fires its OnComplete, so the camera returns to its
			// saved position before the new shake starts from there.
			tw.Complete();
		}

		// The shake lasts 0.5 seconds with strength 0.3, vibrato 10 and randomness 90, and does
		// not snap to whole units.
		tw = cameraTransform.DOShakePosition(0.5f,0.3f,10,90,false).OnComplete(resetPosition);

	}

	void resetPosition()
	{
		cameraTransform.position = cameraPostion;
	}



	void OnDrawGizmos()
	{
		if(monsterSpawnPoints.Length==0) return;
		// Each pass joins point i to point i+1. The lines after the loop close the ring, so three
		// points give edges 0-1, 1-2 and 2-0.
		for (int i=0;i<monsterSpawnPoints.Length-1;i++)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(monsterSpawnPoints[i].transform.position,monsterSpawnPoints[i+1].transform.position);
			Gizmos.color = Color.green;
			Gizmos.DrawLine((monsterSpawnPoints[i].transform.position+monsterSpawnPoints[i+1].transform.position)/2f,cilinder.transform.position);
		}
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(monsterSpawnPoints[monsterSpawnPoints.Length-1].transform.position,monsterSpawnPoints[0].transform.position);
		Gizmos.color = Color.green;
		Gizmos.DrawLine((monsterSpawnPoints[monsterSpawnPoints.Length-1].transform.position+monsterSpawnPoints[0].transform.position)/2f,cilinder.transform.position);
	}
}
