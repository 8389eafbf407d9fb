/*
 * Shows and pays out a streak-based daily reward. SetDaysCorrectly reads the streak day and the
 * claimed flag from GameManager's state. It marks each day view as Collected, Ready or Future and
 * fills the info area with the ready day's label, icon and prize text. CollectReward sets the
 * claimed flag before granting the streak day's prize through ReceivePrize, then Close hides the
 * panel and shows the daily reward button again only while today's prize is unclaimed. Prize
 * amounts come from RemoteParameters, some scaled by the current level's gold or the player's
 * total relics, and the same getters feed both the displayed text and the payout.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class DailyRewardPanelView : MonoBehaviour {

	/// <summary>
	/// Day views in order; index 0 is streak day 1, so day i lives at days[i - 1].
	/// </summary>
	public List<OneDayRewardView> days;
	public Text dayText;
	public Text infoText;
	public Image infoImage;


	/// <summary>
	/// Because CollectReward sets the claimed flag before calling this, closing after a claim
	/// leaves the reward button hidden, while closing without a claim brings it back.
	/// </summary>
	public void Close(){
		gameObject.SetActive (false);

		if (!GameManager._instance.state.todayStreakPrizeClaimed) {
			GameManager._instance.UIcontroller.DailyRewardButton.SetActive (true);
		}

	}

	/// <summary>
	/// Days before the streak day are Collected, later ones Future, and the streak day itself is
	/// Collected or Ready depending on the claimed flag. E.g. streak 3 unclaimed gives days 1-2
	/// Collected, 3 Ready, 4 onward Future. The info area is filled only when a Ready day exists,
	/// so after a claim it keeps what it showed before. A streak above days.Count leaves every day
	/// Collected.
	/// </summary>
	public void SetDaysCorrectly(){
		int currentDay = GameManager._instance.state.daysPlayedStreak;

		for (int i = 1; i <= days.Count; i++) {

			OneDayRewardView.DayRewardStatus dayStatus;
			if (i < currentDay) {
				dayStatus = OneDayRewardView.DayRewardStatus.Collected;
			} else if (i > currentDay) {
				dayStatus = OneDayRewardView.DayRewardStatus.Future;
			} else {
				if (GameManager._instance.state.todayStreakPrizeClaimed) {
					dayStatus = OneDayRewardView.DayRewardStatus.Collected;
				} else {
					dayStatus = OneDayRewardView.DayRewardStatus.Ready;
				}
			}

			days [i - 1].SetState (dayStatus);

			if (dayStatus == OneDayRewardView.DayRewardStatus.Ready) {
				dayText.text = LanguageManager.Instance.GetTextValue ("day") + " " + i;
				infoImage.sprite = days [i - 1].icon.sprite;
				infoText.text = GetInfoText (i);
			}
		}
	}

	/// <summary>
	/// Fills the info area for day i (1-based) the same way the Ready branch of SetDaysCorrectly
	/// does; i must be between 1 and days.Count or the list index throws.
	/// </summary>
	public void SetInfo(int i){
		dayText.text = LanguageManager.Instance.GetTextValue ("day") + " " + i;
		infoImage.sprite = days [i - 1].icon.sprite;
		infoText.text = GetInfoText (i);
	}

	/// <summary>
	/// Looks up the localized prize text for day i and, for days whose prize is an amount, formats
	/// that amount into its placeholder. Gold goes through formatBigNum, while diamonds and relics
	/// are passed as raw doubles. Days 3, 5, 6, 10, 12 and 13 are item prizes, so their text is
	/// returned unformatted.
	/// </summary>
	public string GetInfoText(int i){
		
		string infoText = LanguageManager.Instance.GetTextValue ("DailyReward.Prize" + i);

		switch (i) {
		case 1:
			infoText = string.Format (infoText, GameManager._instance.formatBigNum (GetGoldLittleAmmount ()));
			break;
		case 8:
			infoText = string.Format (infoText, GameManager._instance.formatBigNum (GetGoldBigAmmount ()));
			break;
		case 2:
			infoText = string.Format (infoText, GetDiamondLittleAmmount ());
			break;
		case 4:
			infoText = string.Format (infoText, GetDiamondMediumAmmount ());
			break;
		case 9:
			infoText = string.Format (infoText, GetDiamondMediumAmmount ());
			break;
		case 11:
			infoText = string.Format (infoText, GetDiamondBigAmmount ());
			break;
		case 7:
			infoText = string.Format (infoText, GetRelicsLittleAmmount ());
			break;
		case 14:
			infoText = string.Format (infoText, GetRelicsBigAmmount ());
			break;
		}

		return infoText;
	}

	/// <summary>
	/// The claimed flag is set before ReceivePrize runs, so a second call on the same day grants
	/// nothing and only closes the panel.
	/// </summary>
	public void CollectReward(){

		if (!GameManager._instance.state.todayStreakPrizeClaimed) {

			AnalyticsEventLauncher.DailyRewardClaimed (GameManager._instance.state.daysPlayedStreak);

			GameManager._instance.state.todayStreakPrizeClaimed = true;
			ReceivePrize (GameManager._instance.state.daysPlayedStreak);

		}

		Close ();
	}

	/// <summary>
	/// Maps streak days 1 to 14 onto their prizes, and any other day grants nothing. Days 4 and 9
	/// share the medium diamond amount.
	/// </summary>
	private void ReceivePrize(int day){
		switch (day) {

		case 1:
			ReceiveGoldLittle ();
			break;

		case 2:
			ReceiveDiamondLittle ();
			break;

		case 3:
			ReceiveZanketsuken ();
			break;

		case 4:
			ReceiveDiamondMedium ();
			break;

		case 5:
			ReceiveRandomPerk ();
			break;

		case 6:
			ReceiveLightingPotion ();
			break;
		case 7:
			ReceiveRelicsLittle ();
			break;
		case 8:
			ReceiveGoldBig ();
			break;
		case 9:
			ReceiveDiamondMedium ();
			break;
		case 10:
			ReceivePhoenixPerk ();
			break;
		case 11:
			ReceiveDiamondBig ();
			break;
		case 12:
			ReceiveDoubleRandomPerk ();
			break;
		case 13:
			ReceiveGoldenShower ();
			break;
		case 14:
			ReceiveRelicsBig ();
			break;
		}

	}

	private void ReceiveRelicsBig(){
		GameManager._instance.relics += GetRelicsBigAmmount ();
	}

	private void ReceiveGoldenShower(){
		ItemBalanceRegister.AddOneOf ("ItemParameters.Name.GoldenRain");
	}

	/// <summary>
	/// Two independent draws, so the same item can come twice.
	/// </summary>
	private void ReceiveDoubleRandomPerk(){
		ReceiveRandomPerk ();
		ReceiveRandomPerk ();
	}

	private void ReceiveDiamondBig(){
		GameManager._instance.HardCurrency += GetDiamondBigAmmount ();
	}

	private void ReceivePhoenixPerk(){
		ItemBalanceRegister.AddOneOf ("ItemParameters.Name.Phoenix");
	}


	private void ReceiveGoldBig(){
		GameManager._instance.gold += GetGoldBigAmmount ();
	}

	private void ReceiveRelicsLittle(){
		GameManager._instance.relics += GetRelicsLittleAmmount ();
	}

	private void ReceiveLightingPotion(){
		ItemBalanceRegister.AddOneOf ("ItemParameters.Name.StormPotion");
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the index runs 0 to 4 and each
	/// of the five items is equally likely.
	/// </summary>
	private void ReceiveRandomPerk(){
		string[] items = {"ItemParameters.Name.StormPotion","ItemParameters.Name.Phoenix","ItemParameters.Name.GoldenRain","ItemParameters.Name.ShieldOfHavel","ItemParameters.Name.Zantetsuken"  };
		ItemBalanceRegister.AddOneOf (items [UnityEngine.Random.Range (0, items.Length)]);
	}

	private void ReceiveDiamondMedium(){
		GameManager._instance.HardCurrency += GetDiamondMediumAmmount ();
	}


	private void ReceiveZanketsuken(){
		ItemBalanceRegister.AddOneOf ("ItemParameters.Name.Zantetsuken");
	}

	private void ReceiveDiamondLittle(){
		GameManager._instance.HardCurrency += GetDiamondLittleAmmount ();
	}


	private void ReceiveGoldLittle(){
		GameManager._instance.gold += GetGoldLittleAmmount();
	}

	/// <summary>
	/// Remote multiplier times the gold of the current level times the AllGold bonus, so the gold
	/// prize grows with progress.
	/// </summary>
	private double GetGoldLittleAmmount(){
		return RemoteParameters.GetInstance ().DailyRewardGoldLittle * GameManager._instance.faseManager.getGoldOfLevel (GameManager._instance.level, false) * Bonuses.AllGold;
	}

	private double GetGoldBigAmmount(){
		return RemoteParameters.GetInstance ().DailyRewardGoldBig * GameManager._instance.faseManager.getGoldOfLevel (GameManager._instance.level, false) * Bonuses.AllGold;
	}

	public double GetDiamondLittleAmmount(){
		return RemoteParameters.GetInstance ().DailyRewardDiamondLittle;
	}

	public double GetDiamondMediumAmmount(){
		return RemoteParameters.GetInstance ().DailyRewardDiamondMedium;
	}

	public double GetDiamondBigAmmount(){
		return RemoteParameters.GetInstance ().DailyRewardDiamondBig;
	}

	/// <summary>
	/// A remote fraction of the player's total relics, raised to the remote minimum and floored to
	/// a whole number. E.g. 1000 total relics with fraction 0.05 and minimum 10 gives floor(max(10,
	/// 50)) = 50, while 0 total relics gives 10.
	/// </summary>
	private double GetRelicsLittleAmmount(){
		return Math.Floor( Math.Max( RemoteParameters.GetInstance ().DailyRewardRelicLittleMin, GameManager._instance.state.totalRelics * RemoteParameters.GetInstance ().DailyRewardRelicLittle) ) ;
	}

	private double GetRelicsBigAmmount(){
		return Math.Floor( Math.Max( RemoteParameters.GetInstance ().DailyRewardRelicBigMin, GameManager._instance.state.totalRelics * RemoteParameters.GetInstance ().DailyRewardRelicBig) );
	}
}
