// "Game" scene, part 5: the buttons' persistent calls (what the editor's OnClick lists hold), so that the
// console's `click <object path>` presses them as a player would. Listeners the scripts add in code
// (shop rows, achievement rows, hero detail and revive buttons, artifact level-up) are left to them.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>A Button made as a child named after owner's slot and put in that slot, with a persistent call.</summary>
    static Button OnClick(Component owner, string slot, UnityAction call)
    {
        // The owner must have a public field named slot, because GetField only finds public fields
        // and a null result makes SetValue throw. The button is made first, as a child of the
        // owner named after the slot, and only then stored in the field.
        var f = owner.GetType().GetField(slot);
        var b = OnClick(owner.transform, slot, call);
        // When the field is typed GameObject, it receives the button's GameObject; otherwise it
        // receives the Button itself, so the field's type must accept a Button. The cast to object
        // gives the conditional operator one type for both branches.
        f.SetValue(owner, f.FieldType == typeof(GameObject) ? (object)b.gameObject : b);
        return b;
    }

    /// <summary>
    /// This overload only makes the child button and adds the call; it fills no field. A
    /// RectTransform argument such as ui.OptionPanel picks this overload rather than the Component
    /// one, because Transform is the closer match.
    /// </summary>
    static Button OnClick(Transform parent, string name, UnityAction call)
    {
        // The result carries an Image and a child Text named "Text", so `screen` and labels can
        // reach it as "<parent>/<name>/Text".
        var b = ButtonWithText(parent, name);
        b.onClick.AddListener(call);
        return b;
    }

    static void WireButtons()
    {
        // Passing true includes inactive objects. Most panels and dialogs are built hidden, and a
        // search without it would miss them.
        var all = canvas.GetComponentsInChildren<MonoBehaviour>(true);
        // This takes the first match in hierarchy order, and First throws when the type is absent
        // under the canvas.
        T One<T>() where T : Component => all.OfType<T>().First();
        var ui = One<UIController>();
        // GameManager lives outside the canvas, so `all` cannot hold it and it is looked up
        // scene-wide.
        var gm = Object.FindObjectOfType<GameManager>();

        // Yami and its powers.
        var yp = One<YamiPanel>();
        // These buttons already sit in YamiPanel's fields from BuildCanvas, so listeners are added
        // to them directly. The counts 10 and 100 match the PackLevels set on the same buttons.
        yp.LevelUpButton.onClick.AddListener(() => yp.LevelUp());
        yp.LevelUpButton10.onClick.AddListener(() => yp.LevelUp(10));
        yp.LevelUpButton100.onClick.AddListener(() => yp.LevelUp(100));
        // The to-max button is kept in no field, so it is found by the child name BuildCanvas
        // gives it. Renaming that child makes Find return null and this line throw.
        yp.transform.Find("LevelUpToMaxButton").GetComponent<Button>().onClick.AddListener(() => yp.LevelUpToTheMax());
        // Each of the six power panel types may have any number of instances. Each one gets a new
        // child button stored in its LevelUpButton field.
        foreach (var p in all.OfType<PW1Panel>()) OnClick(p, "LevelUpButton", p.LevelUp);
        foreach (var p in all.OfType<PW2Panel>()) OnClick(p, "LevelUpButton", p.LevelUp);
        foreach (var p in all.OfType<PW3Panel>()) OnClick(p, "LevelUpButton", p.LevelUp);
        foreach (var p in all.OfType<PW4Panel>()) OnClick(p, "LevelUpButton", p.LevelUp);
        foreach (var p in all.OfType<PW5Panel>()) OnClick(p, "LevelUpButton", p.LevelUp);
        foreach (var p in all.OfType<PW6Panel>()) OnClick(p, "LevelUpButton", p.LevelUp);
        // Each power component gets a PWButton child in its field of that name, and the lambda
        // calls that power's ActivatePower.
        var superHit = One<PowerSuperHit>(); OnClick(superHit, "PWButton", () => superHit.ActivatePower());
        var clone = One<PowerClone>(); OnClick(clone, "PWButton", () => clone.ActivatePower());
        var critical = One<PowerCriticalPower>(); OnClick(critical, "PWButton", () => critical.ActivatePower());
        var battleCry = One<PowerBattleCry>(); OnClick(battleCry, "PWButton", () => battleCry.ActivatePower());
        var playerDamage = One<PowerPlayerDamage>(); OnClick(playerDamage, "PWButton", () => playerDamage.ActivatePower());
        var midas = One<PowerHandOfMidas>(); OnClick(midas, "PWButton", () => midas.ActivatePower());

        // Heroes: buy or level up, +10, +100 (detail and revive buttons are wired by HeroPanel itself).
        foreach (var row in heroPanels)
        {
            // The lambdas capture the foreach variable `row`, which is a fresh variable on every
            // pass. Each row's buttons therefore level up that row only.
            row.heroLevelUpButton.onClick.AddListener(() => row.LevelUp(false));
            row.HeroLevelButtonPlus10.onClick.AddListener(() => row.LevelUpNLevels(10));
            row.HeroLevelButtonPlus100.onClick.AddListener(() => row.LevelUpNLevels(100));
        }
        // The Transform overload is used here, so the close button is a child of the panel but is
        // stored in no field.
        var hdip = One<HeroDetailInfoPanel>(); OnClick(hdip.transform, "CloseButton", hdip.HidePanel);
        var hfdi = One<HeroFusionDetailInfo>();
        // This goes through the Component overload, so HeroFusionDetailInfo must have a public
        // DoFusionButton field.
        OnClick(hfdi, "DoFusionButton", hfdi.DoFusion);
        OnClick(hfdi.transform, "CloseButton", hfdi.Hide);
        var kill = One<HeroKillPanel>();
        OnClick(kill.transform, "ReviveButton", kill.GotoConfirm);
        OnClick(kill.transform, "CloseButton", kill.HidePanel);
        var revive = One<ReviveHeroConfirmPanel>();
        OnClick(revive.transform, "PayButton", revive.PayHCToResurrect);
        OnClick(revive.transform, "CloseButton", revive.HidePanel);

        // Artifacts: a button per artifact, named and labelled with its key, opens its detail panel (an owned one).
        foreach (var key in Object.FindObjectOfType<ArtifactManager>().artifacts.Select(a => a.GetComponent<Artifact>().key))
            OnClick(artifactsMenuButton.panel, key, () => ui.ArtifactDetailInfo.LoadAndShowInfo(key)).GetComponentInChildren<Text>().text = key;

        // The refresh control is a ReloadHeroPanelsWhenPress object placed in the heroes tab, with
        // a Button added beside it rather than built through ButtonWithText.
        var refresh = Add<ReloadHeroPanelsWhenPress>("RefreshHeroesButton", heroesMenuButton.panel);
        refresh.gameObject.AddComponent<Button>().onClick.AddListener(refresh.UpdateHPM);

        // Menu, HUD buttons and dialogs.
        foreach (var m in all.OfType<MenuButton>()) m.gameObject.AddComponent<Button>().onClick.AddListener(m.Pressed);
        // The same toggle both opens the shop from the menu and closes it from the shop's own
        // close button.
        shopButton.GetComponent<Button>().onClick.AddListener(ui.ShowOrHide_ShopPanel);
        OnClick(ui.Shop_Panel.transform, "CloseButton", ui.ShowOrHide_ShopPanel);
        // This button starts inactive, so it can only be pressed once something shows it.
        pendingGoldButton.GetComponent<Button>().onClick.AddListener(gm.GiveMeMyPendingGold);
        ui.DailyRewardButton.GetComponent<Button>().onClick.AddListener(ui.ShowDailyRewardPanel);
        var hud = ui.transform;
        OnClick(hud, "OptionsButton", ui.ShowOptionPanel);
        OnClick(hud, "MissionsButton", ui.ShowOrHide_DailyMissionPanelContainer);
        OnClick(hud, "FusionMapButton", ui.ShowFusionMapButton);
        // The new buttons are also handed to UIController through these fields. Both calls pass
        // true.
        ui.GoToBossButton = OnClick(hud, "GoToBossButton", () => gm.GoToBoss(true));
        ui.LeaveBossButton = OnClick(hud, "LeaveBossButton", () => gm.LeaveBoss(true));
        var achievementsButton = One<AchievementNotification>();
        // The achievements badge object doubles as the button that opens the achievements view.
        achievementsButton.gameObject.AddComponent<Button>().onClick.AddListener(ui.ShowAchievementsPanelButton);
        OnClick(ui.AchievementsCamera.transform, "CloseButton", ui.HideAchievementPanelButton);
        OnClick(ui.AchievementsCamera.transform, "GooglePlayAchievementsButton", gm.AchievementButton);
        OnClick(ui.FusionMapCamera.transform, "CloseButton", ui.HideFusionMapButton);
        OnClick(ui.ExitGameDialog.transform, "YesButton", ui.ExitGame);
        OnClick(ui.ExitGameDialog.transform, "NoButton", ui.HideExitDialog);
        // ui.OptionPanel is a RectTransform, so these buttons are plain children of the options
        // panel and no panel field is set.
        OnClick(ui.OptionPanel, "MusicButton", gm.ToggleMusicVolume);
        OnClick(ui.OptionPanel, "SoundButton", gm.ToggleSoundVolume);
        OnClick(ui.OptionPanel, "LeaderboardButton", ui.ShowLeaderboard);
        OnClick(ui.OptionPanel, "CloudSaveButton", gm.ShowCloudGamesUI);
        OnClick(ui.OptionPanel, "DeleteSaveButton", gm.DeleteGameAndRestart);
        OnClick(ui.OptionPanel, "QAButton", gm.IncreaseQA_PANEL_CURRENT_TAPS);
        var fb = One<FBButtonController>(); fb.gameObject.AddComponent<Button>().onClick.AddListener(fb.LogInOrOut);
        var email = One<TrackEmail>(); OnClick(email.transform, "SendButton", email.OnSubmitEmail);
        OnClick(ui.StartPutYourName, "OkButton", ui.setNamePJ);
        var share = One<ShareFBConfirmationPanel>();
        OnClick(share.transform, "ShareButton", share.Share);
        OnClick(share.transform, "CloseButton", share.Hide);
        OnClick(ui.RewardedAdDialogLikeFacebook.transform, "LikeButton", gm.ShowRewardedLikeFacebook);
        OnClick(ui.RewardedAdDialogLikeFacebook.transform, "CloseButton", ui.HideRewardedAdDialogLikeFacebook);
        // The older per-reward video dialogs: watch (the GameManager's ShowRewardedAd*) or decline.
        foreach (var (dialog, watch, reject) in new (GameObject, UnityAction, UnityAction)[]
        {
            (ui.RewardedAdDialog, gm.ShowRewardedAd, ui.RejectAdDialogSoft), (ui.RewardedAdDialogHard, gm.ShowRewardedAdHard, ui.RejectAdDialogHard),
            (ui.RewardedAdDialogMidas, gm.ShowRewardedAdMidas, ui.RejectAdDialogMidas), (ui.RewardedAdDialogCritical, gm.ShowRewardedAdCritical, ui.RejectAdDialogCritical),
            (ui.RewardedAdDialogPlayerDamage, gm.ShowRewardedAdPlayerDamage, ui.RejectAdDialogPlayerDamage),
            (ui.RewardedAdDialogHeroDamage, gm.ShowRewardedAdBattleCry, ui.RejectAdDialogBattleCry), (ui.RewardedAdDialogClones, gm.ShowRewardedAdClones, ui.RejectAdDialogClones),
        })
        {
            // Each of the seven dialogs gets a WatchButton child calling GameManager and a
            // NoButton child calling UIController. The like dialog is wired separately, above.
            OnClick(dialog.transform, "WatchButton", watch);
            OnClick(dialog.transform, "NoButton", reject);
        }
        // The three QA currency buttons get a Button on their own object, calling AddGold on that
        // object's MoreGoldButton.
        foreach (var q in qaButtons) { var m = q.GetComponent<MoreGoldButton>(); q.AddComponent<Button>().onClick.AddListener(m.AddGold); }
        OnClick(qaPanel.transform, "CheckButton", gm.CheckQA_ID);

        // Rebirth.
        var prestige = One<PrestigioPanel>(); OnClick(prestige, "LevelUpButton", prestige.TryPrestigio);
        // The confirmation panel's Yes button starts the rebirth and its No button calls Nope.
        var confirm = One<ConfirmationPrestigePanel>();
        OnClick(confirm.transform, "YesButton", confirm.StartPrestige);
        OnClick(confirm.transform, "NoButton", confirm.Nope);

        // Rewards: balloon video offers, x2 gold chest, daily reward, daily missions, rating.
        var rbp = One<RewardBalloonPanel>();
        // RewardBalloonPanel is passed as a Component, so it needs public fields named Yes_Button,
        // No_Button and ConfirmReward_Button.
        OnClick(rbp, "Yes_Button", rbp.YES);
        OnClick(rbp, "No_Button", rbp.NO);
        OnClick(rbp, "ConfirmReward_Button", rbp.GET_REWARD);
        // This button was already created and stored in BuildCanvas, so only the listener is added
        // here.
        var gold2 = One<Goldx2WithAdButton>(); gold2.button_Button.onClick.AddListener(gold2.PRESS_TO_GET_BONUS);
        var daily = One<DailyRewardPanelView>();
        OnClick(daily.transform, "CollectButton", daily.CollectReward);
        OnClick(daily.transform, "CloseButton", daily.Close);
        for (int i = 0; i < dailyPanels.Count; i++)
        {
            // The copy `slot` is needed because the for variable i is shared by all iterations.
            // Without it, every lambda would see i after the loop, which is 3 for three panels,
            // instead of 0, 1 and 2.
            int slot = i; var p = dailyPanels[i];
            OnClick(p, "ReloadMission_Button", () => p.ReloadMission(slot));
            OnClick(p, "GetReward_Button", () => p.ReclaimPrice(slot));
        }
        // The countdown label itself is made pressable, so a click re-checks the time against the
        // server.
        var time = One<DailyMission_ShowTime>(); time.gameObject.AddComponent<Button>().onClick.AddListener(time.ReCheckTime);
        var rate = One<RatePanel>();
        // The loop makes Rate1Button through Rate5Button, and `stars` is copied for the same
        // reason as `slot`. Pressing Rate3Button calls RateThis(3).
        for (int s = 1; s <= 5; s++) { int stars = s; OnClick(rate.transform, "Rate" + s + "Button", () => rate.RateThis(stars)); }
        // RatePanel is passed as a Component, so its public ClaimButton field receives the new
        // button.
        OnClick(rate, "ClaimButton", rate.ClaimReward);
    }
}
