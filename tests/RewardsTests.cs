using System;
using System.Linq;
using System.Reflection;
using FyberPlugin;
using UnityEngine;
using Xunit;
using Ad = RewardBalloonPanel.RewardBalloonPanel_TypeReward;

// G19 balloons and their prizes, G20 rewarded videos, G21 interstitials.
public class RewardsTests
{
    static GameManager GM => GameRun.Find<GameManager>();
    static RewardBalloonPanel Panel => GM.UIcontroller.rewardBalloonPanel;
    static int Balloons() => UnityEngine.Object.FindObjectsOfType<Balloon>().Length;

    /// <summary>The player accepts the offer on screen; the video plays (or not, by the stand-in's switches).</summary>
    static void Accept(GameRun run)
    {
        run.Wait(0);
        run.Cmd("click Yes_Button");
        run.Wait(1);
    }

    static void Watch(GameRun run, Ad type)
    {
        Panel.LoadInfoAndShow(type);
        Accept(run);
        Assert.Equal(3, Panel.status);
        run.Cmd("click ConfirmReward_Button");
        run.Wait(0);
    }

    // G19 job: from level 6 a balloon flies by on its timer; popped, its crate lands and gives the prize.
    [Fact]
    public void BalloonOnItsTimerIsPoppedAndItsCrateGivesThePrize()
    {
        using var run = new GameRun();
        GM.level = 6;
        int s = 0;
        for (; s <= 120 && Balloons() == 0; s++) run.Wait(1);
        Assert.InRange(s, 75, 121);                    // the timer: 75 to 120 s
        Assert.Equal(1, Balloons());
        run.Cmd("call Balloon AnimationStartExplode");
        run.Wait(2);                                   // the crate falls for 1 s and lands
        Assert.Equal(1, GM.state.totalBalloons);
        run.Wait(8);
        Assert.InRange(GM.gold, 59, 61);               // level gold x 10 (59.34), less 1%, in rounded coins
        Assert.Equal(0, Balloons());
        Assert.Empty(run.Exceptions());
    }

    // An animation event passed on by AnimationCallerComponent calls the named method of its target script.
    [Fact]
    public void AnimationCallerCallsTheMethodOfItsTargetScript()
    {
        using var run = new GameRun();
        var balloon = UnityEngine.Object.Instantiate(GM.BallonPrefab).GetComponent<Balloon>();
        var caller = balloon.gameObject.AddComponent<AnimationCallerComponent>();
        caller.ScriptInTarget = balloon;
        caller.NameMethodInScript = "DestroyThis";
        caller.Action();
        run.Wait(0);
        Assert.Equal(0, Balloons());
    }

    // Below minLevelForFairy the timer launches none; level 4 launches one scripted balloon at its first kill.
    [Fact]
    public void NoTimedBalloonBelowMinLevelButTheScriptedOneOnLevel4()
    {
        using var run = new GameRun();
        GM.level = 5;
        run.Wait(125);
        Assert.Equal(0, Balloons());
        GM.level = 4;
        GM.PerkZantetsuken();
        run.Wait(3);
        Assert.Equal(1, Balloons());
        run.Wait(12);                                  // flies left to right and back, then leaves
        Assert.Equal(0, Balloons());
        Assert.Equal(0, GM.state.totalBalloons);
        Assert.Empty(run.Exceptions());
    }

    // Once the first balloon is past, a start at level 6+ brings a balloon after 7 s, at most every 2 h.
    [Theory]
    [InlineData(3, 1)]
    [InlineData(1, 0)]
    public void StartUpBalloonAtMostEveryTwoHours(int hoursSinceLast, int balloons)
    {
        using var run = new GameRun();
        GM.level = 6;
        GM.state.FirstBalloon = false;
        GM.state.LastTimeFirstBalloonPressed = DateTime.Now.AddHours(-hoursSinceLast);
        run.Restart();
        run.Wait(8);
        Assert.Equal(balloons, Balloons());
        if (balloons == 0) return;
        run.Cmd("call Balloon AnimationStartExplode");
        run.Wait(2);
        Assert.True((DateTime.Now - GM.state.LastTimeFirstBalloonPressed).TotalMinutes < 1);   // its claim restarts the 2 h
    }

