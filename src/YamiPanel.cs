/*
 * Drives the hero panel: damage per tap, level, next-level cost, the gain from one level and the
 * 1-, 10- and 100-level buy buttons, all read from the shared GameManager. Start hooks
 * UpdateLevelPJ to gold changes, artifact purchases, artifact level-ups and hero level-ups; hero
 * level-ups also fire the particle trigger. The LevelUp overloads spend gold, raise pjLvl, notify
 * the hero and GameManager, and send analytics. LevelUpToTheMax buys as many levels as the current
 * gold allows.
 */
using UnityEngine;
using UnityEngine.UI;

public class YamiPanel : MonoBehaviour {
    public Text DamageCount;
    public string LocalizedDamageKey = "Yami.DMGInfo";
    public Text ActualLevel;
    public string LocalizedLevelKey = "Level";

    public Button LevelUpButton;
    public Text LevelUpButton_GoldToNextLevel;
    public Text LevelUpButton_LevelUp;

    public Text LevelUpButton_PropertyCountWhenLvUp;

    public Button LevelUpButton10;
    public Text LevelUpButton10_GoldToNextLevel;

    public Button LevelUpButton100;
    public Text LevelUpButton100_GoldToNextLevel;

    /// <summary>
    /// Shown by LevelUp once the hero passes LevelTo2ndCurveUpgradeCost.
    /// </summary>
    public HiddenButtonController HiddenButtonController_10LevelButton;

    public HiddenButtonController HiddenButtonController_100LevelButton;

    public Animator part;

    // Use this for initialization
    public void Start () {
        GameManager._instance.GoldChanged += _instance_GoldChanged;
        GameManager._instance.ArtifactBought += _instance_ArtifactBought;
        GameManager._instance.PJLeveled += _instance_PJLeveled;
        ArtifactManager._instance.LevelUpArtifact_event += _instance_LevelUpArtifact_event;

        UpdateLevelPJ();
	}

    void _instance_LevelUpArtifact_event(Artifact art)
    {
        UpdateLevelPJ();
    }

    void _instance_ArtifactBought()
    {
        UpdateLevelPJ();
    }

    void _instance_PJLeveled()
    {
        UpdateLevelPJ();
        part.SetTrigger("Up");
    }

    private void _instance_GoldChanged()
    {
        UpdateLevelPJ();
    }

