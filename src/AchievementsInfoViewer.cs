/*
 * Drives one row of the achievements screen, bound to one AchievementType. It reads that type's
 * tier goals and its claimed and unlocked counters from the AchievementsManager singleton. From
 * them it fills in the sprite, localized name and goal text, a progress line, a row of star images
 * and the claim button. Start registers the viewer in a shared static list, draws it once and
 * hooks the button to the claim handler. A claim pays the current tier through GetPrize, advances
 * that type's claimed counter on the manager and redraws the same row, so all progress lives in
 * the manager's counters and the viewer keeps none of its own.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

/// <summary>
/// Placed on each achievement row; the TypeAchievement value picks which counters, goal array and
/// localization keys every method here reads, so two rows with the same type show the same state
/// and claim from the same counter.
/// </summary>
public class AchievementsInfoViewer : MonoBehaviour 
{
	/// <summary>
	/// Shared by every viewer: each instance appends itself in Start and nothing in this file
	/// removes entries, so the list holds every viewer that has started, in the order Start ran.
	/// </summary>
	public static List<AchievementsInfoViewer> infos = new List<AchievementsInfoViewer>();

	/// <summary>
	/// Pool whose SpawnHC produces the reward in GetPrize; it is only touched when a claim goes
	/// through, so a missing pool shows up on the first claim rather than on load.
	/// </summary>
	public AchievementsHardCurrencyPool HCpool;

	/// <summary>
	/// Replaced with GetSpriteOf for this type on every refresh, for every type including those
	/// with no case in the switch.
	/// </summary>
	public Image AchievementImage;
	/// <summary>
	/// Set from the type's localized name key; types with no case in LoadItemValues never get it
	/// written here.
	/// </summary>
	public Text AchievementNameText;
	/// <summary>
	/// Built from a verb key, the formatted goal of the next unclaimed tier and, for most types, a
	/// unit key.
	/// </summary>
	public Text AchievementDescriptionText;

	public Image currencyIconImage;
	/// <summary>
	/// Shows GetBalanceGiftOf for this type; adding string.Empty turns the value into its default
	/// string form without extra formatting.
	/// </summary>
	public Text costValueText;
	/// <summary>
	/// Interactable only while the type's claimed count is below its unlocked count; its click runs
	/// ActionWhenReclaimThisAchievement, added once in Start.
	/// </summary>
	public Button AchievementGetGiftButton;
	/// <summary>
	/// Shows current progress from GetProgress followed by a slash and the formatted goal of the
	/// next tier.
	/// </summary>
	public Text AchievementBalanceText;

	/// <summary>
	/// Selects the branch taken in both switches; a type without a case in LoadItemValues gets only
	/// its sprite and cost updated on refresh.
	/// </summary>
	public AchievementsManager.AchievementType TypeAchievement;
	/// <summary>
	/// One image per tier, indexed in step with the goal array of this type, so it needs at least
	/// as many entries as that array or the star loop indexes past its end.
	/// </summary>
	public List<Image> Stars;
	
	/// <summary>
	/// Spawn point whose world position GetPrize hands to the pool when a reward is paid.
	/// </summary>
	public Transform HCOut;


	/// <summary>
	/// Registers, draws, then wires the listener, so the first draw finishes before any click can
	/// reach the claim handler; because AddListener runs only here, each click on a started viewer
	/// makes one claim attempt.
	/// </summary>
	void Start ()
	{
		infos.Add(this);
		LoadItemValues();

		AchievementGetGiftButton.onClick.AddListener(ActionWhenReclaimThisAchievement);
	}

	/// <summary>
	/// Rewrites the row from the manager's current counters and can be called any number of times;
	/// its one effect beyond the UI is the CallAchievementForClaim call at the end whenever a tier
	/// is left to claim.
	/// </summary>
	public void LoadItemValues()
	{
        AchievementImage.sprite = AchievementsManager.instance.GetSpriteOf(TypeAchievement);
		// The cost text comes from GetBalanceGiftOf by type, while the amount actually paid in
		// GetPrize comes from getPrizeByLevel by tier index, so the two values are looked up in
		// different ways.
		costValueText.text = AchievementsManager.instance.GetBalanceGiftOf(TypeAchievement) + string.Empty;

        // Each case follows one pattern: colour the stars from the claimed count, set the
        // localized name, build the goal text from the next tier's threshold, show progress
        // against it, and enable the button when a tier is unlocked but not yet claimed.
        switch (TypeAchievement)
		{
			case AchievementsManager.AchievementType.KilledEnemies:
				// Stars for claimed tiers turn white and the rest black: with KilledEnemiesClaimed
				// at 2 and a five-entry array, stars 0 and 1 are white and stars 2 to 4 black; the
				// loop follows the goal array's length, not the Stars list's.
				for(int i = 0; i < AchievementsManager.instance.AchievementKilledEnemies.Length; i++)
				{
					if(i < AchievementsManager.instance.KilledEnemiesClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				// The name key pattern is Achievement.<type>.Name, matching the enum member names
				// used in every case.
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.KilledEnemies.Name");
				// The goal index is Mathf.Min(4, claimed): with 2 tiers claimed it shows
				// AchievementKilledEnemies[2], the next goal, and once claimed reaches 5 or more
				// it stays on index 4, the last goal, so each goal array used here needs at least
				// five entries.
				AchievementDescriptionText.text = 
				LanguageManager.Instance.GetTextValue("Achievement.Kill") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementKilledEnemies[Mathf.Min(4, AchievementsManager.instance.KilledEnemiesClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("Achievement.Monsters");
				// GetProgress is appended as it comes while the goal goes through formatBigNum, so
				// the two sides of the slash need not share a number format.
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementKilledEnemies[Mathf.Min(4, AchievementsManager.instance.KilledEnemiesClaimed)]);
				// Claimable while more tiers are unlocked than claimed: with 3 unlocked and 1
				// claimed the button is on, stays on after the next claim brings claimed to 2, and
				// turns off after the claim after that.
				if(AchievementsManager.instance.KilledEnemiesClaimed < AchievementsManager.instance.KilledEnemiesUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;


			// Same layout as the enemies case, reading the bosses goal array and counters and
			// ending the goal text with the Achievement.Bosses unit key.
			case AchievementsManager.AchievementType.KilledBosses:
				for(int i = 0; i < AchievementsManager.instance.AchievementKilledBosses.Length; i++)
				{
					if(i < AchievementsManager.instance.KilledBossesClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.KilledBosses.Name");
				AchievementDescriptionText.text = 
				LanguageManager.Instance.GetTextValue("Achievement.Kill") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementKilledBosses[Mathf.Min(4, AchievementsManager.instance.KilledBossesClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("Achievement.Bosses");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementKilledBosses[Mathf.Min(4, AchievementsManager.instance.KilledBossesClaimed)]);
				// Equal counts, or claimed ahead of unlocked, both disable the button; only a
				// strictly smaller claimed count enables it.
				if(AchievementsManager.instance.KilledBossesClaimed < AchievementsManager.instance.KilledBossesUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;


			// Uses the Achievement.Get verb with the golden-coins unit key; the balloons case
			// further down shares the same verb.
			case AchievementsManager.AchievementType.GetGold:
				for(int i = 0; i < AchievementsManager.instance.AchievementGetGold.Length; i++)
				{
					if(i < AchievementsManager.instance.GetGoldClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.GetGold.Name");
				AchievementDescriptionText.text = 
				LanguageManager.Instance.GetTextValue("Achievement.Get") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementGetGold[Mathf.Min(4, AchievementsManager.instance.GetGoldClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("Achievement.GoldenCoins");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementGetGold[Mathf.Min(4, AchievementsManager.instance.GetGoldClaimed)]);
				// The gold case uses the same claimed-below-unlocked rule as every other case.
				if(AchievementsManager.instance.GetGoldClaimed < AchievementsManager.instance.GetGoldUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;


			// The goal text here ends with the formatted number and has no unit key after it; the
			// ReachPJLevel case is built the same way.
			case AchievementsManager.AchievementType.ReachLevel:
				for(int i = 0; i < AchievementsManager.instance.AchievementReachLevel.Length; i++)
				{
					if(i < AchievementsManager.instance.ReachLevelClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.ReachLevel.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.ReachWorld") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementReachLevel[Mathf.Min(4, AchievementsManager.instance.ReachLevelClaimed)]);
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementReachLevel[Mathf.Min(4, AchievementsManager.instance.ReachLevelClaimed)]);
				if(AchievementsManager.instance.ReachLevelClaimed < AchievementsManager.instance.ReachLevelUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;


			// The unit after the number is the fixed text Hero DPS rather than a LanguageManager
			// key, so that part reads the same in every language.
			case AchievementsManager.AchievementType.ReachDPS:
				for(int i = 0; i < AchievementsManager.instance.AchievementReachDPS.Length; i++)
				{
					if(i < AchievementsManager.instance.ReachDPSClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.ReachDPS.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.Reach") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementReachDPS[Mathf.Min(4, AchievementsManager.instance.ReachDPSClaimed)]) +
				" Hero DPS";
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementReachDPS[Mathf.Min(4, AchievementsManager.instance.ReachDPSClaimed)]);
				// The claim rule is the same for the DPS case even though its goal text is built
				// differently.
				if(AchievementsManager.instance.ReachDPSClaimed < AchievementsManager.instance.ReachDPSUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;

			// Tap goal, with Achievement.Times as the unit; DoPrestige and HeroesLevelUp use the
			// same unit key.
			case AchievementsManager.AchievementType.DoTaps:
				for(int i = 0; i < AchievementsManager.instance.AchievementDoTaps.Length; i++)
				{
					if(i < AchievementsManager.instance.DoTapsClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.DoTaps.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.TapScreen") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementDoTaps[Mathf.Min(4, AchievementsManager.instance.DoTapsClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("Achievement.Times");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementDoTaps[Mathf.Min(4, AchievementsManager.instance.DoTapsClaimed)]);
				if(AchievementsManager.instance.DoTapsClaimed < AchievementsManager.instance.DoTapsUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;

			// Uses the Achievement.DoReborn verb key for this type, with the goal taken from
			// AchievementDoPrestige.
			case AchievementsManager.AchievementType.DoPrestige:
				for(int i = 0; i < AchievementsManager.instance.AchievementDoPrestige.Length; i++)
				{
					if(i < AchievementsManager.instance.DoPrestigeClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.DoPrestige.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.DoReborn") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementDoPrestige[Mathf.Min(4, AchievementsManager.instance.DoPrestigeClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("Achievement.Times");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementDoPrestige[Mathf.Min(4, AchievementsManager.instance.DoPrestigeClaimed)]);
				if(AchievementsManager.instance.DoPrestigeClaimed < AchievementsManager.instance.DoPrestigeUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;

			// Heroes level-up goal, reading the HeroesLevelUp counters and goal array.
			case AchievementsManager.AchievementType.HeroesLevelUp:
				for(int i = 0; i < AchievementsManager.instance.AchievementHeroesLevelUp.Length; i++)
				{
					if(i < AchievementsManager.instance.HeroesLevelUpClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.HeroesLevelUp.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.LevelUpYourHeroes") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementHeroesLevelUp[Mathf.Min(4, AchievementsManager.instance.HeroesLevelUpClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("Achievement.Times");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementHeroesLevelUp[Mathf.Min(4, AchievementsManager.instance.HeroesLevelUpClaimed)]);
				if(AchievementsManager.instance.HeroesLevelUpClaimed < AchievementsManager.instance.HeroesLevelUpUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;

			// The power cases build their unit from two keys, the power's own name key and then
			// the shared PW key, joined by a space; this one reads the RaikiriUsed counters and
			// the AchievementRaikiriUsed array.
			case AchievementsManager.AchievementType.TotalRaikiris:
				for(int i = 0; i < AchievementsManager.instance.AchievementRaikiriUsed.Length; i++)
				{
					if(i < AchievementsManager.instance.RaikiriUsedClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.TotalRaikiris.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.Use") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementRaikiriUsed[Mathf.Min(4, AchievementsManager.instance.RaikiriUsedClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("PW.Raikiri.Name") + " " + LanguageManager.Instance.GetTextValue("PW");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementRaikiriUsed[Mathf.Min(4, AchievementsManager.instance.RaikiriUsedClaimed)]);
				if(AchievementsManager.instance.RaikiriUsedClaimed < AchievementsManager.instance.RaikiriUsedUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;

			// Battle cry counterpart of the Raikiri case, reading the BattleCryUsed counters.
			case AchievementsManager.AchievementType.TotalBattleCrys:
				for(int i = 0; i < AchievementsManager.instance.AchievementBattleCryUsed.Length; i++)
				{
					if(i < AchievementsManager.instance.BattleCryUsedClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.TotalBattleCrys.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.Use") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementBattleCryUsed[Mathf.Min(4, AchievementsManager.instance.BattleCryUsedClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("PW.BattleCry.Name") + " " + LanguageManager.Instance.GetTextValue("PW");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementBattleCryUsed[Mathf.Min(4, AchievementsManager.instance.BattleCryUsedClaimed)]);
				if(AchievementsManager.instance.BattleCryUsedClaimed < AchievementsManager.instance.BattleCryUsedUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;



			// Uses the Achievement.LevelUpAtLevel key followed only by the goal number.
			case AchievementsManager.AchievementType.ReachPJLevel:
				for(int i = 0; i < AchievementsManager.instance.AchievementReachPJLevel.Length; i++)
				{
					if(i < AchievementsManager.instance.ReachPJLevelClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.ReachPJLevel.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.LevelUpAtLevel") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementReachPJLevel[Mathf.Min(4, AchievementsManager.instance.ReachPJLevelClaimed)]);
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementReachPJLevel[Mathf.Min(4, AchievementsManager.instance.ReachPJLevelClaimed)]);
				if(AchievementsManager.instance.ReachPJLevelClaimed < AchievementsManager.instance.ReachPJLevelUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;

			// Balloons case, with the Achievement.FlyingBallons unit key as spelled in the
			// localization table.
			case AchievementsManager.AchievementType.GetBalloons:
				for(int i = 0; i < AchievementsManager.instance.AchievementGetBalloons.Length; i++)
				{
					if(i < AchievementsManager.instance.GetBalloonsClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.GetBalloons.Name");
				AchievementDescriptionText.text = 
				LanguageManager.Instance.GetTextValue("Achievement.Get") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementGetBalloons[Mathf.Min(4, AchievementsManager.instance.GetBalloonsClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("Achievement.FlyingBallons");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementGetBalloons[Mathf.Min(4, AchievementsManager.instance.GetBalloonsClaimed)]);
				if(AchievementsManager.instance.GetBalloonsClaimed < AchievementsManager.instance.GetBalloonsUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;


			// The counters for this type carry a Get prefix, GetTotalClonePWClaimed and
			// GetTotalClonePWUnlocked, while the goal array AchievementTotalClonePWUsed does not.
			case AchievementsManager.AchievementType.TotalClonePW:
				for(int i = 0; i < AchievementsManager.instance.AchievementTotalClonePWUsed.Length; i++)
				{
					if(i < AchievementsManager.instance.GetTotalClonePWClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.TotalClonePW.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.Use") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementTotalClonePWUsed[Mathf.Min(4, AchievementsManager.instance.GetTotalClonePWClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("PW.Clon.Name") + " " + LanguageManager.Instance.GetTextValue("PW");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementTotalClonePWUsed[Mathf.Min(4, AchievementsManager.instance.GetTotalClonePWClaimed)]);
				if(AchievementsManager.instance.GetTotalClonePWClaimed < AchievementsManager.instance.GetTotalClonePWUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;


			// Among the power arrays used here, only this goal array has Get in its name,
			// AchievementGetTotalCriticalPWUsed.
			case AchievementsManager.AchievementType.TotalCriticalPW:
				for(int i = 0; i < AchievementsManager.instance.AchievementGetTotalCriticalPWUsed.Length; i++)
				{
					if(i < AchievementsManager.instance.GetTotalCriticalPWClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.TotalCriticalPW.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.Use") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementGetTotalCriticalPWUsed[Mathf.Min(4, AchievementsManager.instance.GetTotalCriticalPWClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("PW.Critical.Name") + " " + LanguageManager.Instance.GetTextValue("PW");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementGetTotalCriticalPWUsed[Mathf.Min(4, AchievementsManager.instance.GetTotalCriticalPWClaimed)]);
				if(AchievementsManager.instance.GetTotalCriticalPWClaimed < AchievementsManager.instance.GetTotalCriticalPWUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;


			// The unit key is PW.GodFavor.Name while the type, array and counters are named Midas,
			// so renaming one side does not carry over to the other.
			case AchievementsManager.AchievementType.TotalMidasPW:
				for(int i = 0; i < AchievementsManager.instance.AchievementTotalMidasPWUsed.Length; i++)
				{
					if(i < AchievementsManager.instance.GetTotalMidasPWClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.TotalMidasPW.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.Use") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementTotalMidasPWUsed[Mathf.Min(4, AchievementsManager.instance.GetTotalMidasPWClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("PW.GodFavor.Name") + " " + LanguageManager.Instance.GetTextValue("PW");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementTotalMidasPWUsed[Mathf.Min(4, AchievementsManager.instance.GetTotalMidasPWClaimed)]);
				if(AchievementsManager.instance.GetTotalMidasPWClaimed < AchievementsManager.instance.GetTotalMidasPWUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;


			// The unit key for this power is PW.DamageYami.Name; the enum member and counter names
			// contain the ñ character.
			case AchievementsManager.AchievementType.TotalDañoTapPW:
				for(int i = 0; i < AchievementsManager.instance.AchievementTotalDañoTapPWUsed.Length; i++)
				{
					if(i < AchievementsManager.instance.GetTotalDañoTapPWClaimed)
					{
						Stars[i].color = Color.white;
					}
					else
					{
						Stars[i].color = Color.black;
					}
				}
				AchievementNameText.text = LanguageManager.Instance.GetTextValue("Achievement.TotalDañoTapPW.Name");
				AchievementDescriptionText.text =
				LanguageManager.Instance.GetTextValue("Achievement.Use") + " " + 
				GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementTotalDañoTapPWUsed[Mathf.Min(4, AchievementsManager.instance.GetTotalDañoTapPWClaimed)]) + " " +
				LanguageManager.Instance.GetTextValue("PW.DamageYami.Name") + " " + LanguageManager.Instance.GetTextValue("PW");
				AchievementBalanceText.text = AchievementsManager.instance.GetProgress(TypeAchievement) + " / " + GameManager._instance.formatBigNum(AchievementsManager.instance.AchievementTotalDañoTapPWUsed[Mathf.Min(4, AchievementsManager.instance.GetTotalDañoTapPWClaimed)]);
				if(AchievementsManager.instance.GetTotalDañoTapPWClaimed < AchievementsManager.instance.GetTotalDañoTapPWUnlocked)
				{
					AchievementGetGiftButton.interactable = true;
				}
				else
				{
					AchievementGetGiftButton.interactable = false;
				}
				break;

		}

		// For a type with no case above the button state is not written during this call, so this
		// test reads whatever state the button already had.
		if(AchievementGetGiftButton.interactable)
		{
			// Runs on every refresh that leaves a tier claimable, so after a claim that leaves
			// more unlocked tiers the manager is called again for the same type.
			AchievementsManager.instance.CallAchievementForClaim(TypeAchievement);
		}
	}

	/// <summary>
	/// Claims one tier per click: it checks claimed against unlocked itself instead of relying on
	/// the button, pays the tier at the pre-increment index, advances the counter and redraws; a
	/// type with no case here only triggers the redraw.
	/// </summary>
	public void ActionWhenReclaimThisAchievement()
	{
		switch (TypeAchievement)
		{
			case AchievementsManager.AchievementType.KilledEnemies:
				if(AchievementsManager.instance.KilledEnemiesClaimed < AchievementsManager.instance.KilledEnemiesUnlocked)
				{
					// The pre-increment count is the zero-based index of the tier being claimed:
					// with 0 claimed it pays getPrizeByLevel(0) and leaves KilledEnemiesClaimed at
					// 1; the enum name from ToString is the id sent to analytics.
					GetPrize(AchievementsManager.instance.KilledEnemiesClaimed, AchievementsManager.AchievementType.KilledEnemies.ToString());
					// Incrementing after GetPrize keeps the prize and tier aligned; swapping the
					// two lines would pay the following tier's amount.
					AchievementsManager.instance.KilledEnemiesClaimed ++;
				}
				break;


			case AchievementsManager.AchievementType.KilledBosses:
				if(AchievementsManager.instance.KilledBossesClaimed < AchievementsManager.instance.KilledBossesUnlocked)
				{
					GetPrize(AchievementsManager.instance.KilledBossesClaimed, AchievementsManager.AchievementType.KilledBosses.ToString());
					AchievementsManager.instance.KilledBossesClaimed ++;
				}
				break;


			case AchievementsManager.AchievementType.GetGold:
				if(AchievementsManager.instance.GetGoldClaimed < AchievementsManager.instance.GetGoldUnlocked)
				{
					GetPrize(AchievementsManager.instance.GetGoldClaimed, AchievementsManager.AchievementType.GetGold.ToString());
					AchievementsManager.instance.GetGoldClaimed ++;
				}
				break;


			case AchievementsManager.AchievementType.ReachLevel:
				if(AchievementsManager.instance.ReachLevelClaimed < AchievementsManager.instance.ReachLevelUnlocked)
				{
					// The reward index and the increment work the same way for level goals as for
					// counting goals.
					GetPrize(AchievementsManager.instance.ReachLevelClaimed, AchievementsManager.AchievementType.ReachLevel.ToString());
					AchievementsManager.instance.ReachLevelClaimed ++;
				}
				break;


			case AchievementsManager.AchievementType.ReachDPS:
				if(AchievementsManager.instance.ReachDPSClaimed < AchievementsManager.instance.ReachDPSUnlocked)
				{
					GetPrize(AchievementsManager.instance.ReachDPSClaimed, AchievementsManager.AchievementType.ReachDPS.ToString());
					AchievementsManager.instance.ReachDPSClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.DoTaps:
				if(AchievementsManager.instance.DoTapsClaimed < AchievementsManager.instance.DoTapsUnlocked)
				{
					GetPrize(AchievementsManager.instance.DoTapsClaimed, AchievementsManager.AchievementType.DoTaps.ToString());
					AchievementsManager.instance.DoTapsClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.DoPrestige:
				if(AchievementsManager.instance.DoPrestigeClaimed < AchievementsManager.instance.DoPrestigeUnlocked)
				{
					// Each claim pays exactly once per tier, because the increment immediately
					// raises the bar that the check above tests against.
					GetPrize(AchievementsManager.instance.DoPrestigeClaimed, AchievementsManager.AchievementType.DoPrestige.ToString());
					AchievementsManager.instance.DoPrestigeClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.HeroesLevelUp:
				if(AchievementsManager.instance.HeroesLevelUpClaimed < AchievementsManager.instance.HeroesLevelUpUnlocked)
				{
					GetPrize(AchievementsManager.instance.HeroesLevelUpClaimed, AchievementsManager.AchievementType.HeroesLevelUp.ToString());
					AchievementsManager.instance.HeroesLevelUpClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.TotalRaikiris:
				if(AchievementsManager.instance.RaikiriUsedClaimed < AchievementsManager.instance.RaikiriUsedUnlocked)
				{
					GetPrize(AchievementsManager.instance.RaikiriUsedClaimed, AchievementsManager.AchievementType.TotalRaikiris.ToString());
					AchievementsManager.instance.RaikiriUsedClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.TotalBattleCrys:
				if(AchievementsManager.instance.BattleCryUsedClaimed < AchievementsManager.instance.BattleCryUsedUnlocked)
				{
					GetPrize(AchievementsManager.instance.BattleCryUsedClaimed, AchievementsManager.AchievementType.TotalBattleCrys.ToString());
					AchievementsManager.instance.BattleCryUsedClaimed ++;
				}
				break;



			case AchievementsManager.AchievementType.ReachPJLevel:
				if(AchievementsManager.instance.ReachPJLevelClaimed < AchievementsManager.instance.ReachPJLevelUnlocked)
				{
					GetPrize(AchievementsManager.instance.ReachPJLevelClaimed, AchievementsManager.AchievementType.ReachPJLevel.ToString());
					AchievementsManager.instance.ReachPJLevelClaimed ++;
				}
				break;

			// This case and the next three appear only in this switch; LoadItemValues has no
			// branch for them, so a claim updates the counter and pays out, but the row's stars,
			// texts and button state are not redrawn for these types.
			case AchievementsManager.AchievementType.GetRelics:
				if(AchievementsManager.instance.GetRelicsClaimed < AchievementsManager.instance.GetRelicsUnlocked)
				{
					GetPrize(AchievementsManager.instance.GetRelicsClaimed, AchievementsManager.AchievementType.GetRelics.ToString());
					AchievementsManager.instance.GetRelicsClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.GetArtifacts:
				if(AchievementsManager.instance.GetArtifactsClaimed < AchievementsManager.instance.GetArtifactsUnlocked)
				{
					GetPrize(AchievementsManager.instance.GetArtifactsClaimed, AchievementsManager.AchievementType.GetArtifacts.ToString());
					AchievementsManager.instance.GetArtifactsClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.KillGoblin:
				if(AchievementsManager.instance.KillGoblinClaimed < AchievementsManager.instance.KillGoblinUnlocked)
				{
					// Goblin claims use KillGoblinClaimed as the reward tier index, like every
					// other type.
					GetPrize(AchievementsManager.instance.KillGoblinClaimed, AchievementsManager.AchievementType.KillGoblin.ToString());
					AchievementsManager.instance.KillGoblinClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.DoFusions:
				if(AchievementsManager.instance.DoFusionsClaimed < AchievementsManager.instance.DoFusionsUnlocked)
				{
					GetPrize(AchievementsManager.instance.DoFusionsClaimed, AchievementsManager.AchievementType.DoFusions.ToString());
					AchievementsManager.instance.DoFusionsClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.GetBalloons:
				if(AchievementsManager.instance.GetBalloonsClaimed < AchievementsManager.instance.GetBalloonsUnlocked)
				{
					// Balloon claims send the enum name GetBalloons as the analytics id, and the
					// tier index decides the reward.
					GetPrize(AchievementsManager.instance.GetBalloonsClaimed, AchievementsManager.AchievementType.GetBalloons.ToString());
					AchievementsManager.instance.GetBalloonsClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.TotalCriticalPW:
				if(AchievementsManager.instance.GetTotalCriticalPWClaimed < AchievementsManager.instance.GetTotalCriticalPWUnlocked)
				{
					GetPrize(AchievementsManager.instance.GetTotalCriticalPWClaimed, AchievementsManager.AchievementType.TotalCriticalPW.ToString());
					AchievementsManager.instance.GetTotalCriticalPWClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.TotalClonePW:
				if(AchievementsManager.instance.GetTotalClonePWClaimed < AchievementsManager.instance.GetTotalClonePWUnlocked)
				{
					GetPrize(AchievementsManager.instance.GetTotalClonePWClaimed, AchievementsManager.AchievementType.TotalClonePW.ToString());
					AchievementsManager.instance.GetTotalClonePWClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.TotalMidasPW:
				if(AchievementsManager.instance.GetTotalMidasPWClaimed < AchievementsManager.instance.GetTotalMidasPWUnlocked)
				{
					GetPrize(AchievementsManager.instance.GetTotalMidasPWClaimed, AchievementsManager.AchievementType.TotalMidasPW.ToString());
					AchievementsManager.instance.GetTotalMidasPWClaimed ++;
				}
				break;

			case AchievementsManager.AchievementType.TotalDañoTapPW:
				// The ToString id keeps the ñ, so analytics receives the enum member name exactly
				// as written.
				if(AchievementsManager.instance.GetTotalDañoTapPWClaimed < AchievementsManager.instance.GetTotalDañoTapPWUnlocked)
				{
					GetPrize(AchievementsManager.instance.GetTotalDañoTapPWClaimed, AchievementsManager.AchievementType.TotalDañoTapPW.ToString());
					AchievementsManager.instance.GetTotalDañoTapPWClaimed ++;
				}
				break;

		}
			
		// Redraws after the counter change so stars, goal, progress and button show the new
		// claimed count; for example, with 2 unlocked and claimed now 2 the button turns off and
		// CallAchievementForClaim is not called.
		LoadItemValues();
	}

	/// <summary>
	/// Turns a tier index into a hard-currency reward: it reads getPrizeByLevel for the tier, casts
	/// the value to int, reports it to analytics with the achievement id and the fixed label
	/// Reward, and has HCpool spawn that amount at HCOut. The amount depends only on levelClaimed,
	/// so the same tier pays the same for every achievement type.
	/// </summary>
	public void GetPrize(int levelClaimed, string AchievementId)
	{
		// Analytics is sent before the spawn, and each of the two calls looks up getPrizeByLevel
		// again with the same argument.
		AnalyticsEventLauncher.GemsReward((int)AchievementsManager.instance.getPrizeByLevel(levelClaimed), AchievementId, "Reward");

		// Uses HCOut's world position at the moment of the claim, so moving that transform moves
		// where the reward appears.
		HCpool.SpawnHC((int)AchievementsManager.instance.getPrizeByLevel(levelClaimed), HCOut.position); 
	}
}
