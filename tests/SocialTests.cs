/*
 * Exercises Facebook login, sharing and the like reward, Google Play's UIs and leaderboard scores,
 * and the cached remote parameters, all through a running game. Four of the five tests start from
 * LoggedOut, which ends any Facebook session and clears the first-tap guide so later clicks reach
 * the option and share panels. Recorded shares, score pages, opened UIs and scores are counted
 * before each action, so the asserts look only at entries the test itself produced. Tests that
 * call Restart check that flags such as sharedToFB and LikeFacebookDone carry into the next run.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GooglePlayGames;
using StandIns;
using UnityEngine;
using Xunit;

public class SocialTests
{
    static GameManager Gm => GameManager._instance;

    /// <summary>
    /// The caller owns the returned run and must dispose it, as each test does with using.
    /// </summary>
    static GameRun LoggedOut()
    {
        var run = new GameRun();
        // LogOut is called only when a session exists, so a fresh run starts logged out either
        // way.
        if (FB.IsLoggedIn) FBManager._instance.LogOut();
        // Dismissing the first-tap guide and waiting half a second lets the later clicks reach the
        // panels.
        run.Cmd("click Tutorials/TutorialFirstTap/UX_FirstTap/ContinueButton");
        run.Wait(0.5f);
        return run;
    }

    /// <summary>
    /// Single throws unless exactly one screen line starts with the button's path, so a missing or
    /// doubled button fails the test; callers check the line's end for the label.
    /// </summary>
    static string FbLabel(GameRun run) => run.Screen().Single(l => l.StartsWith("Canvas/OptionPanel/FBButton"));

    // G26: the Facebook button logs in and out, and its label names the next action.
    [Fact]
    public void FacebookButtonLogsInAndOut()
    {
        using var run = LoggedOut();
        run.Cmd("call UIController ShowOptionPanel");
        run.Wait(1.5f);
        Assert.EndsWith(": Log in", FbLabel(run));
        run.Cmd("click OptionPanel/FBButton");
        run.Wait(1.5f);
        Assert.True(FB.IsLoggedIn);
        Assert.EndsWith(": Log out", FbLabel(run));
        run.Cmd("click OptionPanel/FBButton");
        run.Wait(1.5f);
        Assert.False(FB.IsLoggedIn);
        Assert.EndsWith(": Log in", FbLabel(run));
    }

    // Sharing while logged out logs in first, then shares the stats page; the share is kept in the save and the confirmation shows.
    [Fact]
    public void ShareLogsInSharesAndIsRecorded()
    {
        using var run = LoggedOut();
        // Baselines taken before the share, so the Skip below sees only this test's page.
        int shared = FB.Shared.Count, pages = WebServices.ScorePages.Count;
        Gm.state.totalGold = 1234;
        // The confirmation panel is switched on directly so its ShareButton can be clicked.
        GameRun.Find<GameManager>().UIcontroller.transform.root.Find("ShareFBConfirmationPanel").gameObject.SetActive(true);
        run.Cmd("click ShareFBConfirmationPanel/ShareButton");
        run.Wait(1);
        Assert.True(FB.IsLoggedIn);
        Assert.Equal(shared + 1, FB.Shared.Count);
        // A totalGold of 1234 is written on the page as 1.23K.
        Assert.Contains("1.23K", WebServices.ScorePages.Skip(pages).Single().Value);
        Assert.True(Gm.state.sharedToFB);
        Assert.True(FBManager._instance.ShareStatsConfirmed.activeSelf);
        Assert.Empty(run.Exceptions());
        run.Restart();
        Assert.True(Gm.state.sharedToFB);
    }

    // The like-us dialog pays gold once; afterwards that balloon prize no longer offers it.
    [Fact]
    public void LikeRewardIsGivenOnce()
    {
        using var run = LoggedOut();
        // The prize method is not public, so it is reached by reflection and invoked with a zero
        // position.
        var prize = typeof(GameManager).GetMethod("PrizeSoftCurrencyByLikeFacebook", BindingFlags.NonPublic | BindingFlags.Instance);
        prize.Invoke(Gm, new object[] { Vector3.zero });
        Assert.True(Gm.UIcontroller.RewardedAdDialogLikeFacebook.activeSelf);
        run.Cmd("click RewardedAdDialogLikeFacebook/LikeButton");
        run.Wait(8);
        Assert.True(Gm.gold > 0);
        Assert.False(Gm.UIcontroller.RewardedAdDialogLikeFacebook.activeSelf);
        run.Restart();
        Assert.True(Gm.state.LikeFacebookDone);
        // After the restart the same prize no longer opens the dialog.
        prize.Invoke(Gm, new object[] { Vector3.zero });
        Assert.False(Gm.UIcontroller.RewardedAdDialogLikeFacebook.activeSelf);
    }

    // G27: signed in at start, the achievements and leaderboard buttons open Google Play's UIs; reached levels reach its leaderboard.
    [Fact]
    public void GooglePlayUiAndScores()
    {
        using var run = LoggedOut();
        var gp = PlayGamesPlatform.Instance;
        Assert.True(Social.localUser.authenticated);
        int uis = gp.OpenedUIs.Count, scores = gp.Scores.Count;
        run.Cmd("call UIController ShowAchievementsPanelButton");
        run.Cmd("click AchievementsCamera/GooglePlayAchievementsButton");
        run.Cmd("call UIController ShowOptionPanel");
        run.Cmd("click OptionPanel/LeaderboardButton");
        // Skip(uis) leaves just the two UIs opened here, in the order they were opened.
        Assert.Equal(new[] { "Achievements", "Leaderboard:YOUR_LEADERBOARD_ID" }, gp.OpenedUIs.Skip(uis));
        // Loading the next level from a fresh game posts the new level, 2, as the single score.
        Gm.StartCoroutine(Gm.LoadNextLevelRoutine());
        run.Wait(1);
        Assert.Equal(2, gp.Scores.Skip(scores).Single().Value);
    }

    // G30: the cached parameters load at once (written on the first run); downloaded ones replace them and are cached; a failed download keeps the cache.
    [Fact]
    public void RemoteParametersReplacedOrKept()
    {
        using var run = new GameRun();
        string cache = RemoteParameters.GetFilePath();
        Assert.True(File.Exists(cache));
        Assert.Equal(18.5, RemoteParameters.GetInstance().monsterHPMultiplier);
        try
        {
            // The two Replace calls change the HP multiplier from 18.5 to 40.0 and the gold
            // multiplier from 0.02 to 0.5 in the default JSON.
            WebServices.ParametersJson = WebServices.DefaultParametersJson.Replace("18.5", "40.0").Replace("\"monsterGoldMultiplier\":0.02", "\"monsterGoldMultiplier\":0.5");
            run.Restart();
            run.Wait(1);
            Assert.Equal(40, RemoteParameters.GetInstance().monsterHPMultiplier);
            Assert.Equal(0.5, RemoteParameters.GetInstance().monsterGoldMultiplier);
            Assert.Contains("\"monsterHPMultiplier\":40", File.ReadAllText(cache));

            // With the host gone, the download fails; 40 is read from the cache at once and still
            // holds after the failed attempt.
            WebHosts.Unregister(WebServices.ParametersHost);
            run.Restart();
            Assert.Equal(40, RemoteParameters.GetInstance().monsterHPMultiplier);
            run.Wait(1);
            Assert.Equal(40, RemoteParameters.GetInstance().monsterHPMultiplier);
            Assert.Contains("Cannot download remote parameters", run.Log.ToString());
        }
        finally
        {
            // Restores the default JSON and reinstalls the services, so later tests see the usual
            // parameters.
            WebServices.ParametersJson = WebServices.DefaultParametersJson;
            WebServices.Install();
        }
    }
}
