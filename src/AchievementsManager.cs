/*
 * Tracks tiered achievements for twenty kinds of play progress, turning GameManager progress
 * events into unlock notifications and working out claim rewards. Start subscribes one private
 * handler to each GameManager event. Each handler refreshes the registered AchievementsInfoViewer
 * objects, reads one counter from GameManager and compares it with the threshold at that type's
 * Unlocked index. It advances at most one tier per call and raises AchievementUnlocked. Unlocked
 * counts are raised here, while Claimed counts are only read: CheckNotClaimedAchievements compares
 * the two to see whether a reward is waiting, and GetBalanceGiftOf prices the next claim from the
 * Claimed count. GameManager._instance must already be assigned when Start runs.
 */
using UnityEngine;
using System;

public class AchievementsManager : MonoBehaviour {
    /// <summary>
    /// The only Claimed counter without a NonSerialized attribute, so Unity can serialize it with
    /// the component; each NonSerialized below covers every field in its declaration.
    /// </summary>
    public int KilledEnemiesClaimed;
    [NonSerialized]
    public int KilledBossesClaimed, GetGoldClaimed, ReachLevelClaimed, ReachDPSClaimed, DoTapsClaimed, DoPrestigeClaimed, HeroesLevelUpClaimed, RaikiriUsedClaimed, BattleCryUsedClaimed, ReachPJLevelClaimed;
    [NonSerialized]
    public int GetRelicsClaimed, GetArtifactsClaimed, KillGoblinClaimed, DoFusionsClaimed, GetBalloonsClaimed;
    [NonSerialized]
    public int GetTotalCriticalPWClaimed, GetTotalClonePWClaimed, GetTotalMidasPWClaimed, GetTotalDañoTapPWClaimed;
    /// <summary>
    /// Listener signature: ammount is the threshold of the next tier, or positive infinity once the
    /// last tier is unlocked, and levelUnlocked is the new Unlocked count.
    /// </summary>
    public delegate void AchievementEvent(AchievementType type, double ammount, int levelUnlocked);
    public delegate void Achievement2Event(AchievementType type);
    /// <summary>
    /// Raised by each progress handler right after it increments that type's Unlocked count.
    /// </summary>
    public event AchievementEvent AchievementUnlocked;
    /// <summary>
    /// Raised only through CallAchievementForClaim.
    /// </summary>
    public event Achievement2Event AchievementForClaim;

    /// <summary>
    /// Raises AchievementForClaim for the given type when it has subscribers; no code in this class
    /// calls it.
    /// </summary>
    public void CallAchievementForClaim(AchievementType type) {
        if (AchievementForClaim != null) AchievementForClaim(type);
    }

    /// <summary>
    /// Explicit values run from 0 to 19. GetSpriteOf uses these values as icon indices only up to
    /// ReachPJLevel = 10, then follows its own order.
    /// </summary>
    public enum AchievementType { KilledEnemies = 0, KilledBosses = 1, GetGold = 2, ReachLevel = 3, ReachDPS = 4, DoTaps = 5, DoPrestige = 6, HeroesLevelUp = 7, TotalRaikiris = 8, TotalBattleCrys = 9, ReachPJLevel = 10, GetRelics = 11, GetArtifacts = 12, KillGoblin = 13, DoFusions = 14, GetBalloons = 15, TotalCriticalPW = 16, TotalClonePW = 17, TotalMidasPW = 18, TotalDañoTapPW = 19}


