// "Game" scene, part 3: the canvas. "Canvas/HUD" carries UIController and its counters (`screen` reads e.g.
// "Canvas/HUD/Gold: 0", "Canvas/HUD/MonsterName: ...", "Canvas/HUD/MonsterHP: 28"; slots left unset are filled
// as children named after the fields); "Canvas/Heroes" the hero list (one HeroPanel row per hero, kept by
// HeroPanelManager); the bottom menu opens the Yami tab (YamiPanel, the six power panels, prestige), the heroes
// tab (list switcher) and the artifacts tab; the six power buttons sit in the HUD; the popups and panels start
// hidden, as the editor leaves them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// These static fields carry objects from BuildCanvas to the later build steps, such as
    /// WireButtons, BuildTutorials and the DailyMissionManager set-up in BuildGame. They outlive a
    /// single scene build.
    /// </summary>
    static GameObject pendingGoldButton, qaPanel, bossRushAnimation;
    static Image fade;
    static Transform canvas;
    /// <summary>
    /// Because the list is static and each build only adds to it, BuildCanvas clears it first.
    /// Otherwise a second load of "Game" would keep the old rows next to the new ones.
    /// </summary>
    static List<HeroPanel> heroPanels = new List<HeroPanel>();
    static List<DailyInfoPanel> dailyPanels;
    static List<GameObject> qaButtons;
    static HeroPanel heroPanelPrefab;
    static InputField qaInput;
    static Text qaOut;
    static MenuButton yamiMenuButton, heroesMenuButton, artifactsMenuButton;
    static GameObject shopButton;

    /// <summary>
    /// For example, Tab(menu, tabs, "Yami") makes "Canvas/Tabs/YamiTab" and "Canvas/Menu/MenuYami",
    /// then links the button to that panel.
    /// </summary>
    static MenuButton Tab(Transform menu, Transform tabs, string name)
    {
        var panel = Obj(name + "Tab", tabs);
        var b = Add<MenuButton>("Menu" + name, menu);
        b.gameObject.AddComponent<Image>();
        b.panel = (RectTransform)panel.transform;
        return b;
    }

    /// <summary>
    /// Every power gets an inactive "FX" child. It goes into the component's public FX field only
    /// when the type has one, since GetField returns null otherwise.
    /// </summary>
    static T Power<T>(Transform parent, string name) where T : Component
    {
        var p = Add<T>(name, parent);
        var fx = Obj("FX", p.transform, false);
        var f = typeof(T).GetField("FX");
        if (f != null) f.SetValue(p, fx);
        return p;
    }

    /// <summary>
    /// A hero row is identified only by its key. Its seven ability slots are Images with a Text
    /// child, and its five buttons are stored in the row's fields for WireButtons.
    /// </summary>
    static HeroPanel MakeHeroPanel(Transform parent, string key)
    {
        var p = Add<HeroPanel>("HeroPanel_" + key, parent);
        p.KeyHeroIDPanel = key;
        p.Hability1 = ImageWithText(p.transform, "Hability1");
        p.Hability2 = ImageWithText(p.transform, "Hability2");
        p.Hability3 = ImageWithText(p.transform, "Hability3");
        p.Hability4 = ImageWithText(p.transform, "Hability4");
        p.Hability5 = ImageWithText(p.transform, "Hability5");
        p.Hability6 = ImageWithText(p.transform, "Hability6");
        p.Hability7 = ImageWithText(p.transform, "Hability7");
        p.heroLevelUpButton = ButtonWithText(p.transform, "LevelUpButton");
        p.HeroLevelButtonPlus10 = ButtonWithText(p.transform, "Plus10Button");
        p.HeroLevelButtonPlus100 = ButtonWithText(p.transform, "Plus100Button");
        p.HeroReviveButton = ButtonWithText(p.transform, "ReviveButton");
        p.DetailInfoButton = ButtonWithText(p.transform, "DetailInfoButton");
        return p;
    }

    /// <summary>
    /// This relies on BuildWorld and BuildPrefabs having run first: it reads worldCamera,
    /// Camera.main, rayosPrefab, vientoPrefab and powerUpInfoPrefab. BuildGame calls them in that
    /// order.
    /// </summary>
    static void BuildCanvas()
    {
        heroPanels.Clear();
        canvas = Obj("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();

        // ----- HUD -----
        var hud = Obj("HUD", canvas);
        var ui = hud.AddComponent<UIController>();
        ui.MainCamera = Camera.main;
        ui.WorldCamera = worldCamera.GetComponent<Camera>();
        // Each label's object name becomes the path `screen` prints, so "Gold" shows as
        // "Canvas/HUD/Gold".
        ui.GoldCountText = Label(hud.transform, "Gold");
        ui.NameMonsterText = Label(hud.transform, "MonsterName");
        ui.HealthMonsterText = Label(hud.transform, "MonsterHP");
        ui.HPBar = Add<Slider>("MonsterHPBar", hud.transform);
        ui.CountMonsterText = Label(hud.transform, "MonstersKilled");
        ui.TimeCountDownBossText = Label(hud.transform, "BossTime");
        // The diamonds indicator starts hidden, and its count is the Text child placed inside it.
        ui.HardCurrencyIndicatorImage = (RectTransform)Obj("DiamondsIndicator", hud.transform, false).transform;
        ui.HardCurrencyText = Label(ui.HardCurrencyIndicatorImage, "Text");
        ui.TotalDPSCount = Label(hud.transform, "TotalDPS");
        ui.DPSHeroCount = Label(hud.transform, "HeroDPS");
        ui.YourDMGCount = Label(hud.transform, "TapDamage");
        ui.NamePJText = Label(hud.transform, "PlayerName");
        // Counters kept up to date by the DPS_Tracker.cs components.
        Label(hud.transform, "Diamonds").gameObject.AddComponent<TrackHardCurrency>();
        // The level strip: before / current / after / after that; "before" hides on level 1 through its parent.
        var strip = Obj("LevelStrip", hud.transform);
        ui.NumberLevelBeforeText = Label(Obj("LevelBefore", strip.transform).transform, "Number");
        ui.NumberLevelActualText = Label(Obj("LevelCurrent", strip.transform).transform, "Number");
        ui.NumberLevelAfterText = Label(Obj("LevelNext", strip.transform).transform, "Number");
        ui.NumberLevelPostAfterText = Label(Obj("LevelNextButOne", strip.transform).transform, "Number");
        var container = Obj("LevelFaseContainer", strip.transform);
        container.AddComponent<LevelFaseContainerCaller>();
        // No default state is given, so nothing plays until "NextLevel" is triggered. Its single
        // event calls Action at 0.5 s on the LevelFaseContainerCaller on the same object.
        ui.LevelFaseContainerAnimator = Anim(container, null, Clip("NextLevel", 0.5f, (0.5f, "Action", null)));
        ui.BossIndicatorTextName_Text = Label(hud.transform, "BossName");
        ui.BossIndicatorTextRound_Text = Label(hud.transform, "BossRound");
        // The array holds one hidden message per world, where index 0 is world 1. Each message has
        // its own "out" clip.
        ui.NewLevelMessage = Enumerable.Range(1, 10).Select(w =>
        {
            var m = Obj("NewWorldMessage" + w, hud.transform, false);
            Label(m.transform, "Text", "World " + w);
            Anim(m, null, Clip("out", 0.5f));
            return m;
        }).ToArray();
        // Rebirth: the white fade's animation calls DoPrestige.Do one second after "Prestigio" is triggered.
        var whiteFade = Obj("PrestigioFadeWhite", canvas);
        whiteFade.AddComponent<DoPrestige>().reborn = Label(whiteFade.transform, "Reborn");
        ui.PrestigioFadeWhite_Animator = Anim(whiteFade, null, Clip("Prestigio", 1f, (1f, "Do", null)));

        // The fade Image is created before the powers because PowerSuperHit receives it below.
        fade = Add<Image>("Fade", canvas);
        pendingGoldButton = ButtonWithText(hud.transform, "PendingGoldButton").gameObject;
        pendingGoldButton.SetActive(false);
        ui.DailyRewardButton = ButtonWithText(hud.transform, "DailyRewardButton").gameObject;
        ui.DailyRewardButton.SetActive(false);

        // Hidden views and dialogs (as the editor leaves them).
        ui.AchievementsCamera = Obj("AchievementsCamera", canvas, false);
        ui.FusionMapCamera = Obj("FusionMapCamera", canvas, false);
        ui.OptionPanel = (RectTransform)Obj("OptionPanel", canvas, false).transform;
        ui.ExitGameDialog = Obj("ExitGameDialog", canvas, false);
        Label(ui.ExitGameDialog.transform, "Text", "Exit the game?");
        ui.RewardedAdDialog = Obj("RewardedAdDialog", canvas, false);
        ui.RewardedAdDialogHard = Obj("RewardedAdDialogHard", canvas, false);
        ui.RewardedAdDialogMidas = Obj("RewardedAdDialogMidas", canvas, false);
        ui.RewardedAdDialogClones = Obj("RewardedAdDialogClones", canvas, false);
        ui.RewardedAdDialogCritical = Obj("RewardedAdDialogCritical", canvas, false);
        ui.RewardedAdDialogPlayerDamage = Obj("RewardedAdDialogPlayerDamage", canvas, false);
        ui.RewardedAdDialogHeroDamage = Obj("RewardedAdDialogHeroDamage", canvas, false);
        ui.RewardedAdDialogLikeFacebook = Obj("RewardedAdDialogLikeFacebook", canvas, false);
        // The older per-reward video dialogs: their question labels build themselves from the localised texts.
        Label(ui.RewardedAdDialogMidas.transform, "Question").gameObject.AddComponent<WantToGetMidasAdRewardPanel>();
        // Each of these four dialogs gets a Question label with the localisation key of its power.
        // The Midas dialog uses its own component instead.
        foreach (var (dialog, key) in new[] { (ui.RewardedAdDialogCritical, "PW.Critical.Name"), (ui.RewardedAdDialogPlayerDamage, "PW.DamageYami.Name"),
                                              (ui.RewardedAdDialogHeroDamage, "PW.BattleCry.Name"), (ui.RewardedAdDialogClones, "PW.Clon.Name") })
            Label(dialog.transform, "Question").gameObject.AddComponent<WantToGet_PW_AdRewardPanel>().LocalizationKey_PW = key;
        ui.NewLevelMsg = Obj("NewLevelMsg", canvas, false);
        ui.NewPJ = (RectTransform)Obj("NewPJ", canvas, false).transform;
        ui.NewHero = (RectTransform)Obj("NewHero", canvas, false).transform;
        ui.StartPutYourName = (RectTransform)Obj("StartPutYourName", canvas, false).transform;
        ui.inputNamePJ = Add<InputField>("InputNamePJ", ui.StartPutYourName);
        ui.Shop_Panel = Obj("ShopPanel", canvas, false);
        ui.DailyMissionPanelContainer = Obj("DailyMissionPanel", canvas, false);
        // "Rate us": the root the game shows, the rating content (RatePanel hides its parent) and the thanks
        // note that ClaimReward turns on (it hides itself and the root two seconds later).
        ui.RateThisPanel = Obj("RateThisPanel", canvas, false);
        // RatePanel sits on a RateContent child, so hiding its parent hides only the rating
        // content and leaves the root in place.
        var rate = Add<RatePanel>("RatePanel", Obj("RateContent", ui.RateThisPanel.transform).transform);
        rate.URL_RATING_GOOGLE_PLAY = "https://play.example/store/apps/details?id=game";
        rate.Diamond_Reward = 10;
        // The thanks note starts inactive and is stored in the RatePanel slot named NoButton.
        var thanks = Add<ThanksRatePanel>("Thanks", ui.RateThisPanel.transform, false);
        Label(thanks.transform, "Text", "Thanks for rating!");
        rate.NoButton = thanks.gameObject;
        var dailyReward = Add<DailyRewardPanelView>("DailyRewardPanel", canvas, false);
        ui.DailyRewardPanel = dailyReward.gameObject;
        // The daily reward panel gets fourteen day views, Day1 to Day14. Each has a hidden
        // "Collected" child and an icon whose sprite is named after its day.
        dailyReward.days = Enumerable.Range(1, 14).Select(d =>
        {
            var v = Add<OneDayRewardView>("Day" + d, dailyReward.transform);
            v.gameObject.AddComponent<Image>();
            Obj("Collected", v.transform, false);
            v.icon = Add<Image>("Icon", v.transform);
            v.icon.sprite = Art("DailyRewardPrize" + d);
            return v;
        }).ToList();

        // ----- the six powers (buttons in the HUD) -----
        var powers = Obj("Powers", hud.transform);
        // The lightning object is handed over before it becomes a prefab, since that happens only
        // once Yami exists.
        var superHit = Power<PowerSuperHit>(powers.transform, "PowerSuperHit");
        superHit.Rayos1y2 = rayosPrefab;
        superHit.Viento = vientoPrefab;
        superHit.Fade = fade;
        // SuperHit has its own damage indicator, separate from the pool of eight below.
        superHit.raikiriDamageIndicator = DamageIndicator(hud.transform, "RaikiriDamageIndicator");
        Power<PowerBattleCry>(powers.transform, "PowerBattleCry");
        Power<PowerClone>(powers.transform, "PowerClone");
        Power<PowerCriticalPower>(powers.transform, "PowerCriticalPower");
        Power<PowerPlayerDamage>(powers.transform, "PowerPlayerDamage");
        Power<PowerHandOfMidas>(powers.transform, "PowerHandOfMidas");

        // ----- damage and gold pop-ups -----
        var dip = Add<DamageIndicatorPool>("DamageIndicatorPool", hud.transform);
        // The pool holds a fixed set of eight indicators, DamageIndicator0 to DamageIndicator7,
        // each built by DamageIndicator.
        dip.Indicators = Enumerable.Range(0, 8).Select(i => DamageIndicator(dip.transform, "DamageIndicator" + i)).ToArray();
        var gip = Add<GoldIndicatorPool>("GoldIndicatorPool", hud.transform);
        // Each gold indicator has an "Anim" child carrying an Animator and a Text child for the
        // amount.
        gip.Indicators = Enumerable.Range(0, 8).Select(i =>
        {
            var gi = Add<GoldIndicatorBehaviour>("GoldIndicator" + i, gip.transform);
            Add<Animator>("Anim", gi.transform);
            gi.text = Label(gi.transform, "Text");
            return gi;
        }).ToArray();

        // ----- bottom menu and its tabs -----
        var menu = Obj("Menu", canvas);
        var tabs = Obj("Tabs", canvas);
        // The chained assignment keeps each tab both in a local for this method and in the static
        // field that WireButtons and BuildTutorials read.
        var yamiTab = yamiMenuButton = Tab(menu.transform, tabs.transform, "Yami");
        var heroesTab = heroesMenuButton = Tab(menu.transform, tabs.transform, "Heroes");
        var artifactsTab = artifactsMenuButton = Tab(menu.transform, tabs.transform, "Artifacts");
        shopButton = ButtonWithText(menu.transform, "ShopButton").gameObject;

        var yp = Add<YamiPanel>("YamiPanel", yamiTab.panel);
        yp.LevelUpButton = ButtonWithText(yp.transform, "LevelUpButton");
        yp.LevelUpButton10 = ButtonWithText(yp.transform, "LevelUp10Button");
        yp.LevelUpButton100 = ButtonWithText(yp.transform, "LevelUp100Button");
        // PackLevels of 10 and 100 match the LevelUp(10) and LevelUp(100) calls that WireButtons
        // adds to these same buttons.
        yp.LevelUpButton10.gameObject.AddComponent<TrackEnablePlusButton>().PackLevels = 10;
        yp.LevelUpButton100.gameObject.AddComponent<TrackEnablePlusButton>().PackLevels = 100;
        yp.HiddenButtonController_10LevelButton = yp.LevelUpButton10.gameObject.AddComponent<HiddenButtonController>();
        yp.HiddenButtonController_100LevelButton = yp.LevelUpButton100.gameObject.AddComponent<HiddenButtonController>();
        // The button is kept only by name. WireButtons finds it with Find("LevelUpToMaxButton").
        var toMax = ButtonWithText(yp.transform, "LevelUpToMaxButton");
        toMax.gameObject.AddComponent<YamiLevelToMaxButton>();
        // PWID runs from 0 to 5, in step with PW1Panel to PW6Panel.
        Add<PW1Panel>("PW1Panel", yamiTab.panel).PWID = 0;
        Add<PW2Panel>("PW2Panel", yamiTab.panel).PWID = 1;
        Add<PW3Panel>("PW3Panel", yamiTab.panel).PWID = 2;
        Add<PW4Panel>("PW4Panel", yamiTab.panel).PWID = 3;
        Add<PW5Panel>("PW5Panel", yamiTab.panel).PWID = 4;
        Add<PW6Panel>("PW6Panel", yamiTab.panel).PWID = 5;
        Add<PJPanel>("PJPanel", yamiTab.panel);
        // Stats panel, opened by a ButtonsForPanel button: its animator shows it ("Show") and, when closed
        // ("!Show"), its last event switches it off (SetActivateAnimation.Deactivate).
        var stats = Obj("StatsPanel", canvas, false);
        stats.AddComponent<SetActivateAnimation>();
        Anim(stats, null, Clip("Show", 0.2f), Clip("!Show", 0.2f, (0.2f, "Deactivate", null)));
        Label(stats.transform, "TapDamageInfo").gameObject.AddComponent<TrackTapDamage>();
        Label(stats.transform, "HeroDPSInfo").gameObject.AddComponent<TrackHeroDPS>();
        Label(stats.transform, "AllDamageInfo").gameObject.AddComponent<TrackAllDamage>();
        Label(stats.transform, "GoldInfo").gameObject.AddComponent<TrackSoftCurrency>();
        // The stats opener gets a Button calling ButtonsForPanel.Pressed, which is linked to the
        // stats panel through its panel field.
        var statsButton = Add<ButtonsForPanel>("StatsButton", hud.transform);
        statsButton.gameObject.AddComponent<Image>();
        statsButton.panel = stats;
        statsButton.gameObject.AddComponent<Button>().onClick.AddListener(statsButton.Pressed);
        var prestige = Add<PrestigioPanel>("PrestigioPanel", yamiTab.panel);
        Label(prestige.transform, "NextRebirth").gameObject.AddComponent<TrackPrestigioLevel>();
        // The rebirth question sits on the canvas, hidden. The rebirth panel points at it, and the
        // panel is also given the Yami tab button.
        var confirm = Add<ConfirmationPrestigePanel>("PreguntarPrestigioPanel", canvas, false);
        confirm.buttonToHidePanel = yamiTab;
        prestige.PreguntarPrestigioPanel = (RectTransform)confirm.transform;

        // The hero list stays on screen; the heroes tab holds the switcher between current heroes, shop and fusion.
        var heroList = Obj("Heroes", canvas);
        ui.heroPanelContainers = new List<HeroePanelAutoSize> { heroList.AddComponent<HeroePanelAutoSize>() };
        // There is one row per HeroTable entry, in table order. WireButtons iterates the same
        // list.
        foreach (var h in HeroTable) heroPanels.Add(MakeHeroPanel(heroList.transform, h.key));
        // The template row carries an empty key and is made a prefab. It is kept in
        // heroPanelPrefab.
        var rowPrefab = MakeHeroPanel(canvas, "");
        Engine.MakePrefab(rowPrefab.gameObject);
        heroPanelPrefab = rowPrefab;
        var newArtifact = ButtonWithText(artifactsTab.panel, "GetNewArtifactButton");
        newArtifact.gameObject.AddComponent<TrackButtonGetNewArtifact>();
        // This listener is added here and not in WireButtons. It reaches ArtifactManager through
        // its static _instance when the button is pressed.
        newArtifact.onClick.AddListener(() => ArtifactManager._instance.GetNewArtifact());   // the button's persistent call
        var switcher = Add<ButtonSelectionClassHeroManager>("HeroListSwitcher", heroesTab.panel);
        switcher.CurrentHeroesPanel = (RectTransform)heroList.transform;

        // ----- popups -----
        Add<HeroKillPanel>("HeroKillPanel", canvas, false);
        Add<ReviveHeroConfirmPanel>("ReviveHeroConfirmPanel", canvas, false);
        var rbp = Add<RewardBalloonPanel>("RewardBalloonPanel", canvas, false);
        rbp.AD_SOFT_NameReward = "Ad.Reward.Name.Soft";
        rbp.AD_HARD_NameReward = "Ad.Reward.Name.Hard";
        rbp.AD_GODFAVOR_NameReward = "Ad.Reward.Name.GodFavor";
        rbp.AD_CRITICAL_NameReward = "Ad.Reward.Name.Critical";
        rbp.AD_PLAYERDAMAGE_NameReward = "Ad.Reward.Name.PlayerDamage";
        rbp.AD_METEOR_NameReward = "Ad.Reward.Name.Meteor";
        rbp.AD_BATTLECRY_NameReward = "Ad.Reward.Name.BattleCry";
        rbp.AD_GOLDx2_NameReward = "Ad.Reward.Name.Goldx2";
        Label(ui.RewardedAdDialog.transform, "GoldPrize").gameObject.AddComponent<TrackRewardedGoldPrize>();
        Label(ui.RewardedAdDialogHard.transform, "DiamondPrize").gameObject.AddComponent<TrackRewardedDiamondPrize>();
        Label(pendingGoldButton.transform, "OfflineGold").gameObject.AddComponent<TrackRewardedOffLineGold>();
        Add<HeroDetailInfoPanel>("HeroDetailInfoPanel", canvas, false);
        var hfdi = Add<HeroFusionDetailInfo>("HeroFusionDetailInfo", Obj("HeroFusionDetailPanel", canvas, false).transform);
        // These two fields are excluded from Engine.FillSlots, so they remain unset after loading.
        Engine.LeaveEmpty(hfdi, "heroResult", "HeroResultPanel");

        Add<RewardedOfflineGoldPanel>("RewardedOfflineGoldPanel", Obj("OfflineGoldPanel", canvas, false).transform);
        var artifactDetail = Obj("ArtifactDetailPanel", canvas, false);
        Add<ArtifactDetailInfo>("ArtifactDetailInfo", artifactDetail.transform);
        Add<TapParticlesPool>("TapParticlesPool", hud.transform);
        var badge = Add<AchievementNotification>("AchievementsButton", hud.transform);
        // The badge child starts hidden.
        badge.notice = Obj("Badge", badge.transform, false);

        var notif = Add<HeroDiedTopNotification>("HeroDiedTopNotification", canvas);
        notif.text = Label(notif.transform, "Text");

        var pum = Add<PowerUpActivatedMessageManager>("PowerUpActivatedMessages", canvas);
        // The message manager copies from the prefab's PowerUpActivatedInfo and places the copies
        // under its own RectTransform.
        pum._prefab = powerUpInfoPrefab.GetComponent<PowerUpActivatedInfo>();
        pum._myTransform = (RectTransform)pum.transform;

        var gold2 = Add<Goldx2WithAdButton>("Goldx2Chest", hud.transform);
        gold2.button_Button = ButtonWithText(gold2.transform, "Button");
        // The button's label is its first child, the "Text" that ButtonWithText creates.
        gold2.button_Text = gold2.button_Button.transform.GetChild(0).GetComponent<Text>();

        var bc = Add<BossCountdown>("BossCountdown", hud.transform);
        bc.text = ui.TimeCountDownBossText;
        // The same slider goes to both BossCountdown and UIController, and the boss time text is
        // shared in the same way.
        bc.sliderTime = ui.SliderTimeBoss = Add<Slider>("BossTimeBar", hud.transform);

        var rush = Obj("BossRushAnimation", canvas, false);
        rush.AddComponent<BossRushAnimation>().text = Label(rush.transform, "Text");
        // The countdown shows "3", "2", "1" and "Go!" one second apart, then clears the text at 4
        // s.
        Anim(rush, "Rush", Clip("Rush", 4f, (0f, "SetText", "3"), (1f, "SetText", "2"), (2f, "SetText", "1"), (3f, "SetText", "Go!"), (4f, "SetText", "")));
        bossRushAnimation = rush;

        // Fusion cut-scene (shown while two heroes fuse).
        var fc = Add<FusionController>("FusionController", canvas, false);
        fc.menuHeroesButton = heroesTab;
        fc.background = Add<SpriteRenderer>("Background", fc.transform);
        fc.heroe1Position = Obj("Hero1Position", fc.transform).transform;
        fc.heroe2Position = Obj("Hero2Position", fc.transform).transform;
        // heroe1 and heroe2 stay unset when the scene loads. Only the two position anchors exist.
        Engine.LeaveEmpty(fc, "heroe1", "heroe2");

        // Fusion map: one node per hero, shown by the fusion-map camera.
        var map = Add<PinchZoomGesture>("FusionMap", ui.FusionMapCamera.transform);
        map.scroll = map.gameObject.AddComponent<ScrollRect>();
        map.panel = (RectTransform)Obj("Content", map.transform).transform;
        map.panel.sizeDelta = Vector2.one;   // the zoom factor (minZoom..maxZoom)
        // The zoom buttons are plain children of the map and call its IncreaseZoom and
        // DecreaseZoom.
        OnClick(map.transform, "ZoomInButton", map.IncreaseZoom);
        OnClick(map.transform, "ZoomOutButton", map.DecreaseZoom);
        var nodes = HeroTable.Select((h, i) =>
        {
            var n = Add<NodeFusionMap>("Node_" + h.key, map.panel);
            n.gameObject.AddComponent<Button>().onClick.AddListener(n.ClickOnHero);
            n.HeroKeyToColor = h.key;
            // A fused hero is greyed by its first parent, so "Edonk" gives "Lonk". Any other hero
            // is greyed by the previous table entry, with the index clamped at 0, so the first
            // hero is greyed by itself.
            n.HeroKeyToGrey = HeroParents(h.key)?[0] ?? HeroTable[System.Math.Max(0, i - 1)].key;
            return n;
        }).ToList();
        // The node list is handed to SuscribeFusionElements, which holds the map's nodes.
        Add<SuscribeFusionElements>("FusionMapNodes", canvas).nodes = nodes;

        // Shop rows (14 items) and achievement rows (the types the rows know how to show).
        var shopList = Obj("Items", ui.Shop_Panel.transform);
        // This makes fourteen shop rows, tracking item IDs 0 to 13, each with its own BuyButton.
        for (int i = 0; i < 14; i++)
        {
            var row = Add<ItemInfoViewer>("Item" + i, shopList.transform);
            row.IDItemTracked = i;
            row.BuyButton = ButtonWithText(row.transform, "BuyButton");
        }
        var achList = Obj("Achievements", ui.AchievementsCamera.transform);
        var hcPool = Add<AchievementsHardCurrencyPool>("HardCurrencyPool", ui.AchievementsCamera.transform);
        hcPool.gems = Enumerable.Range(0, 5).Select(i => Obj("Gem" + i, hcPool.transform, false)).ToArray();
        // Only these sixteen achievement types get rows; values 11 to 14 are left out. Each row is
        // named after its enum value and has five stars, Star1 to Star5.
        foreach (var t in new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 15, 16, 17, 18, 19 })
        {
            var row = Add<AchievementsInfoViewer>("Achievement_" + (AchievementsManager.AchievementType)t, achList.transform);
            row.TypeAchievement = (AchievementsManager.AchievementType)t;
            row.Stars = Enumerable.Range(1, 5).Select(s => Add<Image>("Star" + s, row.transform)).ToList();
        }

        // Daily mission slots.
        var dmList = Obj("Missions", ui.DailyMissionPanelContainer.transform);
        // The index of each of the three mission slots is the slot number WireButtons passes to
        // ReloadMission and ReclaimPrice. The same list becomes DailyMissionManager.panels.
        dailyPanels = Enumerable.Range(0, 3).Select(i => Add<DailyInfoPanel>("Mission" + i, dmList.transform)).ToList();
        Add<DailyMission_ShowTime>("NextMissionTime", ui.DailyMissionPanelContainer.transform);

        // Options: Facebook button, e-mail field, hidden QA panel.
        var fb = Add<FBButtonController>("FBButton", ui.OptionPanel);
        fb.LogInKey = "FB.LogIn";
        fb.LogOutKey = "FB.LogOut";
        var email = Add<TrackEmail>("EmailPanel", ui.OptionPanel);
        email.input = Add<InputField>("EmailInput", email.transform);
        qaPanel = Obj("QA_PANEL", canvas, false);
        qaInput = Add<InputField>("QA_CHECKING", qaPanel.transform);
        qaOut = Label(qaPanel.transform, "QA_PANEL_OUT");
        qaButtons = new List<GameObject>();
        // Each QA button gets the currency type it adds, and its object is kept in qaButtons for
        // WireButtons.
        foreach (var (n, t) in new[] { ("MoreGold", MoreGoldButton.CurrencyType.Soft), ("MoreDiamonds", MoreGoldButton.CurrencyType.Hard), ("MoreRelics", MoreGoldButton.CurrencyType.Relics) })
        {
            var m = Add<MoreGoldButton>(n, qaPanel.transform);
            m.type = t;
            qaButtons.Add(m.gameObject);
        }
        Add<ShareFBConfirmationPanel>("ShareFBConfirmationPanel", canvas, false);
    }

    /// <summary>
    /// This returns the two source heroes for each fused hero key, and null for every other key,
    /// including the empty one.
    /// </summary>
    static string[] HeroParents(string key) => key switch
    {
        "Edonk" => new[] { "Lonk", "Eda" },
        "MagoBot4K" => new[] { "Vivi", "PilotBot" },
        "Freya" => new[] { "Tindra", "Edelsa" },
        "Randalf" => new[] { "Larry", "Hestra" },
        "Cyborg" => new[] { "MagoBot4K", "Edonk" },
        "Blackhorn" => new[] { "Barbabronce", "Freya" },
        "Nerkhul" => new[] { "Drahka", "Randalf" },
        "Dwimmerlaik" => new[] { "Alucard", "Wolf" },
        _ => null,
    };

    /// <summary>
    /// Each indicator gets a Text child, an Animator on its own object and its RectTransform stored
    /// in its fields.
    /// </summary>
    static DamageIndicatorBehaviour DamageIndicator(Transform parent, string name)
    {
        var d = Add<DamageIndicatorBehaviour>(name, parent);
        d.text = Label(d.transform, "Text");
        d.anim = d.gameObject.AddComponent<Animator>();
        d.rectTransform = (RectTransform)d.transform;
        return d;
    }
}
