/*
 * Drives the upgrade card for the PWHandOfMidas power held by the shared GameManager. Start
 * subscribes UpdateLevel to gold changes and hero level-ups and writes the unlock caption once.
 * UpdateLevel rebuilds every text and then chooses between the locked, unaffordable and buyable
 * looks. LevelUp pays the next-level cost, upgrades the power, reports the new level, redraws and
 * fires the particle animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class PW6Panel : MonoBehaviour
{
    public Sprite IconWhenDisabled;
    public Sprite IconWhenEabled;
    public Image Icon;

    public Text ActualProperty;
    public string LocalizedActualPropertyKey = "PW.GodFavor.ActualProperty";

    public Text ActualLevel;
    public string LocalizedLevelKey = "Level";

    public Image NewImage;

    public Button LevelUpButton;
    public Text LevelUpButton_GoldToNextLevel;
    public Text LevelUpButton_LevelUp;
    public Text LevelUpButton_UnlockAtLv;
    public string LocalizedUnlockAtLvKey = "UnlockAtLv";

    public Text LevelUpButton_PropertyCountWhenLvUp;

    /// <summary>
    /// Index into GameManager.levelNeededToPW that gives the hero level needed to unlock this card.
    /// </summary>
    public int PWID;

    public Animator particles;

    // Use this for initialization
    public void Start()
    {
        GameManager._instance.GoldChanged += _instance_GoldChanged;
        GameManager._instance.PJLeveled += UpdateLevel;
        // The unlock level is fixed, so this caption is written once here and not in UpdateLevel.
        LevelUpButton_UnlockAtLv.text = SmartLocalization.LanguageManager.Instance.GetTextValue(LocalizedUnlockAtLvKey) + " " + GameManager.levelNeededToPW[PWID];
        UpdateLevel();
    }

    private void _instance_GoldChanged()
    {
        UpdateLevel();
    }

    public void UpdateLevel()
    {
        // The current value is BonusToLevel at the present level; with P0, a bonus of 0.1 reads as
        // 10%.
        ActualProperty.text = SmartLocalization.LanguageManager.Instance.GetTextValue(LocalizedActualPropertyKey) + ": " + GameManager._instance.PWHandOfMidas.BonusToLevel(GameManager._instance.PWHandOfMidas.level).ToString("P0");
        ActualLevel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(LocalizedLevelKey) + ": " + GameManager._instance.formatBigNum(GameManager._instance.PWHandOfMidas.level);
        LevelUpButton_GoldToNextLevel.text = GameManager._instance.formatBigNum(GameManager._instance.PWHandOfMidas.NextLevelCost(GameManager._instance.PWHandOfMidas.level));

        // Reset first so that a locked card always ends up with a disabled button.
        LevelUpButton.interactable = false;

        // The gain is multiplied by 100 by hand, like the current-value line, so 0.05 shows as "+5.00%".
        LevelUpButton_PropertyCountWhenLvUp.text = "+" + ((GameManager._instance.PWHandOfMidas.BonusToLevel(GameManager._instance.PWHandOfMidas.level + 1) - GameManager._instance.PWHandOfMidas.BonusToLevel(GameManager._instance.PWHandOfMidas.level))*100).ToString("F2") + "%";

        // Below the unlock level only the unlock caption and the disabled icon are shown.
        if (GameManager._instance.pjLvl >= GameManager.levelNeededToPW[PWID])
        {
            if (GameManager._instance.gold < GameManager._instance.PWHandOfMidas.NextLevelCost(GameManager._instance.PWHandOfMidas.level))
            {
                LevelUpButton.interactable = false;
                // Grey (200/255) means unlocked but too expensive right now; white means buyable.
                LevelUpButton_LevelUp.color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f);
                LevelUpButton_PropertyCountWhenLvUp.color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f);
            }
            else
            {
                LevelUpButton.interactable = true;
                LevelUpButton_LevelUp.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
                LevelUpButton_PropertyCountWhenLvUp.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
            }
            LevelUpButton_UnlockAtLv.gameObject.SetActive(false);
            LevelUpButton_PropertyCountWhenLvUp.gameObject.SetActive(true);
            LevelUpButton_LevelUp.gameObject.SetActive(true);

            Icon.sprite = IconWhenEabled;
        }
        else
        {
            LevelUpButton_UnlockAtLv.gameObject.SetActive(true);
            LevelUpButton_PropertyCountWhenLvUp.gameObject.SetActive(false);
            LevelUpButton_LevelUp.gameObject.SetActive(false);

            Icon.sprite = IconWhenDisabled;
        }
        // The new-badge mirrors the button, so it appears only when the upgrade can be bought
        // right now.
        NewImage.gameObject.SetActive(LevelUpButton.interactable);
    }

    public void LevelUp()
    {
        if (GameManager._instance.gold >= GameManager._instance.PWHandOfMidas.NextLevelCost(GameManager._instance.PWHandOfMidas.level))
        {
            // Cost is taken at the old level, before UpgradePower moves to the next one.
            GameManager._instance.gold -= GameManager._instance.PWHandOfMidas.NextLevelCost(GameManager._instance.PWHandOfMidas.level);
            GameManager._instance.PWHandOfMidas.UpgradePower();
            // Reported after UpgradePower, so the analytics event gets the level just reached.
            AnalyticsEventLauncher.LevelSkill("HandOfMidas", GameManager._instance.PWHandOfMidas.level, "Yami");
            UpdateLevel();

            // The animator trigger plays only on a successful purchase.
            particles.SetTrigger("Up");
        }
    }
}