    /// <summary>
    /// Every threshold array holds five ascending tiers, and a type's Unlocked count is the index
    /// of the next tier to reach. It equals Length once all five are unlocked; for example,
    /// KilledEnemiesUnlocked = 2 means the next target is 10000.
    /// </summary>
    [NonSerialized]
    public int[] AchievementKilledEnemies = { 100, 1000, 10000, 100000, 10000000 };
    [NonSerialized]
    public int[] AchievementKilledBosses = { 50, 100, 200, 500, 10000 };
    [NonSerialized]
    public double[] AchievementGetGold = { 100000f, 1E15, Math.Pow(10, 27), Math.Pow(10, 45), Math.Pow(10, 110) };  
    [NonSerialized]
    public int[] AchievementReachLevel = { 15, 100, 200, 400, 3000 };
    [NonSerialized]
    public double[] AchievementReachDPS = { 1000, Math.Pow(10, 10), Math.Pow(10, 25), Math.Pow(10,50), Math.Pow(10,150) };
    [NonSerialized]
    public double[] AchievementDoTaps = { 5000, Math.Pow(10, 5), Math.Pow(10, 6), Math.Pow(10, 7), Math.Pow(10, 9) };
    [NonSerialized]
    public int[] AchievementDoPrestige = { 1, 5, 25, 75, 225 };
    [NonSerialized]
    public int[] AchievementHeroesLevelUp = { 200, 2000, 5000, 15000, 200000 };
    [NonSerialized]
    public int[] AchievementRaikiriUsed = { 3, 30, 300, 3000, 300000 };
    [NonSerialized]
    public int[] AchievementBattleCryUsed = { 3, 30, 300, 3000, 300000 };
    [NonSerialized]
    public int[] AchievementReachPJLevel = { 10, 50, 100, 200, 600 };

    [NonSerialized]
    public int[] AchievementGetRelics = { 5, 50, 500, 5000, 500000 };
    [NonSerialized]
    public int[] AchievementGetArtifacts = { 2,5, 10, 15,35 };
    [NonSerialized]
    public int[] AchievementKillGoblin = { 10, 100, 1000, 10000, 1000000 };
    [NonSerialized]
    public int[] AchievementDoFusions = { 1, 10, 25, 50, 200 };
    [NonSerialized]
    public int[] AchievementGetBalloons = { 5, 50, 500, 5000, 100000 };
    [NonSerialized]
    public int[] AchievementGetTotalCriticalPWUsed = { 5, 30, 100, 1000, 10000 };
    [NonSerialized]
    public int[] AchievementTotalClonePWUsed = { 3, 30, 300, 3000, 300000 };
    [NonSerialized]
    public int[] AchievementTotalMidasPWUsed = { 3, 30, 300, 3000, 300000 };
    [NonSerialized]
    public int[] AchievementTotalDañoTapPWUsed = { 3, 30, 300, 3000, 300000 };

    /// <summary>
    /// Unlocked counts run from 0 to 5 per type, and only the handlers below raise them, one step
    /// per call. Being NonSerialized, they start at 0 each run. If a GameManager counter is already
    /// past several tiers, each later event for that type raises just one of them again.
    /// </summary>
    [NonSerialized]
    public int KilledEnemiesUnlocked, KilledBossesUnlocked, GetGoldUnlocked, ReachLevelUnlocked, ReachDPSUnlocked, DoTapsUnlocked, DoPrestigeUnlocked, HeroesLevelUpUnlocked, RaikiriUsedUnlocked, BattleCryUsedUnlocked, ReachPJLevelUnlocked;
    [NonSerialized]
    public int GetRelicsUnlocked, GetArtifactsUnlocked, KillGoblinUnlocked, DoFusionsUnlocked, GetBalloonsUnlocked;
    [NonSerialized]
    public int GetTotalCriticalPWUnlocked, GetTotalClonePWUnlocked, GetTotalMidasPWUnlocked, GetTotalDañoTapPWUnlocked;
    /// <summary>
    /// Assigned in Awake; if several managers exist, the one that awoke last is the one stored.
    /// </summary>
    public static AchievementsManager instance;
    /// <summary>
    /// GetSpriteOf reads this array at fixed indices 0 to 15, so it needs at least sixteen entries.
    /// </summary>
    public Sprite[] AchivementIcons;
	// Use this for initialization
	void Awake () {
        instance = this;
        // Attaching the private empty handler gives AchievementUnlocked a listener from Awake on,
        // so the null checks in the handlers pass and the event is invoked on every unlock.
        AchievementUnlocked += AchievementsManager_AchievementUnlocked;

    }
	
