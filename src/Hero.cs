/*
 * A Unity component for one hero. It prices and buys level-ups, turns a level into damage per
 * second, plays the hero's Spine animations, lands periodic hits on the current monster, and
 * handles death, timed resurrection and ability bonuses. The level setter is the hub: LevelUp
 * writes level, and the setter recomputes DPS and raises LevelChanged. Attacks run from the Cycle
 * coroutine, which starts an animation every timeBetweenAttacks seconds, to state_Event, which
 * deals GetDPS(level)*timeBetweenAttacks when Spine fires an "Attack" event. Abilities add into
 * the shared static Bonuses and this hero's AbilityHeroBonusDPS. Each apply must be matched by an
 * unapply, including the chain through HeroManager.FusionGuide to fused heroes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class Hero : MonoBehaviour {

	/// <summary>
	/// Kinds of passive ability. Each entry of abilities has a matching amount in abilitiesAmmount
	/// at the same index. fusion adds no bonus in any apply or unapply switch; it only has a
	/// description.
	/// </summary>
	public enum AbilityType
	{
		increaseDamage,
		increaseCriticalChance,
		increaseCriticalDamage,
		increaseAllDamage,
		increaseDamageOnBoss,
		increaseChestGold,
		increaseTapDamagePerDPS,
		increaseGoldDropped,
		increaseTapDamage,
		fusion


	}

	/// <summary>
	/// Chooses the branch state_Event takes when the Spine "Attack" event arrives. SPRITE has no
	/// branch there.
	/// </summary>
	public enum AttackType
	{
		STATIC_PARTICLE,
		PROJECTILE,
		MOVE_AND_HIT,
		SPRITE,
		SPINE_ANIMATION
	}

	/// <summary>
	/// Flat damage added to the level-based value in GetDPS before the ability and battle-cry
	/// multipliers scale it.
	/// </summary>
	public float inheritedDamage = 0.0f;

	/// <summary>
	/// Key used to look up this hero in HeroManager (BaseCosts, FusionGuide, HeroesByKey) and as
	/// the prefix of its localization keys.
	/// </summary>
	public string heroKey;

	private SkeletonAnimation skeletonAnimation;



	public AudioSource LevelUpSound;
	public AudioSource[] HitAudioSources;
	[SerializeField]
	private ApparitionPosition.PositionInOutScene _positionInOutScene;
	public ApparitionPosition.PositionInOutScene positionInOutScene
	{
		get
		{
			return _positionInOutScene;
		}
		set
		{
			_positionInOutScene = value;
		}
	}
	/// <summary>
	/// World position of the hero's slot. Awake uses its sign to choose a facing, and MOVE_AND_HIT
	/// attacks tween back to it.
	/// </summary>
	public Vector3 AparitionPosition
	{
		get
		{
			return ApparitionPosition.instance.Position(positionInOutScene);
		}
	}
	public GameObject grave;
    public GameObject resurrectionParticle;
    public GameObject deathParticle;

    public bool alive = true;
	/// <summary>
	/// Only read while alive is false. Update resurrects the hero once the current local time
	/// passes this value.
	/// </summary>
	public DateTime resurrectionTime = DateTime.MinValue;
	public AttackType attackType;
	public Transform EmisorPositionAttackTransform;
	public GameObject StaticParticleAttackPrefab;
    public GameObject AttackProjectilePrefab;
    /// <summary>
    /// Cached by Start from AttackProjectilePrefab. That one object is re-positioned, re-activated
    /// and relaunched on every projectile attack rather than instantiated.
    /// </summary>
    public Projectile AttackProjectilePrefab_projectile;
    public Vector3[] MoveAndHitPosition;
    public bool HitAndStayInLastPosition;
    public GameObject SpriteAnimationAttackPrefab;

	/// <summary>
	/// Parallel to abilities by index. These are the hero level tied to each ability and the extra
	/// factor applied in GetAbilityCost.
	/// </summary>
	public List<int> levelUnlockAbilities;
	public List<float> multiplierUnlockAbilities;

	/// <summary>
	/// abilities, abilitiesAmmount and unlocked are read together by index i. Start logs an error
	/// when the first two differ in length.
	/// </summary>
	public List<AbilityType> abilities;
	public List<float> abilitiesAmmount;
	public List<bool> unlocked;
    public List<Sprite> AbilitiesImages;
    public List<Sprite> AbilitiesImagesGrey;
	public List<string> AbilitiesNames;
    public List<GameObject> jumpParticles;

    public Sprite HeroNormalFaceImage;
    public Sprite HeroHiddenFaceImage;

    public GameObject battleCryParticles;

    public float timeBetweenAttacks = 2f;
	/// <summary>
	/// Level cap. LevelUp refuses to pass it, and IsReadyToFussion reports true once level reaches
	/// it.
	/// </summary>
	public int FusionLevel = 1000;
	public double DPS = 1;
	[NonSerialized]
	public double AbilityHeroBonusDPS;
	private int _level;
	public event System.Action LevelChanged;
    public GameObject levelUpParticle;
    /// <summary>
    /// Game time of the last level-up particle. It throttles particles to one per 0.6 seconds when
    /// levels are bought quickly.
    /// </summary>
    private float lastTimeParticleLevelUp = 0.0f;
    public int level
	{
		get
		{
			return _level;
		}
		// Every write recomputes DPS, then raises LevelChanged. Reaching level 1 (from 0 to 1)
		// refreshes all hero panels instead of spawning the level-up particle.
		set
		{
            _level = value;
            DPS = GetDPS(value);

            if (_level - 1 == 0)
            {
                GameManager._instance.UIcontroller.heroPanelContainers.ForEach((e) => {
                    e.UpdateInfoPanels();
                });


            } else if(lastTimeParticleLevelUp + 0.6f < Time.time)
            {

                // Rate limit: for example, ten level-ups within half a second spawn only the first
                // particle.
                lastTimeParticleLevelUp = Time.time;
                Vector3 pos = transform.position;
                pos.y -= 0.2f;
                GameObject part= Instantiate(levelUpParticle, pos, levelUpParticle.transform.rotation);
                // The particle copies the hero's scale, so a mirrored hero (negative x) gets a
                // mirrored effect.
                part.transform.localScale = transform.localScale;
                part.transform.parent = transform.parent;

            }
			if (this.LevelChanged != null)
				this.LevelChanged();

		}
	}
	public int heroPosition;
	public bool running = false;
	Color FinalColor;

	

	/// <summary>
	/// Heroes whose slot lies at positive x are flipped on the x axis so that they face the other
	/// way.
	/// </summary>
	void Awake()
	{
		if (AparitionPosition.x > 0) {
			Vector3 auxScale = transform.localScale;
			auxScale.x *= -1;
			transform.localScale = auxScale;
		}
		FinalColor = new Color(1f,1f,1f,1f);
	}
	
	void Start()
	{
		// Start moves the object into the scene named "Game", so it lives and is unloaded with
		// that scene.
		SceneManager.MoveGameObjectToScene(this.gameObject, SceneManager.GetSceneByName("Game"));
		skeletonAnimation = GetComponent<SkeletonAnimation>();

        if(AttackProjectilePrefab != null)
        {
            AttackProjectilePrefab_projectile = AttackProjectilePrefab.GetComponent<Projectile>();
        }

        // Finds the first direct child with this exact name. If none exists, battleCryParticles
        // keeps its inspector value, and KillHeroEffect later deactivates it.
        for (int i = 0; i< transform.childCount; i++)
        {
            if(transform.GetChild(i).gameObject.name == "FX Grito Batalla")
            {
                battleCryParticles = transform.GetChild(i).gameObject;
                break;
            }
        }
        // Damage is dealt only through this Spine event hook. Without the subscription, animations
        // would play but no hits would land.
        skeletonAnimation.state.Event += state_Event;
		StartCoroutine("Cycle");
		// Opens a five-second appearance window. During it, LateUpdate fades the materials in and
		// the animation starters return early.
		aparicionTime = true;
		StartCoroutine(apariciontime());
        skeletonAnimation.state.SetAnimation(0, "Idle", true);
        if(abilities.Count != abilitiesAmmount.Count)
        {
            Debug.LogError("El numero de habilidades y las cantidades asignadas no corresponden!!");
        }

        LocalizeStrings();
        UpdateDeadOrAliveGraphics();


	}

	bool aparicionTime;
	/// <summary>
	/// Ends the appearance window after five seconds even if LateUpdate has not yet snapped the
	/// fade to its final values.
	/// </summary>
	IEnumerator apariciontime()
	{
		yield return new WaitForSeconds(5);
		aparicionTime = false;
		
	}
	
	/// <summary>
	/// Overwrites each entry of AbilitiesNames with the text for key heroKey + ".ability" + index.
	/// The list length comes from the inspector, and its initial contents are replaced.
	/// </summary>
	public void LocalizeStrings()
	{
		for(int i = 0; i < AbilitiesNames.Count; i++)
		{
			AbilitiesNames[i] = SmartLocalization.LanguageManager.Instance.GetTextValue(heroKey+".ability" + i);
		}
	}

	float currentFadeValue;
	Color currentColorValue;
	/// <summary>
	/// Each frame during the appearance window, moves _TextureFade 5% of the way toward 0 and
	/// _Color 5% toward opaque white. Once every value is within 0.01 of its target, it snaps both
	/// and ends the window. For example, a fade of 1 is about 0.95 after one frame and about 0.36
	/// after twenty.
	/// </summary>
	void LateUpdate() {
		if(aparicionTime)
		{
			Material[] mArray = skeletonAnimation.GetComponent<Renderer>().materials;
			foreach (Material m in mArray)
			{
				if(m.HasProperty("_TextureFade"))
				{
					m.SetFloat("_TextureFade",Mathf.Lerp(currentFadeValue,0f,0.05f));
					currentFadeValue = m.GetFloat ("_TextureFade");
					
					m.SetColor("_Color",Color.Lerp(currentColorValue,FinalColor,0.05f));
					currentColorValue =  m.GetColor ("_Color");
					
				}
				if(Mathf.Abs(currentFadeValue) < 0.01f &&
				   Mathf.Abs(currentColorValue.a - FinalColor.a) < 0.01 &&
				   Mathf.Abs(currentColorValue.r - FinalColor.r) < 0.01 &&
				   Mathf.Abs(currentColorValue.g - FinalColor.g) < 0.01 &&
				   Mathf.Abs(currentColorValue.b - FinalColor.b) < 0.01)
				{
					aparicionTime = false;
					m.SetFloat("_TextureFade",0f);
					currentFadeValue = m.GetFloat ("_TextureFade");
					
					m.SetColor("_Color",FinalColor);
					currentColorValue =  m.GetColor ("_Color");
				}
				
			}
		}
		
	}

	/// <summary>
	/// State machine with three cases. A dead hero waits for resurrectionTime. A living hero stops
	/// running when the game reports levelRotationAchieved. Otherwise it starts running. The
	/// running flag makes each switch happen only once.
	/// </summary>
	void Update()
	{
		if (!alive) {
			if (resurrectionTime < DateTime.Now) {
				Resurrect();
				// Reported as a time-based resurrection, unlike other paths that may call
				// Resurrect directly.
				AnalyticsEventLauncher.ResurrectHero(this,AnalyticsEventLauncher.ResurrectCause.Time);
			}
		}
		else if(GameManager._instance.levelRotationAchieved)
		{
			if(running)
			{

				running = false;
				AnimationStartIdle();
				DeactiveJumpParticles();
			}
		} else if(!running)
		{
			running = true;
			AnimationStartRun();
			ActiveJumpParticles();
		}
	}

	/// <summary>
	/// Spine event handler. "Attack" plays a random hit sound and deals damage. "StartJump" and
	/// "StopJump" toggle the jump particles. "Attack_MH_Particle" is matched but does nothing.
	/// </summary>
	void state_Event (Spine.TrackEntry trackEntry, Spine.Event e) {
		if(e.Data.name == "Attack")
        {
			if(HitAudioSources.Length > 0)
			{
				HitAudioSources[UnityEngine.Random.Range(0,HitAudioSources.Length)].Play();
			}
            if (attackType == AttackType.PROJECTILE)
            {
                if (AttackProjectilePrefab_projectile != null)
                {
                    AttackProjectilePrefab_projectile.StartPoint = EmisorPositionAttackTransform;
                    AttackProjectilePrefab.transform.position = EmisorPositionAttackTransform.position;
                    AttackProjectilePrefab.SetActive(true);
                    // Per-hit damage is DPS times the attack period, so the average over time
                    // equals DPS. For example, GetDPS 50 with timeBetweenAttacks 2 gives 100 per
                    // hit.
                    AttackProjectilePrefab_projectile.damage = GetDPS(level) * timeBetweenAttacks;
                    AttackProjectilePrefab_projectile.Launch();
                }
            }else if(attackType == AttackType.SPINE_ANIMATION)
            {
                GameManager._instance.damageMonster(GetDPS(level) * timeBetweenAttacks, false, false, false, false);
            }
			else if (attackType == AttackType.STATIC_PARTICLE)
            {
                GameObject p = Instantiate(StaticParticleAttackPrefab, EmisorPositionAttackTransform.position, EmisorPositionAttackTransform.rotation);
                p.transform.parent = this.transform;
                Destroy(p, 1.3f);
                GameManager._instance.damageMonster(GetDPS(level) * timeBetweenAttacks, false, false, false, false);
            } else if(attackType == AttackType.MOVE_AND_HIT)
            {
                // MOVE_AND_HIT follows MoveAndHitPosition for 0.7 s, deals the hit only when the
                // path completes, then tweens back to the slot over 1 s.
                transform.DOPath(MoveAndHitPosition, 0.7f, PathType.Linear, PathMode.Full3D, 10).OnComplete(delegate { 
                    GameManager._instance.damageMonster(GetDPS(level) * timeBetweenAttacks, false, false, false, false);
                     transform.DOMove(AparitionPosition, 1f);
                });
               

            }
		}else if(e.Data.name == "StartJump")
        {
            ActiveJumpParticles();
        }else if(e.Data.name == "StopJump")
        {
            DeactiveJumpParticles();
        }else if(e.Data.name == "Attack_MH_Particle")
        {

        }
	}

    /// <summary>
    /// Toggles every object in jumpParticles. An empty list is skipped.
    /// </summary>
    public void ActiveJumpParticles()
    {
        if(jumpParticles.Count > 0)
        {
            jumpParticles.ForEach((g) => {
                g.SetActive(true);
            });
        }
    }
    public void DeactiveJumpParticles()
    {
        if (jumpParticles.Count > 0)
        {
            jumpParticles.ForEach((g) => {
                g.SetActive(false);
            });
        }
    }

	/// <summary>
	/// The start functions below do nothing during the appearance window, so the fade-in always
	/// shows the Idle set in Start.
	/// </summary>
	void AnimationStartRun()
	{
		if(aparicionTime)
		{
			return;
		}
		skeletonAnimation.state.SetAnimation(0, "Jump", false);
		
	}
	public void AnimationStartAttack()
	{
		if(aparicionTime)
		{
			return;
		}
		// Plays "damaged" once and queues looping Idle after it. Any hit depends on an "Attack"
		// event inside that animation reaching state_Event.
		skeletonAnimation.state.SetAnimation(0, "damaged", false);
        skeletonAnimation.state.AddAnimation(0, "Idle", true, 0f);
	}
	
	public void AnimationStartIdle()
	{
		if(aparicionTime)
		{
			return;
		}
		skeletonAnimation.state.SetAnimation(0, "Idle", true);
	}
	
	/// <summary>
	/// Endless attack timer started in Start. It waits timeBetweenAttacks before each check and
	/// attacks only while standing still and alive. Changing timeBetweenAttacks takes effect from
	/// the next wait.
	/// </summary>
	IEnumerator Cycle()
	{
		while (true) {
			yield return new WaitForSeconds(timeBetweenAttacks);
            if (!running && this.alive) {
				AnimationStartAttack();
			}
		}
	}


	public void Attack()
	{

	}

	/// <summary>
	/// discount = LevelDiscount^(lvl-1) * (1 - DamageDiscount*min(heroPosition,
	/// DiscountIncrease))^heroPosition. The base is the geometric cost sum
	/// baseCost*M^(lvl-1)*(M^lvl-1)/(M-1), with M = HeroCostMultiplier, which must not be 1.
	/// Example: level 1, heroPosition 0, below the evolve level: discount is 1, the sum is
	/// baseCost, and the value is baseCost*HeroDamageDeScale + inheritedDamage. That is then
	/// multiplied by (AbilityHeroBonusDPS + AllDamage) and, while the battle cry is active, by 1 +
	/// its multiplier.
	/// </summary>
	public double GetDPS(int lvl){

		double discount = Math.Pow(RemoteParameters.GetInstance().HeroLevelDamageDiscount,lvl-1) *
			Math.Pow(1.0-(RemoteParameters.GetInstance().HeroDamageDiscount*Math.Min(heroPosition,RemoteParameters.GetInstance().HeroDamageDiscountIncrease)),heroPosition);

		double finalValue = (GetBaseUpgradeCost(lvl-1)*(Math.Pow(RemoteParameters.GetInstance().HeroCostMultiplier,lvl)-1)/(RemoteParameters.GetInstance().HeroCostMultiplier-1))
			* discount * RemoteParameters.GetInstance().HeroDamageDeScale;

		finalValue += inheritedDamage;

		return finalValue*(AbilityHeroBonusDPS + Bonuses.AllDamage)*
		 (GameManager._instance.PWBattleCry.active ?  1 + GameManager._instance.PWBattleCry.damageMultiplier : 1);

	}

	/// <summary>
	/// Extra DPS gained by buying one more level, as used for upgrade previews. It includes the
	/// current bonuses and the battle cry state.
	/// </summary>
	public double GetDPSincrement()
	{
		return  GetDPS(level + 1) - GetDPS(level);
	}

	public double GetDPSincrement(int lvl)
	{
		return  GetDPS(lvl + 1) - GetDPS(lvl);
	}

    /// <summary>
    /// Raw cost of buying level lvl+1: BaseCost(lvl)*M^lvl. No discount or rounding is applied.
    /// </summary>
    double GetBaseUpgradeCost(int lvl){
        return BaseCost(lvl) * Math.Pow(RemoteParameters.GetInstance().HeroCostMultiplier,lvl);
    }

    public double GetUpgradeCost()
	{

		return GetUpgradeCost(level);

	}

	/// <summary>
	/// Price of a single level: the raw cost times Bonuses.AllPurchaseDiscount, rounded up to a
	/// whole number.
	/// </summary>
	public double GetUpgradeCost(int lvl)
	{

		double baseValue = GetBaseUpgradeCost(lvl);

		double upgradeCost = baseValue*Bonuses.AllPurchaseDiscount;

		return Math.Ceiling(upgradeCost);
		
	}

	/// <summary>
	/// Price of lvls levels at once, computed as a geometric series. Example: M=2, from 3, lvls 2
	/// gives base*8*(4-1)/1 = 24*base, which equals 8*base + 16*base. BaseCost(from) is used for
	/// every level in the range, and the sum is rounded up once.
	/// </summary>
	public double GetUpgradeCost(int from,int lvls)
	{

		double baseValue = BaseCost(from)*Math.Pow(RemoteParameters.GetInstance().HeroCostMultiplier,from)*(Math.Pow(RemoteParameters.GetInstance().HeroCostMultiplier,lvls)-1)/(RemoteParameters.GetInstance().HeroCostMultiplier-1);
		
		double upgradeCost = baseValue*Bonuses.AllPurchaseDiscount;
		
		return Math.Ceiling(upgradeCost);
	}

	/// <summary>
	/// Applies the evolve surcharge from level LevelToEvolve-1 upward. The overload with no
	/// argument does the same test against the current level.
	/// </summary>
	double BaseCost(int lvl)
	{
		double cost = baseCost;
		if(lvl >= RemoteParameters.GetInstance().LevelToEvolve-1)
		{
			cost *= RemoteParameters.GetInstance().EvolveExtraCost;
		}
		return cost;
	}
	double BaseCost()
	{
		double cost = baseCost;
		if(level >= RemoteParameters.GetInstance().LevelToEvolve-1)
		{
			cost *= RemoteParameters.GetInstance().EvolveExtraCost;
		}
		return cost;
	}

	/// <summary>
	/// Looked up by heroKey in HeroManager on every read.
	/// </summary>
	public double baseCost
	{
		get
		{
			return HeroManager.instance.BaseCosts[heroKey];
		}
	}

	public string HeroName{
		get{
			return SmartLocalization.LanguageManager.Instance.GetTextValue(heroKey+".Name");
		}
	}

	public string HeroLongDescription{
		get{
			return SmartLocalization.LanguageManager.Instance.GetTextValue(heroKey+".LongDescription");
		}
	}

	public string HeroShortDescription{
		get{
			return SmartLocalization.LanguageManager.Instance.GetTextValue(heroKey+".ShortDescription");
		}
	}

	/// <summary>
	/// Buys exactly one level if gold covers the price and the hero is below FusionLevel. Analytics
	/// get every level up to 10, and after that only levels listed in trackedLevels.
	/// </summary>
	public void LevelUp(){
		if(GameManager._instance.gold >= GetUpgradeCost(level) && level < FusionLevel){
			GameManager._instance.gold -= GetUpgradeCost(level);
			level += 1;
			if(gameObject.activeSelf && LevelUpSound.volume != 0)
				LevelUpSound.Play();
			GameManager._instance.HeroLeveled();
			if(level <= 10)
				AnalyticsEventLauncher.LevelUp(heroKey,level);
			else 
				foreach(int i in AnalyticsEventLauncher.trackedLevels)
					if(level == i)
					{
						AnalyticsEventLauncher.LevelUp(heroKey,i);
						break;
					}
			// Once the total count of hero level-ups is 250 or more, progress is reported at 100
			// on every later purchase.
			if(GameManager._instance.state.totalHeroLevelUp >= 250)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER",100,(bool success)=>{});
			}
		}
	}

	/// <summary>
	/// Buys up to n levels in one purchase. n is first clipped so that level never passes
	/// FusionLevel. For example, at 995 with n 10 it becomes 5, and at 1000 the method returns
	/// without charging.
	/// </summary>
	public void LevelUp(int n){

		if(level + n > FusionLevel){
			n = FusionLevel - level;
			if(n == 0)
				return;
		}
		
		if(GameManager._instance.gold >= GetUpgradeCost(level,n)){
			GameManager._instance.gold -= GetUpgradeCost(level,n);
			level += n;
			if( LevelUpSound.volume != 0)
				LevelUpSound.Play();
			GameManager._instance.HeroLeveled();
			if(level <= 10)
				AnalyticsEventLauncher.LevelUp(heroKey,level);
			else 
				foreach(int i in AnalyticsEventLauncher.trackedLevels)
				if(level >= i && level-n < i)
				{
					AnalyticsEventLauncher.LevelUp(heroKey,i);
					break;
				}
			if(GameManager._instance.state.totalHeroLevelUp >= 250)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER",100,(bool success)=>{});
			}
		}
	}

	public bool IsReadyToFussion(){
		return FusionLevel <= level;
	}

	/// <summary>
	/// Does nothing while a game-wide no-death window (heroesCantDieUntil) is open. Otherwise it
	/// marks the hero dead, schedules the revive notification for the resurrection time, removes
	/// its bonuses, records it as the last hero to die along with the current monster's name, and
	/// starts the death effect.
	/// </summary>
	public void Kill()
	{
        Debug.Log("Va a morir " + this.name);

		if (GameManager._instance.state.heroesCantDieUntil > DateTime.Now)
		{
			Debug.Log("NADIE puede morir todavia");
			return;
		}

		alive = false;
		resurrectionTime = GetResurrectionTimeKillNow();
		TapDragonNotifications.SendNotification(TapDragonNotifications.TDNotifType.HERO_REVIVE,resurrectionTime-DateTime.Now, "¡" + HeroName + " ha resucitado! ¡Continúa derrotando dragones!",false);
		UnapplyAbilities();

		GameManager._instance.heroJustDied = true;
		GameManager._instance.lastHeroDied = this;
		GameManager._instance.lastHeroAssasin = SmartLocalization.LanguageManager.Instance.GetTextValue(GameManager._instance.currentMonsterMonster.monsterNameKey);

		StartCoroutine(KillHeroEffect());

		AnalyticsEventLauncher.KillHero(this);
		HeroManager.instance.LaunchUpdateAllHeroPanels();
	}

	/// <summary>
	/// Death effect over 0.4 s: lightning at once, the death particle and top notification after
	/// 0.1 s, then the mesh and battle cry are hidden, and the grave appears 0.3 s later.
	/// </summary>
	public IEnumerator KillHeroEffect()
	{
        GameManager._instance.LaunchDeathLightning(this.transform.position.x);
		yield return new WaitForSeconds(0.1f);
        if(deathParticle != null)
            deathParticle.SetActive(true);
		HeroDiedTopNotification.instance.ShowNotification(HeroDiedTopNotification.reason.HeroDied);
		GetComponent<MeshRenderer>().enabled = false;
        battleCryParticles.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		grave.SetActive(true);

	}

    /// <summary>
    /// Syncs the mesh and grave with alive for a hero loaded dead or alive. It also gives the grave
    /// animation a random speed between 0.9 and 1.1.
    /// </summary>
    public void UpdateDeadOrAliveGraphics()
    {
        GetComponent<MeshRenderer> ().enabled = alive;
		grave.SetActive(!alive);
		SkeletonAnimation graveAnimation = grave.GetComponent<SkeletonAnimation> ();
        graveAnimation.timeScale = UnityEngine.Random.Range(0.9f, 1.1f);
    }
    public DateTime GetResurrectionTimeKillNow()
    {
		// Hours dead = clamp((game level - 50)/20, 1, 24), scaled by HeroDeathTime and
		// ResurrectionTimeMultiplier. Example: game level 150 gives 5 hours, and any level up to
		// 70 gives 1 hour.
		return DateTime.Now.AddHours(Mathf.Min(24,Mathf.Max(1,(GameManager._instance.level-50)/20)) * Bonuses.HeroDeathTime * RemoteParameters.GetInstance().ResurrectionTimeMultiplier);
    }

	/// <summary>
	/// Undoes Kill: it hides the grave and death particle, shows the hero, cancels the pending
	/// notification and re-adds its abilities. heroJustDied is cleared only if this hero was the
	/// last one to die.
	/// </summary>
	public void Resurrect(){
        Debug.Log("RESUCITANDO A " + HeroName);
		grave.SetActive(false);
		if(deathParticle != null)
			deathParticle.SetActive(false);
        if (resurrectionParticle != null)
            resurrectionParticle.GetComponent<DeactiveByTime>().Activate ();
		GetComponent<MeshRenderer> ().enabled = true;

		alive = true;
		TapDragonNotifications.CancelNotification(TapDragonNotifications.TDNotifType.HERO_REVIVE);
		ApplyAllAbilities ();

		HeroManager.instance.LaunchUpdateAllHeroPanels ();
		if(GameManager._instance.lastHeroDied == this)
		{
			GameManager._instance.heroJustDied = false;
		}
	}

	public int ResurrectCost(){
		// Price scales with remaining time over one day, and Mathf.Lerp clamps the fraction to
		// 0..1. Example: 720 minutes left gives 0.5, the midpoint of min and max. A time already
		// passed gives the minimum. Minutes are truncated before dividing.
		return (int)Mathf.Lerp(RemoteParameters.GetInstance().ResurrectHero_Min_Cost, RemoteParameters.GetInstance().ResurrectHero_Maxi_Cost, (int)(resurrectionTime - DateTime.Now).TotalMinutes/(24*60.0f));
	}

	/// <summary>
	/// Adds each unlocked ability into Bonuses, or into this hero's own AbilityHeroBonusDPS, then
	/// recurses into every hero listed for this key in FusionGuide. Calling it twice without
	/// UnapplyAbilities in between adds everything twice.
	/// </summary>
	public void ApplyAllAbilities(){
       
		for (int i = 0; i < abilities.Count; i++) {
			
			if(unlocked[i])
            {
                switch (abilities[i])
                {
                    case AbilityType.increaseAllDamage:
                        Bonuses.AllDamage += abilitiesAmmount[i];
                        break;
                    case AbilityType.increaseChestGold:
                        Bonuses.GoblinMonsterGoldBonus += abilitiesAmmount[i];
                        break;
                    case AbilityType.increaseCriticalChance:
                        Bonuses.CriticalChance += abilitiesAmmount[i];
                        break;
                    case AbilityType.increaseCriticalDamage:
                        Bonuses.CriticalDamage += abilitiesAmmount[i];
                        break;
                    case AbilityType.increaseDamage:
                        AbilityHeroBonusDPS += abilitiesAmmount[i];
                        break;
                    case AbilityType.increaseDamageOnBoss:
                        Bonuses.BossDamage += abilitiesAmmount[i];
                        break;
                    case AbilityType.increaseGoldDropped:
                        Bonuses.MonstersGold += abilitiesAmmount[i];
                        break;
                    case AbilityType.increaseTapDamagePerDPS:
                        Bonuses.DPSToTapDamage += abilitiesAmmount[i];
                        break;
                    case AbilityType.increaseTapDamage:
                        Bonuses.TapDamage += abilitiesAmmount[i];
                        break;
                    default:
                        break;
                }
            }
				
		}

		// Fused heroes count all their abilities whether unlocked or not, and pass the call on to
		// their own fused heroes.
		if (HeroManager.instance.FusionGuide.ContainsKey(heroKey)) {
			foreach (string key in HeroManager.instance.FusionGuide[heroKey]) {
				HeroManager.instance.HeroesByKey [key].ApplyAllAbilitiesInherited ();
			}
		}
	}

	//No mira si la habilidad esta unlocked ya
	public void ApplyAllAbilitiesInherited(){
		
		// Like ApplyAllAbilities, but with no unlocked check and no increaseDamage case. Inherited
		// damage boosts therefore never reach AbilityHeroBonusDPS here.
		for (int i = 0; i < abilities.Count; i++) {
			
			
			switch(abilities[i]){
			case AbilityType.increaseAllDamage:
					Bonuses.AllDamage += abilitiesAmmount[i];
					break;
				case AbilityType.increaseChestGold:
					Bonuses.GoblinMonsterGoldBonus += abilitiesAmmount[i];
					break;
				case AbilityType.increaseCriticalChance:
					Bonuses.CriticalChance += abilitiesAmmount[i];
					break;
				case AbilityType.increaseCriticalDamage:
					Bonuses.CriticalDamage += abilitiesAmmount[i];
					break;
				case AbilityType.increaseDamageOnBoss:
					Bonuses.BossDamage += abilitiesAmmount[i];
					break;
				case AbilityType.increaseGoldDropped:
					Bonuses.MonstersGold += abilitiesAmmount[i];
					break;
				case AbilityType.increaseTapDamagePerDPS:
					Bonuses.DPSToTapDamage += abilitiesAmmount[i];
					break;
				case AbilityType.increaseTapDamage:
					Bonuses.TapDamage += abilitiesAmmount[i];
					break;
				default:
					break;
			}
			
		}
		
		if (HeroManager.instance.FusionGuide.ContainsKey(heroKey)) {
			foreach (string key in HeroManager.instance.FusionGuide[heroKey]) {
				HeroManager.instance.HeroesByKey [key].ApplyAllAbilitiesInherited ();
			}
		}
	}
	/// <summary>
	/// Exact mirror of ApplyAllAbilities, subtracting the same amounts. For the shared Bonuses to
	/// return to their values, unlocked must not change between the apply and this call.
	/// </summary>
	public void UnapplyAbilities(){
		
		for (int i = 0; i < abilities.Count; i++) {
			
			if(unlocked[i])
			switch(abilities[i]){
			case AbilityType.increaseAllDamage:
				Bonuses.AllDamage -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseChestGold:
				Bonuses.GoblinMonsterGoldBonus -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseCriticalChance:
				Bonuses.CriticalChance -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseCriticalDamage:
				Bonuses.CriticalDamage -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseDamage:
				AbilityHeroBonusDPS -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseDamageOnBoss:
				Bonuses.BossDamage -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseGoldDropped:
				Bonuses.MonstersGold -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseTapDamagePerDPS:
				Bonuses.DPSToTapDamage -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseTapDamage:
				Bonuses.TapDamage -= abilitiesAmmount[i];
				break;
			default:
				break;
			}
			
		}
		
		if (HeroManager.instance.FusionGuide.ContainsKey(heroKey)) {
			foreach (string key in HeroManager.instance.FusionGuide[heroKey]) {
				HeroManager.instance.HeroesByKey [key].UnapplyAbilitiesInherited ();
			}
		}
	}
	
	//No mira si la habilidad esta unlocked ya
	public void UnapplyAbilitiesInherited(){
		
		// Mirror of ApplyAllAbilitiesInherited. It has no unlocked check and no increaseDamage
		// case, so it matches what that method added.
		for (int i = 0; i < abilities.Count; i++) {
			
			
			switch(abilities[i]){
			case AbilityType.increaseAllDamage:
				Bonuses.AllDamage -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseChestGold:
				Bonuses.GoblinMonsterGoldBonus -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseCriticalChance:
				Bonuses.CriticalChance -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseCriticalDamage:
				Bonuses.CriticalDamage -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseDamageOnBoss:
				Bonuses.BossDamage -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseGoldDropped:
				Bonuses.MonstersGold -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseTapDamagePerDPS:
				Bonuses.DPSToTapDamage -= abilitiesAmmount[i];
				break;
			case AbilityType.increaseTapDamage:
				Bonuses.TapDamage -= abilitiesAmmount[i];
				break;
			default:
				break;
			}
			
		}
		
		if (HeroManager.instance.FusionGuide.ContainsKey(heroKey)) {
			foreach (string key in HeroManager.instance.FusionGuide[heroKey]) {
				HeroManager.instance.HeroesByKey [key].UnapplyAbilitiesInherited ();
			}
		}
	}

	/// <summary>
	/// Marks ability i unlocked and adds its amount once. It does not check whether i was already
	/// unlocked, so calling it again adds the amount again.
	/// </summary>
	public void UnlockAbility(int i){
		if( LevelUpSound.volume != 0)
			LevelUpSound.Play();
		unlocked[i] = true;
		
		switch(abilities[i]){
		case AbilityType.increaseAllDamage:
			Bonuses.AllDamage += abilitiesAmmount[i];
			break;
		case AbilityType.increaseChestGold:
			Bonuses.GoblinMonsterGoldBonus += abilitiesAmmount[i];
			break;
		case AbilityType.increaseCriticalChance:
			Bonuses.CriticalChance += abilitiesAmmount[i];
			break;
		case AbilityType.increaseCriticalDamage:
			Bonuses.CriticalDamage += abilitiesAmmount[i];
			break;
		case AbilityType.increaseDamage:
			AbilityHeroBonusDPS += abilitiesAmmount[i];
			break;
		case AbilityType.increaseDamageOnBoss:
			Bonuses.BossDamage += abilitiesAmmount[i];
			break;
		case AbilityType.increaseGoldDropped:
			Bonuses.MonstersGold += abilitiesAmmount[i];
			break;
		case AbilityType.increaseTapDamagePerDPS:
			Bonuses.DPSToTapDamage += abilitiesAmmount[i];
			break;
		case AbilityType.increaseTapDamage:
			Bonuses.TapDamage += abilitiesAmmount[i];
			break;
		default:
			break;
		}
		GameManager._instance.HeroLeveled();
		AnalyticsEventLauncher.LevelSkill(i.ToString(),this.level, this.HeroName);
	}

	/// <summary>
	/// Localized label plus the amount as a percentage. For example, 0.25 with "P0" reads as 25
	/// percent, and 0.0125 with "P2" for tap-damage-per-DPS keeps two decimals (1.25 percent).
	/// </summary>
	public string getAbilityDescription(int i){

		switch(abilities[i]){
			case AbilityType.increaseDamage:
			return SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.IncreaseDamage") + " " + abilitiesAmmount[i].ToString("P0");
			case AbilityType.increaseCriticalChance:
			return  SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.IncreaseCriticalChance") + " " +  abilitiesAmmount[i].ToString("P0");
			case AbilityType.increaseCriticalDamage:
			return  SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.IncreaseCriticalDamage") + " " + abilitiesAmmount[i].ToString("P0");
			case AbilityType.increaseAllDamage:
			return  SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.IncreaseAllDamage") + " " +   abilitiesAmmount[i].ToString("P0");
			case AbilityType.increaseDamageOnBoss:
			return  SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.IncreaseDamageOnBoss") + " " + abilitiesAmmount[i].ToString("P0");
			case AbilityType.increaseChestGold:
			return  SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.IncreaseChestGold") + " " + abilitiesAmmount[i].ToString("P0");
			case AbilityType.increaseTapDamagePerDPS:
			return  SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.IncreaseTapDamagePerDPS") + " " + abilitiesAmmount[i].ToString("P2");
			case AbilityType.increaseGoldDropped:
			return  SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.IncreaseGoldDropped") + " " + abilitiesAmmount[i].ToString("P0");
			case AbilityType.increaseTapDamage:
			return  SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.IncreaseTapDamage") + " " +  abilitiesAmmount[i].ToString("P0");
			case AbilityType.fusion:
			return SmartLocalization.LanguageManager.Instance.GetTextValue("AbilityType.Fusion");
			default:
			return "ABILITY "+ i +" DESCRIPTION NOT FOUND!";
				
		}
	}

	/// <summary>
	/// Returns the first ability index whose unlock level equals level, or -1 if none does.
	/// </summary>
	public int indexAbilityOfLevel(int level){
		for (int i = 0; i < levelUnlockAbilities.Count;i++) {
			if (levelUnlockAbilities [i] == level)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Ability price from the hero's cost curve at its unlock level. It uses baseCost directly,
	/// without the evolve surcharge or AllPurchaseDiscount.
	/// </summary>
	public double GetAbilityCost(int AbilityPosition){

		return baseCost * Math.Pow(RemoteParameters.GetInstance().HeroCostMultiplier, levelUnlockAbilities [AbilityPosition]) *
				multiplierUnlockAbilities [AbilityPosition] * RemoteParameters.GetInstance().PassiveSkillCostMultiplier;
	}

	/// <summary>
	/// Setting level to 0 goes through the setter, which computes GetDPS(0) and fires LevelChanged,
	/// so DPS is forced to 0 afterward. The hero is then deactivated.
	/// </summary>
	public void HeroPrestige(){
		level = 0;

		for (int i = 0; i < unlocked.Count; i++) {
			unlocked [i] = false;
		}

		DPS = 0;

		gameObject.SetActive (false);

	}

	/// <summary>
	/// Summary of ability effects for display. Unlocked abilities of this hero are summed by type,
	/// then merged with the effects of all fused heroes, which count every ability, including
	/// increaseDamage and fusion.
	/// </summary>
	public Dictionary<AbilityType,float> GetAllAbilitiesEffect()
	{
		Dictionary<AbilityType,float> d = new Dictionary<AbilityType, float> ();

		for (int i = 0; i < abilities.Count; i++) {
			if(unlocked[i])
			{
				if(d.ContainsKey(abilities[i]))
				{
					d[abilities[i]] += abilitiesAmmount[i];
				}else
				{
					d.Add(abilities[i],abilitiesAmmount[i]);
				}
			}
		}

		if (HeroManager.instance.FusionGuide.ContainsKey(heroKey)) {

			foreach (string key in HeroManager.instance.FusionGuide[heroKey]) {
				Dictionary<AbilityType,float> d2 = HeroManager.instance.HeroesByKey [key].GetInheritedAbilitiesEffect ();
				d = CombineDictionaries(d,d2);
			}
		}

		return d;
	}

	Dictionary<AbilityType,float> GetInheritedAbilitiesEffect()
	{
		Dictionary<AbilityType,float> d = new Dictionary<AbilityType, float> ();
		
			for (int i = 0; i < abilities.Count; i++) {

				if(d.ContainsKey(abilities[i]))
				{
					d[abilities[i]] += abilitiesAmmount[i];
				}else
				{
					d.Add(abilities[i],abilitiesAmmount[i]);
				}
			}

			if (HeroManager.instance.FusionGuide.ContainsKey(heroKey)) {

				foreach (string key in HeroManager.instance.FusionGuide[heroKey]) {
					Dictionary<AbilityType,float> d2 = HeroManager.instance.HeroesByKey [key].GetInheritedAbilitiesEffect ();
					d = CombineDictionaries(d,d2);
				}
			}
		
		return d;
	}

	/// <summary>
	/// Adds d2's values into d1 in place and returns d1. Keys present in both are summed.
	/// </summary>
	Dictionary<AbilityType,float> CombineDictionaries(Dictionary<AbilityType,float> d1,Dictionary<AbilityType,float> d2)
	{
		foreach(KeyValuePair<AbilityType,float> item in d2 )
		{

			if(d1.ContainsKey(item.Key))
			{
				d1[item.Key] += item.Value;
			}else
			{
				d1.Add(item.Key,item.Value);
			}
		}

		return d1;
	}
}
