using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StandIns;
using UnityEngine;
using Xunit;

public class UiTests
{
    static GameManager Gm => GameManager._instance;
    static UIController Ui => GameManager._instance.UIcontroller;

    static float Mixer(string name)
    {
        Assert.True(AudioController.instance.MasterAudioMixer.GetFloat(name, out float v));
        return v;
    }

    static GameRun AfterFirstTap()
    {
        var run = new GameRun();
        run.Cmd("click Tutorials/TutorialFirstTap/UX_FirstTap/ContinueButton");
        run.Wait(0.5f);
        return run;
    }

    // G23: the options' music and sound buttons turn the saved volume off and on; the mixer gets -80 dB or 0 dB, also at the next start.
    [Theory]
    [InlineData("OptionPanel/MusicButton", "musicVolume")]
    [InlineData("OptionPanel/SoundButton", "fxVolume")]
    public void VolumeToggleIsSavedAndMapped(string button, string param)
    {
        using var run = AfterFirstTap();
        Assert.Equal(0f, Mixer(param));
        run.Cmd("call UIController ShowOptionPanel");
        run.Cmd("click " + button);
        Assert.Equal(0f, param == "musicVolume" ? Gm.state.musicVolume : Gm.state.soundVolume);
        Assert.Equal(-80f, Mixer(param));
        run.Restart();
        run.Wait(0.1f);
        Assert.Equal(-80f, Mixer(param));
        run.Cmd("call UIController ShowOptionPanel");
        run.Cmd("click " + button);
        Assert.Equal(0f, Mixer(param));
    }

    // A tutorial lowers the master volume while shown and puts it back when done.
    [Fact]
    public void GuideLowersMasterVolumeWhileShown()
    {
        using var run = AfterFirstTap();
        Gm.gold = 5;
        Assert.Equal(Mathf.Lerp(-80f, 0f, TutorialManager.instance.tutorialsByEnum[TutorialManager.Tutorial.LevelUpYami].SoundVolumeWhenActive), Mixer("masterVolume"));
        TutorialManager.instance.tutorialsByEnum[TutorialManager.Tutorial.LevelUpYami].Hide(true);
        Assert.Equal(0f, Mixer("masterVolume"));
    }

