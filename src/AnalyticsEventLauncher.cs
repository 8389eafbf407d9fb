/*
 * Turns game actions into GameAnalytics events through static methods, so callers need no
 * instance. Many events mix the caller's arguments with live state from GameManager._instance and
 * HeroManager.instance, so those objects must exist when these methods run. Gems and relics go out
 * as resource sources or sinks. Boss fights go out as progression events keyed by prestige count
 * and two tiers taken from the level. Everything else is a design event with a colon-separated id
 * and an optional value. FTUE steps are sent only until the first prestige, and NewSession counts
 * sessions in PlayerPrefs.
 */
using System;
using UnityEngine;

public class AnalyticsEventLauncher : MonoBehaviour {

	public static int[] trackedLevels = new int[]{20, 30, 40, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000};

	public static AnalyticsEventLauncher instance;

	public void Awake()
	{
		AnalyticsEventLauncher.instance = this;
	}

	/// <summary>
	/// On Android the receipt and signature go to the Google Play variant. Otherwise only currency,
	/// amount, item and cart are sent.
	/// </summary>
	public static void BusinessEvent (bool isAndroidEvent, string currency, int amount, string itemType,
										string itemId, string cartType, string receipt, string signature) {
		if (isAndroidEvent) {
			GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay (currency, amount, itemType, itemId, cartType, receipt, signature);
		} else {
			GameAnalyticsSDK.GameAnalytics.NewBusinessEvent (currency, amount, itemType, itemId, cartType);
		}
	}


	public static void GemsPurchased(int amountOfGems, string currency, float price, string id, string cart, string receipt, string signature) {
		GameAnalyticsSDK.GameAnalytics.NewResourceEvent (GameAnalyticsSDK.GAResourceFlowType.Source, "premiumCurrency", amountOfGems, "Purchase", id);
		// Converts the price to minor units, rounded to the nearest: 4.99 becomes 499. Always sent
		// as an Android event.
		BusinessEvent (true, currency, Mathf.RoundToInt(price*100), "premiumCurrency",id, cart, receipt, signature);
	}

	public static void GemsReward(int amountOfGems, string sourceId, string type) {
		GameAnalyticsSDK.GameAnalytics.NewResourceEvent (GameAnalyticsSDK.GAResourceFlowType.Source, "premiumCurrency", amountOfGems, type, sourceId);
	}

	/// <summary>
	/// The amount is negated before sending, so passing 5 records -5 under the Sink flow.
	/// </summary>
	public static void GemsSpent(int amountOfGems, string sourceId, string type) {
		GameAnalyticsSDK.GameAnalytics.NewResourceEvent (GameAnalyticsSDK.GAResourceFlowType.Sink, "premiumCurrency", -amountOfGems, type, sourceId);
	}

	public static void LevelUp (string pjId, int level) {
		GameAnalyticsSDK.GameAnalytics.NewResourceEvent (GameAnalyticsSDK.GAResourceFlowType.Source, "LevelUp", level, "Purchase", pjId);
	}

	public enum RelicSources {
		Boss,
		Prestige,
		Reward
	}

	public static void RelicsEarned (RelicSources source, int ammount, int fase) {
		GameAnalyticsSDK.GameAnalytics.NewResourceEvent (GameAnalyticsSDK.GAResourceFlowType.Source, "relic", ammount, source.ToString(), fase.ToString());
	}

	public enum RelicSink {
		Purchase,
		Level,
	}

	public static void RelicsUsed (RelicSink sink, int ammount, int fase) {
		GameAnalyticsSDK.GameAnalytics.NewResourceEvent (GameAnalyticsSDK.GAResourceFlowType.Sink, "relic", ammount, sink.ToString(), fase.ToString());
	}

