/*
 * Plays the hero fusion sequence. LoadHeroes darkens the background, spawns fusion copies of the
 * two source heroes, computes the arc the resulting hero follows and removes the two sources from
 * HeroManager. The spawned copies report animation steps through TryChangeState, which advances
 * both fades only when both reach the same state, keeping them in step. FinishAnimation reveals
 * the resulting hero and hides this controller.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FusionController : MonoBehaviour {

	public MenuButton menuHeroesButton;

	public string k1;
	public string k2;
	public string kResult;

	public Transform heroe1Position;
	public Transform heroe2Position;

	public HeroFusionBehaviour heroe1;
	public HeroFusionBehaviour heroe2;

	public SpriteRenderer background;
	public Image backgroundUI;

	public ParticleSystem s1;
	public ParticleSystem s2;

	public Vector3[] pathNewHero;

	public AudioSource aSource_Fusion;

	int state_h1;
	int state_h2;

	// Use this for initialization
	void Start () {
		background.DOColor (new Color(0f,0f,0f,1), 1f);
		backgroundUI.gameObject.SetActive (true);
	}

	public void LoadHeroes(string h1, string h2, string hfinal ){

		menuHeroesButton.Pressed ();

		state_h1 = 0;
		state_h2 = 0;

		k1 = h1;
		k2 = h2;
		kResult = hfinal;
		aSource_Fusion.Play ();
		background.DOColor (new Color(0f,0f,0f,1), 1f);
		backgroundUI.gameObject.SetActive (true);

		// getBehaviorFromKey returns null for an unknown key, and Instantiate below then throws
		// when reading its gameObject.
		HeroFusionBehaviour hero1 = getBehaviorFromKey (k1);
		HeroFusionBehaviour hero2 = getBehaviorFromKey (k2);


		heroe1 = Instantiate (hero1.gameObject, heroe1Position.position, heroe1Position.rotation).GetComponent<HeroFusionBehaviour>();
		heroe2 = 	Instantiate (hero2.gameObject, heroe2Position.position, heroe2Position.rotation).GetComponent<HeroFusionBehaviour>();
		heroe1.transform.localPosition = heroe1Position.localPosition;
		heroe2.transform.localPosition = heroe2Position.localPosition;
		heroe1.fController = this;
		// Only the first copy is flagged h1, which is how TryChangeState tells the two callers
		// apart.
		heroe1.h1 = true;
		heroe2.fController = this;

		CalculatePathNewHero ();
		// The source heroes are removed only after their copies are spawned and the path for
		// kResult is computed.
		HeroManager.instance.DestroyHero(k1);
		HeroManager.instance.DestroyHero(k2);
	}

	HeroFusionBehaviour getBehaviorFromKey(string key){
		foreach (HeroFusionBehaviour hfb in HeroManager.instance.heroesFusion) {
			if (hfb.heroKey == key) {
				return hfb;
			}
		}
		Debug.LogError ("Se ha intentado acceder a un HeroFusionBehaviour que no existe con la key " + key);
		return null;
	}
	public void CalculatePathNewHero(){
		// The path has three points: the origin, half the appearance position lifted by 0.6, and
		// the appearance position lowered by 0.15. E.g. appearance (2, 1, 0) gives (0, 0, 0), (1,
		// 1.1, 0) and (2, 0.85, 0).
		pathNewHero = new Vector3[3];
		pathNewHero[0] = Vector3.zero;
		pathNewHero[1] = (HeroManager.instance.HeroesByKey[kResult].AparitionPosition/2);
		pathNewHero[1].y+=0.6f;
		pathNewHero[2] = HeroManager.instance.HeroesByKey[kResult].AparitionPosition;
		pathNewHero[2].y-=0.15f;		
	}

	public void GoToGame(){
		background.DOColor (new Color(1f,1f,1f,0), 1f);
		backgroundUI.gameObject.SetActive (false);
	}

	public void FinishAnimation(){
		HeroManager.instance.CurrentHeroes[kResult].gameObject.SetActive (true);
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Stores the caller's next state and applies it to both fades only once both heroes hold the
	/// same value, returning false while one is still behind.
	/// </summary>
	public bool TryChangeState(bool h1, int nextState){

		if (h1) {
			state_h1 = nextState;
		} else {
			state_h2 = nextState;
		}

		if (state_h1 == state_h2) {
			
			heroe1.fade.state = nextState;
			heroe2.fade.state = nextState;

			return true;
		} else {
			return false;
		}
	}
}