    // G24: the texts on screen read English from the language file, with the values formatted in; no key the scripts name is missing.
    [Fact]
    public void TextsReadTheLanguageFile()
    {
        using var run = new GameRun();
        Assert.Contains("Tutorials/TutorialFirstTap/UX_FirstTap: Tap the monster to attack it!", run.Screen());
        run.Cmd("click Tutorials/TutorialFirstTap/UX_FirstTap/ContinueButton");
        foreach (var c in new[] { "call UIController ShowOptionPanel", "call UIController ShowAchievementsPanelButton", "call UIController ShowOrHide_ShopPanel",
                                  "call UIController ShowOrHide_DailyMissionPanelContainer", "call UIController ShowDailyRewardPanel", "call UIController ShowFusionMapButton" })
        { run.Cmd(c); run.Wait(0.5f); }
        Assert.DoesNotContain("missing key", run.Log.ToString());
        Assert.DoesNotContain(run.Screen(), l => Regex.IsMatch(l, @": [A-Za-z]+\.[A-Za-z.]+$|\{\d\}"));

        var src = Path.Combine(RepoRoot(), "src");
        var keys = File.ReadAllLines(Path.Combine(src, "Resources", "Language.en.txt")).Where(l => l.Contains('=') && !l.StartsWith("#")).Select(l => l.Split('=')[0]).ToHashSet();
        var named = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories).SelectMany(f => Regex.Matches(File.ReadAllText(f), @"GetTextValue\s*\(\s*""([^""]+)""\s*\)").Select(m => m.Groups[1].Value));
        Assert.Empty(named.Where(k => !keys.Contains(k)).Distinct());
    }

    static string RepoRoot()
    {
        var d = new DirectoryInfo(System.AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(d.FullName, "src"))) d = d.Parent;
        return d.FullName;
    }

    // G28: stars and the claim record the rating in the save, the thanks note shows and hides itself with the panel after its time.
    [Fact]
    public void RatingIsRecordedAndThanksHides()
    {
        using var run = AfterFirstTap();
        Ui.RateThisPanel.SetActive(true);
        run.Wait(0.1f);
        run.Cmd("click RateThisPanel/RateContent/RatePanel/Rate4Button");
        run.Cmd("click RateThisPanel/RateContent/RatePanel/ClaimButton");
        Assert.Equal(10, Gm.HardCurrency);                  // the panel's Diamond_Reward
        run.Wait(0.5f);
        Assert.Contains("Canvas/RateThisPanel/Thanks/Text: Thanks for rating!", run.Screen());
        run.Wait(2);
        Assert.False(Ui.RateThisPanel.activeSelf);
        run.Restart();
        Assert.True(Gm.state.hasRatedGame);
    }

    // G29: a new save asks the name, which is stored and shown after a restart; a well-formed e-mail is stored and recorded by the register; an empty or malformed one is refused and the panel stays.
    [Theory]
    [InlineData("player@mail.example.com", true)]
    [InlineData("", false)]
    [InlineData("player@nowhere", false)]
    [InlineData("not an address", false)]
    public void NameAndEmailAreStored(string mail, bool accepted)
    {
        using var run = AfterFirstTap();
        Assert.True(Ui.StartPutYourName.gameObject.activeSelf);
        run.Cmd("type InputNamePJ Ayla");
        run.Cmd("click StartPutYourName/OkButton");
        Assert.False(Ui.StartPutYourName.gameObject.activeSelf);
        run.Cmd("call UIController ShowOptionPanel");
        run.Cmd("type EmailInput " + mail);
        run.Cmd("click OptionPanel/EmailPanel/SendButton");
        Assert.False(Gm.state.mailSavedToCloud);    // the game runs on while the register answers
        run.Wait(0.1f);
        Assert.Equal(accepted, WebServices.RegisteredEmails.Contains(mail));
        Assert.Equal(accepted, Gm.state.mailSavedToCloud);
        Assert.Equal(!accepted, GameRun.Find<TrackEmail>() != null);
        run.Restart();
        Assert.Equal((false, "Ayla, First Dragon Hunter"), (Ui.StartPutYourName.gameObject.activeSelf, Ui.NamePJText.text));
        Assert.Equal(accepted ? mail : "", Gm.state.userEmail);
    }

    // G31: menu tabs open one panel at a time; Escape closes what is open without the exit dialog, and with nothing open asks to exit.
    [Fact]
    public void OnePanelAtATimeAndEscape()
    {
        using var run = AfterFirstTap();
        var tabs = Object.FindObjectsOfType<MenuButton>();
        tabs[0].Pressed(); run.Wait(0.5f);
        tabs[1].Pressed(); run.Wait(0.5f);
        Assert.Equal(new[] { false, true, false }, tabs.Select(t => t.panel.gameObject.activeSelf).Take(3));
        tabs[1].Pressed(); run.Wait(0.5f);
        Assert.All(tabs, t => Assert.False(t.panel.gameObject.activeSelf));

        tabs[0].Pressed(); run.Wait(0.5f);
        run.Cmd("key Escape"); run.Wait(0.5f);
        Assert.False(tabs[0].panel.gameObject.activeSelf);
        Assert.False(Ui.ExitGameDialog.activeSelf);

        run.Cmd("call UIController ShowOptionPanel");
        run.Cmd("key Escape");
        Assert.False(Ui.OptionPanel.gameObject.activeSelf);
        Assert.False(Ui.ExitGameDialog.activeSelf);

        run.Cmd("key Escape");
        Assert.True(Ui.ExitGameDialog.activeSelf);
    }

    // Escape on an open dialog closes it and is not also taken as "exit the game".
    [Theory]
    [InlineData("ShareFBConfirmationPanel")]
    [InlineData("HeroDetailInfoPanel")]
    [InlineData("HeroFusionDetailPanel")]
    [InlineData("PreguntarPrestigioPanel")]
    public void EscapeClosesDialogWithoutExit(string name)
    {
        using var run = AfterFirstTap();
        var panel = Engine.AllObjects().First(g => g.name == name);
        panel.SetActive(true);
        run.Wait(0.1f);
        run.Cmd("key Escape");
        Assert.False(panel.activeSelf);
        Assert.False(Ui.ExitGameDialog.activeSelf);
    }

    // G32: the QA panel opens on the 11th tap; its cheats do nothing until ID_QA is checked, then each works.
    [Fact]
    public void QaPanelCheatsNeedTheId()
    {
        using var run = AfterFirstTap();
        for (int i = 0; i < 10; i++) Gm.IncreaseQA_PANEL_CURRENT_TAPS();
        Assert.False(Gm.QA_PANEL.activeSelf);
        Gm.IncreaseQA_PANEL_CURRENT_TAPS();
        Assert.True(Gm.QA_PANEL.activeSelf);
        Assert.All(Gm.QA_Buttons, b => Assert.False(b.activeSelf));

        run.Cmd("type QA_CHECKING id_qa");
        run.Cmd("click QA_PANEL/CheckButton");
        Gm.QAPANEL_Getme_gold(); Gm.QAPANEL_Getme_diamonds(); Gm.QAPANEL_Getme_relics();
        Assert.Equal((0d, 0d, 0d), (Gm.gold, Gm.HardCurrency, Gm.relics));

        run.Cmd("type QA_CHECKING ID_QA");
        run.Cmd("click QA_PANEL/CheckButton");
        Assert.All(Gm.QA_Buttons, b => Assert.True(b.activeSelf));
        Gm.QAPANEL_Getme_gold(); Gm.QAPANEL_Getme_diamonds(); Gm.QAPANEL_Getme_relics();
        Assert.Equal((1e100, (double)Mathf.Pow(10f, 30f), (double)Mathf.Pow(10f, 30f)), (Gm.gold, Gm.HardCurrency, Gm.relics));
        run.Cmd("click QA_PANEL/MoreDiamonds");
        Assert.Equal((double)Mathf.Pow(10f, 30f) + 100, Gm.HardCurrency);
        Assert.Empty(run.Exceptions());
    }
}