    // The first six balloons follow a script: gold, gold, gold video, clones, damage, meteor video.
    [Theory]
    [InlineData(0, "gold")]
    [InlineData(2, "Watch a video to get 16 gold ?")]
    [InlineData(3, "PWClone")]
    [InlineData(4, "PWPlayerDamage")]
    [InlineData(5, "Watch a video to get Clones ?")]
    public void FirstBalloonsFollowTheScript(int popped, string prize)
    {
        using var run = new GameRun();
        GM.state.FirstBalloon = false;
        GM.state.totalBalloons = popped;
        GM.ClaimFairy(Vector3.zero);
        run.Wait(0);
        if (prize.StartsWith("Watch"))
            Assert.Equal(prize, Panel.DoYouWantToSee_Static_Text.text);
        else if (prize == "gold")
        {
            run.Wait(8);
            Assert.InRange(GM.gold, 6, 8);             // level 1 gold x 10 (5.59), less 1%, in rounded coins
        }
        else
        {
            dynamic power = typeof(GameManager).GetField(prize).GetValue(GM);
            run.Wait(power.GetDuration() / 2 - 1);     // a balloon gives half the power's time
            Assert.True(power.active);
            run.Wait(2);
            Assert.False(power.active);
        }
        Assert.Equal(prize.StartsWith("Watch"), Panel.IsPanelActive);
        Assert.Empty(run.Exceptions());
    }

    // Past the script, video offers come only outside boss fights (here always, with FairyPrizeAdProbability 1).
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void VideoOffersComeOnlyOutsideBossFights(bool boss)
    {
        using var run = new GameRun();
        RemoteParameters.GetInstance().FairyPrizeAdProbability = 1;
        GM.state.FirstBalloon = false;
        GM.state.totalBalloons = 10;
        for (int i = 0; i < 12; i++)
        {
            Panel.gameObject.SetActive(false);
            GM.fightingAgainstBoss = boss;
            GM.ClaimFairy(Vector3.zero);
            Assert.Equal(!boss, Panel.IsPanelActive);
        }
    }

    // G20 job: the x2 gold chest offers a video; watched, gold counts double for Duration2xGoldBonus, then not.
    [Fact]
    public void ChestVideoDoublesGoldForItsTime()
    {
        using var run = new GameRun();
        GM.level = 20;
        Bonuses.GlobinAppearance = 0;   // no random goblin (10 times the gold) between the two kills
        double KillGold()
        {
            double before = GM.gold;
            GM.PerkZantetsuken();
            run.Wait(8);
            return GM.gold - before;
        }
        double gold = KillGold();
        run.Cmd("click Goldx2Chest/Button");
        Accept(run);
        run.Cmd("click ConfirmReward_Button");
        run.Wait(1);
        Assert.Equal(2, Bonuses.AllGold);
        Assert.InRange(KillGold() / gold, 1.99, 2.01);   // twice, not four times
        Assert.False(Panel.IsPanelActive);
        Assert.Equal("not interactable", run.Cmd("click Goldx2Chest/Button").Trim());   // 2 h cooldown

        var started = typeof(Goldx2WithAdButton).GetField("lastActive", BindingFlags.NonPublic | BindingFlags.Instance);
        started.SetValue(GM.Goldx2Ad, DateTime.Now.AddSeconds(-RemoteParameters.GetInstance().Duration2xGoldBonus + 2));
        run.Wait(0);
        Assert.Equal(2, Bonuses.AllGold);
        started.SetValue(GM.Goldx2Ad, DateTime.Now.AddSeconds(-RemoteParameters.GetInstance().Duration2xGoldBonus - 1));
        run.Wait(0);
        Assert.Equal(1, Bonuses.AllGold);
        Assert.Empty(run.Exceptions());
    }

    // Currency videos: level gold x 30 (16.76), less 1%, or 5 diamonds.
    [Theory]
    [InlineData(Ad.AD_SOFT, 17, 0)]
    [InlineData(Ad.AD_HARD, 0, 5)]
    public void CurrencyVideoGivesItsAmount(Ad type, double gold, double diamonds)
    {
        using var run = new GameRun();
        Watch(run, type);
        run.Wait(8);
        Assert.InRange(GM.gold, gold, gold + 1);
        Assert.Equal(diamonds, GM.HardCurrency);
        Assert.Empty(run.Exceptions());
    }

