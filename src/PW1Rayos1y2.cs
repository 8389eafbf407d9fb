/*
 * Plays a flash on the Fade image and then hands off to the lightning effect. BlinkFade tints the
 * image white, waits 0.2 s and darkens it, after which it clears. InstantiateThander spawns the
 * thander prefab beside this object, returns yami to idle, ends the super hit power and removes
 * this object after 0.1 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class PW1Rayos1y2 : MonoBehaviour {

	public Image Fade;
	public GameObject thander;
	public Yami yami;
	public Tween actual;
	private bool Normal;

	public void BlinkFade(){
		StartCoroutine (BlinkFadeCoroutine ());
	}
	
	IEnumerator BlinkFadeCoroutine(){
		// Completing the current tween snaps it to its end color before the next one starts.
		if (actual != null) {
			actual.Complete ();
		}
		actual=Fade.DOColor(new Color(1,1,1,180F/255F),0.1F);
		yield return new WaitForSeconds(0.2F);
		BlackFade ();
	}
	
	public void BlackFade(){
		if (actual != null) {
			actual.Complete ();
		}
		// After the dark fade, the fade clears back, once (NormalFade sets Normal).
		actual=Fade.DOColor(new Color(0,0,0,75F/255F),0.2F).OnComplete(ValidateNormalFade);

	}
	private void NormalFade(){
		if (actual != null) {
			actual.Complete ();
		}
		Normal = true;
		actual=Fade.DOColor(new Color(1,1,1,0),0.1F);
	}
	private void ValidateNormalFade(){
		if (!Normal) {
			NormalFade ();
		}
	}
	
	public void InstantiateThander(){
		Instantiate(thander).transform.parent=this.transform.parent;
		yami.AnimationStartIdle ();
		GameManager._instance.PWSuperHit.FinishPowerAnimation ();
		Destroy (this.gameObject, 0.1F);
	}

}
