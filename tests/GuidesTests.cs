using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using T = TutorialManager.Tutorial;

public class GuidesTests
{
    static GameManager Gm => GameManager._instance;
    static TutorialManager Tm => TutorialManager.instance;
    static BaseTutorial Guide(T t) => Tm.tutorialsByEnum[t];
    static List<GameObject> Steps(T t) => Enumerable.Range(0, Guide(t).transform.childCount).Select(i => Guide(t).transform.GetChild(i).gameObject).ToList();
    static bool Shown(T t) => Steps(t).Any(s => s.activeSelf);

    /// <summary>Presses the continue button of each step on screen until the guide is gone; returns the steps passed.</summary>
    static int StepThrough(T t)
    {
        int n = 0;
        for (GameObject s; (s = Steps(t).FirstOrDefault(x => x.activeSelf)) != null && n < 5; n++)
            s.transform.Find("ContinueButton").GetComponent<Button>().onClick.Invoke();
        return n;
    }

    /// <summary>A game where every guide but the given ones is done, so nothing else takes the turn.</summary>
    static GameRun OnlyPending(params T[] pending)
    {
        var run = new GameRun();
        foreach (T t in Enum.GetValues(typeof(T)))
            if (!pending.Contains(t)) Gm.state.performedTutorials[t.ToString()] = true;
        run.Restart();
        return run;
    }

    // G25: a new game shows the first-tap guide; its tap hits the monster and finishes it; a restart does not show it again.
    [Fact]
    public void FirstTapGuideShowsOnceAndTheTapHits()
    {
        using var run = new GameRun();
        Assert.True(Shown(T.TapMonster));
        Assert.Equal(T.TapMonster, Tm.actualTutorialActive);
        double life = Gm.currentLife;
        run.Cmd("click Tutorials/TutorialFirstTap/UX_FirstTap/ContinueButton");
        Assert.True(Gm.currentLife < life);
        Assert.False(Shown(T.TapMonster));
        Assert.True(TutorialManager.GetTutorialCompleted(T.TapMonster));
        run.Restart();
        Assert.False(Shown(T.TapMonster));
        Assert.Null(Tm.actualTutorialActive);
        Assert.Empty(run.Exceptions());
    }

    // One at a time: while the first-tap guide is up, reaching 5 gold does not show the level-up guide; after it, it does.
    [Fact]
    public void OnlyOneGuideAtATime()
    {
        using var run = new GameRun();
        Gm.gold = 5;
        Assert.False(Shown(T.LevelUpYami));
        run.Cmd("click Tutorials/TutorialFirstTap/UX_FirstTap/ContinueButton");
        Gm.gold = 6;
        run.Wait(0.1f);
        Assert.True(Shown(T.LevelUpYami));
        Assert.False(Shown(T.TapMonster));
        Assert.Equal(T.LevelUpYami, Tm.actualTutorialActive);
    }

    // Each guide shows when its condition is met, steps through to its end, is done, and is not shown again after a restart.
    [Theory]
    [InlineData(T.LevelUpYami, 2)]
    [InlineData(T.SecondLevelUpYami, 2)]
    [InlineData(T.LevelUpFirstHero, 2)]
    [InlineData(T.FirstBalloon, 1)]
    [InlineData(T.FirstAchievement, 2)]
    [InlineData(T.FirstHardCurrency, 2)]
    [InlineData(T.FirstRelic, 2)]
    [InlineData(T.FirstPrestige, 1)]
    [InlineData(T.LeaveBoss, 1)]
    [InlineData(T.NextHeroIsFusion, 1)]
    [InlineData(T.OfflineGold, 2)]
    public void GuideShowsStepsFinishesAndIsRemembered(T t, int steps)
    {
        using var run = OnlyPending(t);
        Assert.False(Shown(t));
        Trigger(run, t);
        run.Wait(0.1f);
        Assert.True(Shown(t), t + " not shown");
        Assert.Equal(t, Tm.actualTutorialActive);
        Assert.False(TutorialManager.GetTutorialCompleted(t));
        double diamonds = Gm.HardCurrency;
        Assert.Equal(steps, StepThrough(t));
        Assert.True(TutorialManager.GetTutorialCompleted(t));
        Assert.Null(Tm.actualTutorialActive);
        if (t == T.FirstHardCurrency) { run.Wait(8); Assert.Equal(diamonds + 50, Gm.HardCurrency); }
        Assert.Empty(run.Exceptions());

        run.Restart();
        Trigger(run, t);
        run.Wait(0.1f);
        Assert.False(Shown(t));
        Assert.Equal(Enum.GetValues(typeof(T)).Length, Tm.GetNumTutorialsFinished());
    }

    static void Trigger(GameRun run, T t)
    {
        switch (t)
        {
            case T.LevelUpYami: Gm.gold = 5; break;
            case T.SecondLevelUpYami: Gm.level = 4; Gm.monstersKilled = 1; Gm.gold = 6; Gm.monsterDeath(); break;
            case T.LevelUpFirstHero:
                Gm.gold = 1000; HeroManager.instance.BuyHero("Lonk");
                Gm.level = 8; Gm.monstersKilled = 2; Gm.gold = 60; break;
            case T.FirstBalloon: Gm.level = 6; for (int i = 0; i < 130 && !Shown(t); i++) run.Wait(1); break;
            case T.FirstAchievement: Gm.state.totalGold = 1e12; Gm.gold = 1; break;
            case T.FirstHardCurrency: Gm.HardCurrency = 1; break;
            case T.FirstRelic: Gm.relics = 1; break;
            case T.FirstPrestige: Gm.pjLvl = 400; Gm.PJLevelUp(); break;
            case T.LeaveBoss: Gm.GoToBoss(false); run.Wait(2); Gm.LeaveBoss(true); break;
            case T.NextHeroIsFusion: Gm.gold = 1e12; HeroManager.instance.BuyHero("Vivi"); break;
            case T.OfflineGold: PlayerPrefs.SetString("pendingGold", "100"); Gm.CheckPendingGold(); break;
        }
    }

    // The first-achievement guide stays on screen when it opens (hiding the panels must not finish it); closing the achievements panel finishes it.
    [Fact]
    public void FirstAchievementGuideIsNotFinishedByItsOwnShow()
    {
        using var run = OnlyPending(T.FirstAchievement);
        Trigger(run, T.FirstAchievement);
        run.Wait(1);
        Assert.True(Shown(T.FirstAchievement));
        Assert.False(TutorialManager.GetTutorialCompleted(T.FirstAchievement));
        Gm.UIcontroller.HideAchievementPanelButton();
        Assert.False(Shown(T.FirstAchievement));
        Assert.True(TutorialManager.GetTutorialCompleted(T.FirstAchievement));
    }

    // FirstSkill is done by the first use of a power, and stays done after a restart.
    [Fact]
    public void FirstPowerUseCompletesFirstSkill()
    {
        using var run = OnlyPending(T.FirstSkill);
        Gm.PWSuperHit.ActivatePower();
        Assert.True(TutorialManager.GetTutorialCompleted(T.FirstSkill));
        run.Restart();
        Assert.True(TutorialManager.GetTutorialCompleted(T.FirstSkill));
    }
}
