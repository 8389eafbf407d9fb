using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Mission = DailyMissionManager.DailyMissionType;
using Reward = DailyMissionManager.DailyMissionRewardType;
using T = AchievementsManager.AchievementType;

// G15 achievements, G16 daily missions, G17 daily login reward.
public class ProgressTests
{
    static GameManager Gm => GameManager._instance;
    static AchievementsManager Am => AchievementsManager.instance;
    static DailyMissionManager Dm => DailyMissionManager.instance;

    static void Kill(GameRun run)
    {
        (Gm.currentLife, Gm.nextTapTime) = (1, DateTime.MinValue);
        run.Cmd("call GameManager ControlledTap");
        run.Wait(2);
    }

    // G15: the taps counter unlocks the first tier, the badge tells of it, the row's claim pays 10 diamonds and
    // moves to the next tier; all of it is kept over a restart.
    [Fact]
    public void TapsUnlockATierThatTheRowPaysAndARestartKeeps()
    {
        using var run = new GameRun();
        Gm.state.totalTaps = 4999;
        run.Cmd("call GameManager ControlledTap");
        Assert.Equal(1, Am.DoTapsUnlocked);
        Assert.True(AchievementNotification.instance.notice.activeSelf);

        run.Cmd("call UIController ShowAchievementsPanelButton");
        run.Wait(0.1f);
        run.Cmd("click AchievementsCamera/Achievements/Achievement_DoTaps/AchievementGetGiftButton");
        Assert.Equal(10, Gm.HardCurrency);
        Assert.Equal(1, Am.DoTapsClaimed);
        Assert.Contains("Canvas/AchievementsCamera/Achievements/Achievement_DoTaps/AchievementDescriptionText: Tap the screen 100.00K times", run.Screen());
        run.Cmd("call UIController HideAchievementPanelButton");
        Assert.False(AchievementNotification.instance.notice.activeSelf);

        run.Restart();
        Assert.Equal((1, 1, 10.0), (Am.DoTapsUnlocked, Am.DoTapsClaimed, Gm.HardCurrency));
        Assert.Empty(run.Exceptions());
    }

    // Each counter unlocks its tier at the threshold, not one below (artifacts: the counter and handler joined).
    [Theory]
    [InlineData("taps", 5000)]
    [InlineData("kills", 100)]
    [InlineData("gold", 100000)]
    [InlineData("relics", 5)]
    [InlineData("artifacts", 2)]
    public void ACounterUnlocksItsFirstTierAtTheThreshold(string counter, double threshold)
    {
        using var run = new GameRun();
        Gm.state.relics = 1000;
        Func<int> unlocked = counter switch
        {
            "taps" => () => Am.DoTapsUnlocked,
            "kills" => () => Am.KilledEnemiesUnlocked,
            "gold" => () => Am.GetGoldUnlocked,
            "relics" => () => Am.GetRelicsUnlocked,
            _ => () => Am.GetArtifactsUnlocked,
        };
        Action step = counter switch
        {
            "taps" => () => { Gm.nextTapTime = DateTime.MinValue; run.Cmd("call GameManager ControlledTap"); },   // taps are paced in real time
            "kills" => () => Kill(run),
            "gold" => () => Gm.gold += 1,
            "relics" => () => Gm.relics += 1,
            _ => () => run.Cmd("call ArtifactManager GetNewArtifact"),
        };
        var s = Gm.state;
        (s.totalTaps, s.totalMonstersKilled, s.totalGold, s.totalRelics, s.totalArtifacts) = (4998, 98, 99998, 3, 0);
        step();
        Assert.Equal(0, unlocked());
        step();
        Assert.Equal(1, unlocked());
        Assert.Equal(threshold, counter switch { "taps" => s.totalTaps, "kills" => s.totalMonstersKilled, "gold" => s.totalGold, "relics" => s.totalRelics, _ => s.totalArtifacts });
        var type = counter switch { "taps" => T.DoTaps, "kills" => T.KilledEnemies, "gold" => T.GetGold, "relics" => T.GetRelics, _ => T.GetArtifacts };
        Assert.Equal(Gm.formatBigNum(threshold), Am.GetProgress(type));
    }

