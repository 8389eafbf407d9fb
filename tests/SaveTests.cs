using System;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using StandIns;
using UnityEngine;
using Xunit;

// G18 offline gold, G22 save, delete the save and restart, cloud save.
public class SaveTests
{
    static GameManager Gm => GameManager._instance;

    static void BuyAHero(GameRun run)
    {
        Gm.gold = 1e6;
        run.Cmd("call HeroPanel#0 LevelUp");
        run.Wait(1);
    }

    static void SavedGoldDate(double hoursAgo) =>
        PlayerPrefs.SetString("lastGoldSavedDate", DateTime.Now.AddHours(-hoursAgo).ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture));

    // G18: an hour after the last save, a start offers the heroes' gold; the claim drops it as coins that add
    // to gold; every save schedules the offline-gold notification three days ahead.
    [Fact]
    public void AStartAfterAnHourOffersTheHeroesGoldAndTheClaimAddsIt()
    {
        using var run = new GameRun();
        BuyAHero(run);
        Engine.Quit();
        Assert.Contains(DeviceNotifications.Scheduled, n => n.Id == 0 && n.FireTime > DateTime.Now.AddDays(2.9));
        SavedGoldDate(1);
        run.Start();
        Assert.True(Gm.pendingGold > 0);
        Assert.True(Gm.PendingGoldButton.activeSelf);

        double gold = Gm.gold, offered = Gm.pendingGold * Bonuses.AllGold * Bonuses.OfflineGold * Bonuses.MonstersGold;
        run.Cmd("call GameManager GiveMeMyPendingGold");
        run.Wait(4);
        Assert.InRange(Gm.gold - gold, Math.Round(offered * 0.99), Math.Round(offered * 0.99) + 3);
        Assert.Equal((0.0, "0", false), (Gm.pendingGold, PlayerPrefs.GetString("pendingGold"), Gm.PendingGoldButton.activeSelf));
        Assert.Empty(run.Exceptions());
    }

    // On resume after a pause: monsters the heroes' DPS kills in the time away (at most 3 days) times a monster's
    // gold; without a hero nothing.
    [Theory]
    [InlineData(1, true)]
    [InlineData(100, true)]
    [InlineData(100, false)]
    public void OfflineGoldFollowsTheHeroesDpsUpToThreeDays(double hours, bool hero)
    {
        using var run = new GameRun();
        if (hero) BuyAHero(run);
        run.Cmd("pause");
        SavedGoldDate(hours);
        run.Cmd("resume");
        run.Wait(0.1f);

        var f = Gm.faseManager;
        Func<double, double> formula = secs => RemoteParameters.GetInstance().offlineGoldMultiplier * Math.Floor(f.getGoldOfLevel(Gm.level, false)
            * Math.Floor(Math.Min(secs, 3 * 86400) / (Math.Ceiling(f.getHPMaxOfLevel(Gm.level) / Gm.GetHeroesDPS()) + 2)));
        Assert.InRange(Gm.pendingGold, formula(hours * 3600), formula(hours * 3600 + 2));
        Assert.Equal(hero, Gm.pendingGold > 0);
    }

    // A device whose culture writes times with another separator reads back the saved date.
    [Fact]
    public void TheSavedDateReadsBackInAnyCulture()
    {
        using var run = new GameRun();
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("da-DK");
            run.Cmd("pause");
            run.Cmd("resume");
            run.Wait(0.1f);
        }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.False(Gm.needToCheckPendingGold);
        Assert.Empty(run.Exceptions());
    }

    // G22: a pause saves gold, levels, heroes, powers, artifacts, achievements, items and tutorials done, locally
    // and to the cloud; the next start loads them; the saved-games UI opens.
    [Fact]
    public void APauseSavesProgressThatTheNextStartLoads()
    {
        using var run = new GameRun();
        BuyAHero(run);
        Gm.state.relics = 1000;
        run.Cmd("call ArtifactManager GetNewArtifact");
        run.Cmd("call YamiPanel LevelUp 10");
        run.Cmd("call PW1Panel LevelUp");
        run.Cmd("call TutorialManager TutorialStepCompleted TapMonster Final true");
        ItemBalanceRegister.AddOneOf("ItemParameters.Name.Phoenix");
        AchievementsManager.instance.DoTapsUnlocked = 1;
        Gm.level = 7;
        Func<string> progress = () => string.Join(";", Gm.gold, Gm.level, Gm.pjLvl, Gm.relics, HeroManager.instance.CurrentHeroes.Count, Gm.PWSuperHit.level,
            Gm.state.ArtifactsLevels.Count, AchievementsManager.instance.DoTapsUnlocked, ItemBalanceRegister.BalanceOf("ItemParameters.Name.Phoenix"),
            TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.TapMonster));
        string before = progress();
        Assert.Equal("7;11", string.Join(";", before.Split(';').Skip(1).Take(2)));
        Assert.Equal("1;1;1;1;1;True", string.Join(";", before.Split(';').Skip(4)));

        run.Cmd("pause");
        run.Wait(0.1f);
        Assert.Contains("\"pjLvl\":11", PlayGamesPlatform.Instance.LastSavedData);
        run.Start();
        Assert.Equal(before, progress());
        run.Cmd("call GameManager ShowCloudGamesUI");
        Assert.Equal("SavedGames", PlayGamesPlatform.Instance.OpenedUIs.Last());
    }

    // Deleting the save starts a new game (locally and in the cloud) that keeps only the play time; the done guides
    // are forgotten, so the first-tap guide shows again.
    [Fact]
    public void DeleteStartsANewGameKeepingThePlayTime()
    {
        using var run = new GameRun();
        BuyAHero(run);
        run.Cmd("click Tutorials/TutorialFirstTap/UX_FirstTap/ContinueButton");
        AchievementsManager.instance.DoTapsUnlocked = 1;
        PlayerPrefs.SetString("pendingGold", "500");
        double played = Gm.state.totalTimePlayed;

        run.Cmd("call GameManager DeleteGameAndRestart");
        run.Wait(1);
        Assert.Equal((0.0, 1, 0, 0), (Gm.gold, Gm.level, HeroManager.instance.CurrentHeroes.Count, AchievementsManager.instance.DoTapsUnlocked));
        Assert.True(Gm.state.totalTimePlayed >= played);
        Assert.Equal("0", PlayerPrefs.GetString("pendingGold"));
        Assert.Equal(TimeSpan.FromSeconds((int)played), PlayGamesPlatform.Instance.LastSaved.TotalTimePlayed);
        Assert.Contains("\"gold\":\"0\"", PlayGamesPlatform.Instance.LastSavedData);
        Assert.Contains("Tutorials/TutorialFirstTap/UX_FirstTap: Tap the monster to attack it!", run.Screen());
        Assert.Empty(run.Exceptions());
    }
}
