using UnityEngine;

public class HeroController : MonoBehaviour {
 
    public enum AbilityType{
        increaseDamage,
        increaseCriticalChance,
        increaseCriticalDamage
    }

	public AbilityType[] abilities;
	public float[] abilitiesAmmount;
	public bool[] unlocked;

    public double damagePerSecond = 1;
    public int attacksPer100Seconds = 100;

    public int bonusAttack = 100;
    public int baseAttack;

	public int bonusAllDamage;
	public int bonusBossDamage;
	public int bonusMonsterGold;
	public int bonusAllGold;
	public int bonusHeroToTapDamage;


    public GameManager gm;
	// Use this for initialization
	void Start () {

        if (gm == null)
            gm = FindObjectOfType<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}



    public double getDPSAtLevel(int lvl){
        return lvl;
    }

    public void Attack(){
    }

    /// <summary>
    /// lvl / 15 is integer division, as in GameManager's stage relics, and the base stops at 0, so
    /// levels below 90 give 0 relics, and 90 gives 1.
    /// </summary>
    public int NumberOfRelicsFromPrestige(int lvl){

		return Mathf.RoundToInt (Mathf.Pow ((float)Mathf.Max(0, lvl / 15 - 5), 1.7f));
    }

	/// <summary>
	/// ApplyBonuses and UnApplyBonuses must be called in pairs; applying twice adds the bonuses
	/// twice to the shared Bonuses totals.
	/// </summary>
	public void ApplyBonuses(){
		Bonuses.AllGold += bonusAllGold;
		Bonuses.AllDamage += bonusAllDamage;
		Bonuses.BossDamage += bonusBossDamage;
		Bonuses.MonstersGold += bonusMonsterGold;
		Bonuses.DPSToTapDamage += bonusHeroToTapDamage;
	}
	public void UnApplyBonuses(){
		Bonuses.AllGold -= bonusAllGold;
		Bonuses.AllDamage -= bonusAllDamage;
		Bonuses.BossDamage -= bonusBossDamage;
		Bonuses.MonstersGold -= bonusMonsterGold;
		Bonuses.DPSToTapDamage -= bonusHeroToTapDamage;
	}
}