    public void UpdateLevelPJ()
    {
        DamageCount.text = SmartLocalization.LanguageManager.Instance.GetTextValue(LocalizedDamageKey) + ": " + GameManager._instance.formatBigNum(GameManager._instance.DamagePerTap());
        ActualLevel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(LocalizedLevelKey) + ": " + GameManager._instance.pjLvl;
        LevelUpButton_GoldToNextLevel.text = GameManager._instance.formatBigNum(GameManager._instance.GoldCostToPJNextLevel());

        // Below that level the 10 and 100 buttons keep whatever texts and states they already had.
        if (GameManager._instance.pjLvl >= GameManager._instance.LevelTo2ndCurveUpgradeCost())
        {
            LevelUpButton10_GoldToNextLevel.text = GameManager._instance.formatBigNum(GameManager._instance.GetUpgradeCostByMultiLevels(10));
            LevelUpButton10.interactable = (GameManager._instance.gold >= GameManager._instance.GetUpgradeCostByMultiLevels(10));

            LevelUpButton100_GoldToNextLevel.text = GameManager._instance.formatBigNum(GameManager._instance.GetUpgradeCostByMultiLevels(100));
            LevelUpButton100.interactable = (GameManager._instance.gold >= GameManager._instance.GetUpgradeCostByMultiLevels(100));
        }

        // Both damages are floored before subtracting, so 12.7 now and 15.2 next gives +3 DPT.
        LevelUpButton_PropertyCountWhenLvUp.text = "+" + GameManager._instance.formatBigNum( System.Math.Floor(GameManager._instance.GetTapDamage(GameManager._instance.pjLvl + 1)) - System.Math.Floor( GameManager._instance.GetTapDamage(GameManager._instance.pjLvl))) + " DPT";

        // Only gold decides the single-level button; it has no unlock level.
        if (GameManager._instance.gold < GameManager._instance.GoldCostToPJNextLevel())
        {
            LevelUpButton.interactable = false;
            LevelUpButton_LevelUp.color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f);
            LevelUpButton_PropertyCountWhenLvUp.color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f);
        }
        else
        {
            LevelUpButton.interactable = true;
            LevelUpButton_LevelUp.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
            LevelUpButton_PropertyCountWhenLvUp.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
        }

        if (GameManager._instance.pjLvl >= GameManager._instance.LevelTo2ndCurveUpgradeCost())
        {
            if (GameManager._instance.gold < GameManager._instance.GetUpgradeCostByMultiLevels(10))
            {
                LevelUpButton10.interactable = false;
            }
            else
            {
                LevelUpButton10.interactable = true;
            }

            if (GameManager._instance.gold < GameManager._instance.GetUpgradeCostByMultiLevels(100))
            {
                LevelUpButton100.interactable = false;
            }
            else
            {
                LevelUpButton100.interactable = true;
            }
        }
    }

    public void LevelUp()
    {
        if (GameManager._instance.gold >= GameManager._instance.GoldCostToPJNextLevel())
        {
            // Cost is taken at the old level, before pjLvl is raised.
            GameManager._instance.gold -= GameManager._instance.GoldCostToPJLevel(GameManager._instance.pjLvl);
            GameManager._instance.pjLvl += 1;
            GameManager._instance.PJ.LevelUp();
            // Reports every level up to 10, then only 20 to 50 in tens and 100 to 1000 in
            // hundreds: going from 49 to 50 is sent, from 50 to 51 is not.
            if (GameManager._instance.pjLvl <= 10
                || GameManager._instance.pjLvl == 20
                || GameManager._instance.pjLvl == 30
                || GameManager._instance.pjLvl == 40
                || GameManager._instance.pjLvl == 50
                || GameManager._instance.pjLvl == 100
                || GameManager._instance.pjLvl == 200
                || GameManager._instance.pjLvl == 300
                || GameManager._instance.pjLvl == 400
                || GameManager._instance.pjLvl == 500
                || GameManager._instance.pjLvl == 600
                || GameManager._instance.pjLvl == 700
                || GameManager._instance.pjLvl == 800
                || GameManager._instance.pjLvl == 900
                || GameManager._instance.pjLvl == 1000
                )
            {
                AnalyticsEventLauncher.LevelUp("Yami", GameManager._instance.pjLvl);
            }
            GameManager._instance.PJLevelUp();
            // Strictly greater, so the buttons appear on the level after the threshold, not at it.
            if (GameManager._instance.pjLvl > GameManager._instance.LevelTo2ndCurveUpgradeCost())
            {
                HiddenButtonController_10LevelButton.Show();
                HiddenButtonController_100LevelButton.Show();
            }
            UpdateLevelPJ();
        }
    }

    public void LevelUp(int n)
    {
        // The whole pack price is checked and paid at once, and all n levels are added together.
        if (GameManager._instance.gold >= GameManager._instance.GetUpgradeCostByMultiLevels(n))
        {
            GameManager._instance.gold -= GameManager._instance.GetUpgradeCostByMultiLevels(n);
            GameManager._instance.pjLvl += n;
            GameManager._instance.PJ.LevelUp();
            // Reports at most one tracked level crossed by this jump, the first in trackedLevels
            // order: going from 95 to 105 with 100 tracked sends 100.
            foreach(int l in AnalyticsEventLauncher.trackedLevels)
            {
                //if now > l and before <
                if(GameManager._instance.pjLvl >= l 
                    && GameManager._instance.pjLvl - n < l)
                {
                    AnalyticsEventLauncher.LevelUp("Yami", l);
                    break;
                }
            }

            // Passes n, while the single-level path calls PJLevelUp with no argument.
            GameManager._instance.PJLevelUp(n);
        }
        else
        {
            // With too little gold nothing changes; only a warning is logged.
            Debug.LogWarning("No tienes suficiente dinero para subir tantos niveles (" + n + "), tienes " + GameManager._instance.gold + " y cuesta " + GameManager._instance.GetUpgradeCostByMultiLevels(n));
        }
    }

    public void LevelUpToTheMax()
    {
        // Asks GameManager how many levels the current gold buys, then spends it through
        // LevelUp(n).
        int n = GameManager._instance.GetNumLevelsToUnlockByGivenGoldAmount(GameManager._instance.gold);
        LevelUp(n);
    }
}