	public static void NewWorld(int world) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Unlock:World:"+world);
	}
	
	public static void LevelSkill (string skill, int level, string PJ) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Level_Skill:" + PJ + ":" + skill, level);
	}
	
	public static void NavigationAchievements () {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Navigation:Achievements");
	}
	
	public static void NavigationVideoOffer(string prize) { //sin utilizar
	}
	
	public static void NavigationVideoView(string prize) { //sin utilizar
	}
	
	/// <summary>
	/// The level is split into groups of five. Level 12 gives tier (11/5)+1 = 3 and stage (11%5)+1
	/// = 2, and level 5 gives 1 and 5. The score is the player level plus all hero levels.
	/// </summary>
	public static void StartBossBattle (int level) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Start_Battle:" + level);
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Start, GameManager._instance.state.prestigesDone.ToString(), 
		                                                    ((GameManager._instance.level-1)/5 + 1).ToString(),
		                                                    ((GameManager._instance.level-1)%5 + 1).ToString(),
		                                                    GameManager._instance.pjLvl + HeroManager.instance.GetTotalHeroLevels());

		FTUEBossStart();
	}
	
	public enum EndBossBattleOutcome {
		Win,
		Lose,
		Abandon
	}

	/// <summary>
	/// Lose and Abandon both report Fail with the same tiers as StartBossBattle and differ only in
	/// the outcome word of the design events. Win reports Complete and may add an FTUE step.
	/// </summary>
	public static void EndBossBattle (EndBossBattleOutcome outcome) {
		string tempOutcome = "Win";
		if (outcome == EndBossBattleOutcome.Lose) {
			tempOutcome = "Lose";
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Fail, GameManager._instance.state.prestigesDone.ToString(), 
			                                                    ((GameManager._instance.level-1)/5 + 1).ToString(),
			                                                    ((GameManager._instance.level-1)%5 + 1).ToString(),
			                                                    GameManager._instance.pjLvl + HeroManager.instance.GetTotalHeroLevels());
		} else if (outcome == EndBossBattleOutcome.Abandon) {
			tempOutcome = "Abandon";
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Fail, GameManager._instance.state.prestigesDone.ToString(), 
			                                                    ((GameManager._instance.level-1)/5 + 1).ToString(),
			                                                    ((GameManager._instance.level-1)%5 + 1).ToString(),
			                                                    GameManager._instance.pjLvl + HeroManager.instance.GetTotalHeroLevels());
		} else {
			GameAnalyticsSDK.GameAnalytics.NewProgressionEvent (GameAnalyticsSDK.GAProgressionStatus.Complete, GameManager._instance.state.prestigesDone.ToString(), 
			                                                    ((GameManager._instance.level-1)/5 + 1).ToString(),
			                                                    ((GameManager._instance.level-1)%5 + 1).ToString(),
			                                                    GameManager._instance.pjLvl + HeroManager.instance.GetTotalHeroLevels());
			FTUEBossKilled();
		}
		// Both values are sent as base-10 logarithms, so a DPS of 250,000 becomes about 5.4. A
		// value of 0 gives negative infinity.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("End_Battle:" + GameManager._instance.level + ":" + tempOutcome + ":DPS", (float)Math.Log10(GameManager._instance.GetHeroesDPS()));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("End_Battle:" + GameManager._instance.level + ":" + tempOutcome + ":DMG", (float)Math.Log10(GameManager._instance.DamagePerTap()));
	}

	/// <summary>
	/// Maps levels 1 to 10 to fixed step ids before any prestige, and any other level sends
	/// nothing. It is called only after a win.
	/// </summary>
	private static void FTUEBossKilled () {
		if (GameManager._instance.state.prestigesDone > 0) {
			return;
		}
		switch (GameManager._instance.level) {
			case 1:
				FTUE("20:win_boss_1");
				break;
			case 2:
				FTUE("32:win_boss_2");
				break;
			case 3:
				FTUE("47:win_boss_3");
				break;
			case 4:
				FTUE("62:win_boss_4");
				break;
			case 5:
				FTUE("74:win_boss_5");
				break;
			case 6:
				FTUE("86:win_boss_6");
				break;
			case 7:
				FTUE("98:win_boss_7");
				break;
			case 8:
				FTUE("110:win_boss_8");
				break;
			case 9:
				FTUE("122:win_boss_9");
				break;
			case 10:
				FTUE("134:win_boss_10");
				break;
		}
	}

	/// <summary>
	/// Same mapping as FTUEBossKilled with the start step ids, called from StartBossBattle.
	/// </summary>
	private static void FTUEBossStart () {
		if (GameManager._instance.state.prestigesDone > 0) {
			return;
		}
		switch (GameManager._instance.level) {
			case 1:
				FTUE("19:start_boss_1");
				break;
			case 2:
				FTUE("31:start_boss_2");
				break;
			case 3:
				FTUE("46:start_boss_3");
				break;
			case 4:
				FTUE("61:start_boss_4");
				break;
			case 5:
				FTUE("73:start_boss_5");
				break;
			case 6:
				FTUE("85:start_boss_6");
				break;
			case 7:
				FTUE("97:start_boss_7");
				break;
			case 8:
				FTUE("109:start_boss_8");
				break;
			case 9:
				FTUE("121:start_boss_9");
				break;
			case 10:
				FTUE("133:start_boss_10");
				break;
		}
	}

	/// <summary>
	/// The id ends in Boss or Minion depending on whether a boss fight is under way, so one skill
	/// and level land in two separate ids.
	/// </summary>
	public static void UseSkill(string skill, int level) {
		if (GameManager._instance.fightingAgainstBoss) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Use_Skill:" + skill + ":" + level + ":Boss");
		} else {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Use_Skill:" + skill + ":" + level + ":Minion");
		}
	}

	public static void FinishTutorialStep(string tutorial, string step) {
	}
	
	public enum CustomMoney {
		Initial,
		Minnow,
		Dolphin,
		Whale
	}

	/// <summary>
	/// The enum member name, such as Whale, becomes the value of custom dimension 1. The Facebook
	/// and videos setters below fill dimensions 2 and 3 the same way.
	/// </summary>
	public static void SetCustomDimensionMoney(CustomMoney c1) {
		GameAnalyticsSDK.GameAnalytics.SetCustomDimension01 (c1.ToString());
	}
	
	public enum CustomFacebook {
		NotConnected,
		Connected,
		Shared
	}

	public static void SetCustomDimensionFacebook(CustomFacebook c2) {
		GameAnalyticsSDK.GameAnalytics.SetCustomDimension02 (c2.ToString());
	}
	
	public enum CustomVideos {
		Initial,
		Chair,
		Sofa,
		Bed
	}

	public static void SetCustomDimensionVideos(CustomVideos c3) {
		GameAnalyticsSDK.GameAnalytics.SetCustomDimension03 (c3.ToString());
	}

	public static void StartFBLogin() {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Facebook:Try");
	}

	/// <summary>
	/// Only a successful login sends an event, and a failed one sends nothing.
	/// </summary>
	public static void FinnishFBLogin(bool success, bool error) {
		if (success) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("FB:Login");
		}
	}

	public static void FBLogoff() {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("FB:Logoff");
	}

	public static void FBShare() {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("FB:Share");
	}

	public static void BalloonExitScreen(bool continueButton, string exitPosition = "") {
	}

	/// <summary>
	/// Balloon ids share one layout: the action, a detail field, the prize and the monsters left,
	/// with the current level as the value. Here the detail and prize are fixed texts.
	/// </summary>
	public static void BalloonEnterScreen () {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Balloon:Start:none:unknown:" + GameManager._instance.monstersLeft, (float)GameManager._instance.level);

	}

	public static void BalloonIgnored() {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Balloon:Ignore:none:unknown:" + GameManager._instance.monstersLeft, (float)GameManager._instance.level);
		//evento de ignorado
	}

	public static void BalloonPowerUp(string prize) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Balloon:PowerUp:none:" + prize + ":" + GameManager._instance.monstersLeft, (float)GameManager._instance.level);
	}

	/// <summary>
	/// isFirstTime is written as True or False in the detail field.
	/// </summary>
	public static void BalloonVideoRejected(string prize, bool isFirstTime = true) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Balloon:Video_Reject:" + isFirstTime.ToString() + ":" + prize + ":" + GameManager._instance.monstersLeft, (float)GameManager._instance.level);
	}
	
	public static void BalloonVideoAccepted(string prize, bool isFirstTime = true) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Balloon:Video_Try:" + isFirstTime.ToString() + ":" + prize + ":" + GameManager._instance.monstersLeft, (float)GameManager._instance.level);
		//evento de empeza el video
	}

	public static void BalloonVideoFail(string rewardPrize, string rewardReasonFail) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Balloon:Video_Fail:" + rewardReasonFail + ":" + rewardPrize + ":" + GameManager._instance.monstersLeft, (float)GameManager._instance.level);
		//evento de video fallido
	}
	
	public static void BalloonVideoReward(string rewardPrize, string rewardReason) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Balloon:Video_Reward:" + rewardReason + ":" + rewardPrize + ":" + GameManager._instance.monstersLeft, (float)GameManager._instance.level);
		//evento de video acabado
	}

	public static void MaxLevelReached(int level) {
	}

	public static void TryBuyingItem(string item, string cart = "PanelShop") {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("IAP:" + cart + ":" + item);
	}

	/// <summary>
	/// Sorts the time left until resurrection into 3, 6, 12 or 24 by the first limit it falls
	/// under. For example, 8 hours gives 12, and anything from 12 hours up gives 24. A time already
	/// past is negative and gives 3.
	/// </summary>
	public static void KillHero (Hero h) {
		TimeSpan resTime = h.GetResurrectionTimeKillNow() - DateTime.Now;
		string resTimeString = string.Empty;
		
		if (resTime.TotalHours < 3) {
			resTimeString = "3";
		} else if (resTime.TotalHours < 6) {
			resTimeString = "6";
		} else if (resTime.TotalHours < 12) {
			resTimeString = "12";
		} else if (resTime.TotalHours < 23) {
			resTimeString = "24";
		} else {
			resTimeString = "24";
		}
		
		// The value is log10 of DPS cut to an integer, so a DPS of 45,000 (log about 4.65) sends
		// 4.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(("Hero:" + h.heroKey + ":Die:" + resTimeString), (int)Math.Log10(h.DPS));
	}

	public enum ResurrectCause {
		Time,
		NormalBuy,
		OfferBuy,
		Fenix
	}

	public static void ResurrectHero (Hero h, ResurrectCause cause) {
		// Same id layout and DPS value as KillHero, with the cause name in place of the time
		// bucket.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Hero:" + h.heroKey + ":Resurrect:" + cause.ToString(), (int)Math.Log10(h.DPS));
	}

	public static void Prestige(int numberOfPrestiges) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Prestige", numberOfPrestiges);
	}

	/// <summary>
	/// The counter is read before it is raised, so the first session reports 0. GetInt returns 0
	/// for a key never saved, which is how a first boot is found.
	/// </summary>
	public static void NewSession() {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Session:New", PlayerPrefs.GetInt("numeroDeSesion"));
		// The first-boot steps pass a level sum of 0 explicitly, so they never read HeroManager or
		// the player level, which the one-argument overload needs.
		if (PlayerPrefs.GetInt("numeroDeSesion") == 0) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Session:First");
			//para la gente nueva (los que la 1era vez se suscriben)
			FTUE("1:first_boot", 0);
			
			FTUE("2:start_loading", 0);
		}
		// The count lives in PlayerPrefs across launches, so Session:First fires again only if the
		// prefs are cleared.
		PlayerPrefs.SetInt("numeroDeSesion", PlayerPrefs.GetInt("numeroDeSesion")+1);
	}

	/// <summary>
	/// The default score is the player level plus the total of all hero levels, so both managers
	/// must exist.
	/// </summary>
	public static void FTUE(string step) {
		FTUE (step, GameManager._instance.pjLvl + HeroManager.instance.GetTotalHeroLevels());
	}

	/// <summary>
	/// Sends nothing once a prestige is done. The null checks let steps go out before GameManager
	/// or its state exist, as in NewSession.
	/// </summary>
	public static void FTUE(string step, int sumNiveles) {
		if (GameManager._instance != null && GameManager._instance.state != null && GameManager._instance.state.prestigesDone > 0) {
			return;
		}
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("ftue:" + step, sumNiveles);
	}

	/// <summary>
	/// The value is how many tutorials are finished when the step is sent.
	/// </summary>
	public static void Tutorial(string step, string name) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("tutorial:" + step + ":" + name, TutorialManager.instance.GetNumTutorialsFinished ());

	}

	public static void Bonus2xOpen(int level) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("bonus2x:open", level);
	}

	public static void Bonus2xGained(int level) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("bonus2x:gained", level);
	}

	public static void DailyRewardButton(int day) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("dailyReward:Button", day);
	}

	public static void DailyRewardClaimed(int day) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("dailyReward:Claimed", day);
	}

	public static void RateSelected(int rate) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Rating", rate);
	}



	/// <summary>
	/// The current level is sent as the value.
	/// </summary>
	public static void LeaderBoardOpen() {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Leaderboard:Open", GameManager._instance.level);
	}
}
