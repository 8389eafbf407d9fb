/*
 * Shows and buys levels of the CriticalPower power. Start registers UpdateLevel for GameManager's
 * gold-change and hero-level events, so the texts, icon and button track both. LevelUp deducts the
 * cost, upgrades the power, sends an analytics event and redraws. The power is locked until pjLvl
 * reaches levelNeededToPW[PWID], so PWID must be a valid index into that array.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PW3Panel : MonoBehaviour {

	public Sprite IconWhenDisabled;
	public Sprite IconWhenEabled;
	public Image Icon;

	public string LocalizedActualPropertyKey = "PW.Critical.ActualProperty";
	public Text ActualProperty;
	public string LocalizedLevelKey = "Level";
	public Text ActualLevel;
	public Image NewImage;
	public Button LevelUpButton;
	public Text LevelUpButton_GoldToNextLevel;
	public Text LevelUpButton_LevelUp;
	public string LocalizedUnlockAtLvKey = "UnlockAtLv";
	public Text LevelUpButton_UnlockAtLv;
	public Text LevelUpButton_PropertyCountWhenLvUp;
	
	public int PWID;
	
	public Animator particles;
	
	// Use this for initialization
	public void Start () {
		GameManager._instance.GoldChanged += _instance_GoldChanged;
		GameManager._instance.PJLeveled += UpdateLevel;

		// Set once, as it depends only on PWID.
		LevelUpButton_UnlockAtLv.text = LanguageManager.Instance.GetTextValue(LocalizedUnlockAtLvKey) + " " + GameManager.levelNeededToPW[PWID];
		UpdateLevel();
	}
	
	void _instance_GoldChanged ()
	{
		UpdateLevel();
	}
	
	public void UpdateLevel() {
		// criticalMultiplier is read as a fraction and shown as a whole percentage by "P0", so
		// 0.35 shows as 35 percent.
		ActualProperty.text = LanguageManager.Instance.GetTextValue(LocalizedActualPropertyKey) + ": " + (GameManager._instance.PWCriticalPower.criticalMultiplier).ToString("P0");
		ActualLevel.text = LanguageManager.Instance.GetTextValue(LocalizedLevelKey) + ": " + GameManager._instance.formatBigNum( GameManager._instance.PWCriticalPower.level );
		
		LevelUpButton_GoldToNextLevel.text = GameManager._instance.formatBigNum( GameManager._instance.PWCriticalPower.NextLevelCost(GameManager._instance.PWCriticalPower.level) );
		
		// Starts disabled, so a locked power never leaves the button clickable.
		LevelUpButton.interactable = false;
		
		// The one-level gain is multiplied by 100 and printed with two decimals plus "%", so a
		// difference of 0.0125 reads "+1.25%".
		LevelUpButton_PropertyCountWhenLvUp.text = "+" + ((GameManager._instance.PWCriticalPower.BonusToLevel(GameManager._instance.PWCriticalPower.level+1) - GameManager._instance.PWCriticalPower.BonusToLevel(GameManager._instance.PWCriticalPower.level))*100).ToString("F2") + "%";
		
		if (GameManager._instance.pjLvl>=GameManager.levelNeededToPW[PWID])
		{
			// When the power is unlocked but gold is below the next cost, the button is disabled
			// with grey (200/255) texts. Otherwise it is enabled with white texts.
			if (GameManager._instance.gold < GameManager._instance.PWCriticalPower.NextLevelCost(GameManager._instance.PWCriticalPower.level) ) {
				LevelUpButton.interactable = false;
				LevelUpButton_LevelUp.color = new Color(200.0f/255,200.0f/255,200.0f/255,255.0f/255);
				LevelUpButton_PropertyCountWhenLvUp.color = new Color(200.0f/255,200.0f/255,200.0f/255,255.0f/255);
			} else {
				LevelUpButton.interactable = true;
				LevelUpButton_LevelUp.color = new Color(255.0f/255,255.0f/255,255.0f/255,255.0f/255);
				LevelUpButton_PropertyCountWhenLvUp.color = new Color(255.0f/255,255.0f/255,255.0f/255,255.0f/255);
			}

			LevelUpButton_UnlockAtLv.gameObject.SetActive(false);
			LevelUpButton_PropertyCountWhenLvUp.gameObject.SetActive(true);
			LevelUpButton_LevelUp.gameObject.SetActive(true);
			
			Icon.sprite = IconWhenEabled;
		} else {
			LevelUpButton_UnlockAtLv.gameObject.SetActive(true);
			LevelUpButton_PropertyCountWhenLvUp.gameObject.SetActive(false);
			LevelUpButton_LevelUp.gameObject.SetActive(false);
			
			Icon.sprite = IconWhenDisabled;
		}
		
		// The "new" marker is shown only while the button is interactable.
		NewImage.gameObject.SetActive(LevelUpButton.interactable);
	}
	
	public void LevelUp() {
		// Rechecks gold itself rather than relying on the button. The cost is computed and
		// deducted before UpgradePower moves the level, so it is the price of the current level.
		if (GameManager._instance.gold >= GameManager._instance.PWCriticalPower.NextLevelCost(GameManager._instance.PWCriticalPower.level) ) {
			GameManager._instance.gold = GameManager._instance.gold - GameManager._instance.PWCriticalPower.NextLevelCost(GameManager._instance.PWCriticalPower.level);
			GameManager._instance.PWCriticalPower.UpgradePower();
			AnalyticsEventLauncher.LevelSkill("CriticalPower", GameManager._instance.PWCriticalPower.level, "Yami");
			UpdateLevel();
			// Plays the level-up particles only when the purchase went through.
			particles.SetTrigger("Up");
		}
	}

}