    // Each claim pays the next tier's prize (10, 20, 50, ...) until the unlocked tiers run out; a balloons tier
    // lights the badge too.
    [Fact]
    public void ClaimsPayTheTierLadderAndStopAtTheUnlockedTiers()
    {
        using var run = new GameRun();
        Am.GetBalloonsUnlocked = 3;
        AchievementNotification.instance.Notificate();
        Assert.True(AchievementNotification.instance.notice.activeSelf);
        run.Cmd("call UIController ShowAchievementsPanelButton");
        run.Wait(0.1f);
        for (int i = 0; i < 4; i++) run.Cmd("click AchievementsCamera/Achievements/Achievement_GetBalloons/AchievementGetGiftButton");
        Assert.Equal((80.0, 3), (Gm.HardCurrency, Am.GetBalloonsClaimed));
        AchievementNotification.instance.Notificate();
        Assert.False(AchievementNotification.instance.notice.activeSelf);
    }

    // G16: no mission on the first day; the next day (server clock) a mission comes; a kill fills a Defeat
    // mission; the claim pays its diamond once and empties the slot, which fills when the clock passes midnight.
    [Fact]
    public void AMissionComesTheNextDayProgressesAndPaysOnce()
    {
        using var run = new GameRun();
        Assert.All(Dm.ActiveDailyMission, m => Assert.Equal(Mission.NoMission, m.type));
        try
        {
            Scenes.TimeServerDays(1);
            run.Restart();
        }
        finally { Scenes.TimeServerDays(0); }
        Assert.Single(Dm.ActiveDailyMission, m => m.type != Mission.NoMission);

        Dm.ActiveDailyMission[0] = new DailyMissionInfo { type = Mission.Defeat_15M, RewardType = Reward.Diamond_Easy };
        Gm.state.DailyMission_Defeat_15M_var = 14;
        run.Cmd("call UIController ShowOrHide_DailyMissionPanelContainer");
        Kill(run);
        Assert.Contains("Canvas/DailyMissionPanel/Missions/Mission0/Description_Text: Defeat 15 monsters. / 15/15", run.Screen());
        run.Cmd("click DailyMissionPanel/Missions/Mission0/GetReward_Button");
        run.Cmd("call DailyInfoPanel#0 ReclaimPrice 0");
        run.Wait(8);
        Assert.Equal(1, Gm.HardCurrency);
        Assert.Equal(Mission.NoMission, Dm.ActiveDailyMission[0].type);
        Dm.now = Dm.nextMission.AddSeconds(-1);
        run.Wait(2);
        Assert.NotEqual(Mission.NoMission, Dm.ActiveDailyMission[0].type);
        Assert.Empty(run.Exceptions());
    }

    // Gold earned counts for a GetMoney mission in the last slot too (the gold tracker moves on after all slots),
    // and the progress is kept over a restart; 15 million gold completes it.
    [Fact]
    public void GoldProgressCountsInEverySlotAndSurvivesARestart()
    {
        using var run = new GameRun();
        const int slot = 2;
        Dm.ActiveDailyMission[slot] = new DailyMissionInfo { type = Mission.GetMoney_15M };
        Gm.gold += 300;
        Assert.Equal(300, Dm.ActiveDailyMission[slot].completition);
        run.Restart();
        Assert.Equal(300, Dm.ActiveDailyMission[slot].completition);
        Gm.gold += 15e6 - 300;
        Assert.True(Dm.ActiveDailyMission[slot].CanClaim);
    }

