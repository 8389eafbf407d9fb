/*
 * Shows and buys levels of the BattleCry power. Start subscribes UpdateLevel to GameManager's
 * gold-change and hero-level events, so the panel stays current as either changes. LevelUp deducts
 * the cost, upgrades the power, sends an analytics event and redraws. The power is locked until
 * pjLvl reaches levelNeededToPW[PWID], so PWID must be a valid index into that array.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PW4Panel : MonoBehaviour {

	public Sprite IconWhenDisabled;
	public Sprite IconWhenEabled;
	public Image Icon;

	public string LocalizedActualPropertyKey = "PW.BattleCry.ActualProperty";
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

		// The unlock level depends only on PWID, so its label is set once.
		LevelUpButton_UnlockAtLv.text = LanguageManager.Instance.GetTextValue(LocalizedUnlockAtLvKey) + " " + GameManager.levelNeededToPW[PWID];
		UpdateLevel();
	}

	void _instance_GoldChanged ()
	{
		UpdateLevel();
	}
	
	public void UpdateLevel() {
		// The damage multiplier is shown as a whole percentage by "P0", so 1.5 shows as 150
		// percent.
		ActualProperty.text = LanguageManager.Instance.GetTextValue(LocalizedActualPropertyKey) + ": " + GameManager._instance.PWBattleCry.damageMultiplier.ToString("P0");
		ActualLevel.text = LanguageManager.Instance.GetTextValue(LocalizedLevelKey) + ": " + GameManager._instance.formatBigNum( GameManager._instance.PWBattleCry.level );

		LevelUpButton_GoldToNextLevel.text = GameManager._instance.formatBigNum( GameManager._instance.PWBattleCry.NextLevelCost(GameManager._instance.PWBattleCry.level) );

		// Defaults to disabled, so the locked branch below keeps the button unusable.
		LevelUpButton.interactable = false;
		
		// The gain of one level, BonusToLevel(level + 1) minus BonusToLevel(level), is also shown
		// in "P0", so a difference of 0.1 reads as +10 percent.
		LevelUpButton_PropertyCountWhenLvUp.text = "+" + (GameManager._instance.PWBattleCry.BonusToLevel(GameManager._instance.PWBattleCry.level+1) - GameManager._instance.PWBattleCry.BonusToLevel(GameManager._instance.PWBattleCry.level)).ToString("P0");

		if (GameManager._instance.pjLvl>=GameManager.levelNeededToPW[PWID])
		{
			// When the power is unlocked but the next cost exceeds gold, the button is disabled
			// and greyed to 200/255. Otherwise it is enabled and drawn white.
			if (GameManager._instance.gold < GameManager._instance.PWBattleCry.NextLevelCost(GameManager._instance.PWBattleCry.level) ) {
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
		
		// Mirrors the final button state, so the "new" badge appears only when an upgrade is
		// affordable and unlocked.
		NewImage.gameObject.SetActive(LevelUpButton.interactable);
	}
	
	public void LevelUp() {
		// Gold is verified again independently of the button. The cost is read at the current
		// level and subtracted before UpgradePower raises that level.
		if (GameManager._instance.gold >= GameManager._instance.PWBattleCry.NextLevelCost(GameManager._instance.PWBattleCry.level) ) {
			GameManager._instance.gold = GameManager._instance.gold - GameManager._instance.PWBattleCry.NextLevelCost(GameManager._instance.PWBattleCry.level);
			GameManager._instance.PWBattleCry.UpgradePower();
			AnalyticsEventLauncher.LevelSkill("BattleCry", GameManager._instance.PWBattleCry.level, "Yami");
			UpdateLevel();
			// The particle trigger fires only after a completed upgrade.
			particles.SetTrigger("Up");
		}
	}

}
