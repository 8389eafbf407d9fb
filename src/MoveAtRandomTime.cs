using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Loops forever: plays the particles, waits a random time, then tweens to EndPoint. When the tween
/// ends it stops the particles and snaps back to StartPoint.
/// </summary>
public class MoveAtRandomTime : MonoBehaviour {
	public Transform StartPoint;
	public Transform EndPoint;
	public float durationMove;
	public float TimeBetweenMoves;
	public float TimeBetweenMovesDeviation;
	private ParticleSystem p;
	// Use this for initialization
	void Start () {
		p = GetComponent<ParticleSystem>();
		StartCoroutine(moves());
	}

	IEnumerator moves () {
		while (true) {
			p.Play();
			// With TimeBetweenMoves 5 and deviation 2, the wait falls between 3 and 7 seconds.
			yield return new WaitForSeconds (Random.Range(TimeBetweenMoves-TimeBetweenMovesDeviation,TimeBetweenMoves+TimeBetweenMovesDeviation));
			transform.DOMove(EndPoint.position,durationMove).OnComplete(()=>{
				p.Stop();
				this.transform.position = StartPoint.position;
			});
		}
	}
}