	void Start ()
    {
        // Start runs after every Awake, and this line dereferences GameManager._instance, so that
        // instance must be assigned by then. None of these subscriptions is removed in this class,
        // and _DoFusions gets none.
        GameManager._instance.MonsterDeath += _MonsterDeath;
        GameManager._instance.BossDeath += _BossDeath;
        GameManager._instance.GoldChanged += _GoldChanged;
        GameManager._instance.LevelReached += _LevelReached;
        GameManager._instance.HeroDPSCalculated += _HeroDPSCalculated;
        GameManager._instance.PrestigioRealizado += _Prestigio;
        GameManager._instance.HeroLevelUp += _HeroesLevelUp;
        GameManager._instance.SuperHitUsed += _SuperHitUsed;
        GameManager._instance.BattleCryUsed += _BattleCryUsed;
        GameManager._instance.PJLeveled += _PJLeveled;
        GameManager._instance.TapDone += _TapDone;
        GameManager._instance.KilledGoblin += _KillGoblin;
        GameManager._instance.PoppedBalloon += _GetBalloons;
        GameManager._instance.RelicsChanged += _GetRelics;
        GameManager._instance.CloneUsed += _CloneUsed;
        GameManager._instance.CriticalPowerUsed += _CriticalPowerUsed;
        GameManager._instance.PlayerDamageUsed += _PlayerDamageUsed;
        GameManager._instance.HandOfMidasUsed += _HandOfMidasUsed;
        GameManager._instance.ArtifactBought += _GetArtifacts;
        // Checks prestige once at startup without waiting for an event, so a prestige tier already
        // met by prestigesDone is raised now. Like every handler, it advances at most one tier.
        _Prestigio();

    }

    /// <summary>
    /// Prices the next claim of a type by passing that type's Claimed count, not its Unlocked
    /// count, to getPrizeByLevel. With KilledBossesClaimed = 2 the result is 50, and after four
    /// claims of any type it is 150.
    /// </summary>
    public double GetBalanceGiftOf(AchievementType type)
    {
        switch (type)
        {
            case AchievementType.KilledEnemies:
                return getPrizeByLevel(KilledEnemiesClaimed);
            case AchievementType.KilledBosses:
                return getPrizeByLevel(KilledBossesClaimed);
            case AchievementType.GetGold:
                return getPrizeByLevel(GetGoldClaimed);
            case AchievementType.ReachLevel:
                return getPrizeByLevel(ReachLevelClaimed);
            case AchievementType.ReachDPS:
                return getPrizeByLevel(ReachDPSClaimed);
            case AchievementType.DoTaps:
                return getPrizeByLevel(DoTapsClaimed);
            case AchievementType.DoPrestige:
                return getPrizeByLevel(DoPrestigeClaimed);
            case AchievementType.HeroesLevelUp:
                return getPrizeByLevel(HeroesLevelUpClaimed);
            case AchievementType.TotalRaikiris:
                return getPrizeByLevel(RaikiriUsedClaimed);
            case AchievementType.TotalBattleCrys:
                return getPrizeByLevel(BattleCryUsedClaimed);
            case AchievementType.ReachPJLevel:
                return getPrizeByLevel(ReachPJLevelClaimed);
            case AchievementType.GetRelics:
                return getPrizeByLevel(GetRelicsClaimed);
            case AchievementType.GetArtifacts:
                return getPrizeByLevel(GetArtifactsClaimed);
            case AchievementType.KillGoblin:
                return getPrizeByLevel(KillGoblinClaimed);
            case AchievementType.DoFusions:
                return getPrizeByLevel(DoFusionsClaimed);
            case AchievementType.TotalClonePW:
                return getPrizeByLevel(GetTotalClonePWClaimed);
            case AchievementType.TotalDañoTapPW:
                return getPrizeByLevel(GetTotalDañoTapPWClaimed);
            case AchievementType.TotalMidasPW:
                return getPrizeByLevel(GetTotalMidasPWClaimed);
            case AchievementType.TotalCriticalPW:
                return getPrizeByLevel(GetTotalCriticalPWClaimed);
            case AchievementType.GetBalloons:
                return getPrizeByLevel(GetBalloonsClaimed);

        }

        // Reached only by an integer cast to AchievementType outside the twenty named values,
        // since every named value has a case.
        return 0;
    }

    /// <summary>
    /// One schedule is shared by every type, so the reward depends only on how many tiers of that
    /// type were claimed before, not on which achievement it is.
    /// </summary>
    public double getPrizeByLevel(int lvl)
    {
        switch (lvl)
        {
            case 0: return 10;
            case 1: return 20;
            case 2: return 50;
            case 3: return 100;
            case 4: return 150;
            // Covers every other count, including 5 and above and any negative value.
            default: return 200;

        }

    }

