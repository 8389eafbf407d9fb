/*
 * Drives the main game HUD from the GameManager. Awake finds the GameManager if it is unassigned
 * and fills in the starting display. Start subscribes to hard-currency changes and sets the level
 * indicator sprites. Update refreshes the damage readouts every frame and lets Escape close open
 * panels. The static show and hide methods reach this component through
 * GameManager._instance.UIcontroller, and they swap the main and world cameras for a panel camera.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FyberPlugin;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Most instance methods read state through this reference; the static methods and several
    /// others use GameManager._instance instead.
    /// </summary>
    public GameManager gManager;
    /// <summary>
    /// RefreshHeroPanelContainers calls UpdateInfoPanels on each entry in list order.
    /// </summary>
    public List<HeroePanelAutoSize> heroPanelContainers;
    //-----
    public GameObject ExitGameDialog;
    public GameObject RewardedAdDialog;
    public GameObject RewardedAdDialogHard;
    public GameObject RewardedAdDialogMidas;
    public GameObject RewardedAdDialogClones;
    public GameObject RewardedAdDialogCritical;
    public GameObject RewardedAdDialogPlayerDamage;
    public GameObject RewardedAdDialogHeroDamage;
    public GameObject RewardedAdDialogLikeFacebook;

    public GameObject NewLevelMsg;
    public Text BossIndicatorTextName_Text;
    public Text BossIndicatorTextRound_Text;
    public Animator BossIndicatorTextContainer_animator;
    /// <summary>
    /// Indexed by world number in ShowNewLevelMsg, so it needs at least faseManager.numberOfWorlds
    /// entries.
    /// </summary>
    public GameObject[] NewLevelMessage;
    public AudioSource aSource_NewLevel;
    //---------UI elements changes
    public Slider HPBar;
    public Text NameMonsterText;
    public Text HealthMonsterText;
    public Text TimeCountDownBossText;
    public Text CountMonsterText;
    public Image MonsterCountImage;
    public Image MonsterCountBackground;
    public Button LeaveBossButton;
    public Button GoToBossButton;
    public Slider SliderTimeBoss;
    public Image BossImageBar;
    public Button ConfigButton;
    public Button LeaderBoardButton;
    public RectTransform OptionPanel;
    public GameObject AchievementsCamera;
    public Camera MainCamera;
    public Camera WorldCamera;
    public RectTransform HardCurrencyIndicatorImage;
    public Text HardCurrencyText;
    public Camera uICamera;
    public TapParticlesPool tapParticlesPool;
    //-----( Animations
    public Animator LevelFaseContainerAnimator;
    public Text NumberLevelBeforeText;
    public Image BeforeIndicator;
    public Text NumberLevelAfterText;
    public Image AfterIndicator;
    public Text NumberLevelPostAfterText;
    public Image PostAfterIndicator;
    public Text NumberLevelActualText;
    public Image ActualIndicator;
    public Text GoldCountText;
    public HeroDetailInfoPanel HDIP;
    public HeroFusionDetailInfo HFDI;
    public ArtifactDetailInfo ArtifactDetailInfo;
    public Animator PrestigioFadeWhite_Animator;
    //------
    public GameObject Shop_Panel;
    public ReviveHeroConfirmPanel reviveHeroConfirmPanel;
    public RewardBalloonPanel rewardBalloonPanel;
    public GameObject DailyMissionPanelContainer;
    public GameObject FusionMapCamera;
    public Sprite HardCurrency_Sprite, SoftCurrency_Sprite;
    public GameObject DailyRewardButton, DailyRewardPanel;
    public GameObject RateThisPanel;
    public bool anyTapIsATap;
    Vector3 particlepos, poss;

    // NUEVO PJ'Y USER.
    public RectTransform NewPJ;
    public RectTransform NewHero, StartPutYourName;
    public InputField inputNamePJ;
    public Text NamePJText;
    /// <summary>
    /// Guards the hard-currency animation; nothing in this class sets it back to false, so the
    /// animation plays once per instance.
    /// </summary>
    bool HardCurrencyShowed;
    /// <summary>
    /// Target local X for the slide-in, set in the coroutine.
    /// </summary>
    float HardCurrencyPositionX;
    public Text DPSHeroCount, YourDMGCount, TotalDPSCount;

    public Image coinImage;
    /// <summary>
    /// Keeps the grow tween so that a repeated call restarts it instead of stacking new tweens.
    /// </summary>
    Tween tween_coinImage;

    /// <summary>
    /// Logs the current streak, opens the panel and makes it show the right days, then hides the
    /// button that opened it.
    /// </summary>
    public void ShowDailyRewardPanel()
    {
        AnalyticsEventLauncher.DailyRewardButton(GameManager._instance.state.daysPlayedStreak);
        DailyRewardPanel.SetActive(true);
        DailyRewardPanel.GetComponent<DailyRewardPanelView>().SetDaysCorrectly();
        DailyRewardButton.SetActive(false);
    }

    /// <summary>
    /// The fade object is deactivated in Start, so it must be active again before the Animator can
    /// act on the trigger.
    /// </summary>
    public void StartAnimation_Prestigio()
    {
        PrestigioFadeWhite_Animator.gameObject.SetActive(true);
        PrestigioFadeWhite_Animator.SetTrigger("Prestigio");
    }

    /// <summary>
    /// Falls back to a GameManager on the same GameObject when none was assigned in the Inspector.
    /// </summary>
    void Awake()
    {
        if (gManager == null)
        {
            gManager = this.gameObject.GetComponent<GameManager>();
            if (gManager == null)
            {
                Debug.LogError("El gameobject " + this.name + " no tiene el componente GameManager. Añádalo right now.");
            }
        }
        // Runs in Awake so the HUD shows level, HP and gold values before any Start method runs.
        loadInfoToUI();
    }

    void Start()
    {
        // Every later hard-currency change calls ShowHardCurrencyIndicator, which plays only on
        // the first call.
        GameManager._instance.HardCurrencyChanged += ShowHardCurrencyIndicator;
        InitUpdateLevelIndicators();
        PrestigioFadeWhite_Animator.gameObject.SetActive(false);
        // Level 1 has no previous level, so the "before" box is hidden there.
        NumberLevelBeforeText.transform.parent.gameObject.SetActive(GameManager._instance.level > 1);
    }

    /// <summary>
    /// The faseManager getters take a zero-based index: at level 3, index 2 is passed to every
    /// getter.
    /// </summary>
    void InitUpdateLevelIndicators()
    {
        if (gManager.level > 1) {
          // The "before" sprite is set only past level 1, where its container is visible.
          BeforeIndicator.sprite = gManager.faseManager.getIndicatorBeforeTextureOfLevel(gManager.level - 1);
        }
        ActualIndicator.sprite = gManager.faseManager.getIndicatorActualTextureOfLevel(gManager.level - 1);
        AfterIndicator.sprite = gManager.faseManager.getIndicatorAfterTextureOfLevel(gManager.level - 1);
        PostAfterIndicator.sprite = gManager.faseManager.getIndicatorPostAfterTextureOfLevel(gManager.level - 1);
    }

    /// <summary>
    /// Formats and writes three damage totals every frame, calling DamagePerTap each time.
    /// </summary>
    void Update()
    {
        TotalDPSCount.text = gManager.formatBigNum(gManager.TotalDPS);
        DPSHeroCount.text = gManager.formatBigNum(gManager.heroDamage);
        YourDMGCount.text = gManager.formatBigNum(gManager.DamagePerTap());

        // Each open panel is checked on its own, so one press can close several. The static
        // escKeyManaged flag is set whenever a panel closes and is never cleared here.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (OptionPanel.gameObject.activeSelf)
            {
                HideOptionPanel();
                GameManager.escKeyManaged = true;
            }
            if (IsOpenAchievementsPanel())
            {
                HideAchievementPanel();
                GameManager.escKeyManaged = true;
            }
            if (IsOpenFusionMap())
            {
                // If the fusion tutorial is the active one, it is hidden before the map closes.
                if (TutorialManager.instance.actualTutorialActive == TutorialManager.Tutorial.NextHeroIsFusion)
                    TutorialManager.instance.tutorialsByEnum[TutorialManager.Tutorial.NextHeroIsFusion].Hide(true);
                HideFusionMap();
                GameManager.escKeyManaged = true;
            }
            if (DailyMissionPanelContainer.activeSelf)
            {
                DailyMissionPanelContainer.SetActive(false);
                GameManager.escKeyManaged = true;
            }
            if (rewardBalloonPanel.gameObject.activeSelf)
            {
                rewardBalloonPanel.gameObject.SetActive(false);
                GameManager.escKeyManaged = true;
            }
            // This panel counts as open when its parent object is active, not the component's own
            // object.
            if (this.ArtifactDetailInfo.gameObject.transform.parent.gameObject.activeSelf)
            {
                this.ArtifactDetailInfo.Hide();
                GameManager.escKeyManaged = true;
            }
            if (Shop_Panel.gameObject.activeSelf) {
                Shop_Panel.gameObject.SetActive(false);
                GameManager.escKeyManaged = true;
            }
            if (reviveHeroConfirmPanel.gameObject.activeSelf)
            {
                reviveHeroConfirmPanel.HidePanel();
                GameManager.escKeyManaged = true;
            }
        }
    }

    //---- Exit dialog

    public void ShowExitDialog()
    {
        ExitGameDialog.SetActive(true);
    }

    public void HideExitDialog()
    {
        ExitGameDialog.SetActive(false);
    }

    /// <summary>
    /// Application.Quit has no effect inside the Unity Editor.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }

    //---

    public void UpdateGoldCount()
    {
        GoldCountText.text = gManager.formatBigNum(gManager.gold);
    }

    public void RefreshHeroPanelContainers()
    {
        foreach(HeroePanelAutoSize heroPanelContainer in heroPanelContainers)
        {
            heroPanelContainer.UpdateInfoPanels();
        }
    }

    //------Health bar
    public void ReloadHP()
    {
        // Slider value is the remaining share of life, for example 50 of 200 gives 0.25.
        HPBar.value = (float) (gManager.currentLife / gManager.currentMaxLife);
        // Any value in (0, 0.04] is raised to 0.04 so a nearly dead monster still shows a sliver;
        // exactly 0 stays empty. For example, 1 of 100 gives 0.01, shown as 0.04.
        HPBar.value = (HPBar.value <= 0.04F && HPBar.value > 0) ? (0.04f) : HPBar.value;
        // Life at or below 0 shows 0 and anything up to 1 shows 1; larger values round up, so 12.2
        // shows 13.
        HealthMonsterText.text = GameManager._instance.formatBigNum(System.Math.Ceiling(
            (GameManager._instance.currentLife <= 0)? (0) :
            (GameManager._instance.currentLife <= 1)? (1) :
            (GameManager._instance.currentLife)
                ));
    }
    //----Initial (Level 1)
    public void loadInfoToUI()
    {
        // Resets the bar, the "0 / 10" monster counter and the boss controls, then numbers the
        // four level boxes around the current level.
        HPBar.value = 1;
        TimeCountDownBossText.gameObject.SetActive(false);
        CountMonsterText.text = "0 / 10";
        MonsterCountImage.gameObject.SetActive(true);
        MonsterCountBackground.gameObject.SetActive(true);
        LeaveBossButton.gameObject.SetActive(false);
        GoToBossButton.gameObject.SetActive(false);
        SliderTimeBoss.gameObject.SetActive(false);
            // At level 4 the boxes read 3, 4, 5 and 6; at level 1 the "before" box reads 0 but is
            // hidden.
            NumberLevelActualText.text = "" + (gManager.level);
            NumberLevelBeforeText.text = "" + (gManager.level - 1);
            NumberLevelAfterText.text = "" + (gManager.level + 1);
            NumberLevelPostAfterText.text = "" + (gManager.level + 2);
        UpdateGoldCount();
    }

    //----Control indicador de nivel(fases) animaciones

    public void StartLevelFaseAnimation()
    {
        // Only fires the animation; the texts and sprites keep the old level until
        // EndLevelFaseAnimation runs.
        this.LevelFaseContainerAnimator.SetTrigger("NextLevel");
    }

    /// <summary>
    /// Rebuilds the same numbering as loadInfoToUI and reloads the indicator sprites for the new
    /// level.
    /// </summary>
    public void EndLevelFaseAnimation()
    {
        NumberLevelBeforeText.transform.parent.gameObject.SetActive(gManager.level > 1);
        NumberLevelActualText.text = "" + (gManager.level);
        NumberLevelBeforeText.text = "" + (gManager.level - 1);
        NumberLevelAfterText.text = "" + (gManager.level + 1);
        NumberLevelPostAfterText.text = "" + (gManager.level + 2);
        InitUpdateLevelIndicators();
    }

    //---- New pj and hero (deprecated)

    public void EnableNewPJ()
    {
        NewPJ.gameObject.SetActive(true);
    }

    public void DisableNewPJ()
    {
        NewPJ.gameObject.SetActive(false);
    }

    public void EnableNewHero()
    {
        NewHero.gameObject.SetActive(true);
    }

    public void DisableNewHero()
    {
        NewHero.gameObject.SetActive(false);
    }

    /// <summary>
    /// Must be started with StartCoroutine. The message shows for 0.8 s, gets its "out" trigger,
    /// and is disabled 0.5 s later.
    /// </summary>
    public IEnumerator ShowNewLevelMsg()
    {
        aSource_NewLevel.Play();
        // Levels 1–5 map to world 0 and 6–10 to world 1, wrapping by world count: level 13 with 2
        // worlds gives 12/5 = 2, then 2 % 2 = 0.
        var worldNumber = ((GameManager._instance.level - 1) / 5) % GameManager._instance.faseManager.numberOfWorlds; // 5 levels per world
        NewLevelMessage[worldNumber].SetActive(true);
        yield return new WaitForSeconds(0.8f);
        NewLevelMessage[worldNumber].GetComponent<Animator>().SetTrigger("out");
        yield return new WaitForSeconds(0.5f);
        NewLevelMessage[worldNumber].SetActive(false);
    }

    internal void showIntroduceNamePanel()
    {
        StartPutYourName.gameObject.SetActive(true);
    }

    /// <summary>
    /// An empty input falls back to the default "Yami". The label is updated, then nameIntroduced
    /// is set before SaveData so the flag is stored with the name.
    /// </summary>
    public void setNamePJ()
    {
        gManager.state.namePJ = inputNamePJ.text;
        if (gManager.state.namePJ == string.Empty)
        {
            gManager.state.namePJ = "Yami";
        }
        loadNamePJInUI();
        gManager.state.nameIntroduced = true;
        gManager.SaveData();
        StartPutYourName.gameObject.SetActive(false);
    }

    public void loadNamePJInUI()
    {
        NamePJText.text = gManager.state.namePJ + ", First Dragon Hunter";
    }

    public void HideOptionPanel()
    {
        OptionPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles the panel, so a second press closes it.
    /// </summary>
    public void ShowOptionPanel()
    {
        if (!OptionPanel.gameObject.activeSelf)
        {
            OptionPanel.gameObject.SetActive(true);
        }
        else
        {
            OptionPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the options and opens the fusion panel with three fixed hero names.
    /// </summary>
    public void TestHeroFusion()
    {
        OptionPanel.gameObject.SetActive(false);
        gManager.FusionHeroes.gameObject.SetActive(true);
        gManager.FusionHeroes.LoadHeroes("Lonk", "Eda", "Edonk");

    }

    //----UI achievements camera and panel
    public static void ShowORHideAchievementPanel()
    {
        // Whether the panel is open is judged by the achievements camera object being active.
        if (IsOpenAchievementsPanel())
            HideAchievementPanel();
        else
            ShowAchievementsPanel();
    }

    /// <summary>
    /// Instance wrapper so a UI event set in the Inspector can reach the static method.
    /// </summary>
    public void HideAchievementPanelButton()
    {
        UIController.HideAchievementPanel();
    }

    /// <summary>
    /// Turns the main and world cameras back on and turns off the achievements camera, hides the
    /// achievement tutorial if it is the active one, and refreshes the notification.
    /// </summary>
    public static void HideAchievementPanel()
    {
        var uicontroller = GameManager._instance.UIcontroller;
        uicontroller.MainCamera.enabled = true;
		uicontroller.WorldCamera.enabled = true;
        uicontroller.AchievementsCamera.SetActive(false);

        if (TutorialManager.instance.actualTutorialActive == TutorialManager.Tutorial.FirstAchievement) {
            TutorialManager.instance.tutorialsByEnum[TutorialManager.Tutorial.FirstAchievement].Hide(true);
        }

        if (AchievementNotification.instance != null) {
            AchievementNotification.instance.Notificate();
        }
    }

    public void ShowAchievementsPanelButton()
    {
        UIController.ShowAchievementsPanel();
    }

    /// <summary>
    /// Disables the main and world cameras so that only the achievements camera renders, logs the
    /// navigation, then refreshes the notification.
    /// </summary>
    public static void ShowAchievementsPanel()
    {
        var uicontroller = GameManager._instance.UIcontroller;
        uicontroller.MainCamera.enabled = false;
		uicontroller.WorldCamera.enabled = false;
        uicontroller.AchievementsCamera.SetActive(true);
        AnalyticsEventLauncher.NavigationAchievements();

        if (AchievementNotification.instance != null) {
            AchievementNotification.instance.Notificate();
        }
    }

    /// <summary>
    /// Used by Update and the toggle; reads the camera object's own active flag.
    /// </summary>
    public static bool IsOpenAchievementsPanel()
    {
        return GameManager._instance.UIcontroller.AchievementsCamera.activeSelf;
    }

    //----ad watch panel confirm
    public void RejectAdDialogHard()
    {
        // Each Reject method closes its dialog and logs an exit event and a rejection event under
        // the same label.
        HideRewardedAdDialogHard();
        AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Rejected:5hard");
        AnalyticsEventLauncher.BalloonVideoRejected("5hard",true);
    }
    public void RejectAdDialogMidas()
    {
        HideRewardedAdDialogMidas();
        AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Rejected:Midas");
        AnalyticsEventLauncher.BalloonVideoRejected("Midas",true);
    }
    /// <summary>
    /// This rejection closes the HeroDamage dialog.
    /// </summary>
    public void RejectAdDialogBattleCry()
    {
        HideRewardedAdDialogHeroDamage();
        AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Rejected:BattleCry");
        AnalyticsEventLauncher.BalloonVideoRejected("BattleCry",true);
    }
    public void RejectAdDialogSoft()
    {
        HideRewardedAdDialog();
        AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Rejected:Soft");
        AnalyticsEventLauncher.BalloonVideoRejected("Soft",true);
    }
    public void RejectAdDialogClones()
    {
        HideRewardedAdDialogClones();
        AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Rejected:Clones");
        AnalyticsEventLauncher.BalloonVideoRejected("Clones",true);
    }
    public void RejectAdDialogCritical()
    {
        HideRewardedAdDialogCritical();
        AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Rejected:Critical");
        AnalyticsEventLauncher.BalloonVideoRejected("Critical",true);
    }
    public void RejectAdDialogPlayerDamage()
    {
        HideRewardedAdDialogPlayerDamage();
        AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Rejected:PlayerDamage");
        AnalyticsEventLauncher.BalloonVideoRejected("PlayerDamage",true);
    }
    //----
    //Hide the panel
    public void HideRewardedAdDialogHard()
    {
        // These only deactivate the dialog objects; nothing is logged or saved.
        RewardedAdDialogHard.SetActive(false);
    }
    public void HideRewardedAdDialogMidas()
    {
        RewardedAdDialogMidas.SetActive(false);
    }
    public void HideRewardedAdDialog()
    {
        RewardedAdDialog.SetActive(false);
    }
    public void HideRewardedAdDialogClones()
    {
        RewardedAdDialogClones.SetActive(false);
    }
    public void HideRewardedAdDialogCritical()
    {
        RewardedAdDialogCritical.SetActive(false);
    }
    public void HideRewardedAdDialogPlayerDamage()
    {
        RewardedAdDialogPlayerDamage.SetActive(false);
    }
    public void HideRewardedAdDialogHeroDamage()
    {
        RewardedAdDialogHeroDamage.SetActive(false);
    }

    public void ShowRewardedAdDialogLikeFacebook()
    {
        RewardedAdDialogLikeFacebook.SetActive(true);
    }

    /// <summary>
    /// Closing this dialog also marks LikeFacebookDone and saves at once, whatever the player
    /// chose.
    /// </summary>
    public void HideRewardedAdDialogLikeFacebook()
    {
        RewardedAdDialogLikeFacebook.SetActive(false);
        GameManager._instance.state.LikeFacebookDone = true;
        GameManager._instance.SaveData();
    }

    // Hard currency indicator
    public void ShowHardCurrencyIndicator()
    {
		// Called through the HardCurrencyChanged event; the flag lets the animation start only
		// once.
		if(!HardCurrencyShowed) {
			HardCurrencyShowed = true;
            StartCoroutine(ShowHarCurrencyIndicator_Coroutine());
		}
    }

    /// <summary>
    /// Slides the indicator in, counts its label down, then flies it to a corner.
    /// </summary>
    IEnumerator ShowHarCurrencyIndicator_Coroutine()
    {
        HardCurrencyText.text = "1x";
        HardCurrencyIndicatorImage.gameObject.SetActive(true);
        // 45 × 3 = 135 local units to the right.
        HardCurrencyPositionX = 45*3;

        HardCurrencyIndicatorImage.localPosition = new Vector2(0, 0);

        // The image starts from local (0, 0), but the text tween begins from wherever the text
        // already is.
        HardCurrencyIndicatorImage.DOLocalMoveX(HardCurrencyPositionX, 1.5f).SetEase(Ease.InOutElastic);
        HardCurrencyText.rectTransform.DOLocalMoveX(HardCurrencyPositionX, 1.5f).SetEase(Ease.InOutElastic);

        // The label reads "3x" at 1.0 s, "2x" at 1.2 s and "1x" at 1.6 s, while the 1.5 s slide
        // ends in between.
        yield return new WaitForSeconds(1F);
        HardCurrencyText.text = "3x";
        yield return new WaitForSeconds(0.2F);
        HardCurrencyText.text = "2x";
        yield return new WaitForSeconds(0.4F);
        HardCurrencyText.text = "1x";
        yield return new WaitForSeconds(0.5F);

        // At 2.1 s the image dips toward (-45, -115); 0.1 s later the image and the text both head
        // to (-25, 125) over 2 s.
        HardCurrencyIndicatorImage.DOLocalMove(new Vector2(-45, -115), 0.2f).SetEase(Ease.OutExpo);
        yield return new WaitForSeconds(0.1F);
        HardCurrencyIndicatorImage.DOLocalMove(new Vector2(-25, 125), 2f).SetEase(Ease.InOutExpo);
        HardCurrencyText.rectTransform.DOLocalMove(new Vector2(-25, 125), 2f).SetEase(Ease.InOutExpo);
    }

    /// <summary>
    /// Only the grow tween is tracked: a call during it restarts the grow, and a call during the
    /// 0.4 s shrink starts a new grow from the current scale.
    /// </summary>
    public void ScaleCoinImage()
    {
        // IsPlaying is false once the grow completes or is killed, so a new tween is created then.
        if(tween_coinImage != null && tween_coinImage.IsPlaying())
        {
            tween_coinImage.Restart();
            return;
        }
        // Grows to 1.5 in 0.2 s, then the completion callback shrinks it back to 1 in 0.4 s.
        tween_coinImage = coinImage.rectTransform.DOScale(1.5f, 0.2f)
            .OnComplete(() => coinImage.rectTransform.DOScale(1f, 0.4f));
    }

    public void ShowOrHide_ShopPanel()
    {
        Shop_Panel.SetActive(!Shop_Panel.activeSelf);
    }

    /// <summary>
    /// Mission info is refreshed before every toggle, including when the panel is closed.
    /// </summary>
    public void ShowOrHide_DailyMissionPanelContainer() {
        DailyMissionManager.instance.UpdateInfoUI_All();
        DailyMissionPanelContainer.SetActive(!DailyMissionPanelContainer.activeSelf);

    }



    /// <summary>
    /// The map counts as open when the fusion map camera object is active.
    /// </summary>
    public static bool IsOpenFusionMap()
    {
        var uicontroller = GameManager._instance.UIcontroller;
        return uicontroller.FusionMapCamera.activeSelf;
    }

    public static void ShowOrHideFusionMap()
    {
        if (IsOpenFusionMap())
            HideFusionMap();
        else
            ShowFusionMap();
    }

    public void HideFusionMapButton()
    {
        UIController.HideFusionMap();
    }

    /// <summary>
    /// Mirrors HideAchievementPanel's camera swap without touching tutorials or notifications.
    /// </summary>
    public static void HideFusionMap()
    {
        var uicontroller = GameManager._instance.UIcontroller;
        uicontroller.FusionMapCamera.SetActive(false);
        uicontroller.WorldCamera.enabled = true;
        uicontroller.MainCamera.enabled = true;
    }

    public void ShowFusionMapButton()
    {
        UIController.ShowFusionMap();
    }

    /// <summary>
    /// Enables the map camera and disables the world and main cameras.
    /// </summary>
    public static void ShowFusionMap()
    {
        var uicontroller = GameManager._instance.UIcontroller;
        uicontroller.FusionMapCamera.SetActive(true);
        uicontroller.WorldCamera.enabled = false;
        uicontroller.MainCamera.enabled = false;
    }


    /// <summary>
    /// Closes each listed panel without checking whether it is open; HideAchievementPanel also
    /// refreshes the achievement notification.
    /// </summary>
    public void HideAllPanelsForFTUX() {
        HideAchievementPanel();
        HideOptionPanel();
        this.ArtifactDetailInfo.Hide();
        Shop_Panel.SetActive(false);
        reviveHeroConfirmPanel.HidePanel();
        rewardBalloonPanel.gameObject.SetActive(false);
        DailyMissionPanelContainer.SetActive(false);
        HideFusionMap();
    }

    /// <summary>
    /// Opens the Google Play Games leaderboard UI for the given leaderboard id, then logs the
    /// opening.
    /// </summary>
    public void ShowLeaderboard() {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        AnalyticsEventLauncher.LeaderBoardOpen();
    }
}
