/*
 * Runs one hero's part in a fusion sequence. On start it parents a first glow to the hero, plays a
 * looping Idle animation, and after 0.7 seconds asks the FusionController every frame to move this
 * hero (flag h1) to state 1. Once the controller accepts, it adds a second glow and waits for the
 * HeroFusionFade on the same object to reach state 2. It then tweens to the world origin, follows
 * the controller's path while shrinking to zero, and destroys itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HeroFusionBehaviour : MonoBehaviour {

	[HideInInspector]
	public HeroFusionFade fade;
	public string heroKey = string.Empty;
	public FusionController fController;
	public Spine.Unity.SkeletonAnimation skeletonAnimation;
	public GameObject FusionGlow2;
	public GameObject FusionGlow1;
	private GameObject FusionGlow1_Instance;
	private GameObject FusionGlow2_Instance;
	public bool h1;


	// Use this for initialization
	void Start () {
		skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
		// HeroFusionFade must sit on the same object, since the coroutine writes fade.state at
		// once and later polls it.
		fade = GetComponent<HeroFusionFade>();
		FusionGlow1_Instance = Instantiate(FusionGlow1,transform.position,transform.rotation);
		FusionGlow1_Instance.transform.parent = this.transform;
		// The glow is placed in local space, so it stays 4 units above and 1 unit in front of the
		// hero as the hero moves and scales.
		FusionGlow1_Instance.transform.localPosition = new Vector3(0,4,-1);
		StartCoroutine(AnimationFusion_Coroutine());

	}

	IEnumerator AnimationFusion_Coroutine()
	{
		fade.state = 0;
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Idle", true);
		yield return new WaitForSeconds(0.7f);
		while(true)
		{
			// TryChangeState can refuse, so the request is repeated once per frame until it
			// returns true; only then does the second glow appear.
			if(fController.TryChangeState(h1,1))
			{
				FusionGlow2_Instance = Instantiate(FusionGlow2,transform.position,transform.rotation);
				FusionGlow2_Instance.transform.parent = this.transform;
				FusionGlow2_Instance.transform.localPosition = new Vector3(0,4,-1);
				break;
			}
			yield return new WaitForEndOfFrame();
		}


		// This component never sets fade.state to 2 itself, so this wait ends only when something
		// else changes that field.
		while(fade.state != 2)
		{

			yield return new WaitForEndOfFrame();
		}


			transform.DOMove(Vector3.zero, 2f).OnComplete(callbackMove);

	}


	// Update is called once per frame
	public void Update () {
	
	}

	public void callbackMove()
	{
		fController.GoToGame();
		transform.DOPath(fController.pathNewHero, 2f, PathType.CatmullRom, PathMode.Full3D, 5);
		transform.DOScale(0, 2f).OnComplete(callbackFinish);
		// The 1.8 second wait is shorter than the 2 second scale tween, so FinishAnimation runs
		// before callbackFinish destroys this object.
		StartCoroutine(UnlockHeroCountDown());
	}	

	IEnumerator UnlockHeroCountDown()
	{
		yield return new WaitForSeconds(1.8f);
		fController.FinishAnimation();
		
	}
	
	public void callbackFinish()
	{
		Destroy(this.gameObject);
	}

}