    /// <summary>
    /// Empty listener attached in Awake; it does nothing beyond keeping AchievementUnlocked
    /// non-null.
    /// </summary>
    private void AchievementsManager_AchievementUnlocked(AchievementType type, double ammount, int levelUnlocked)
    {
      
    }

    void _GetRelics()
    {

        // Viewers are refreshed before the tier check, even when all tiers are already unlocked. A
        // viewer that reads Unlocked during this refresh therefore sees the count from before this
        // event.
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        // Once Unlocked reaches the array length there is no threshold left, and this return keeps
        // the next line from indexing past the array.
        if (GetRelicsUnlocked >= AchievementGetRelics.Length) return;
        // Only the tier at the current index is tested, so one event advances at most one tier.
        // With totalRelics = 600 and GetRelicsUnlocked = 0, this call unlocks the tier at 5, and
        // the tiers at 50 and 500 wait for the next two RelicsChanged events.
        if (GameManager._instance.state.totalRelics >= AchievementGetRelics[GetRelicsUnlocked])
        {
            GetRelicsUnlocked++;
            if (AchievementUnlocked != null)
            {
                // Reports the next tier's threshold, or Mathf.Infinity widened from float to
                // double after the fifth tier. With GetRelicsUnlocked now 1 the amount is 50; at 5
                // it is infinity, because index 5 would be out of range.
                AchievementUnlocked(AchievementType.GetRelics, GetRelicsUnlocked >= AchievementGetRelics.Length ? Mathf.Infinity : AchievementGetRelics[GetRelicsUnlocked], GetRelicsUnlocked);

            }
        }

    }