    // The first reload is free; then the n-th costs F^(n+1) diamonds (F = FirstReloadDailyMission), refused
    // below that; a reloaded mission is another type and starts with no progress.
    [Fact]
    public void ReloadCostsRiseByPowersAndANewMissionStartsAtZero()
    {
        using var run = new GameRun();
        var s = Gm.state;
        (s.DailyMission_Defeat_15M_var, s.DailyMission_Defeat_30M_var, s.DailyMission_GetMoney_15M_var, s.DailyMission_GetMoney_30M_var, s.DailyMission_SpendMoney_10M_var) = (9, 9, 9, 9, 9);
        var panel = Dm.panels[0];
        panel.ReloadMission(0);
        var first = Dm.ActiveDailyMission[0].type;
        Assert.NotEqual(Mission.NoMission, first);
        Assert.Equal(0, Dm.ActiveDailyMission[0].completition);

        double f = RemoteParameters.GetInstance().FirstReloadDailyMission;
        Assert.Equal(f * f, Dm.GetReloadCost());
        Gm.HardCurrency = f * f - 1;
        panel.ReloadMission(0);
        Assert.Equal((first, f * f - 1), (Dm.ActiveDailyMission[0].type, Gm.HardCurrency));
        Gm.HardCurrency = f * f;
        panel.ReloadMission(0);
        Assert.NotEqual(first, Dm.ActiveDailyMission[0].type);
        Assert.Equal((0.0, 2, f * f * f), (Gm.HardCurrency, s.num_reloads_daily_mission, Dm.GetReloadCost()));
    }

    // Each reward type gives what its name says.
    [Theory]
    [InlineData(Reward.Gold_Easy)]
    [InlineData(Reward.Reload_Random_Ability)]
    [InlineData(Reward.Perk_Piece)]
    public void AClaimGivesTheRewardItsTypeNames(Reward reward)
    {
        using var run = new GameRun();
        var later = DateTime.Now.AddHours(1);
        var powers = new Func<DateTime>[] { () => Gm.PWSuperHit.nextTimeAvailable, () => Gm.PWBattleCry.nextTimeAvailable, () => Gm.PWClone.nextTimeAvailable,
            () => Gm.PWCriticalPower.nextTimeAvailable, () => Gm.PWPlayerDamage.nextTimeAvailable, () => Gm.PWHandOfMidas.nextTimeAvailable };
        Gm.PWSuperHit.nextTimeAvailable = Gm.PWBattleCry.nextTimeAvailable = Gm.PWClone.nextTimeAvailable = later;
        Gm.PWCriticalPower.nextTimeAvailable = Gm.PWPlayerDamage.nextTimeAvailable = Gm.PWHandOfMidas.nextTimeAvailable = later;
        Dm.ActiveDailyMission[1] = new DailyMissionInfo { type = Mission.Defeat_15M, RewardType = reward, CanClaim = true };
        run.Cmd("call DailyInfoPanel#1 ReclaimPrice 1");
        run.Wait(4);
        if (reward == Reward.Gold_Easy) Assert.Equal(1, Gm.gold);   // a level-1 monster's gold, 0.559, less 1%, rounded
        if (reward == Reward.Reload_Random_Ability) Assert.Equal(1, powers.Count(p => p() <= DateTime.Now));
        // Each further claim reloads a power still cooling down, so five more make all six ready.
        for (int i = 0; reward == Reward.Reload_Random_Ability && i < 5; i++) Dm.ReclaimRewardByType(reward);
        if (reward == Reward.Reload_Random_Ability) Assert.All(powers, p => Assert.True(p() <= DateTime.Now));
        if (reward == Reward.Perk_Piece) Assert.Equal(1, Gm.state.itemBalance.Values.Sum());
        Assert.DoesNotContain("Recompensa no implementada", run.Log.ToString());
    }