    // Power videos run the power for its longer ad duration; a battle cry video while it runs enlarges the hero only once.
    [Theory]
    [InlineData(Ad.AD_CRITICAL, "PWCriticalPower")]
    [InlineData(Ad.AD_PLAYERDAMAGE, "PWPlayerDamage")]
    [InlineData(Ad.AD_BATTLECRY, "PWBattleCry")]
    [InlineData(Ad.AD_METEOR, "PWClone")]
    [InlineData(Ad.AD_GODFAVOR, "PWHandOfMidas")]
    public void PowerVideoLastsTheAdDuration(Ad type, string field)
    {
        using var run = new GameRun();
        dynamic power = typeof(GameManager).GetField(field).GetValue(GM);
        Hero hero = null;
        if (type == Ad.AD_BATTLECRY)
        {
            GM.gold = 1e6;
            run.Cmd("call HeroPanel#0 LevelUp");
            hero = HeroManager.instance.CurrentHeroes["Lonk"];
            power.ActivatePower();
        }
        Watch(run, type);
        run.Wait(power.GetDurationOnAd() - 1);
        Assert.True(power.active);
        run.Wait(2);
        Assert.False(power.active);
        if (hero != null) Assert.Equal(1, hero.transform.localScale.x, 4);
        Assert.Empty(run.Exceptions());
    }

    // The shorter-cooldown video (balloon prize 14) takes 10 minutes off the powers' cooldowns.
    [Fact]
    public void ShorterCooldownVideoTakesTenMinutesOff()
    {
        using var run = new GameRun();
        GM.PWClone.nextTimeAvailable = DateTime.Now.AddMinutes(15);
        Watch(run, Ad.AD_REDUCECOOLDOWN);
        Assert.InRange((GM.PWClone.nextTimeAvailable - DateTime.Now).TotalMinutes, 4.9, 5);
        Assert.Empty(run.Exceptions());
    }

    // An aborted video grants nothing; a failed request grants the reward if the connectivity probe
    // answers, and without internet tells the player and goes back to the choice. After a prestige the
    // panel of the scene before answers no more.
    [Theory]
    [InlineData(true, false, true, 2, 0)]
    [InlineData(false, true, true, 3, 5)]
    [InlineData(false, true, false, 1, 0)]
    [InlineData(false, true, true, 3, 5, true)]
    public void AbortedOrFailedVideo(bool abort, bool fail, bool online, int status, double diamonds, bool prestige = false)
    {
        using var run = new GameRun();
        if (prestige)
        {
            Panel.LoadInfoAndShow(Ad.AD_HARD);
            run.Wait(0);
            GM.Prestigio();
            run.Wait(3);
        }
        Fyber.AbortNextVideo = abort;
        Fyber.FailNextRequest = fail;
        if (!online) StandIns.WebHosts.Unregister("google.com");
        try
        {
            Panel.LoadInfoAndShow(Ad.AD_HARD);
            Accept(run);
            Assert.Equal(status, Panel.status);
            if (status == 1)
            {
                Assert.Contains(run.Screen(), l => l.EndsWith("HeroDiedTopNotification/Text: No internet connection"));
                run.Cmd("click No_Button");
            }
            else
            {
                run.Wait(10);                          // the panel's fallback after WaitingTimeToFyberResponse
                run.Cmd("click ConfirmReward_Button");
            }
            run.Wait(8);
            Assert.Equal(diamonds, GM.HardCurrency);
            Assert.False(Panel.IsPanelActive);
            Assert.Empty(run.Exceptions());
            Assert.DoesNotContain("couldn't be started", run.Log.ToString());
        }
        finally { Fyber.AbortNextVideo = Fyber.FailNextRequest = false; StandIns.WebServices.Install(); }
    }

    // G21 job and rule: an interstitial 10 s after a start at level 30+ with a prestige done; none without.
    [Theory]
    [InlineData(55, 1, true)]
    [InlineData(55, 0, false)]
    [InlineData(25, 1, false)]
    public void InterstitialAtStartAfterLevelAndPrestige(int level, int prestiges, bool shown)
    {
        using var run = new GameRun();
        GM.level = level;
        GM.state.prestigesDone = prestiges;
        run.Restart();
        int before = AdsLibManager.Shown.Count;
        run.Wait(11);
        Assert.Equal(shown ? before + 1 : before, AdsLibManager.Shown.Count);
    }

    // An interstitial at the kill that leaves 4 monsters, on level 45 and every 10 levels after.
    [Theory]
    [InlineData(55, 6, true)]
    [InlineData(60, 6, false)]
    [InlineData(25, 6, false)]
    [InlineData(55, 5, false)]
    public void InterstitialOnTheKillLeavingFourMonsters(int level, int killed, bool shown)
    {
        using var run = new GameRun();
        GM.level = level;
        GM.monstersKilled = killed;
        int before = AdsLibManager.Shown.Count;
        GM.PerkZantetsuken();
        run.Wait(1);
        Assert.Equal(shown ? before + 1 : before, AdsLibManager.Shown.Count);
    }
}
