/*
 * Holds a player's progress as public fields whose initializers are the values for a new game:
 * currencies, stage and character level, lifetime counters, power cooldowns and levels,
 * achievement progress, daily missions, settings and hero snapshots. The methods copy state
 * between these fields and singletons. UpdateHeroData, SaveAchievementData and SavePowers pull
 * live values from HeroManager.instance, AchievementsManager.instance and GameManager._instance
 * into the fields. LoadAchievementData and LoadPowers push the fields back the other way. Each
 * reads its static instance directly, so it can only run once that instance is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameState {
    public bool hasNotificationAllowed = true;

	public bool hasRatedGame = false;

	/// <summary>
	/// gold is held as a string starting at "0", unlike relics and hardCurrency, which are doubles,
	/// so arithmetic on it needs a conversion both ways.
	/// </summary>
	public string gold = "0";
	public double relics = 0;
	public double hardCurrency = 0;

	public int pw1Lvl = 0;
	public int pw2Lvl = 0;
	public int pw3Lvl = 0;
	public int pw4Lvl = 0;
	public int pw5Lvl = 0;
	public int pw6Lvl = 0;

	/// <summary>
	/// Stage and character level start at 1, not 0 like the counters and power levels.
	/// </summary>
	public int fase = 1;
	public int pjLvl = 1;
	public string namePJ = "Yami";
	public bool nameIntroduced = false;



	public int monstersKilled = 0;

	/// <summary>
	/// Kill counts keyed by the name passed to KilledMonster; a name that was never passed has no
	/// entry rather than a zero entry.
	/// </summary>
	public Dictionary<string, int> numberMonsterKilled = new Dictionary<string, int>();
	public Dictionary<string, bool> performedTutorials = new Dictionary<string, bool>();

	public List<HeroData> CurrentHeroes = new List<HeroData>();
	public List<string> HeroKeyPurchased = new List<string>();


	/// <summary>
	/// Lifetime counters are doubles, so they never wrap at int's limit, though past 2^53 adding 1
	/// no longer changes the value.
	/// </summary>
	public double totalTaps = 0;
  public double totalMonstersKilled = 0;
  public double totalBossKilled = 0;
  public double totalCriticals = 0;
  public double totalHeroLevelUp = 0;
  public double totalPJLevelUp = 0;
  public double totalRaikiriUses = 0;
  public double totalBattleCryUses = 0;
  public double totalCloneUses = 0;
  public double totalCriticalPowerUses = 0;
  public double totalHandOfMidasUses = 0;
  public double totalPlayerDamageUses = 0;
  public double maxLevel = 0;
  public double totalGoblinsKilled = 0;
  public double totalArtifacts = 0;
  public double totalFusions = 0;
  public double totalBalloons = 0;
  public double maxDPSAchieved = 0;

	/// <summary>
	/// Takes the moment this object is constructed, which is the first day played only if nothing
	/// later overwrites it.
	/// </summary>
	public DateTime firstDayPlayed = DateTime.Now;

  public double totalTimePlayed = 0;
  public double timePlayed = 0;
  /// <summary>
  /// Like firstDayPlayed, this defaults to construction time rather than to an actual prestige.
  /// </summary>
  public DateTime lastTimePrestiged = DateTime.Now;

  public double totalGold = 0;
  public double totalHardCurrency = 0;
  public double totalRelics = 0;
  public int prestigesDone = 0;

  public int consecutiveBossLossesOrAbandon = 0;
  public int prizesShowedSinceBossLostOrAbandoned = 0;

  public int videosAceptados = 0;
  public int videosRechazados = 0;
  public int videosRechazadosConsecutivos = 0;

  /// <summary>
  /// DateTime.MinValue is earlier than any real clock time, so in a new game every power's
  /// next-available time is already in the past.
  /// </summary>
  public DateTime NextPowerSuperHitAvailable = DateTime.MinValue;
  public DateTime NextPowerCloneAvailable = DateTime.MinValue;
  public DateTime NextPowerBattleCryAvailable = DateTime.MinValue;
  public DateTime NextPowerCriticalAvailable = DateTime.MinValue;
  public DateTime NextPowerHandOfMidaAvailable = DateTime.MinValue;
  public DateTime NextPowerPlayerDamageAvailable = DateTime.MinValue;

	/// <summary>
	/// Achievement progress as Unlocked and Claimed pairs per category; SaveAchievementData and
	/// LoadAchievementData copy these values unchanged to and from AchievementsManager.
	/// </summary>
	public int KilledEnemiesUnlocked = 0;
	public int KilledBossesUnlocked = 0;
	public int GetGoldUnlocked = 0;
	public int ReachLevelUnlocked = 0;
	public int ReachDPSUnlocked = 0;
	public int DoTapsUnlocked = 0;
	public int DoPrestigeUnlocked = 0;
	public int HeroesLevelUpUnlocked = 0;
	public int RaikiriUsedUnlocked = 0;
	public int CloneUsedUnlocked = 0;
	public int BattleCryUsedUnlocked = 0;
	public int ReachPJLevelUnlocked = 0;
	public int GetRelicsUnlocked = 0;
	public int GetArtifactsUnlocked = 0;
	public int KillGoblinUnlocked = 0;
	public int DoFusionsUnlocked = 0;
	public int GetBalloonsUnlocked = 0;
	public int GetTotalCriticalPWUnlocked = 0;
	public int GetTotalMidasPWUnlocked = 0;
	public int GetTotalDañoTapPWUnlocked = 0;

	public int KilledEnemiesClaimed = 0;
	public int KilledBossesClaimed = 0;
	public int GetGoldClaimed = 0;
	public int ReachLevelClaimed = 0;
	public int ReachDPSClaimed = 0;
	public int DoTapsClaimed = 0;
	public int DoPrestigeClaimed = 0;
	public int HeroesLevelUpClaimed = 0;
	public int RaikiriUsedClaimed = 0;
	public int CloneUsedClaimed = 0;
	public int BattleCryUsedClaimed = 0;
	public int ReachPJLevelClaimed = 0;
	public int GetRelicsClaimed = 0;
	public int GetArtifactsClaimed = 0;
	public int KillGoblinClaimed = 0;
	public int DoFusionsClaimed = 0;
	public int GetBalloonsClaimed = 0;
	public int GetTotalCriticalPWClaimed = 0;
	public int GetTotalMidasPWClaimed = 0;
	public int GetTotalDañoTapPWClaimed = 0;

	/// <summary>
	/// Power levels copied by SavePowers and reapplied by LoadPowers, which also refreshes each
	/// power's derived value.
	/// </summary>
	public int PowerSuperHitLevel = 0;
	public int PowerCloneLevel = 0;
	public int PowerBattleCryLevel = 0;
	public int PowerCriticalLevel = 0;
	public int PowerHandOfMidasLevel = 0;
	public int PowerPlayerDamageLevel = 0;

	public bool LikeFacebookDone = false;
	public bool mailSavedToCloud = false;
	public bool sharedToFB = false;
	public bool FirstBalloon = true;

	public Dictionary<string, int> ArtifactsLevels = new Dictionary<string, int>();

	public string userEmail = string.Empty;

	public int videoViews = 0;
	public float moneySpent = 0;
	public double DailyMission_GetMoney_15M_var = 0;
	public double DailyMission_GetMoney_30M_var = 0;
	public double DailyMission_SpendMoney_10M_var = 0f;
	public int DailyMission_Defeat_15M_var = 0;
	public int DailyMission_Defeat_30M_var = 0;
	/// <summary>
	/// Exactly three mission slots from construction; each holds its element type's default until
	/// something assigns it.
	/// </summary>
	public DailyMissionInfo[] ActiveDailyMissions = new DailyMissionInfo[3];
	public int num_reloads_daily_mission = 0;
	public DateTime Last_reload_daily_mission = DateTime.MinValue;

	public int daysPlayedStreak = 0;
	public bool todayStreakPrizeClaimed = false;

	public float musicVolume = 1f;
	public float soundVolume = 1f;

	public Dictionary<string, int> FusionMapNodeStatusByHeroKey = new Dictionary<string, int>();

	public DateTime LastTime2xGoldPressed = new DateTime (2017, 1, 1);

	public DateTime LastTimeFirstBalloonPressed = new DateTime (2017, 1, 1);

	/// <summary>
	/// MinValue means this until-time is already past in a new game.
	/// </summary>
	public DateTime heroesCantDieUntil = DateTime.MinValue;

	public DateTime LastDayPlayed = DateTime.MinValue;

	public Dictionary<string, int> itemBalance = new Dictionary<string, int>();

	/// <summary>
	/// Adds one kill for name and creates the entry at 1 on the first kill, so calling it twice
	/// with "x" leaves numberMonsterKilled["x"] at 2. A null name throws from the dictionary
	/// lookup.
	/// </summary>
	public void KilledMonster(string name){
		if (!numberMonsterKilled.ContainsKey (name)) {
			numberMonsterKilled.Add (name, 1);
		}
		else{
			numberMonsterKilled[name] = numberMonsterKilled [name] + 1;
		}
	}

	/// <summary>
	/// Rebuilds the hero snapshot from HeroManager.instance: one HeroData for each value in its
	/// CurrentHeroes, plus its purchased hero keys.
	/// </summary>
	public void UpdateHeroData (GameManager gManager){
		// A new list is assigned instead of clearing the old one, so a reference to the previous
		// list keeps the old snapshot, and heroes no longer in HeroManager drop out here.
		CurrentHeroes = new List<HeroData>();
		foreach (Hero h in HeroManager.instance.CurrentHeroes.Values) {
			// unlocked comes from whether the hero's GameObject is itself active, not from the
			// hero's unlocked member. That member fills unlockedAbilities through ToArray, which
			// gives the snapshot its own array.
			CurrentHeroes.Add (new HeroData {
				heroKey = h.heroKey,
				resurrectionTime = h.resurrectionTime,
				alive = h.alive,
				unlocked = h.gameObject.activeSelf,
				unlockedAbilities = h.unlocked.ToArray(),
				level = h.level
			});
		}
		// AddRange copies the keys into a fresh list, so later changes to HeroManager's collection
		// don't reach this snapshot.
		HeroKeyPurchased = new List<string> ();
		HeroKeyPurchased.AddRange (HeroManager.instance.PurchasedHeroes);

	}
	/// <summary>
	/// Copies every Unlocked and Claimed value from AchievementsManager.instance into the matching
	/// field. LoadAchievementData is its exact mirror, so a field added to one must be added to the
	/// other.
	/// </summary>
	public void SaveAchievementData(){
		KilledEnemiesUnlocked = AchievementsManager.instance.KilledEnemiesUnlocked;
		KilledBossesUnlocked = AchievementsManager.instance.KilledBossesUnlocked;
		GetGoldUnlocked = AchievementsManager.instance.GetGoldUnlocked;
		ReachLevelUnlocked = AchievementsManager.instance.ReachLevelUnlocked;
		ReachDPSUnlocked = AchievementsManager.instance.ReachDPSUnlocked;
		DoTapsUnlocked = AchievementsManager.instance.DoTapsUnlocked;
		DoPrestigeUnlocked = AchievementsManager.instance.DoPrestigeUnlocked;
		HeroesLevelUpUnlocked = AchievementsManager.instance.HeroesLevelUpUnlocked;
		RaikiriUsedUnlocked = AchievementsManager.instance.RaikiriUsedUnlocked;
		// The clone pair maps to the manager's GetTotalClonePW fields, not to a CloneUsed name;
		// LoadAchievementData uses the same mapping in reverse.
		CloneUsedUnlocked = AchievementsManager.instance.GetTotalClonePWUnlocked;
		BattleCryUsedUnlocked = AchievementsManager.instance.BattleCryUsedUnlocked;
		ReachPJLevelUnlocked = AchievementsManager.instance.ReachPJLevelUnlocked;
		GetRelicsUnlocked = AchievementsManager.instance.GetRelicsUnlocked;
		GetArtifactsUnlocked = AchievementsManager.instance.GetArtifactsUnlocked;
		KillGoblinUnlocked = AchievementsManager.instance.KillGoblinUnlocked;
		DoFusionsUnlocked = AchievementsManager.instance.DoFusionsUnlocked;
		GetBalloonsUnlocked = AchievementsManager.instance.GetBalloonsUnlocked;
		GetTotalCriticalPWUnlocked = AchievementsManager.instance.GetTotalCriticalPWUnlocked;
		GetTotalMidasPWUnlocked = AchievementsManager.instance.GetTotalMidasPWUnlocked;
		GetTotalDañoTapPWUnlocked = AchievementsManager.instance.GetTotalDañoTapPWUnlocked;

		KilledEnemiesClaimed = AchievementsManager.instance.KilledEnemiesClaimed;
		KilledBossesClaimed = AchievementsManager.instance.KilledBossesClaimed;
		GetGoldClaimed = AchievementsManager.instance.GetGoldClaimed;
		ReachLevelClaimed = AchievementsManager.instance.ReachLevelClaimed;
		ReachDPSClaimed = AchievementsManager.instance.ReachDPSClaimed;
		DoTapsClaimed = AchievementsManager.instance.DoTapsClaimed;
		DoPrestigeClaimed = AchievementsManager.instance.DoPrestigeClaimed;
		HeroesLevelUpClaimed = AchievementsManager.instance.HeroesLevelUpClaimed;
		RaikiriUsedClaimed = AchievementsManager.instance.RaikiriUsedClaimed;
		CloneUsedClaimed = AchievementsManager.instance.GetTotalClonePWClaimed;
		BattleCryUsedClaimed = AchievementsManager.instance.BattleCryUsedClaimed;
		ReachPJLevelClaimed = AchievementsManager.instance.ReachPJLevelClaimed;
		GetRelicsClaimed = AchievementsManager.instance.GetRelicsClaimed;
		GetArtifactsClaimed = AchievementsManager.instance.GetArtifactsClaimed;
		KillGoblinClaimed = AchievementsManager.instance.KillGoblinClaimed;
		DoFusionsClaimed = AchievementsManager.instance.DoFusionsClaimed;
		GetBalloonsClaimed = AchievementsManager.instance.GetBalloonsClaimed;
		GetTotalCriticalPWClaimed = AchievementsManager.instance.GetTotalCriticalPWClaimed;
		GetTotalMidasPWClaimed = AchievementsManager.instance.GetTotalMidasPWClaimed;
		GetTotalDañoTapPWClaimed = AchievementsManager.instance.GetTotalDañoTapPWClaimed;
	}
	/// <summary>
	/// Overwrites whatever AchievementsManager.instance held with the stored values and reads
	/// nothing back from it.
	/// </summary>
	public void LoadAchievementData(){
		AchievementsManager.instance.KilledEnemiesUnlocked = KilledEnemiesUnlocked;
		AchievementsManager.instance.KilledBossesUnlocked = KilledBossesUnlocked;
		AchievementsManager.instance.GetGoldUnlocked = GetGoldUnlocked;
		AchievementsManager.instance.ReachLevelUnlocked = ReachLevelUnlocked;
		AchievementsManager.instance.ReachDPSUnlocked = ReachDPSUnlocked;
		AchievementsManager.instance.DoTapsUnlocked = DoTapsUnlocked;
		AchievementsManager.instance.DoPrestigeUnlocked = DoPrestigeUnlocked;
		AchievementsManager.instance.HeroesLevelUpUnlocked = HeroesLevelUpUnlocked;
		AchievementsManager.instance.RaikiriUsedUnlocked = RaikiriUsedUnlocked;
		AchievementsManager.instance.GetTotalClonePWUnlocked = CloneUsedUnlocked;
		AchievementsManager.instance.BattleCryUsedUnlocked = BattleCryUsedUnlocked;
		AchievementsManager.instance.ReachPJLevelUnlocked = ReachPJLevelUnlocked;
		AchievementsManager.instance.GetRelicsUnlocked = GetRelicsUnlocked;
		AchievementsManager.instance.GetArtifactsUnlocked = GetArtifactsUnlocked;
		AchievementsManager.instance.KillGoblinUnlocked = KillGoblinUnlocked;
		AchievementsManager.instance.DoFusionsUnlocked = DoFusionsUnlocked;
		AchievementsManager.instance.GetBalloonsUnlocked = GetBalloonsUnlocked;
		AchievementsManager.instance.GetTotalCriticalPWUnlocked = GetTotalCriticalPWUnlocked;
		AchievementsManager.instance.GetTotalMidasPWUnlocked = GetTotalMidasPWUnlocked;
		AchievementsManager.instance.GetTotalDañoTapPWUnlocked = GetTotalDañoTapPWUnlocked;

		AchievementsManager.instance.KilledEnemiesClaimed = KilledEnemiesClaimed;
		AchievementsManager.instance.KilledBossesClaimed = KilledBossesClaimed;
		AchievementsManager.instance.GetGoldClaimed = GetGoldClaimed;
		AchievementsManager.instance.ReachLevelClaimed = ReachLevelClaimed;
		AchievementsManager.instance.ReachDPSClaimed = ReachDPSClaimed;
		AchievementsManager.instance.DoTapsClaimed = DoTapsClaimed;
		AchievementsManager.instance.DoPrestigeClaimed = DoPrestigeClaimed;
		AchievementsManager.instance.HeroesLevelUpClaimed = HeroesLevelUpClaimed;
		AchievementsManager.instance.RaikiriUsedClaimed = RaikiriUsedClaimed;
		AchievementsManager.instance.GetTotalClonePWClaimed = CloneUsedClaimed;
		AchievementsManager.instance.BattleCryUsedClaimed = BattleCryUsedClaimed;
		AchievementsManager.instance.ReachPJLevelClaimed = ReachPJLevelClaimed;
		AchievementsManager.instance.GetRelicsClaimed = GetRelicsClaimed;
		AchievementsManager.instance.GetArtifactsClaimed = GetArtifactsClaimed;
		AchievementsManager.instance.KillGoblinClaimed = KillGoblinClaimed;
		AchievementsManager.instance.DoFusionsClaimed = DoFusionsClaimed;
		AchievementsManager.instance.GetBalloonsClaimed = GetBalloonsClaimed;
		AchievementsManager.instance.GetTotalCriticalPWClaimed = GetTotalCriticalPWClaimed;
		AchievementsManager.instance.GetTotalMidasPWClaimed = GetTotalMidasPWClaimed;
		AchievementsManager.instance.GetTotalDañoTapPWClaimed = GetTotalDañoTapPWClaimed;
	}

	/// <summary>
	/// Restores each power's next-available time and level on GameManager._instance.
	/// </summary>
	public void LoadPowers(){
		GameManager._instance.PWSuperHit.nextTimeAvailable = NextPowerSuperHitAvailable;
		GameManager._instance.PWBattleCry.nextTimeAvailable = NextPowerBattleCryAvailable;
		GameManager._instance.PWClone.nextTimeAvailable = NextPowerCloneAvailable;
		GameManager._instance.PWCriticalPower.nextTimeAvailable = NextPowerCriticalAvailable;
		GameManager._instance.PWHandOfMidas.nextTimeAvailable = NextPowerHandOfMidaAvailable;
		GameManager._instance.PWPlayerDamage.nextTimeAvailable = NextPowerPlayerDamageAvailable;

		// Each level is assigned before its update call, so the recomputation sees the loaded
		// level. The clone power recomputes hits per second instead of a multiplier.
		GameManager._instance.PWSuperHit.level = PowerSuperHitLevel;
		GameManager._instance.PWSuperHit.UpdateMultiplier();
		GameManager._instance.PWClone.level = PowerCloneLevel;
		GameManager._instance.PWClone.UpdateHitsPerSecond();
		GameManager._instance.PWBattleCry.level = PowerBattleCryLevel;
		GameManager._instance.PWBattleCry.UpdateMultiplier();
		GameManager._instance.PWCriticalPower.level = PowerCriticalLevel;
		GameManager._instance.PWCriticalPower.UpdateMultiplier();
		GameManager._instance.PWHandOfMidas.level = PowerHandOfMidasLevel;
		GameManager._instance.PWHandOfMidas.UpdateMultiplier();
		GameManager._instance.PWPlayerDamage.level = PowerPlayerDamageLevel;
		GameManager._instance.PWPlayerDamage.UpdateMultiplier();
	}
	/// <summary>
	/// Reads the same six powers back into the fields; it calls no update because it only copies
	/// values out.
	/// </summary>
	public void SavePowers(){
		NextPowerSuperHitAvailable = GameManager._instance.PWSuperHit.nextTimeAvailable;
		NextPowerCloneAvailable = GameManager._instance.PWClone.nextTimeAvailable;
		NextPowerBattleCryAvailable = GameManager._instance.PWBattleCry.nextTimeAvailable;
		NextPowerCriticalAvailable = GameManager._instance.PWCriticalPower.nextTimeAvailable;
		NextPowerHandOfMidaAvailable = GameManager._instance.PWHandOfMidas.nextTimeAvailable;
		NextPowerPlayerDamageAvailable = GameManager._instance.PWPlayerDamage.nextTimeAvailable;

		PowerSuperHitLevel = GameManager._instance.PWSuperHit.level;
		PowerCloneLevel = GameManager._instance.PWClone.level;
		PowerBattleCryLevel = GameManager._instance.PWBattleCry.level;
		PowerCriticalLevel = GameManager._instance.PWCriticalPower.level;
		PowerHandOfMidasLevel = GameManager._instance.PWHandOfMidas.level;
		PowerPlayerDamageLevel = GameManager._instance.PWPlayerDamage.level;
	}
}