    // With the time server down the panel says so; once it is back, the retry gets the time.
    [Fact]
    public void WithoutTheTimeServerThePanelAsksToRetryAndTheRetryWorks()
    {
        using var run = new GameRun();
        try
        {
            Scenes.TimeServerOn(false);
            run.Restart();
            run.Cmd("call UIController ShowOrHide_DailyMissionPanelContainer");
            run.Wait(0.1f);
            Assert.Contains("Canvas/DailyMissionPanel/NextMissionTime/Time_Text: No connection / Tap to retry", run.Screen());
        }
        finally { Scenes.TimeServerOn(true); }
        run.Cmd("click DailyMissionPanel/NextMissionTime");
        run.Wait(0.1f);
        Assert.True(Dm.timeIsValid);
        Assert.Contains(run.Screen(), l => l.StartsWith("Canvas/DailyMissionPanel/NextMissionTime/Time_Text: Next mission in:"));
    }

    // G17: on the first day, day 1 is ready and the others are future; collecting adds day 1's gold once and
    // hides the button.
    [Fact]
    public void TheFirstDayPrizeIsCollectedOnce()
    {
        using var run = new GameRun();
        Assert.True(Gm.UIcontroller.DailyRewardButton.activeSelf);
        run.Cmd("click DailyRewardButton");
        var view = Gm.UIcontroller.DailyRewardPanel.GetComponent<DailyRewardPanelView>();
        Assert.False(view.days[0].transform.Find("Collected").gameObject.activeSelf);
        Assert.Equal(new Color(1, 173f / 255, 0, 1), view.days[0].GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(Color.white, view.days[1].GetComponent<UnityEngine.UI.Image>().color);
        Assert.Contains("Canvas/DailyRewardPanel/dayText: Day 1", run.Screen());

        run.Cmd("click DailyRewardPanel/CollectButton");
        double gold = Gm.gold;
        Assert.True(gold > 0);
        view.CollectReward();
        Assert.Equal(gold, Gm.gold);
        Assert.False(Gm.UIcontroller.DailyRewardButton.activeSelf);
    }

    // The streak goes on after yesterday, starts again after a missed day or after day 14, and stays on the same day.
    [Theory]
    [InlineData(-1, 3, 4, false)]
    [InlineData(-2, 3, 1, false)]
    [InlineData(-1, 14, 1, false)]
    [InlineData(0, 3, 3, true)]
    public void TheStreakFollowsTheLastDayPlayed(int lastDay, int streak, int expected, bool claimed)
    {
        using var run = new GameRun();
        (Gm.state.LastDayPlayed, Gm.state.daysPlayedStreak, Gm.state.todayStreakPrizeClaimed) = (DateTime.Now.AddDays(lastDay), streak, true);
        run.Restart();
        Assert.Equal((expected, claimed), (Gm.state.daysPlayedStreak, Gm.state.todayStreakPrizeClaimed));
        Assert.Equal(!claimed, Gm.UIcontroller.DailyRewardButton.activeSelf);
    }

    // Each day's prize (day 1's gold is the G17 test): diamonds, a random item, relics.
    [Theory]
    [InlineData(2)]
    [InlineData(5)]
    [InlineData(7)]
    public void EachDayGivesItsPrize(int day)
    {
        using var run = new GameRun();
        Gm.state.daysPlayedStreak = day;
        Gm.UIcontroller.DailyRewardPanel.GetComponent<DailyRewardPanelView>().CollectReward();
        var got = new[] { Gm.gold, Gm.HardCurrency, Gm.state.itemBalance.Values.Sum(), Gm.relics };
        var p = RemoteParameters.GetInstance();
        int which = day switch { 2 => 1, 5 => 2, _ => 3 };
        Assert.True(got[which] > 0);
        Assert.Equal(3, got.Count(v => v == 0));
        if (day == 2) Assert.Equal(p.DailyRewardDiamondLittle, Gm.HardCurrency);
        if (day == 7) Assert.Equal(Math.Floor(Math.Max(p.DailyRewardRelicLittleMin, 0)), Gm.relics);
    }
}
