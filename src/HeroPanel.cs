/*
 * Drives one hero's row in a Unity UI list. The hero is found by KeyHeroIDPanel, preferring the
 * owned instance in HeroManager's CurrentHeroes over the entry in HeroesByKey. Start subscribes to
 * gold changes, level-ups, the hero's LevelChanged and HeroManager's refresh-all event, which all
 * lead to UpdateInfo or UpdateButtonInfo. UpdateInfo re-resolves the hero, draws its face, name,
 * level and DPS, switches between alive and dead looks, then lets UpdateButtonInfo set the main
 * button to buy, fusion, ability unlock, level up or max level. LevelUp, LevelUpMax and
 * LevelUpNLevels spend gold through the hero objects. Update redraws the revive countdown every
 * frame while the hero is dead.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System;

public class HeroPanel : MonoBehaviour {

    /// <summary>
    /// Detail panel. When it is not set in the Inspector, LoadAndShowHDIP fetches it from the UI
    /// controller on first use and keeps it.
    /// </summary>
    public HeroDetailInfoPanel HDIP;
    #region VARIABLES

    /// <summary>
    /// Drawn on a slot whose ability is still locked, with the level that unlocks it written in the
    /// slot's first child Text.
    /// </summary>
    public Sprite HeroAbilitiesByLevelImage;
    /// <summary>
    /// Shown only by SetGraphicsToDeath and hidden by SetGraphicsToAlive.
    /// </summary>
    public Image Background_Revive;

    /// <summary>
    /// Before the hero is owned this can point at the HeroesByKey entry, and afterwards at the
    /// CurrentHeroes instance. UpdateInfo and RefreshHeroReference re-resolve it, so other code
    /// should not cache it.
    /// </summary>
    [HideInInspector]
    public Hero heroReference;

    /// <summary>
    /// Lookup key for CurrentHeroes and HeroesByKey, and the key passed to the detail panel.
    /// </summary>
    public string KeyHeroIDPanel;

    //Caracteristicas del Héroe
    public Image heroFace;
    public Text heroName;
    public Text heroDescription;
    public Text heroLevel;
    public Text heroLevelIndicator;
    public Button heroLevelUpButton;
    /// <summary>
    /// These three sprites mark the main button's states: level up or buy, ability unlock, and
    /// disabled.
    /// </summary>
    public Sprite heroButtonLevelUpSprite;
    public Sprite heroButtonUnlockAbilitySprite;
    public Sprite heroButtonDisableSprite;

    /// <summary>
    /// The +10 and +100 buttons are shown only for purchased heroes, and UpdateButtonInfo sets
    /// their cost labels and interactable state.
    /// </summary>
    public Button HeroLevelButtonPlus10;
    public Text HeroLevelButtonPlus10_GoldCost;

    public Button HeroLevelButtonPlus100;
    public Text HeroLevelButtonPlus100_GoldCost;

    /// <summary>
    /// The revive button, cost, countdown and icon are visible only while the hero is dead. Update
    /// rewrites the cost and time labels each frame.
    /// </summary>
    public Button HeroReviveButton;
    public Text HeroRevive_Cost;
    public Text HeroRevive_Time;
    public Text HeroRevive_ReviveIn;
    public Image HeroRevive_DeathIcon;

    public Text heroLevelUpButtonInfoText;
    public Text heroGoldToLevelUp;
    public Text heroDPSLevelUp;
    //Imagenes de las habilidades
    public Image Hability1;
    public Image Hability2;
    public Image Hability3;
    public Image Hability4;
    public Image Hability5;
    public Image Hability6;
    public Image Hability7;

    public Button DetailInfoButton;
    /// <summary>
    /// The "new" badge, toggled only through showNewImage and hideNewImage, which keep
    /// showingNewImage in step with it.
    /// </summary>
    public Image NewImage;

    /// <summary>
    /// Faces of the two heroes a fusion hero needs. They are shown only in the unbought fusion
    /// branch of UpdateButtonInfo.
    /// </summary>
    public Image HeroFusion1Face;
    public Image HeroFusion2Face;

    public Text LevelFusionRequiredHero1Text;
    public Text LevelFusionRequiredHero2Text;

    public bool showingNewImage = false;

    /// <summary>
    /// Gets the "Up" trigger from LevelUp and LevelUpNLevels.
    /// </summary>
    public Animator particles;
    #endregion

    public void Awake()
    {
    }

    // Use this for initialization
    void Start () {
        // Any change in gold only redraws the buttons. Any hero's level-up redraws the whole
        // panel, because this panel's fusion state depends on the levels of other heroes.
        GameManager._instance.GoldChanged += gManager_GoldChanged;
        GameManager._instance.HeroLevelUp += gManager_HeroLevelUp;

        heroReference = HeroManager.instance.HeroesByKey[KeyHeroIDPanel];
        
        // The owned instance wins over the HeroesByKey entry. This is the same lookup that
        // UpdateInfo and RefreshHeroReference repeat.
        if (HeroManager.instance.CurrentHeroes.ContainsKey(KeyHeroIDPanel))
            heroReference = HeroManager.instance.CurrentHeroes[KeyHeroIDPanel];
        else
            heroReference = HeroManager.instance.HeroesByKey[KeyHeroIDPanel];
        
        HeroReviveButton.onClick.AddListener(() => this.ShowReviveConfirmation());
        // LevelChanged is tied to the current heroReference object. UpdateInfo moves this
        // subscription whenever the reference changes.
        heroReference.LevelChanged += UpdateInfo;
        HeroManager.instance.UpdateAllHeroPanels += UpdateInfo;
        // Draws every label and button before the ability slots are set below.
        UpdateInfo ();

        // Reads levelUnlockAbilities[0], so every hero needs at least one unlock level.
        // RefreshAbilitiesImages then rebuilds all slots from scratch.
        Hability1.gameObject.SetActive(true);
        Hability1.sprite = HeroAbilitiesByLevelImage;
        Hability1.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[0] + "";

        RefreshAbilitiesImages();
    }

    /// <summary>
    /// Each frame, a fallen hero's countdown and revive cost are recomputed from resurrectionTime
    /// and the local clock. The whole hours (days included), Minutes and Seconds of the span are
    /// printed, each as at least two digits.
    /// </summary>
    public void Update()
    {
        if (!heroReference.alive)
        {
            // Once resurrectionTime has passed, the span turns negative until something marks the
            // hero alive. TotalHours is used so that spans over a day still read as hours. For
            // example, 1 day 2 h 5 min 9 s prints 26:05:09.
            span = heroReference.resurrectionTime - DateTime.Now;
            HeroRevive_Time.text = ((int)span.TotalHours).ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
            // The cost label is recomputed every frame together with the timer.
            HeroRevive_Cost.text = heroReference.ResurrectCost() + "";
        }
    }

    /// <summary>
    /// Raised for level-ups of any hero, not only this one.
    /// </summary>
    void gManager_HeroLevelUp()
    {   
        UpdateInfo ();
    }


    /// <summary>
    /// Moves the LevelChanged subscription to the hero currently resolved for this key and redraws
    /// the panel. Unsubscribing first keeps the old object from still driving this panel.
    /// Subscribing after the lookup ties the panel to the owned instance once CurrentHeroes holds
    /// it.
    /// </summary>
    public void RefreshHeroReference()
    {
        if (heroReference != null)
            heroReference.LevelChanged -= UpdateInfo;

        if (HeroManager.instance.CurrentHeroes.ContainsKey(KeyHeroIDPanel))
            heroReference = HeroManager.instance.CurrentHeroes[KeyHeroIDPanel];
        else
            heroReference = HeroManager.instance.HeroesByKey[KeyHeroIDPanel];
        
        heroReference.LevelChanged += UpdateInfo;
        UpdateInfo();
    }

    /// <summary>
    /// Only the buttons depend on gold, so the face, name and colours are not redrawn.
    /// </summary>
    void gManager_GoldChanged()
    {
        UpdateButtonInfo ();
    }

    /// <summary>
    /// Re-resolves heroReference on every call, so a purchase that puts a new instance into
    /// CurrentHeroes is picked up by the next redraw. Removing the handler before adding it keeps
    /// exactly one subscription, even when the lookup returns the same object.
    /// </summary>
    public void UpdateInfo()
    {
        if (heroReference != null)
        {
            heroReference.LevelChanged -= UpdateInfo;

            if (HeroManager.instance.CurrentHeroes.ContainsKey(KeyHeroIDPanel))
                heroReference = HeroManager.instance.CurrentHeroes[KeyHeroIDPanel];
            else
                heroReference = HeroManager.instance.HeroesByKey[KeyHeroIDPanel];
            
            heroReference.LevelChanged += UpdateInfo;
        }
        if (heroReference == null)
            return;
        
        // The face is shown only for heroes in CurrentHeroes. Heroes not yet bought show the
        // hidden face.
        heroFace.sprite = HeroManager.instance.CurrentHeroes.ContainsKey(heroReference.heroKey) ?
                                                            heroReference.HeroNormalFaceImage :
                                                            heroReference.HeroHiddenFaceImage;
        // The name comes from the localization key "<heroKey>.Name".
        heroName.text = LanguageManager.Instance.GetTextValue(heroReference.heroKey + ".Name");
        heroLevelIndicator.text = heroReference.level + "";

        // Level 0 prints "0" without asking the hero for DPS.
        heroDescription.text = "DPS " + (heroReference.level == 0 ? "0" : GameManager._instance.formatBigNum (heroReference.GetDPS(heroReference.level)));

        // Must run before UpdateButtonInfo. SetGraphicsToAlive switches on all seven ability
        // slots, and UpdateButtonInfo's RefreshAbilitiesImages then hides the ones not earned.
        if (heroReference != null && heroReference.alive)
        {
            SetGraphicsToAlive();
        }
        else
        {
            SetGraphicsToDeath();
        }

        UpdateButtonInfo ();
    }

    public void UpdateGoldChangesInfo()
    {
        
    }

    /// <summary>
    /// The last countdown computed by Update. Only Update reads or writes it.
    /// </summary>
    TimeSpan span;

    /// <summary>
    /// Chooses the main button's label, cost, DPS text, sprite and interactable state. It branches
    /// on PurchasedHeroes rather than CurrentHeroes. In the purchased branch, a pending ability
    /// unlock wins over the plain level-up and returns early. Otherwise gold decides the button,
    /// and reaching FusionLevel overrides it as max level. In the unbought branch, a fusion hero is
    /// enabled only when its two component heroes have reached their own FusionLevel and gold
    /// covers the cost.
    /// </summary>
    public void UpdateButtonInfo()
    {
        // The fusion faces and the badge are reset on every call, so they stay visible only when a
        // branch below turns them on again.
        HeroFusion1Face.gameObject.SetActive(false);
        HeroFusion2Face.gameObject.SetActive(false);
        LevelFusionRequiredHero1Text.gameObject.SetActive(false);
        LevelFusionRequiredHero2Text.gameObject.SetActive(false);

        hideNewImage();
        RefreshAbilitiesImages();

        if (HeroManager.instance.PurchasedHeroes.Contains(heroReference.heroKey))
        {
            HeroLevelButtonPlus10.gameObject.SetActive(true);
            HeroLevelButtonPlus100.gameObject.SetActive(true);

            HeroLevelButtonPlus10_GoldCost.text = GameManager._instance.formatBigNum(heroReference.GetUpgradeCost(heroReference.level, 10));
            // The button is enabled only when gold covers the whole 10-level cost, and the label
            // shows that same total; at FusionLevel, the cap, it is off like the main button.
            HeroLevelButtonPlus10.interactable = GameManager._instance.gold >= heroReference.GetUpgradeCost(heroReference.level, 10) && heroReference.level < heroReference.FusionLevel;

            HeroLevelButtonPlus100_GoldCost.text = GameManager._instance.formatBigNum(heroReference.GetUpgradeCost(heroReference.level, 100));
            HeroLevelButtonPlus100.interactable = GameManager._instance.gold >= heroReference.GetUpgradeCost(heroReference.level, 100) && heroReference.level < heroReference.FusionLevel;

            heroLevelUpButtonInfoText.text = LanguageManager.Instance.GetTextValue("LevelUp");
            heroGoldToLevelUp.gameObject.SetActive(true);
            // Default main-button content: the next single level's cost and its DPS gain. The
            // ability loop and the max-level check below may replace it.
            heroGoldToLevelUp.text = GameManager._instance.formatBigNum(heroReference.GetUpgradeCost(heroReference.level));
            heroDPSLevelUp.gameObject.SetActive(true);
            heroDPSLevelUp.text = "+" + GameManager._instance.formatBigNum(heroReference.GetDPSincrement()) + " DPS";
            heroLevelIndicator.text = heroReference.level + "";
            heroDescription.text = "DPS " + (heroReference.level == 0 ? "0" : GameManager._instance.formatBigNum(heroReference.GetDPS(heroReference.level)));
            // Clearing the listeners first keeps a single handler, since this method runs on every
            // gold change.
            DetailInfoButton.onClick.RemoveAllListeners();
            DetailInfoButton.onClick.AddListener(() => this.LoadAndShowHDIP());

            //Check if there is any hability to unlock
            for (int i = 0; i < heroReference.levelUnlockAbilities.Count; i++)
            {
                // The first ability whose level is reached but not yet unlocked takes over the
                // button. For example, with unlock levels [10, 25, 50], level 30 and unlocked
                // [true, false, false], i is 1. The label reads the localized "<heroKey>.ability2"
                // and the cost shown is GetAbilityCost(1).
                if (heroReference.level >= heroReference.levelUnlockAbilities[i] && !heroReference.unlocked[i])
                {
                    // A free unlock hides the cost label but keeps the unlock button.
                    heroGoldToLevelUp.gameObject.SetActive(heroReference.GetAbilityCost(i) > 0);
                    heroGoldToLevelUp.text = GameManager._instance.formatBigNum(heroReference.GetAbilityCost(i));
                    heroLevelUpButtonInfoText.text = LanguageManager.Instance.GetTextValue("Hero.Unlock");
                    heroDPSLevelUp.text = LanguageManager.Instance.GetTextValue(heroReference.heroKey + ".ability" + (i+1));
                    if (GameManager._instance.gold >= heroReference.GetAbilityCost(i))
                    {
                        heroLevelUpButton.image.sprite = heroButtonUnlockAbilitySprite;
                        heroLevelUpButton.interactable = true;


                    }
                    else
                    {
                        heroLevelUpButton.image.sprite = heroButtonDisableSprite;
                        heroLevelUpButton.interactable = false;
                    }
                    // Returning here skips the max-level block, so a pending unlock is offered
                    // even at FusionLevel.
                    return;
                }
            }

            if (GameManager._instance.gold >= heroReference.GetUpgradeCost(heroReference.level))
            {
                heroLevelUpButton.image.sprite = heroButtonLevelUpSprite;
                heroLevelUpButton.interactable = true;
            }
            // Runs after the enabling check and overrides it, so either short gold or reaching
            // FusionLevel leaves the button disabled.
            if (GameManager._instance.gold < heroReference.GetUpgradeCost(heroReference.level) || heroReference.level >= heroReference.FusionLevel)
            {
                heroLevelUpButton.image.sprite = heroButtonDisableSprite;
                heroLevelUpButton.interactable = false;
            }

            // At the cap the cost and DPS labels are hidden and the label reads the localized
            // "Button.MaxLevel".
            if (heroReference.level >= heroReference.FusionLevel)
            {
                heroLevelUpButton.image.sprite = heroButtonDisableSprite;
                heroLevelUpButton.interactable = false;
                heroLevelUpButtonInfoText.text = LanguageManager.Instance.GetTextValue("Button.MaxLevel");
                heroDPSLevelUp.gameObject.SetActive(false);
                heroGoldToLevelUp.gameObject.SetActive(false);
            }
        }
        else
        {
            HeroLevelButtonPlus10.gameObject.SetActive(false);
            HeroLevelButtonPlus100.gameObject.SetActive(false);

            // Buying uses the localization key "Comprar". The label colour is forced to white
            // here, and the purchased branch does not change it.
            heroLevelUpButtonInfoText.text = LanguageManager.Instance.GetTextValue("Comprar");
            heroLevelUpButtonInfoText.color = new Color(1f, 1f, 1f, 1f);
            heroGoldToLevelUp.gameObject.SetActive(true);
            heroGoldToLevelUp.text = GameManager._instance.formatBigNum(heroReference.GetUpgradeCost(heroReference.level));
            heroDPSLevelUp.gameObject.SetActive(true);
            // Shows the DPS the hero would have at level 1, not an increment.
            heroDPSLevelUp.text = "+" + GameManager._instance.formatBigNum(heroReference.GetDPS(1));

            if (GameManager._instance.gold >= heroReference.GetUpgradeCost(heroReference.level))
            {
                heroLevelUpButton.image.sprite = heroButtonLevelUpSprite;
                heroLevelUpButton.interactable = true;

                // Fusion heroes get their badge only from the fusion check below, which also
                // requires the component heroes.
                if(!HeroManager.instance.FusionGuide.ContainsKey(heroReference.heroKey))
                    showNewImage();
            }
            if (GameManager._instance.gold < heroReference.GetUpgradeCost(heroReference.level))
            {
                heroLevelUpButton.image.sprite = heroButtonDisableSprite;
                heroLevelUpButton.interactable = false;
            }

            // This block overrides the gold-only state set above. The hero's FusionGuide entry
            // lists the two component keys at indices 0 and 1.
            if(HeroManager.instance.FusionGuide.ContainsKey(heroReference.heroKey))
            {
                string heroKey1 = HeroManager.instance.FusionGuide[heroReference.heroKey][0];
                string heroKey2 = HeroManager.instance.FusionGuide[heroReference.heroKey][1];

                HeroFusion1Face.gameObject.SetActive(true);
                HeroFusion2Face.gameObject.SetActive(true);
                LevelFusionRequiredHero1Text.gameObject.SetActive(true);
                LevelFusionRequiredHero2Text.gameObject.SetActive(true);

                // Component faces follow PurchasedHeroes, while the readiness check below reads
                // levels from CurrentHeroes.
                HeroFusion1Face.sprite = HeroManager.instance.PurchasedHeroes.Contains(heroKey1) ? HeroManager.instance.HeroesByKey[heroKey1].HeroNormalFaceImage : HeroManager.instance.HeroesByKey[heroKey1].HeroHiddenFaceImage;
                HeroFusion2Face.sprite = HeroManager.instance.PurchasedHeroes.Contains(heroKey2) ? HeroManager.instance.HeroesByKey[heroKey2].HeroNormalFaceImage : HeroManager.instance.HeroesByKey[heroKey2].HeroHiddenFaceImage;


                // Shows the level each component must reach, which is that component's own
                // FusionLevel.
                LevelFusionRequiredHero1Text.text = "Lv." + HeroManager.instance.HeroesByKey[heroKey1].FusionLevel;
                LevelFusionRequiredHero2Text.text = "Lv." + HeroManager.instance.HeroesByKey[heroKey2].FusionLevel;

                DetailInfoButton.onClick.RemoveAllListeners();
                // For fusion heroes the detail button opens the fusion panel instead of the detail
                // panel.
                DetailInfoButton.onClick.AddListener(() => this.LoadAndShowHFIP());

                // All four conditions must hold. Each component is owned, each is at or above its
                // own FusionLevel, and gold covers the cost.
                if(HeroManager.instance.CurrentHeroes.ContainsKey(heroKey1) && HeroManager.instance.CurrentHeroes.ContainsKey(heroKey2)
                    && HeroManager.instance.CurrentHeroes[heroKey1].level >= HeroManager.instance.CurrentHeroes[heroKey1].FusionLevel
                    && HeroManager.instance.CurrentHeroes[heroKey2].level >= HeroManager.instance.CurrentHeroes[heroKey2].FusionLevel
                    && heroReference.GetUpgradeCost() <= GameManager._instance.gold)
                {
                    heroLevelUpButtonInfoText.text = LanguageManager.Instance.GetTextValue("Comprar");
                    heroLevelUpButton.image.sprite = heroButtonLevelUpSprite;
                    heroLevelUpButton.interactable = true;
                    heroDPSLevelUp.gameObject.SetActive(true);
                    heroDPSLevelUp.text = "+" + GameManager._instance.formatBigNum(heroReference.GetDPS(1));
                    showNewImage();
                }
                
                else if(heroReference.GetUpgradeCost() > GameManager._instance.gold)
                {
                    heroLevelUpButtonInfoText.text = LanguageManager.Instance.GetTextValue("HeroInfo.MoreGold");
                    heroDPSLevelUp.text = "";
                    heroLevelUpButton.image.sprite = heroButtonDisableSprite;
                    heroLevelUpButton.interactable = false;
                }
                else
                {
                    heroLevelUpButtonInfoText.text = LanguageManager.Instance.GetTextValue("HeroInfo.HeroesToFusion");
                    heroDPSLevelUp.text = "";
                    heroLevelUpButton.image.sprite = heroButtonDisableSprite;
                    heroLevelUpButton.interactable = false;
                }
                


            }
        }



    }

    /// <summary>
    /// Slot i shows ability i's own image once it is unlocked. Slot i+1 shows the shared by-level
    /// sprite with the level that unlocks the next ability. Slot 1 always shows for a living hero,
    /// with the by-level sprite and the first unlock level until case 0 sets the ability's image,
    /// while slots 2 to 7 are switched on by the previous case, so ability i+1's slot is visible
    /// only after ability i is unlocked.
    /// </summary>
    public void RefreshAbilitiesImages()
    {
        // Every slot is switched off first, so visibility comes only from the alive check and the
        // loop below.
        Hability1.gameObject.SetActive(false);
        Hability2.gameObject.SetActive(false);
        Hability3.gameObject.SetActive(false);
        Hability4.gameObject.SetActive(false);
        Hability5.gameObject.SetActive(false);
        Hability6.gameObject.SetActive(false);
        Hability7.gameObject.SetActive(false);
        // A dead hero shows no ability slots at all.
        if (!heroReference.alive)
            return;
        Hability1.gameObject.SetActive(true);
        Hability1.sprite = HeroAbilitiesByLevelImage;
        Hability1.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[0] + "";

        for (int i = 0; i < heroReference.levelUnlockAbilities.Count; i++)
        {
            // Locked abilities are skipped, but the loop still visits later indices, so an
            // unlocked ability further on still gets its image.
            if (heroReference.level >= heroReference.levelUnlockAbilities[i] && heroReference.unlocked[i])
            {
                switch (i)
                {
                    case 0:
                        Hability1.gameObject.SetActive(true);
                        Hability1.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[0] + "";
                        Hability1.sprite = heroReference.AbilitiesImages[i];
                        // The unlock-level label ends empty once the ability's own image is shown.
                        Hability1.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability2.gameObject.SetActive(true);
                            Hability2.sprite = HeroAbilitiesByLevelImage;
                            Hability2.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 1:
                        Hability2.sprite = heroReference.AbilitiesImages[i];
                        Hability2.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability3.gameObject.SetActive(true);
                            Hability3.sprite = HeroAbilitiesByLevelImage;
                            Hability3.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 2:
                        Hability3.sprite = heroReference.AbilitiesImages[i];
                        Hability3.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability4.gameObject.SetActive(true);
                            Hability4.sprite = HeroAbilitiesByLevelImage;
                            Hability4.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 3:
                        Hability4.sprite = heroReference.AbilitiesImages[i];
                        Hability4.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability5.gameObject.SetActive(true);
                            Hability5.sprite = HeroAbilitiesByLevelImage;
                            Hability5.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 4:
                        Hability5.sprite = heroReference.AbilitiesImages[i];
                        Hability5.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability6.gameObject.SetActive(true);
                            Hability6.sprite = HeroAbilitiesByLevelImage;
                            Hability6.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 5:
                        Hability6.sprite = heroReference.AbilitiesImages[i];
                        Hability6.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability7.gameObject.SetActive(true);
                            Hability7.sprite = HeroAbilitiesByLevelImage;
                            Hability7.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }

                        break;
                    case 6:
                        Hability7.sprite = heroReference.AbilitiesImages[i];
                        Hability7.transform.GetChild(0).GetComponent<Text>().text = "";
                        break;



                }
            }
        }
    }

    /// <summary>
    /// Each call performs at most one of three actions: opening the fusion panel, paying for one
    /// pending ability unlock, or buying the hero and levelling it once. The fusion panel case
    /// applies to an unbought fusion hero unless CalledFromHFIP is true. When the hero is already
    /// owned, the third action is a single level-up.
    /// </summary>
    public void LevelUp(bool CalledFromHFIP = false)
    {
        if (!CalledFromHFIP && !HeroManager.instance.PurchasedHeroes.Contains(heroReference.heroKey) 
                            && HeroManager.instance.FusionGuide.ContainsKey(heroReference.heroKey))
        {
            LoadAndShowHFIP();
            return;
        }
        

        // Fires on every call that gets past the fusion check, whether or not gold is spent
        // afterwards.
        particles.SetTrigger("Up");

        for (int i = 0; i < heroReference.levelUnlockAbilities.Count; i++)
        {
            // The same "reached but not unlocked" test that UpdateButtonInfo uses, so the button
            // shows what this will do.
            if (heroReference.level >= heroReference.levelUnlockAbilities[i] && !heroReference.unlocked[i])
            {
                // When gold is short, the loop is left and the call carries on to the buy or
                // level-up steps below.
                if (GameManager._instance.gold >= heroReference.GetAbilityCost(i))
                    GameManager._instance.gold -= heroReference.GetAbilityCost(i);
                else
                    break;

                heroReference.UnlockAbility(i);

                // Redraws the buttons straight after the gold is taken and the ability is marked.
                gManager_GoldChanged();


                // Repeats RefreshAbilitiesImages for the single unlocked index. It sets that
                // slot's image and opens the next slot with its unlock level.
                switch (i)
                {
                    case 0:
                        Hability1.gameObject.SetActive(true);
                        Hability1.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[0] + "";
                        Hability1.sprite = heroReference.AbilitiesImages[i];
                        Hability1.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability2.gameObject.SetActive(true);
                            Hability2.sprite = HeroAbilitiesByLevelImage;
                            Hability2.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 1:
                        Hability2.sprite = heroReference.AbilitiesImages[i];
                        Hability2.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability3.gameObject.SetActive(true);
                            Hability3.sprite = HeroAbilitiesByLevelImage;
                            Hability3.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 2:
                        Hability3.sprite = heroReference.AbilitiesImages[i];
                        Hability3.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability4.gameObject.SetActive(true);
                            Hability4.sprite = HeroAbilitiesByLevelImage;
                            Hability4.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 3:
                        Hability4.sprite = heroReference.AbilitiesImages[i];
                        Hability4.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability5.gameObject.SetActive(true);
                            Hability5.sprite = HeroAbilitiesByLevelImage;
                            Hability5.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 4:
                        Hability5.sprite = heroReference.AbilitiesImages[i];
                        Hability5.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability6.gameObject.SetActive(true);
                            Hability6.sprite = HeroAbilitiesByLevelImage;
                            Hability6.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }
                        break;
                    case 5:
                        Hability6.sprite = heroReference.AbilitiesImages[i];
                        Hability6.transform.GetChild(0).GetComponent<Text>().text = "";
                        if ((i + 1) < heroReference.levelUnlockAbilities.Count)
                        {
                            Hability7.gameObject.SetActive(true);
                            Hability7.sprite = HeroAbilitiesByLevelImage;
                            Hability7.transform.GetChild(0).GetComponent<Text>().text = heroReference.levelUnlockAbilities[i + 1] + "";
                        }

                        break;
                    case 6:
                        Hability7.sprite = heroReference.AbilitiesImages[i];
                        Hability7.transform.GetChild(0).GetComponent<Text>().text = "";
                        break;

                }

                hideNewImage();
                
                UpdateInfo();
                // An unlock uses up the whole call, and no level is gained.
                return;
            }
        }

        //If hero not bought yet
        if (!HeroManager.instance.CurrentHeroes.ContainsKey(heroReference.heroKey))
        {
            // If the hero is still missing from CurrentHeroes after BuyHero, nothing more happens.
            // Otherwise the panel switches to the owned instance and the same press goes on to
            // level it once.
            HeroManager.instance.BuyHero(heroReference.heroKey);
            if (!HeroManager.instance.CurrentHeroes.ContainsKey(heroReference.heroKey))
                return;
            heroReference = HeroManager.instance.CurrentHeroes[heroReference.heroKey];
        }

        // Levels the instance stored in CurrentHeroes, which heroReference now points to.
        HeroManager.instance.CurrentHeroes[heroReference.heroKey].LevelUp();

        hideNewImage();
        UpdateInfo();
    }

   
    /// <summary>
    /// Keeps calling LevelUp while gold covers the next single-level cost, up to FusionLevel (where
    /// LevelUp spends nothing). A pending ability unlock is paid for by the same loop. It stops when
    /// a LevelUp changed nothing: the hero is still not bought (fusion panel opened, or buy refused).
    /// </summary>
    public void LevelUpMax()
    {
        while (GameManager._instance.gold >= heroReference.GetUpgradeCost() && heroReference.level < heroReference.FusionLevel)
        {
            LevelUp();
            // Without this check, an unbought fusion hero would reopen the fusion panel forever,
            // because neither gold nor level changes.
            if (!HeroManager.instance.CurrentHeroes.ContainsKey(heroReference.heroKey))
                break;
        }
    }

    /// <summary>
    /// Charges the whole n-level cost. For example, n = 10 needs gold ≥ GetUpgradeCost(level, 10).
    /// The hero must already be in CurrentHeroes. The FusionLevel cap is applied by the +10 and
    /// +100 buttons' interactable state in UpdateButtonInfo, not here.
    /// </summary>
    public void LevelUpNLevels(int n)
    {
            if (GameManager._instance.gold >= heroReference.GetUpgradeCost(heroReference.level, n))
            {
                
                particles.SetTrigger("Up");

                HeroManager.instance.CurrentHeroes[heroReference.heroKey].LevelUp(n);
                UpdateInfo();
            }
    }

    public void LoadAndShowHDIP()
    {
        if(HDIP == null)
            HDIP = GameManager._instance.UIcontroller.HDIP;

        // Loads the detail panel by key, not by hero object.
        HDIP.LoadAndShowDetailInfo(KeyHeroIDPanel);
    }
    public void LoadAndShowHFIP()
    {
        // Passes the hero and this panel to the fusion info view.
        GameManager._instance.UIcontroller.HFDI.LoadAndShowInfo(heroReference, this);
    }

    public void hideNewImage()
    {
        showingNewImage = false;
        NewImage.gameObject.SetActive(showingNewImage);
    }
    /// <summary>
    /// Also notifies the UI controller on each call. hideNewImage does not undo that notification.
    /// </summary>
    public void showNewImage()
    {
        showingNewImage = true;
        NewImage.gameObject.SetActive(showingNewImage);
        GameManager._instance.UIcontroller.EnableNewHero();
    }

    /// <summary>
    /// Dead look: one shared text tint, the hidden face even for owned heroes, revive controls
    /// visible and all ability slots hidden.
    /// </summary>
    public void SetGraphicsToDeath()
    {
        Background_Revive.gameObject.SetActive(true);
        HeroRevive_DeathIcon.gameObject.SetActive(true);

        heroLevel.color = new Color(213f / 255f, 72f / 255f, 21f / 255f, 1f);
        heroLevelIndicator.color = new Color(213f / 255f, 72f / 255f, 21f / 255f, 1f);
        heroDescription.color = new Color(213f / 255f, 72f / 255f, 21f / 255f, 1f);
        heroName.color = new Color(213f / 255f, 72f / 255f, 21f / 255f, 1f);
        heroFace.sprite = heroReference.HeroHiddenFaceImage;

        HeroReviveButton.gameObject.SetActive(true);
        HeroRevive_ReviveIn.gameObject.SetActive(true);
        HeroRevive_Time.gameObject.SetActive(true);

        Hability1.gameObject.SetActive(false);
        Hability2.gameObject.SetActive(false);
        Hability3.gameObject.SetActive(false);
        Hability4.gameObject.SetActive(false);
        Hability5.gameObject.SetActive(false);
        Hability6.gameObject.SetActive(false);
        Hability7.gameObject.SetActive(false);
    }
    /// <summary>
    /// Switches on all seven ability slots. When called from UpdateInfo, the following
    /// UpdateButtonInfo narrows them back to the earned slots through RefreshAbilitiesImages.
    /// </summary>
    public void SetGraphicsToAlive()
    {
        Background_Revive.gameObject.SetActive(false);
        HeroRevive_DeathIcon.gameObject.SetActive(false);

        heroLevel.color = new Color(72f / 255f, 90f / 255f, 84f / 255f, 1f);
        heroLevelIndicator.color = new Color(72f / 255f, 90f / 255f, 84f / 255f, 1f);
        heroDescription.color = new Color(72f / 255f, 90f / 255f, 84f / 255f, 1f);
        heroName.color = new Color(33f / 255f, 37f / 255f, 44f / 255f, 1f);
        // Uses the same ownership test as UpdateInfo, so a living unbought hero keeps the hidden
        // face.
        heroFace.sprite = HeroManager.instance.CurrentHeroes.ContainsKey(heroReference.heroKey) ?
                                                            heroReference.HeroNormalFaceImage :
                                                            heroReference.HeroHiddenFaceImage;

        HeroReviveButton.gameObject.SetActive(false);
        HeroRevive_ReviveIn.gameObject.SetActive(false);
        HeroRevive_Time.gameObject.SetActive(false);

        Hability1.gameObject.SetActive(true);
        Hability2.gameObject.SetActive(true);
        Hability3.gameObject.SetActive(true);
        Hability4.gameObject.SetActive(true);
        Hability5.gameObject.SetActive(true);
        Hability6.gameObject.SetActive(true);
        Hability7.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hands this panel to the confirmation panel.
    /// </summary>
    public void ShowReviveConfirmation()
    {
        GameManager._instance.UIcontroller.reviveHeroConfirmPanel.ShowPanel(this);
    }
}
