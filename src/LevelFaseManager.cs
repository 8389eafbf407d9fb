/*
 * Computes monster and boss health and gold from RemoteParameters and the prestige count, picks
 * level indicator sprites, and keeps per-world pools of props, monsters and bosses built from
 * PropsContainer prefabs loaded from Resources. LoadToWorld empties every pool, swaps the world
 * scene and hands its cylinder and spawn points to the GameManager. It then prewarms the pools
 * through loadDiferido and asks the GameManager for the next monster. Each pool maps an index in
 * the world's prefab list to one reused instance: the get methods re-enable its Spine animation
 * and return it, and the Destroy methods park it, inactive, under a holding transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// worldPosition must be assigned before LoadToWorld runs; gManager is looked up in Awake when it
/// is left empty.
/// </summary>
public class LevelFaseManager : MonoBehaviour {

	public GameManager gManager;

	public Transform worldPosition;
	public Animator whiteFade;
	/// <summary>
	/// Instance of the current world scene; LoadToWorld destroys it before instantiating the next
	/// one, and its cilinder and monsterSpawnPoints are passed to the GameManager.
	/// </summary>
	public LevelFase actualLevelFase;

	//Props
	public Transform poolProps_Destroyed;
    /// <summary>
    /// Maps an index in the current world's prop list to its single instance, so asking for the
    /// same index again returns the same object; LoadToWorld destroys and clears it on every world
    /// change.
    /// </summary>
    private Dictionary<int, GameObject> poolProps = new Dictionary<int, GameObject>();
    /// <summary>
    /// Prop indices handed out by getProp and not yet parked; getProp avoids them, and both parking
    /// paths remove them again.
    /// </summary>
    private List<int> usingProps = new List<int>();
    /// <summary>
    /// The last three prop indices returned, newest first; -1 means none yet. The delayed parking
    /// in dest leaves any of these three in place.
    /// </summary>
    private int lastPropUsed = -1;
    private int secondLastPropUsed = -1;
    private int thirdLastPropUsed = -1;

	//Enemies
	public Transform poolMonsters_Destroyed;
    /// <summary>
    /// Same index-to-instance mapping as poolProps, for regular enemies.
    /// </summary>
    private Dictionary<int, GameObject> poolMonsters = new Dictionary<int, GameObject>();
    /// <summary>
    /// Last two enemy indices returned by getPrefabActualEneny; while lastR_Monster is -1 the
    /// repeat check is skipped, so the first draw of a world is always kept.
    /// </summary>
    private int lastR_Monster = -1;
    private int secondLastMonster = -1;

    //Bosses
    private Dictionary<int, GameObject> poolBosses = new Dictionary<int, GameObject>();
    public GameObject monsterGoblin;

	/// <summary>
	/// Indicator sprites per world; getWorlds picks one list from the level and getIndexPhase
	/// indexes into it, so each list needs at least one sprite or the modulo divides by zero.
	/// </summary>
	public List<Sprite> IndicatorsOfWorld1;
	public List<Sprite> IndicatorsOfWorld2;
	public List<Sprite> IndicatorsOfWorld3;
	public List<Sprite> IndicatorsOfWorld4;
	public List<Sprite> IndicatorsOfWorld5;
	public List<Sprite> IndicatorsOfWorld6;
	public List<Sprite> IndicatorsOfWorld7;
	public List<Sprite> IndicatorsOfWorld8;
	public List<Sprite> IndicatorsOfWorld9;
	public List<Sprite> IndicatorsOfWorld10;

	/// <summary>
	/// World index last loaded by LoadToWorld, already wrapped into range; loadDiferido reads it
	/// instead of taking a parameter.
	/// </summary>
	private int localWorld;

    /// <summary>
    /// The switch tables below list exactly ten worlds, so with a higher value getWorlds returns
    /// null for the extra worlds and the loaders fall to their default cases.
    /// </summary>
    public int numberOfWorlds = 10;
    /// <summary>
    /// Levels per world in getWorlds; GetBossMultiplier, getPrefabActualBoss and
    /// getScaleActualEnemy use a literal 5 instead of this field.
    /// </summary>
    public int numberOfPhases = 5;


	/// <summary>
	/// Boss health is the regular level health times the boss multiplier for the level's place in
	/// the five-level cycle and the boss life bonus, then reduced again for players with fewer than
	/// three prestiges.
	/// </summary>
	public double getHPMaxOfBoss (int level)
	{
		double reducedFactor = 1;
		if (GameManager._instance.state.prestigesDone - 3 < 0) {
			// Each missing prestige below three removes ProgressiveMultiplierHPMaxOfBoss percent:
			// with one prestige done and a value of 10, the percent is (3 - 1) × 10 = 20 and the
			// factor is 0.8.
			double reducedPercent = ((3 - GameManager._instance.state.prestigesDone) * RemoteParameters.GetInstance ().ProgressiveMultiplierHPMaxOfBoss);
			reducedFactor = 1 - reducedPercent / 100.0;
		}
		// getHPMaxOfLevel applies its own reduction, so the two stack: with both percentages at 10
		// and one prestige done, the boss keeps 0.8 × 0.8 = 0.64 of its unreduced health.
		double HPMaxOfBossBeforeProgressive = getHPMaxOfLevel(level) * GetBossMultiplier(level)* Bonuses.BossLifeBonus;

		return HPMaxOfBossBeforeProgressive * reducedFactor;
	}

	/// <summary>
	/// Picks from a five-entry cycle: level 1 uses entry 0, level 5 entry 4 and level 6 entry 0
	/// again. Level must be at least 1, because C# keeps the sign in %, so (0 - 1) % 5 is -1.
	/// </summary>
	public double GetBossMultiplier(int level)
	{
		return RemoteParameters.GetInstance().BossMultiplierSequence[(level-1) % 5];
	}

	/// <summary>
	/// Health grows as monsterHPBase1 raised to the stage up to monsterHPLevelOff, then as
	/// monsterHPBase2 for every stage past it. With a level-off of 100, stage 130 gives multiplier
	/// × base1^100 × base2^30, and stage 50 gives multiplier × base1^50 × base2^0.
	/// </summary>
	public double getHPMaxOfLevel(int stage)
	{
		double reducedFactor = 1;
		if (GameManager._instance.state.prestigesDone - 3 < 0) {
			// Same prestige rule as for the boss: below three prestiges, each missing one takes
			// ProgressiveMultiplierHPMaxOfLevel percent off; from three prestiges on the factor
			// stays 1.
			double reducedPercent = ((3 - GameManager._instance.state.prestigesDone) * RemoteParameters.GetInstance ().ProgressiveMultiplierHPMaxOfLevel);
			reducedFactor = 1 - reducedPercent / 100.0;
		}

		return RemoteParameters.GetInstance().monsterHPMultiplier * Math.Pow(RemoteParameters.GetInstance().monsterHPBase1, Math.Min(stage, RemoteParameters.GetInstance().monsterHPLevelOff))  * Math.Pow(RemoteParameters.GetInstance().monsterHPBase2, Math.Max(stage- RemoteParameters.GetInstance().monsterHPLevelOff, 0)) * reducedFactor;
	}

	//Definition of Gold rule
	public double getGoldOfLevel(int stage, bool goblinMonster)
	{
		// Gold scales with the health of what is being fought. The boss branch is chosen by the
		// GameManager's fightingAgainstBoss flag, not by a parameter, so the same stage gives boss
		// or minion gold depending on the fight in progress.
		double hpBaseForFormula=getHPMaxOfLevel(stage);
		if(GameManager._instance.fightingAgainstBoss)
		{
			hpBaseForFormula=getHPMaxOfBoss(stage);
			hpBaseForFormula*=Bonuses.BossGold;
			hpBaseForFormula*=RemoteParameters.GetInstance().BossGold;
		}
		else
		{
			hpBaseForFormula*=Bonuses.MinionGold;
		}

		// Bonuses.AllGold is left to the callers, which each multiply by it.
		// The slope term stops growing at noMoreMonsterGoldSlope. Past that stage, only the health
		// factor keeps increasing the gold.
		double amount= hpBaseForFormula * (RemoteParameters.GetInstance().monsterGoldMultiplier + RemoteParameters.GetInstance().monsterGoldSlope  * Math.Min(stage,RemoteParameters.GetInstance().noMoreMonsterGoldSlope));
		// The goblin flag multiplies in both the goblin bonus and the remote goblin multiplier, on
		// top of the boss or minion amount.
		if(goblinMonster){
			amount*=Bonuses.GoblinMonsterGoldBonus*RemoteParameters.GetInstance().monsterGoblinGoldMultiply;
		}
		return amount;
	}





	/// <summary>
	/// LoadToWorld writes the spawn fields through this reference, while the health and gold
	/// formulas read GameManager._instance instead.
	/// </summary>
	void Awake()
    {
        if (gManager == null)
        {
            gManager = FindObjectOfType<GameManager>();
        }
	}

	/// <summary>
	/// Each world spans numberOfPhases consecutive levels, and the worlds repeat after
	/// numberOfWorlds. With 5 and 10, level 23 gives 23 / 5 = 4, 4 % 10 = 4, plus 1 = list 5; level
	/// 57 gives 11 % 10 = 1, plus 1 = list 2. Integer division truncates toward zero, so levels -1
	/// to -4 still map to list 1.
	/// </summary>
	public List<Sprite> getWorlds (int level)
	{
		switch ((level / numberOfPhases) % numberOfWorlds + 1) {
		case 1:
			return IndicatorsOfWorld1;
		case 2:
			return IndicatorsOfWorld2;
		case 3:
			return IndicatorsOfWorld3;
		case 4:
			return IndicatorsOfWorld4;
		case 5:
			return IndicatorsOfWorld5;
		case 6:
			return IndicatorsOfWorld6;
		case 7:
			return IndicatorsOfWorld7;
		case 8:
			return IndicatorsOfWorld8;
		case 9:
			return IndicatorsOfWorld9;
		case 10:
			return IndicatorsOfWorld10;
		default:
			return null;
		}
	}

	/// <summary>
	/// The level itself, not its position inside the world, picks the sprite: with five sprites,
	/// level 23 uses sprite 3.
	/// </summary>
	public int getIndexPhase (int level, List<Sprite> mundo)
	{
		return level % mundo.Count;
	}


	/// <summary>
	/// Sprite for the given level. The three methods below do the same for the next, second-next
	/// and previous level, so at a world boundary they may draw from a different world's list.
	/// </summary>
	public Sprite getIndicatorActualTextureOfLevel (int level)
	{
		List<Sprite> mundo = getWorlds (level);
		int rowIndexPhase = getIndexPhase (level, mundo);
		return mundo [rowIndexPhase];
	}

	public Sprite getIndicatorAfterTextureOfLevel (int level)
	{
		List<Sprite> mundo = getWorlds (level+1);
		int rowIndexPhase = getIndexPhase (level+1, mundo);
		return mundo [rowIndexPhase];
	}

	public Sprite getIndicatorPostAfterTextureOfLevel (int level)
	{
		List<Sprite> mundo = getWorlds (level+2);
		int rowIndexPhase = getIndexPhase (level+2, mundo);
		return mundo [rowIndexPhase];
	}

	/// <summary>
	/// At level 0 the previous level would be -1; getWorlds(-1) still gives list 1 and the index
	/// falls back to level 0, so the first sprite of world 1 is returned.
	/// </summary>
	public Sprite getIndicatorBeforeTextureOfLevel (int level)
	{
		List<Sprite> mundo = getWorlds (level-1);
		int rowIndexPhase = getIndexPhase ((level - 1) < 0 ? level : level - 1, mundo);
		return mundo [rowIndexPhase];
	}

	/// <summary>
	/// Returns a prop for a world while avoiding the prop returned just before and any prop still
	/// in use, then records the choice in the history fields and in usingProps.
	/// </summary>
	public GameObject getProp (int numberOfWorld)
	{
        // Wraps a world index past the last world: with ten worlds, 13 becomes 3.
        if (numberOfWorld >= numberOfWorlds)
        {
            numberOfWorld = numberOfWorld % numberOfWorlds;
        }

        List<GameObject> selectedProp;
		switch (numberOfWorld) {
		case 0:
            selectedProp = Resources.Load<GameObject>("TD/WorldScenes/World1Props/Props1").GetComponent<PropsContainer> ().props;
			break;
		case 1:
            selectedProp = Resources.Load<GameObject>("TD/WorldScenes/World2Props/Props2").GetComponent<PropsContainer> ().props;
			break;
		case 2:
            selectedProp = Resources.Load<GameObject>("TD/WorldScenes/World3Props/Props3").GetComponent<PropsContainer> ().props;
			break;
		case 3:
            selectedProp = Resources.Load<GameObject>("TD/WorldScenes/World4Props/Props4").GetComponent<PropsContainer> ().props;
			break;
		case 4:
            selectedProp = Resources.Load<GameObject>("TD/WorldScenes/World5Props/Props5").GetComponent<PropsContainer> ().props;
			break;
		case 5:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World6Props/Props6").GetComponent<PropsContainer> ().props;
			break;
		case 6:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World7Props/Props7").GetComponent<PropsContainer> ().props;
			break;
		case 7:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World8Props/Props8").GetComponent<PropsContainer> ().props;
			break;
		case 8:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World9Props/Props9").GetComponent<PropsContainer> ().props;
			break;
		case 9:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World10Props/Props10").GetComponent<PropsContainer> ().props;
			break;
		default:
			return null;
		}

        // Set prop to return
        int r = UnityEngine.Random.Range(0, selectedProp.Count);
        // Every prop index is a candidate. The prop used just before is then removed so it does
        // not repeat back to back.
        var diff = Enumerable.Range(0, selectedProp.Count).ToList();
        diff.Remove(this.lastPropUsed);

        // Indices still in use are dropped too: with four props, last prop 2 and usingProps {0,
        // 2}, the candidates are {1, 3}.
        diff = Enumerable.Except(diff, usingProps).ToList();
        if (diff.Count > 0)
        {
            r = diff[UnityEngine.Random.Range(0, diff.Count)];
        }
        else
        {
            // When every candidate is excluded, the most recently taken index is reused. If that
            // would repeat one of the last two props, it is shifted by 3 and wrapped on the number
            // of props.
            r = this.usingProps.Last();
            if (r == this.lastPropUsed || r == this.secondLastPropUsed)
            {
                if (r == this.lastPropUsed || r == this.secondLastPropUsed)
                {
                    r += 3;
                    // With five props, a reused index 4 becomes 7 % 5 = 2.
                    r = r % selectedProp.Count;
                }
            }
        }

        // History shifts by one, newest first, and the chosen index stays marked as in use until
        // DestroyProp or dest parks it.
        this.thirdLastPropUsed = this.secondLastPropUsed;
        this.secondLastPropUsed = this.lastPropUsed;
        this.lastPropUsed = r;
        this.usingProps.Add(r);
        // An index is instantiated only the first time it is picked in the current world; later
        // picks reuse the pooled object.
        if (!poolProps.ContainsKey(r))
        {
            poolProps[r] = Instantiate(selectedProp[r]);
        }

        // Parking disables the Spine animations of the whole hierarchy, so they are switched back
        // on before the prop is handed out again.
        this.EnableSkeletonRecursive(poolProps[r].transform);
        return poolProps[r];
	}

    /// <summary>
    /// With now set, the prop is parked during this call; otherwise parking waits one second in
    /// dest and is skipped for the three most recent props.
    /// </summary>
    public void DestroyProp(GameObject prop, bool now = false)
    {

        if (now)
        {
			// Compares every pooled entry with the given object; an object that is not in the pool
			// is left as it is.
			foreach (int i in poolProps.Keys)
			{
                if (poolProps[i] == prop)
                {
                    DisableSkeletonRecursive(poolProps[i].transform);
					// Moves the prop under the holding transform at its origin, deactivates it,
					// and frees its index for getProp.
					poolProps [i].transform.parent = poolProps_Destroyed;
					poolProps [i].transform.localPosition = Vector3.zero;
					poolProps [i].SetActive (false);
                    this.usingProps.Remove(i);
                }
			}
        }
        else
        {
            // Starts the coroutine by method name, so renaming dest breaks this call only at run
            // time.
            StartCoroutine("dest", prop);
        }
	}

    /// <summary>
    /// Walks the transform hierarchy depth first and switches off every SkeletonAnimation on the
    /// object and its descendants; EnableSkeletonRecursive below is the mirror image.
    /// </summary>
    private void DisableSkeletonRecursive(Transform t)
    {
        var skeletonAnimation = t.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
        if (skeletonAnimation != null)
        {
            skeletonAnimation.enabled = false;
        }

        for (int i = 0; i < t.childCount; i++)
        {
            DisableSkeletonRecursive(t.GetChild(i));
        }
    }

    private void EnableSkeletonRecursive(Transform t)
    {
        var skeletonAnimation = t.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
        if (skeletonAnimation != null)
        {
            skeletonAnimation.enabled = true;
        }

        for (int i = 0; i < t.childCount; i++)
        {
            EnableSkeletonRecursive(t.GetChild(i));
        }
    }

    /// <summary>
    /// Runs one second after DestroyProp asks for it. By then getProp may have handed out newer
    /// props, and a prop that is still among the last three returned is not parked and keeps its
    /// index in usingProps.
    /// </summary>
    private IEnumerator dest(GameObject pr)
    {
        yield return new WaitForSeconds(1F);
        if (this.poolProps == null)
        {
            Debug.LogError("Metodo: dets -> Error poolProps==null");
            yield break;
        }
        // A prop destroyed in the meantime compares equal to null in Unity, so it is skipped.
        if (pr != null)
        {
            foreach (int i in poolProps.Keys)
            {
                if (poolProps[i] == pr && i != this.lastPropUsed && i != this.secondLastPropUsed && i != this.thirdLastPropUsed)
                {
                    poolProps[i].transform.parent = poolProps_Destroyed;
                    poolProps[i].transform.localPosition = Vector3.zero;
                    poolProps[i].SetActive(false);
                    this.usingProps.Remove(i);
                }
            }
        }
	}

	/// <summary>
	/// Picks a random enemy of the world and retries at most three times while the draw repeats one
	/// of the last two enemies, so a repeat is still possible. With two enemies and the last two
	/// being 0 and 1, every retry hits a repeat and the final draw is kept.
	/// </summary>
	public GameObject getPrefabActualEneny (int numberOfWorld)
	{
        if (numberOfWorld >= numberOfWorlds)
        {
            numberOfWorld = numberOfWorld % numberOfWorlds;
        }
        List<GameObject> selectedEnemy;
		switch (numberOfWorld) {
		case 0:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World1Props/Enemies1").GetComponent<PropsContainer> ().props;
			break;
		case 1:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World2Props/Enemies2").GetComponent<PropsContainer> ().props;
			break;
		case 2:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World3Props/Enemies3").GetComponent<PropsContainer> ().props;
			break;
		case 3:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World4Props/Enemies4").GetComponent<PropsContainer> ().props;
			break;
		case 4:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World5Props/Enemies5").GetComponent<PropsContainer> ().props;
			break;
		case 5:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World6Props/Enemies6").GetComponent<PropsContainer> ().props;
			break;
		case 6:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World7Props/Enemies7").GetComponent<PropsContainer> ().props;
			break;
		case 7:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World8Props/Enemies8").GetComponent<PropsContainer> ().props;
			break;
		case 8:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World9Props/Enemies9").GetComponent<PropsContainer> ().props;
			break;
		case 9:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World10Props/Enemies10").GetComponent<PropsContainer> ().props;
			break;
		default:
			return null;
		}

        // Set Monster to return
        int r = UnityEngine.Random.Range(0, selectedEnemy.Count);
        // this below code is to fix the bug with same monster spawn problem
        for (int i = 0; lastR_Monster != -1 && (r == lastR_Monster || secondLastMonster == r) && i < 3; i++)
        {
            r = UnityEngine.Random.Range(0, selectedEnemy.Count);
            
        }
        
        // The history is updated even when a repeat survived the retries.
        secondLastMonster = lastR_Monster;
        lastR_Monster = r;
        if (!poolMonsters.ContainsKey(r)) {
            poolMonsters[r] = Instantiate(selectedEnemy[r]);
            // Stores on the Monster component the scale the instance had when it was created, once
            // per pooled instance.
            poolMonsters[r].GetComponent<Monster>().LocalFirstScale = poolMonsters[r].transform.localScale;
        }

        // The root object must carry a SkeletonAnimation; DestroyMonster switched it off when
        // parking.
        poolMonsters[r].GetComponent<Spine.Unity.SkeletonAnimation>().enabled = true;
        return poolMonsters[r];
	}

    /// <summary>
    /// Parks an enemy or a boss: disables the root SkeletonAnimation, then searches the boss pool
    /// before the regular pool. Returns false when the object belongs to neither pool, in which
    /// case only its animation has been disabled. Both pools park under poolMonsters_Destroyed.
    /// </summary>
    public bool DestroyMonster(GameObject enemy)
    {
        enemy.GetComponent<Spine.Unity.SkeletonAnimation>().enabled = false;
        foreach (int i in poolBosses.Keys)
        {
			if (poolBosses[i] == enemy)
            {
                poolBosses[i].transform.parent = poolMonsters_Destroyed;
                poolBosses[i].transform.localPosition = Vector3.zero;
                poolBosses[i].SetActive(false);
                return true;
            }
        }

        foreach (int i in poolMonsters.Keys)
        {
            if (poolMonsters[i] == enemy)
            {
                poolMonsters[i].transform.parent = poolMonsters_Destroyed;
                poolMonsters[i].transform.localPosition = Vector3.zero;
                poolMonsters[i].SetActive(false);
                return true;
            }
        }


        return false;
    }

    /// <summary>
    /// Boss choice is not random but follows the GameManager level: (level - 1) % 5 picks index 0
    /// for levels 1, 6 and 11 and index 4 for levels 5, 10 and 15. Each world's boss list therefore
    /// needs at least five entries.
    /// </summary>
    public GameObject getPrefabActualBoss(int numberOfWorld)
    {
        if (numberOfWorld >= numberOfWorlds)
        {
            numberOfWorld = numberOfWorld % numberOfWorlds;
        }
        List<GameObject> selectedBoss;
        switch (numberOfWorld)
        {
        case 0:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World1Props/Boss1").GetComponent<PropsContainer>().props;
			break;
		case 1:
			selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World2Props/Boss2").GetComponent<PropsContainer> ().props;
			break;
		case 2:
			selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World3Props/Boss3").GetComponent<PropsContainer> ().props;
			break;
		case 3:
			selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World4Props/Boss4").GetComponent<PropsContainer> ().props;
			break;
		case 4:
			selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World5Props/Boss5").GetComponent<PropsContainer> ().props;
			break;
		case 5:
			selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World6Props/Boss6").GetComponent<PropsContainer> ().props;
			break;
		case 6:
			selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World7Props/Boss7").GetComponent<PropsContainer> ().props;
			break;
		case 7:
			selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World8Props/Boss8").GetComponent<PropsContainer> ().props;
			break;
		case 8:
			selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World9Props/Boss9").GetComponent<PropsContainer> ().props;
			break;
		case 9:
			selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World10Props/Boss10").GetComponent<PropsContainer> ().props;
			break;
		default:
			return null;
		}

        // Set Monster to return
        int r = (GameManager._instance.level-1) % 5;
        if (!poolBosses.ContainsKey(r))
        {
            poolBosses[r] = Instantiate(selectedBoss[r]);
            poolBosses[r].GetComponent<Monster>().LocalFirstScale = poolBosses[r].transform.localScale;
        }

        poolBosses[r].GetComponent<Spine.Unity.SkeletonAnimation>().enabled = true;
        return poolBosses[r];
    }

    /// <summary>
    /// Same parking as the boss branch of DestroyMonster, but it leaves the SkeletonAnimation
    /// enabled.
    /// </summary>
    public bool DestroyBoss(GameObject enemy)
    {
        foreach (int i in poolBosses.Keys)
        {
            if (poolBosses[i] == enemy)
            {
                poolBosses[i].transform.parent = poolMonsters_Destroyed;
                poolBosses[i].transform.localPosition = Vector3.zero;
                poolBosses[i].SetActive(false);
                return true;
            }
        }

        return false;
    }

    // NEW SCALE ENEMiES
    public float getScaleActualEnemy (float level)
	{
        // Scale rises linearly from 1 to 3 across levels 1 to 400, but stays at 1 up to level 133
        // because 133 × 3 / 400 is just under 1. Level 200 gives 1.5, and level 400 or above gives
        // 3.
        float enemyScale = 1f;
        level = Mathf.Clamp(level, 1, 400);
        enemyScale = (level * 3f/400);
        enemyScale = Mathf.Clamp(enemyScale, 1f, 3f);
		// Every fifth level is 20 percent bigger, applied after the clamp, so level 200 gives 1.8
		// and level 400 reaches 3.6. The test uses the clamped level, so every level past 400
		// counts as 400 and gets the bonus.
		if (level % 5 == 0) {
			enemyScale *= 1.2f;
		}
        return enemyScale;
    }

	/// <summary>
	/// Every pooled prop, enemy and boss of the old world is destroyed before the new scene is
	/// built, because pool keys are indices into the old world's lists and would point at the wrong
	/// prefabs.
	/// </summary>
	public void LoadToWorld (int numberOfWorld)
	{
        // Wrapped here and stored in localWorld, which loadDiferido reads.
        numberOfWorld = numberOfWorld % numberOfWorlds;

        localWorld = numberOfWorld;

        if (poolProps != null) {
			foreach (int i in poolProps.Keys)
            {
                Destroy(poolProps[i]);
            }
			poolProps.Clear ();
            this.usingProps.Clear();
		}
		if (poolMonsters != null) {
			foreach (int i in poolMonsters.Keys)
            {
                Destroy(poolMonsters[i]);
            }
			poolMonsters.Clear ();
            this.lastR_Monster = -1;
		}
        if (poolBosses != null)
        {
            foreach (int i in poolBosses.Keys)
            {
                Destroy(poolBosses[i]);
            }
            poolBosses.Clear();
        }

		GameObject levelFase;
		switch (numberOfWorld) {
		case 0:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World1ScenePropsTest");
			break;
		case 1:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World2ScenePropsTest");
			break;
		case 2:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World3ScenePropsTest");
			break;
		case 3:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World4ScenePropsTest");
			break;
		case 4:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World5ScenePropsTest");
			break;
		case 5:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World6ScenePropsTest");
			break;
		case 6:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World7ScenePropsTest");
			break;
		case 7:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World8ScenePropsTest");
			break;
		case 8:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World9ScenePropsTest");
			break;
		case 9:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World10ScenePropsTest");
			break;
		default:
			levelFase = Resources.Load <GameObject>("TD/WorldScenes/World1ScenePropsTest");
			break;

		}

		// The previous scene is destroyed before the new one is created at worldPosition.
		if (actualLevelFase != null) {
			Destroy (actualLevelFase.gameObject);
			actualLevelFase = null;
		}
		actualLevelFase = Instantiate (levelFase, worldPosition.position, worldPosition.rotation).GetComponent<LevelFase> ();
        // Gives the new scene a back reference, then hands its cylinder and spawn points to the
        // GameManager and restarts spawning from the first point.
        actualLevelFase.LFManager = this;

		gManager.levelCilinder = actualLevelFase.cilinder;
		gManager.nextSpawnPoint = 0;
		gManager.monsterSpawnPoints = actualLevelFase.monsterSpawnPoints;

        // A coroutine runs synchronously up to its first yield, and loadDiferido yields only after
        // its prewarm loop, so the pools are filled before LoadNextMonster runs on the next line.
        this.StartCoroutine(this.loadDiferido());
		gManager.LoadNextMonster (true);
	}

    public void LoadEnemies(int numberOfWorld)
    {
        if (numberOfWorld >= numberOfWorlds)
        {
            numberOfWorld = numberOfWorld % numberOfWorlds;
        }
        List<GameObject> selectedEnemy;
        switch (numberOfWorld)
        {
        case 0:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World1Props/Enemies1").GetComponent<PropsContainer>().props;
            break;
        case 1:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World2Props/Enemies2").GetComponent<PropsContainer>().props;
            break;
        case 2:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World3Props/Enemies3").GetComponent<PropsContainer>().props;
            break;
        case 3:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World4Props/Enemies4").GetComponent<PropsContainer>().props;
            break;
        case 4:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World5Props/Enemies5").GetComponent<PropsContainer>().props;
            break;
        case 5:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World6Props/Enemies6").GetComponent<PropsContainer>().props;
            break;
        case 6:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World7Props/Enemies7").GetComponent<PropsContainer>().props;
            break;
        case 7:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World8Props/Enemies8").GetComponent<PropsContainer>().props;
            break;
        case 8:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World9Props/Enemies9").GetComponent<PropsContainer>().props;
            break;
        case 9:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World10Props/Enemies10").GetComponent<PropsContainer>().props;
            break;
        default:
            return;
        }

        switch (numberOfWorld)
        {
        case 0:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World1Props/Boss1").GetComponent<PropsContainer>().props;
            break;
        case 1:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World2Props/Boss2").GetComponent<PropsContainer>().props;
            break;
        case 2:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World3Props/Boss3").GetComponent<PropsContainer>().props;
            break;
        case 3:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World4Props/Boss4").GetComponent<PropsContainer>().props;
            break;
        case 4:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World5Props/Boss5").GetComponent<PropsContainer>().props;
            break;
        case 5:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World6Props/Boss6").GetComponent<PropsContainer>().props;
            break;
        case 6:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World7Props/Boss7").GetComponent<PropsContainer>().props;
            break;
        case 7:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World8Props/Boss8").GetComponent<PropsContainer>().props;
            break;
        case 8:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World9Props/Boss9").GetComponent<PropsContainer>().props;
            break;
        case 9:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World10Props/Boss10").GetComponent<PropsContainer>().props;
            break;
        default:
            return;
        }

        switch (numberOfWorld)
        {
        case 0:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World1Props/Props1").GetComponent<PropsContainer>().props;
            break;
        case 1:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World2Props/Props2").GetComponent<PropsContainer>().props;
            break;
        case 2:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World3Props/Props3").GetComponent<PropsContainer>().props;
            break;
        case 3:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World4Props/Props4").GetComponent<PropsContainer>().props;
            break;
        case 4:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World5Props/Props5").GetComponent<PropsContainer>().props;
            break;
        case 5:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World6Props/Props6").GetComponent<PropsContainer>().props;
            break;
        case 6:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World7Props/Props7").GetComponent<PropsContainer>().props;
            break;
        case 7:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World8Props/Props8").GetComponent<PropsContainer>().props;
            break;
        case 8:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World9Props/Props9").GetComponent<PropsContainer>().props;
            break;
        case 9:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World10Props/Props10").GetComponent<PropsContainer>().props;
            break;
        default:
            return;
        }
    }

	void Start ()
	{
	}

    /// <summary>
    /// Prewarms the pools for localWorld: it loads the enemy, prop and boss lists, instantiates
    /// random indices and parks each new instance at once through DestroyMonster, DestroyProp or
    /// DestroyBoss, so later get calls reuse them.
    /// </summary>
    private IEnumerator loadDiferido()
    {
        
        if (localWorld >= numberOfWorlds)
        {
            localWorld = localWorld % numberOfWorlds;
        }

        // After the wrap above, this can only fire when numberOfWorlds is above 10.
        if (localWorld >= 10)
        {
            Debug.LogError("Error en metodo loadDiferido. localWorld>=10 " + localWorld);
        }

        List<GameObject> selectedEnemy;
        switch (localWorld)
        {
        case 0:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World1Props/Enemies1").GetComponent<PropsContainer>().props;
            break;
        case 1:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World2Props/Enemies2").GetComponent<PropsContainer>().props;
            break;
        case 2:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World3Props/Enemies3").GetComponent<PropsContainer>().props;
            break;
        case 3:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World4Props/Enemies4").GetComponent<PropsContainer>().props;
            break;
        case 4:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World5Props/Enemies5").GetComponent<PropsContainer>().props;
            break;
        case 5:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World6Props/Enemies6").GetComponent<PropsContainer>().props;
            break;
        case 6:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World7Props/Enemies7").GetComponent<PropsContainer>().props;
            break;
        case 7:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World8Props/Enemies8").GetComponent<PropsContainer>().props;
            break;
        case 8:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World9Props/Enemies9").GetComponent<PropsContainer>().props;
            break;
        case 9:
            selectedEnemy = Resources.Load <GameObject>("TD/WorldScenes/World10Props/Enemies10").GetComponent<PropsContainer>().props;
            break;
        default:
            selectedEnemy=null;
            break;
        }


        List<GameObject> selectedProp;
		switch (localWorld) {
		case 0:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World1Props/Props1").GetComponent<PropsContainer> ().props;
			break;
		case 1:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World2Props/Props2").GetComponent<PropsContainer> ().props;
			break;
		case 2:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World3Props/Props3").GetComponent<PropsContainer> ().props;
			break;
		case 3:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World4Props/Props4").GetComponent<PropsContainer> ().props;
			break;
		case 4:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World5Props/Props5").GetComponent<PropsContainer> ().props;
			break;
		case 5:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World6Props/Props6").GetComponent<PropsContainer> ().props;
			break;
		case 6:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World7Props/Props7").GetComponent<PropsContainer> ().props;
			break;
		case 7:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World8Props/Props8").GetComponent<PropsContainer> ().props;
			break;
		case 8:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World9Props/Props9").GetComponent<PropsContainer> ().props;
			break;
		case 9:
            selectedProp = Resources.Load <GameObject>("TD/WorldScenes/World10Props/Props10").GetComponent<PropsContainer> ().props;
			break;
		default:
            selectedProp=null;
			break;
		}


        List<GameObject> selectedBoss;
        switch (localWorld)
        {
        case 0:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World1Props/Boss1").GetComponent<PropsContainer>().props;
            break;
        case 1:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World2Props/Boss2").GetComponent<PropsContainer>().props;
            break;
        case 2:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World3Props/Boss3").GetComponent<PropsContainer>().props;
            break;
        case 3:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World4Props/Boss4").GetComponent<PropsContainer>().props;
            break;
        case 4:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World5Props/Boss5").GetComponent<PropsContainer>().props;
            break;
        case 5:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World6Props/Boss6").GetComponent<PropsContainer>().props;
            break;
        case 6:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World7Props/Boss7").GetComponent<PropsContainer>().props;
            break;
        case 7:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World8Props/Boss8").GetComponent<PropsContainer>().props;
            break;
        case 8:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World9Props/Boss9").GetComponent<PropsContainer>().props;
            break;
        case 9:
            selectedBoss = Resources.Load <GameObject>("TD/WorldScenes/World10Props/Boss10").GetComponent<PropsContainer>().props;
            break;
        default:
            selectedBoss = null;
            break;
        }

        // The loop runs only while all three pools are short of their lists; as soon as any one
        // pool covers every index it stops, and the other pools are filled on demand by the get
        // methods. A draw that hits an index already pooled creates nothing, so the number of
        // passes is random.
        while (poolMonsters.Keys.Count < selectedEnemy.Count && (poolProps.Keys.Count < selectedProp.Count && poolBosses.Keys.Count < selectedBoss.Count))
        {
            int r = 0;
            //Monsters load
            if (poolMonsters.Keys.Count < selectedEnemy.Count)
            {
                r = UnityEngine.Random.Range(0, selectedEnemy.Count);
                if (!poolMonsters.ContainsKey(r))
                {
                    poolMonsters[r] = Instantiate(selectedEnemy[r]);
                    poolMonsters[r].GetComponent<Monster>().LocalFirstScale = poolMonsters[r].transform.localScale;
                    DestroyMonster(poolMonsters[r]);
                }

            }

            //Load props
            if (poolProps.Keys.Count < selectedProp.Count)
            {
                r = UnityEngine.Random.Range(0, selectedProp.Count);
                // Props are created only for indices not in use and are parked at once with now
                // set, so no delayed coroutine runs for them.
                if (!poolProps.ContainsKey(r) && !this.usingProps.Contains(r))
                {
                    poolProps[r] = Instantiate(selectedProp[r]);
                    DestroyProp(poolProps[r], true);
                }

            }
            //Load boss
            if (poolBosses.Keys.Count < selectedBoss.Count) {
				r = UnityEngine.Random.Range (0, selectedBoss.Count);
				if (!poolBosses.ContainsKey (r)) {
                    poolBosses[r] = Instantiate(selectedBoss[r]);
                    poolBosses[r].GetComponent<Monster>().LocalFirstScale = poolBosses[r].transform.localScale;
                    DestroyBoss(poolBosses[r]);
                }
			}

        }

        // This is the only yield, so everything above runs inside the StartCoroutine call.
        yield return new WaitForSeconds(0.01F);
   }

}
