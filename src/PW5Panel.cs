/*
 * Drives the upgrade card for the PWPlayerDamage power held by the shared GameManager. Start hooks
 * UpdateLevel to gold changes and hero level-ups, so the card redraws whenever either one changes.
 * It also writes the fixed unlock caption once. UpdateLevel shows the current multiplier, the
 * level, the next cost and what one more level adds, then picks the locked, unaffordable or
 * buyable look. LevelUp is the button action: it pays, upgrades, reports to analytics, redraws and
 * plays the particle trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class PW5Panel : MonoBehaviour {
    public Sprite IconWhenDisabled;
    public Sprite IconWhenEabled;
    public Image Icon;

    public Text ActualProperty;
    public string LocalizedActualPropertyKey = "PW.DamageYami.ActualProperty";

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
    /// Index into GameManager.levelNeededToPW; the hero level stored there unlocks this card.
    /// </summary>
    public int PWID;

    public Animator particles;

	// Use this for initialization
	public void Start () {
        GameManager._instance.GoldChanged += _instance_GoldChanged;
        GameManager._instance.PJLeveled += UpdateLevel; 
        // Built only in Start, since the unlock level does not change while the panel lives.
        LevelUpButton_UnlockAtLv.text = SmartLocalization.LanguageManager.Instance.GetTextValue(LocalizedUnlockAtLvKey) + " " + GameManager.levelNeededToPW[PWID];
        UpdateLevel();
	}

    private void _instance_GoldChanged()
    {
        UpdateLevel();
    }

    public void UpdateLevel()
    {
        // P0 multiplies by 100 and rounds to whole percents, so a multiplier of 0.25 reads as 25%.
        ActualProperty.text = SmartLocalization.LanguageManager.Instance.GetTextValue(LocalizedActualPropertyKey) + ": " + GameManager._instance.PWPlayerDamage.damageMultiplier.ToString("P0");
        ActualLevel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(LocalizedLevelKey) + ": " + GameManager._instance.formatBigNum(GameManager._instance.PWPlayerDamage.level);
        LevelUpButton_GoldToNextLevel.text = GameManager._instance.formatBigNum(GameManager._instance.PWPlayerDamage.NextLevelCost(GameManager._instance.PWPlayerDamage.level));

        // Cleared first so that the locked branch, which never sets it, leaves the button
        // disabled.
        LevelUpButton.interactable = false;

        // Gain of the next level: if BonusToLevel gives 0.25 now and 0.30 at the next level, the
        // text is +5%.
        LevelUpButton_PropertyCountWhenLvUp.text = "+" + (GameManager._instance.PWPlayerDamage.BonusToLevel(GameManager._instance.PWPlayerDamage.level + 1) - GameManager._instance.PWPlayerDamage.BonusToLevel(GameManager._instance.PWPlayerDamage.level)).ToString("P0");

        if (GameManager._instance.pjLvl >= GameManager.levelNeededToPW[PWID])
        {
            if (GameManager._instance.gold < GameManager._instance.PWPlayerDamage.NextLevelCost(GameManager._instance.PWPlayerDamage.level))
            {
                LevelUpButton.interactable = false;
                // Grey text (200/255) marks an upgrade that is unlocked but that the player cannot
                // pay for yet.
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
        // The new-badge shows only when the upgrade is both unlocked and affordable.
        NewImage.gameObject.SetActive(LevelUpButton.interactable);
    }

    public void LevelUp()
    {
        if (GameManager._instance.gold >= GameManager._instance.PWPlayerDamage.NextLevelCost(GameManager._instance.PWPlayerDamage.level))
        {
            // The cost is read at the current level before UpgradePower raises it, so the player
            // pays for the level being bought.
            GameManager._instance.gold -= GameManager._instance.PWPlayerDamage.NextLevelCost(GameManager._instance.PWPlayerDamage.level);
            GameManager._instance.PWPlayerDamage.UpgradePower();
            // Sent after the upgrade, so the event carries the new level.
            AnalyticsEventLauncher.LevelSkill("PlayerDamage", GameManager._instance.PWPlayerDamage.level, "Yami");
            UpdateLevel();

            particles.SetTrigger("Up");
        }
    }
}
