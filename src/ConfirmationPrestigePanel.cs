/*
 * Runs the confirmation dialog shown before a prestige. UpdatePanelValues fills in the relic
 * bonuses, the milestone rewards and a progress bar from GameManager. StartPrestige closes the
 * dialog and starts the prestige sequence, while Nope and the Escape key just close it. Reward
 * milestones come every 15 levels past a remotely configured level and cycle through initial gold,
 * a boss rush ticket and diamonds. The slider shows progress through the current 15-level band.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine.EventSystems;

public class ConfirmationPrestigePanel : MonoBehaviour {

	public MenuButton buttonToHidePanel;

	public Text rebornText;
	public Text HeroLevelBonus_Count;
	public Text StageCompletionBonus_Count;
	public Text FullTeamBonus_Count;
	public Text Total_Count;
	public Text ExtractoGrandeza_Count;


	public Sprite emptyPrize;
	public Sprite initialGoldSprite;
	public Sprite bossRushSprite;
	public Sprite diamondSprite;


	public Image prize1;
	public Image prize2;
	public Image prize3;

	public Text prize1Count;
	public Text prize2Count;
	public Text prize3Count;

	public Text nextRewardText;

	public Slider rewardProgressSlider;
	public Text rewardProgressText;
	public Text relicsProgressText;


	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) { // back button on phone
			// Sets GameManager's static escKeyManaged flag for this Escape press, then closes the
			// panel the same way Nope does.
			GameManager.escKeyManaged = true;
			Nope();
		}
	}

	public void Nope() {
		this.gameObject.SetActive(false);
	}


	public void StartPrestige() {
		this.gameObject.SetActive(false);

		// Shows the number of the prestige about to happen, so with 2 prestiges done it reads the
		// localized name followed by 3.
		rebornText.text = LanguageManager.Instance.GetTextValue("Prestige.Name") + " " + (GameManager._instance.state.prestigesDone+1);

		// Pressing buttonToHidePanel runs that MenuButton's own press logic. Then the pending-gold
		// button is hidden and the hero's prestige animation starts.
		buttonToHidePanel.Pressed();
		
		GameManager._instance.PendingGoldButton.SetActive(false);
		GameManager._instance.PJ.StartAnimationPrestigio();
	}

	public void UpdatePanelValues() {
		HeroLevelBonus_Count.text 		= GameManager._instance.formatBigNum(GameManager._instance.Prestige_HeroLevelBonusRelics());
		StageCompletionBonus_Count.text = GameManager._instance.formatBigNum(GameManager._instance.Prestige_StageCompletionBonusRelics());
		FullTeamBonus_Count.text 		= GameManager._instance.formatBigNum(GameManager._instance.Prestige_FullTeamBonusRelics());
		ExtractoGrandeza_Count.text 	= GameManager._instance.formatBigNum(GameManager._instance.Prestige_ExtractoGrandezaBonusRelics());
		Total_Count.text 				= GameManager._instance.formatBigNum(GameManager._instance.Prestige_TotalRelics());

		// Below level 90 the next stage bonus is quoted for level 105. From 90 up it is the next
		// multiple of 15 strictly above the level: 97 gives 90 + 15 = 105, and 105 gives 120.
		int nextLevel = 105; // hardcodeado
		if (GameManager._instance.level >= 90) {
			nextLevel = (Mathf.FloorToInt(GameManager._instance.level / 15) * 15) + 15; // hardcodeado
		}
		relicsProgressText.text = LanguageManager.Instance.GetTextValue("Prestige.NextStageBonusAtLevel") + " " + nextLevel + " (" + GameManager._instance.formatBigNum(GameManager._instance.Prestige_StageCompletionBonusRelics(nextLevel)) + ")";






		int prize1Coutn = 0;
		int prize2Coutn = 0;
		int prize3Coutn = 0;

		// The threshold is shifted down one band so that the band count below first reaches 1 at
		// the remote level itself: with a remote value of 90 this gives 75, and level 90 gives (90
		// - 75) / 15 = 1.
		int minLevelForPrestigeReward = RemoteParameters.GetInstance().minLevelForPrestigeReward - 15;

		// Counts the whole 15-level bands past the shifted threshold: with 75 and level 130 that
		// is floor(55 / 15) = 3. Below the threshold the count is negative.
		int multiplosDe15_sincualesSeMultiplicar = Mathf.FloorToInt((GameManager._instance.level - minLevelForPrestigeReward)/15.0f);

		// Bands are dealt in turn to gold, boss rush and diamonds. Each gets count / 3, and any
		// remainder goes first to gold, then to boss rush: 4 bands give 2, 1, 1 and 5 give 2, 2,
		// 1.
		prize1Coutn = Mathf.FloorToInt(multiplosDe15_sincualesSeMultiplicar/3.0f) + (multiplosDe15_sincualesSeMultiplicar%3 > 0 ? 1 : 0);
		prize2Coutn = Mathf.FloorToInt(multiplosDe15_sincualesSeMultiplicar/3.0f) + (multiplosDe15_sincualesSeMultiplicar%3 > 1 ? 1 : 0);
		prize3Coutn = Mathf.FloorToInt(multiplosDe15_sincualesSeMultiplicar/3.0f);
		
		{
			prize1Count.text = "x"+prize1Coutn;
			prize2Count.text = "x"+prize2Coutn;
			prize3Count.text = "x"+prize3Coutn;

			// A zero or negative count, as at levels below the threshold, shows the emptyPrize
			// sprite.
			if (prize1Coutn > 0) {
				prize1.sprite = initialGoldSprite;
			} else {
				prize1.sprite = emptyPrize;
			}

			if (prize2Coutn > 0) {
				prize2.sprite = bossRushSprite;
			} else {
				prize2.sprite = emptyPrize;
			}

			if (prize3Coutn > 0) {
				prize3.sprite = diamondSprite;
			} else {
				prize3.sprite = emptyPrize;
			}
		}


		// Before the first milestone the bar runs from 0 up to the remote level, which is the
		// shifted threshold plus 15.
		if (GameManager._instance.level < minLevelForPrestigeReward + 15) {
			rewardProgressSlider.minValue = 0;
			rewardProgressSlider.maxValue = minLevelForPrestigeReward + 15;
			rewardProgressSlider.value = GameManager._instance.level;
		} else {
			// Otherwise the bar spans the current band: with a threshold of 75 and level 100, 25 /
			// 15 = 1.67 gives a minimum of 90 and a maximum of 105.
			rewardProgressSlider.minValue = (Mathf.FloorToInt(((GameManager._instance.level - minLevelForPrestigeReward)/15.0f)) * 15) + minLevelForPrestigeReward;
			rewardProgressSlider.maxValue = (Mathf.CeilToInt(((GameManager._instance.level - minLevelForPrestigeReward)/15.0f)) * 15) + minLevelForPrestigeReward;
			// Exactly on a band boundary the floor and the ceiling agree, so the maximum is raised
			// by 15 to keep the range open: level 105 gives 105 to 120.
			if ((GameManager._instance.level - minLevelForPrestigeReward) % 15 == 0) {
				rewardProgressSlider.maxValue = rewardProgressSlider.maxValue + 15;
			}
			rewardProgressSlider.value = GameManager._instance.level;
		}
		rewardProgressText.text = GameManager._instance.level + "/" + rewardProgressSlider.maxValue;



		// Names the reward of the next band by where the band count sits in the cycle. Equal gold
		// and diamond counts mean the remainder is 0, so gold is next. Equal boss rush and diamond
		// counts mean the remainder is 1, so boss rush is next. Otherwise diamonds are next.
		if (prize1Coutn == prize3Coutn) {
			nextRewardText.text = LanguageManager.Instance.GetTextValue("PrestigeReward.InitialGold");
		} else if (prize2Coutn == prize3Coutn) {
			nextRewardText.text = LanguageManager.Instance.GetTextValue("ItemParameters.Name.BossRushTicket");
		} else {
			nextRewardText.text = LanguageManager.Instance.GetTextValue("PrestigeReward.Diamond");
		}


		// Replaces the "x" counts written above with the reward amounts reported by GameManager. A
		// label is left blank when its amount is not positive.
		prize1Count.text = "" + (GameManager._instance.Prestige_RewardInitialGold() > 0 ? GameManager._instance.Prestige_RewardInitialGold().ToString() : "");
		prize2Count.text = "" + (GameManager._instance.Prestige_RewardBossRush() > 0 ? GameManager._instance.Prestige_RewardBossRush().ToString() : "");
		prize3Count.text = "" + (GameManager._instance.Prestige_RewardDiamonds() > 0 ? GameManager._instance.Prestige_RewardDiamonds().ToString() : "");
	}

}