    void _GetArtifacts()
    {

        // Same refresh, guard and one-tier step as _GetRelics, applied to state.totalArtifacts,
        // whose tiers are small, from 2 to 35.
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (GetArtifactsUnlocked >= AchievementGetArtifacts.Length) return;
        if (GameManager._instance.state.totalArtifacts >= AchievementGetArtifacts[GetArtifactsUnlocked])
        {
            GetArtifactsUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.GetArtifacts, GetArtifactsUnlocked >= AchievementGetArtifacts.Length ? Mathf.Infinity : AchievementGetArtifacts[GetArtifactsUnlocked], GetArtifactsUnlocked);

            }
        }

    }

    void _KillGoblin()
    {

        // Same pattern, driven by the KilledGoblin event and state.totalGoblinsKilled.
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (KillGoblinUnlocked >= AchievementKillGoblin.Length) return;
        if (GameManager._instance.state.totalGoblinsKilled >= AchievementKillGoblin[KillGoblinUnlocked])
        {
            KillGoblinUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.KillGoblin, KillGoblinUnlocked >= AchievementKillGoblin.Length ? Mathf.Infinity : AchievementKillGoblin[KillGoblinUnlocked], KillGoblinUnlocked);

            }
        }

    }

    /// <summary>
    /// Public and absent from the subscriptions in Start, so this check runs only when other code
    /// calls it; it then follows the same one-tier pattern against state.totalFusions.
    /// </summary>
    public void _DoFusions()
    {

        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (DoFusionsUnlocked >= AchievementDoFusions.Length) return;
        if (GameManager._instance.state.totalFusions >= AchievementDoFusions[DoFusionsUnlocked])
        {
            DoFusionsUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.DoFusions, DoFusionsUnlocked >= AchievementDoFusions.Length ? Mathf.Infinity : AchievementDoFusions[DoFusionsUnlocked], DoFusionsUnlocked);
            }
        }

    }

    void _GetBalloons()
    {

        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (GetBalloonsUnlocked >= AchievementGetBalloons.Length) return;
        // Same pattern for PoppedBalloon events, compared with state.totalBalloons.
        if (GameManager._instance.state.totalBalloons >= AchievementGetBalloons[GetBalloonsUnlocked])
        {
            GetBalloonsUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.GetBalloons, GetBalloonsUnlocked >= AchievementGetBalloons.Length ? Mathf.Infinity : AchievementGetBalloons[GetBalloonsUnlocked], GetBalloonsUnlocked);

            }
        }

    }


    void _PJLeveled ()
    {

        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (ReachPJLevelUnlocked >= AchievementReachPJLevel.Length) return;
        // Reads GameManager.pjLvl directly instead of a field of state.
        if (GameManager._instance.pjLvl >= AchievementReachPJLevel[ReachPJLevelUnlocked])
        {
            ReachPJLevelUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.ReachPJLevel, ReachPJLevelUnlocked >= AchievementReachPJLevel.Length ? Mathf.Infinity : AchievementReachPJLevel[ReachPJLevelUnlocked], ReachPJLevelUnlocked);
            }
        }

    }

    void _BattleCryUsed()
    {

        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (BattleCryUsedUnlocked >= AchievementBattleCryUsed.Length) return;
        // Same pattern for BattleCryUsed, compared with state.totalBattleCryUses and reported as
        // TotalBattleCrys.
        if (GameManager._instance.state.totalBattleCryUses >= AchievementBattleCryUsed[BattleCryUsedUnlocked])
        {
            BattleCryUsedUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.TotalBattleCrys, BattleCryUsedUnlocked >= AchievementBattleCryUsed.Length ? Mathf.Infinity : AchievementBattleCryUsed[BattleCryUsedUnlocked], BattleCryUsedUnlocked);
            }
        }

    }

    /// <summary>
    /// Subscribed to SuperHitUsed, but it counts state.totalRaikiriUses, uses the RaikiriUsed
    /// fields and reports the TotalRaikiris type.
    /// </summary>
    void _SuperHitUsed()
    {

        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (RaikiriUsedUnlocked >= AchievementRaikiriUsed.Length) return;
        if (GameManager._instance.state.totalRaikiriUses >= AchievementRaikiriUsed[RaikiriUsedUnlocked])
        {
            RaikiriUsedUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.TotalRaikiris, RaikiriUsedUnlocked >= AchievementRaikiriUsed.Length ? Mathf.Infinity : AchievementRaikiriUsed[RaikiriUsedUnlocked], RaikiriUsedUnlocked);

            }
        }

    }

    void _CloneUsed()
    {

        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (GetTotalClonePWUnlocked >= AchievementTotalClonePWUsed.Length) return;
        // Subscribed to CloneUsed; it compares state.totalCloneUses with the clone thresholds and
        // reports TotalClonePW.
        if (GameManager._instance.state.totalCloneUses >= AchievementTotalClonePWUsed[GetTotalClonePWUnlocked])
        {
            GetTotalClonePWUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.TotalClonePW, GetTotalClonePWUnlocked >= AchievementTotalClonePWUsed.Length ? Mathf.Infinity : AchievementTotalClonePWUsed[GetTotalClonePWUnlocked], GetTotalClonePWUnlocked);

            }
        }

    }

    void _CriticalPowerUsed()
    {

        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (GetTotalCriticalPWUnlocked >= AchievementGetTotalCriticalPWUsed.Length) return;
        // Subscribed to CriticalPowerUsed; its first tiers are 5 and 30, unlike the 3 and 30 used
        // by the other power types.
        if (GameManager._instance.state.totalCriticalPowerUses >= AchievementGetTotalCriticalPWUsed[GetTotalCriticalPWUnlocked])
        {
            GetTotalCriticalPWUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.TotalCriticalPW, GetTotalCriticalPWUnlocked >= AchievementGetTotalCriticalPWUsed.Length ? Mathf.Infinity : AchievementGetTotalCriticalPWUsed[GetTotalCriticalPWUnlocked], GetTotalCriticalPWUnlocked);

            }
        }

    }

    void _PlayerDamageUsed()
    {

        // Subscribed to PlayerDamageUsed; it uses the DañoTap fields and reports the
        // TotalDañoTapPW type.
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (GetTotalDañoTapPWUnlocked >= AchievementTotalDañoTapPWUsed.Length) return;
        if (GameManager._instance.state.totalPlayerDamageUses >= AchievementTotalDañoTapPWUsed[GetTotalDañoTapPWUnlocked])
        {
            GetTotalDañoTapPWUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.TotalDañoTapPW, GetTotalDañoTapPWUnlocked >= AchievementTotalDañoTapPWUsed.Length ? Mathf.Infinity : AchievementTotalDañoTapPWUsed[GetTotalDañoTapPWUnlocked], GetTotalDañoTapPWUnlocked);

            }
        }

    }

    void _HandOfMidasUsed()
    {

        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (GetTotalMidasPWUnlocked >= AchievementTotalMidasPWUsed.Length) return;
        // Subscribed to HandOfMidasUsed and compared with state.totalHandOfMidasUses.
        if (GameManager._instance.state.totalHandOfMidasUses >= AchievementTotalMidasPWUsed[GetTotalMidasPWUnlocked])
        {
            GetTotalMidasPWUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.TotalMidasPW, GetTotalMidasPWUnlocked >= AchievementTotalMidasPWUsed.Length ? Mathf.Infinity : AchievementTotalMidasPWUsed[GetTotalMidasPWUnlocked], GetTotalMidasPWUnlocked);

            }
        }

    }

    void _HeroesLevelUp()
    {

        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (HeroesLevelUpUnlocked >= AchievementHeroesLevelUp.Length) return;
        // Subscribed to HeroLevelUp and compared with state.totalHeroLevelUp, whose tiers run from
        // 200 to 200000.
        if (GameManager._instance.state.totalHeroLevelUp >= AchievementHeroesLevelUp[HeroesLevelUpUnlocked])
        {
            HeroesLevelUpUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.HeroesLevelUp, HeroesLevelUpUnlocked >= AchievementHeroesLevelUp.Length ? Mathf.Infinity : AchievementHeroesLevelUp[HeroesLevelUpUnlocked], HeroesLevelUpUnlocked);

            }
        }

    }

    void _Prestigio()
    {
        // Called from the PrestigioRealizado subscription and once directly from Start.
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (DoPrestigeUnlocked >= AchievementDoPrestige.Length) return;
        if (GameManager._instance.state.prestigesDone >= AchievementDoPrestige[DoPrestigeUnlocked])
        {
            DoPrestigeUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.DoPrestige, DoPrestigeUnlocked >= AchievementDoPrestige.Length ? Mathf.Infinity : AchievementDoPrestige[DoPrestigeUnlocked], DoPrestigeUnlocked);

            }
        }
    }

    void _HeroDPSCalculated ()
    {
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (ReachDPSUnlocked >= AchievementReachDPS.Length) return;
        // Compares the current GameManager.heroDamage rather than a stored total. Unlocked only
        // ever increases here, so a tier once counted stays counted even if heroDamage later
        // falls.
        if (GameManager._instance.heroDamage >= AchievementReachDPS[ReachDPSUnlocked])
        {
            ReachDPSUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.ReachDPS, ReachDPSUnlocked >= AchievementReachDPS.Length ? Mathf.Infinity : AchievementReachDPS[ReachDPSUnlocked], ReachDPSUnlocked);
            }
        }
    }

    void _LevelReached()
    {
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (ReachLevelUnlocked >= AchievementReachLevel.Length) return;
        // Compares GameManager.level directly; as with DPS, an unlocked tier is kept even if level
        // is lower on a later call.
        if (GameManager._instance.level >= AchievementReachLevel[ReachLevelUnlocked])
        {
            ReachLevelUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.ReachLevel, ReachLevelUnlocked >= AchievementReachLevel.Length ? Mathf.Infinity : AchievementReachLevel[ReachLevelUnlocked], ReachLevelUnlocked);

            }
        }
    }


    void _GoldChanged()
    {
        // Unlike the other handlers, this one does not refresh the viewers, so a GoldChanged event
        // alone leaves them as they were.
        if (GetGoldUnlocked >= AchievementGetGold.Length) return;
        if (GameManager._instance.state.totalGold >= AchievementGetGold[GetGoldUnlocked])
        {
            GetGoldUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.GetGold, GetGoldUnlocked >= AchievementGetGold.Length ? Mathf.Infinity : AchievementGetGold[GetGoldUnlocked], GetGoldUnlocked);

            }
        }
    }

    void _BossDeath()
    {
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (KilledBossesUnlocked >= AchievementKilledBosses.Length) return;
        // Same pattern for BossDeath, compared with state.totalBossKilled.
        if (GameManager._instance.state.totalBossKilled >= AchievementKilledBosses[KilledBossesUnlocked])
        {
            KilledBossesUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.KilledBosses, KilledBossesUnlocked >= AchievementKilledBosses.Length ? Mathf.Infinity : AchievementKilledBosses[KilledBossesUnlocked], KilledBossesUnlocked);

            }
        }
    }

    void _MonsterDeath()
    {
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (KilledEnemiesUnlocked >= AchievementKilledEnemies.Length) return;
        // Same pattern for MonsterDeath, compared with state.totalMonstersKilled, whose top tier
        // is 10000000.
        if (GameManager._instance.state.totalMonstersKilled >= AchievementKilledEnemies[KilledEnemiesUnlocked])
        {
            KilledEnemiesUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.KilledEnemies, KilledEnemiesUnlocked >= AchievementKilledEnemies.Length ? Mathf.Infinity : AchievementKilledEnemies[KilledEnemiesUnlocked], KilledEnemiesUnlocked);

            }
        }
    }


    void _TapDone()
    {
        foreach (AchievementsInfoViewer a in AchievementsInfoViewer.infos) a.LoadItemValues();
        if (DoTapsUnlocked >= AchievementDoTaps.Length) return;
        // The tap thresholds are doubles, so state.totalTaps is compared as a double here.
        if (GameManager._instance.state.totalTaps >= AchievementDoTaps[DoTapsUnlocked])
        {
            DoTapsUnlocked++;
            if (AchievementUnlocked != null)
            {
                AchievementUnlocked(AchievementType.DoTaps, DoTapsUnlocked >= AchievementDoTaps.Length ? Mathf.Infinity : AchievementDoTaps[DoTapsUnlocked], DoTapsUnlocked);

            }
        }
    }

    /// <summary>
    /// Returns the raw counter for the type, formatted for display. It does not return a fraction
    /// of the threshold.
    /// </summary>
    public string GetProgress(AchievementType type)
    {
        // Each case converts its counter to double, so a single formatter serves every type.
        double v;
        switch (type)
        {
            case AchievementType.KilledEnemies:
                v= (GameManager._instance.state.totalMonstersKilled);
                break;
            case AchievementType.KilledBosses:
                v= (GameManager._instance.state.totalBossKilled);
                break;
            case AchievementType.GetGold:
                v = (GameManager._instance.state.totalGold);
                break;
            case AchievementType.ReachLevel:
                v= (GameManager._instance.level);
                break;
            case AchievementType.ReachDPS:
                v = (GameManager._instance.heroDamage);
                break;
            case AchievementType.DoTaps:
                v = GameManager._instance.state.totalTaps;
                break;
            case AchievementType.DoPrestige:
                v = (GameManager._instance.state.prestigesDone);
                break;
            case AchievementType.HeroesLevelUp:
                v = (GameManager._instance.state.totalHeroLevelUp);
                break;
            case AchievementType.TotalRaikiris:
                v= (GameManager._instance.state.totalRaikiriUses);
                break;
            case AchievementType.TotalBattleCrys:
                v= (GameManager._instance.state.totalBattleCryUses);
                break;
            case AchievementType.ReachPJLevel:
                v= (GameManager._instance.pjLvl);
                break;
            case AchievementType.TotalClonePW:
                v= (GameManager._instance.state.totalCloneUses);
                break;
            case AchievementType.TotalDañoTapPW:
                v = (GameManager._instance.state.totalPlayerDamageUses);
                break;
            case AchievementType.TotalMidasPW:
                v= (GameManager._instance.state.totalHandOfMidasUses);
                break;
            case AchievementType.TotalCriticalPW:
                v = (GameManager._instance.state.totalCriticalPowerUses);
                break;
            case AchievementType.GetBalloons:
                v= (GameManager._instance.state.totalBalloons);
                break;
            case AchievementType.GetRelics:
                v= (GameManager._instance.state.totalRelics);
                break;
            case AchievementType.GetArtifacts:
                v= (GameManager._instance.state.totalArtifacts);
                break;
            case AchievementType.KillGoblin:
                v= (GameManager._instance.state.totalGoblinsKilled);
                break;
            case AchievementType.DoFusions:
                v= (GameManager._instance.state.totalFusions);
                break;
            // Reached only by values outside the enum, since all twenty named types have a case;
            // the text shown is then the formatted 0.
            default:
                v=0;
                break;
        }
        // The display text comes entirely from GameManager.formatBigNum, so it follows whatever
        // large-number notation that method uses.
        return GameManager._instance.formatBigNum(v);

    }

    /// <summary>
    /// Types up to ReachPJLevel use their enum value as the index, GetBalloons uses 11, and the
    /// four power types use 12 to 15 in an order different from the enum. GetRelics, GetArtifacts,
    /// KillGoblin and DoFusions have no case and get null from the final return.
    /// </summary>
    public Sprite GetSpriteOf(AchievementType type)
    {
        switch (type)
        {
            case AchievementType.KilledEnemies:
                return AchivementIcons[0];
            case AchievementType.KilledBosses:
                return AchivementIcons[1];
            case AchievementType.GetGold:
                return AchivementIcons[2];
            case AchievementType.ReachLevel:
                return AchivementIcons[3];
            case AchievementType.ReachDPS:
                return AchivementIcons[4];
            case AchievementType.DoTaps:
                return AchivementIcons[5];
            case AchievementType.DoPrestige:
                return AchivementIcons[6];
            case AchievementType.HeroesLevelUp:
                return AchivementIcons[7];
            case AchievementType.TotalRaikiris:
                return AchivementIcons[8];
            case AchievementType.TotalBattleCrys:
                return AchivementIcons[9];
            case AchievementType.ReachPJLevel:
                return AchivementIcons[10];
            case AchievementType.GetBalloons:
                return AchivementIcons[11];
            case AchievementType.TotalClonePW:
                return AchivementIcons[12];
            case AchievementType.TotalDañoTapPW:
                return AchivementIcons[13];
            case AchievementType.TotalMidasPW:
                return AchivementIcons[14];
            case AchievementType.TotalCriticalPW:
                return AchivementIcons[15];

        }

        return null;
    }



    /// <summary>
    /// Refreshes every viewer, then reads the counts through the static instance, which is this
    /// object when a single manager exists. It returns true at the first type whose Claimed count
    /// is below its Unlocked count, and it compares the sixteen types listed below.
    /// </summary>
    public bool CheckNotClaimedAchievements()
    {
        for (int i = 0; i < AchievementsInfoViewer.infos.Count; i++)
        {
            AchievementsInfoViewer.infos[i].LoadItemValues();
        }

        // With KilledEnemiesUnlocked = 3 and KilledEnemiesClaimed = 2, this returns true at once
        // without looking at the other types.
        if (instance.KilledEnemiesClaimed < instance.KilledEnemiesUnlocked) return true;
        if (instance.KilledBossesClaimed < instance.KilledBossesUnlocked) return true;
        if (instance.GetGoldClaimed < instance.GetGoldUnlocked) return true;
        if (instance.ReachLevelClaimed < instance.ReachLevelUnlocked) return true;
        if (instance.ReachDPSClaimed < instance.ReachDPSUnlocked) return true;
        if (instance.DoTapsClaimed < instance.DoTapsUnlocked) return true;
        if (instance.DoPrestigeClaimed < instance.DoPrestigeUnlocked) return true;
        if (instance.HeroesLevelUpClaimed < instance.HeroesLevelUpUnlocked) return true;
        if (instance.RaikiriUsedClaimed < instance.RaikiriUsedUnlocked) return true;
        if (instance.BattleCryUsedClaimed < instance.BattleCryUsedUnlocked) return true;
        if (instance.ReachPJLevelClaimed < instance.ReachPJLevelUnlocked) return true;
        if (instance.GetTotalCriticalPWClaimed < instance.GetTotalCriticalPWUnlocked) return true;
        if (instance.GetTotalClonePWClaimed < instance.GetTotalClonePWUnlocked) return true;
        if (instance.GetTotalMidasPWClaimed < instance.GetTotalMidasPWUnlocked) return true;
        if (instance.GetTotalDañoTapPWClaimed < instance.GetTotalDañoTapPWUnlocked) return true;
        if (instance.GetBalloonsClaimed < instance.GetBalloonsUnlocked) return true;
        // Also the result when nothing is unlocked, since 0 < 0 fails for every pair.
        return false;
    }
}
