/*
 * Handles the outcome of a rewarded video ad and grants one reward kind per subclass: soft
 * currency, five diamonds, or a timed power-up. The ad plugin reports the close through
 * OnAdFinished, which stores the AdResult in resultBeforeSeeAd and either hides the reward dialog
 * on an aborted close or sets the reward balloon panel's status to 3. A later GetReward call reads
 * that stored result and chooses among five outcomes: no result yet, finished, aborted, error, or
 * anything else. The first, second and fourth outcomes grant the reward, and every outcome sends
 * analytics events and hides the dialog.
 */
using UnityEngine;
using FyberPlugin;
using SmartLocalization;

/// <summary>
/// Base callback whose three methods only write a log line. Subclasses override all three and share
/// the resultBeforeSeeAd field as the hand-off between OnAdFinished and GetReward.
/// </summary>
public class T_D_RewardedAdCallback : AdCallback
{
	/// <summary>
	/// Last result delivered to OnAdFinished, null until the first one arrives. No shown code
	/// clears it, so a second GetReward on the same instance reads the same stored result again.
	/// </summary>
	public AdResult resultBeforeSeeAd;

	public virtual void OnAdStarted (Ad ad)

	{
		Debug.Log ("T_D_RewardedAdCallback.OnAdStarted");
	}

	public virtual void OnAdFinished (AdResult result)

	{
		Debug.Log ("T_D_RewardedAdCallback.OnAdFinished");
	}

	/// <summary>
	/// Base version grants nothing. Each subclass replaces it with the branch logic that reads
	/// resultBeforeSeeAd.
	/// </summary>
	public virtual void GetReward ()
	{
		Debug.Log ("T_D_RewardedAdCallback.GetReward");
	}
}

/// <summary>
/// Soft-currency variant: the amount scales with the current level's gold, the gold bonus and a
/// remote multiplier.
/// </summary>
public class RewardedAdCallback : T_D_RewardedAdCallback
{
	/// <summary>
	/// Prize label passed to the BalloonVideoReward and BalloonVideoFail analytics calls.
	/// </summary>
	private string rewardPrize = "Soft";

	public override void OnAdStarted (Ad ad)

	{
		Debug.Log ("OnAdStarted. Ad " + ad.AdFormat + " with placementId: " + ad.PlacementId + " has started");
	}

	public override void OnAdFinished (AdResult result)

	{
		// Reads result.AdFormat before the null log below, so a null result stops the method at
		// this line.
		Debug.Log ("OnAdFinished. Ad " + result.AdFormat + " finished with status: " + result.Status + " and message: "
		+ result.Message);

		Debug.Log ("RESULT IS NULL?: " + (result == null) + " - RESULT: " + result);

		// Must be stored before the check below, because GetReward decides its outcome from this
		// field and not from a parameter.
		resultBeforeSeeAd = result;

		// An aborted close hides the dialog at once and logs the navigation as "Clone" rather than
		// the prize label. A GetReward call that runs afterwards still takes its own aborted
		// branch and sends a second aborted exit-screen event.
		if (resultBeforeSeeAd.Message == "CLOSE_ABORTED") {
			AnalyticsEventLauncher.NavigationVideoView("Clone");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:Soft");

			GameManager._instance.UIcontroller.HideRewardedAdDialog ();
		} else {
			// Any other close message leaves the dialog open and sets the panel status to 3. That
			// status is the only effect here on the non-abort path.
			GameManager._instance.UIcontroller.rewardBalloonPanel.status = 3;
		}
	}

	/// <summary>
	/// Branch order matters: the null check comes first, so the later checks can dereference
	/// resultBeforeSeeAd. An Ok status with a message other than CLOSE_FINISHED or CLOSE_ABORTED
	/// falls through to the final else and grants nothing.
	/// </summary>
	public override void GetReward ()
	{
		// No stored result yet, for example when GetReward runs before OnAdFinished. The reward is
		// still granted and reported as a timeout with reason "FyberError".
		if (resultBeforeSeeAd == null)
		{
			// Amount is getGoldOfLevel(level, false) × Bonuses.AllGold × the remote multiplier.
			// For example, 200 × 1.5 × 3 spawns 900 coins. The same product is recomputed for the
			// message on the next line, so the two expressions must change together.
			GameManager._instance.SpawnCoins (GameManager._instance.faseManager.getGoldOfLevel (GameManager._instance.level, false) * Bonuses.AllGold*RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier, false, false);
			// Toast text is "+" plus the formatted amount and the localized gold text, shown for 5
			// units. It uses the soft-currency sprite, and the final false separates currency
			// toasts from the power-up toasts, which pass true.
			PowerUpActivatedMessageManager.instance.AddMessage ("+" + GameManager._instance.formatBigNum (GameManager._instance.faseManager.getGoldOfLevel (GameManager._instance.level, false) * Bonuses.AllGold*RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier) + " " + LanguageManager.Instance.GetTextValue ("Gold.Message"), 5f, GameManager._instance.UIcontroller.rewardBalloonPanel.AD_SOFT_Sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, false);
			// Counted apart from the coin spawn above; every granting branch in this class calls
			// both.
			GameManager._instance.AddSoftFromVideo ();
			AnalyticsEventLauncher.NavigationVideoView("soft");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Timeout:Soft");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");
		}

		else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_FINISHED") {
			// Normal success path: Ok status with CLOSE_FINISHED. It grants the same coins as the
			// timeout and error paths but reports "Success".
			GameManager._instance.SpawnCoins (GameManager._instance.faseManager.getGoldOfLevel (GameManager._instance.level,false) * Bonuses.AllGold* RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier, false, false);
			PowerUpActivatedMessageManager.instance.AddMessage ("+" + GameManager._instance.formatBigNum (GameManager._instance.faseManager.getGoldOfLevel (GameManager._instance.level,false) * Bonuses.AllGold* RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier) + " " + LanguageManager.Instance.GetTextValue ("Gold.Message"), 5f, GameManager._instance.UIcontroller.rewardBalloonPanel.AD_SOFT_Sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, false);
			GameManager._instance.AddSoftFromVideo ();
			AnalyticsEventLauncher.NavigationVideoView("soft");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Success:Soft");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "Success");
		} else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_ABORTED") {

			// Ok status with an aborted close: nothing is granted, and only navigation,
			// exit-screen and failure events are sent.
			AnalyticsEventLauncher.NavigationVideoView("soft");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:Soft");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		} else if (resultBeforeSeeAd.Status == AdStatus.Error) {

			// An ad error still grants the full reward. Unlike the success and timeout paths, this
			// branch sends no NavigationVideoView event.
			GameManager._instance.SpawnCoins (GameManager._instance.faseManager.getGoldOfLevel (GameManager._instance.level,false) * Bonuses.AllGold* RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier, false, false);
			PowerUpActivatedMessageManager.instance.AddMessage ("+" + GameManager._instance.formatBigNum (GameManager._instance.faseManager.getGoldOfLevel (GameManager._instance.level,false) * Bonuses.AllGold * RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier) + " " + LanguageManager.Instance.GetTextValue ("Gold.Message"), 5f, GameManager._instance.UIcontroller.rewardBalloonPanel.AD_SOFT_Sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, false);
			GameManager._instance.AddSoftFromVideo ();
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Error:Soft");

			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");

		} else {

			// Every other combination, such as Ok with an unrecognized message, grants nothing and
			// is reported as incomplete.
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Incomplete:Soft");
			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		}

		// Runs after every branch, so the dialog closes whatever the outcome, even when
		// OnAdFinished already closed it on an abort.
		GameManager._instance.UIcontroller.HideRewardedAdDialog ();
	}
}

/// <summary>
/// Hard-currency variant that grants a fixed 5 diamonds. The same literal 5 appears in the spawn,
/// the toast text and the success analytics, so all of them must change together.
/// </summary>
public class RewardedAdCallbackHard : T_D_RewardedAdCallback
{
	/// <summary>
	/// Prize label for the reward and failure analytics. The exit-screen strings use "5hard"
	/// instead.
	/// </summary>
	private string rewardPrize = "Hard";

	public override void OnAdStarted (Ad ad)

	{
		Debug.Log ("OnAdStarted. Ad " + ad.AdFormat + " with placementId: " + ad.PlacementId + " has started");
	}

	public override void OnAdFinished (AdResult result)

	{
		Debug.Log ("OnAdFinished. Ad " + result.AdFormat + " finished with status: " + result.Status + " and message: "
		+ result.Message);

		resultBeforeSeeAd = result;

		// Same abort handling as the soft variant, with the "5hard" suffix on the exit-screen
		// event.
		if (resultBeforeSeeAd.Message == "CLOSE_ABORTED") {
			AnalyticsEventLauncher.NavigationVideoView("Clone");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:5hard");
			GameManager._instance.UIcontroller.HideRewardedAdDialog ();
		} else {
			GameManager._instance.UIcontroller.rewardBalloonPanel.status = 3;
		}
	}

	public override void GetReward ()
	{
		if (resultBeforeSeeAd == null)
		{
			// Timeout path: no stored result, yet the 5 diamonds are granted and the reason is
			// reported as "FyberError".
			GameManager._instance.SpawnDiamonds(5);

			PowerUpActivatedMessageManager.instance.AddMessage ("+" + 5 + " " + LanguageManager.Instance.GetTextValue ("Diamond.Message"), 5f, GameManager._instance.UIcontroller.rewardBalloonPanel.AD_HARD_Sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, false);
			// Counted apart from the diamond spawn above; every granting branch in this class
			// calls both.
			GameManager._instance.AddHardFromVideo ();
			AnalyticsEventLauncher.NavigationVideoView("5hard");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Timeout:5hard");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");
		}

		else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_FINISHED") {
			GameManager._instance.SpawnDiamonds (5);
			// Only the success branch sends GemsReward. The timeout and error paths also spawn 5
			// diamonds but skip this event.
			AnalyticsEventLauncher.GemsReward(5,"RewardedVideo","Reward");
			// Toast reads "+5" plus the localized diamond text, shown for 5 units with the
			// hard-currency sprite.
			PowerUpActivatedMessageManager.instance.AddMessage ("+" + 5 + " " + LanguageManager.Instance.GetTextValue ("Diamond.Message"), 5f, GameManager._instance.UIcontroller.rewardBalloonPanel.AD_HARD_Sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, false);
			GameManager._instance.AddHardFromVideo ();
			AnalyticsEventLauncher.NavigationVideoView("5hard");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Success:5hard");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "Success");
		} else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_ABORTED") {

			// Aborted close: no diamonds, only navigation, exit-screen and failure analytics.
			AnalyticsEventLauncher.NavigationVideoView("5hard");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:5hard");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		} else if (resultBeforeSeeAd.Status == AdStatus.Error) {

			// Error status still grants the 5 diamonds, without a navigation event.
			GameManager._instance.SpawnDiamonds(5);

			PowerUpActivatedMessageManager.instance.AddMessage ("+" + 5 + " " + LanguageManager.Instance.GetTextValue ("Diamond.Message"), 5f, GameManager._instance.UIcontroller.rewardBalloonPanel.AD_HARD_Sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, false);
			GameManager._instance.AddHardFromVideo ();
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Error:5hard");

			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");

		} else {

			// Unmatched outcome: nothing is granted.
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Incomplete:5hard");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		}

		// Always closes the dialog after the chosen branch.
		GameManager._instance.UIcontroller.HideRewardedAdDialog ();
	}
}

/// <summary>
/// Battle-cry variant: the reward activates a timed power-up instead of spawning currency.
/// </summary>
public class RewardedAdCallbackBattleCry : T_D_RewardedAdCallback
{
	/// <summary>
	/// Prize label used in the reward and failure analytics for this power-up.
	/// </summary>
	private string rewardPrize = "BattleCry";

	public override void OnAdStarted (Ad ad)

	{
		Debug.Log ("OnAdStarted. Ad " + ad.AdFormat + " with placementId: " + ad.PlacementId + " has started");
	}

	public override void OnAdFinished (AdResult result)

	{
		Debug.Log ("OnAdFinished. Ad " + result.AdFormat + " finished with status: " + result.Status + " and message: "
		+ result.Message);

		resultBeforeSeeAd = result;

		// The abort path mirrors the other variants: the navigation event is labelled "Clone", and
		// the dialog hides immediately.
		if (resultBeforeSeeAd.Message == "CLOSE_ABORTED") {
			AnalyticsEventLauncher.NavigationVideoView("Clone");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:BattleCry");
			GameManager._instance.UIcontroller.HideRewardedAdDialog ();
		} else {
			GameManager._instance.UIcontroller.rewardBalloonPanel.status = 3;
		}
	}

	public override void GetReward ()
	{
		if (resultBeforeSeeAd == null)
		{
			// Activates the power with both flags true. The same call is repeated in the success
			// and error branches.
			GameManager._instance.PWBattleCry.ActivatePower (true, true);

			// The damage multiplier is formatted with "P0", a whole-number percent. Under a
			// culture such as en-US, 0.5 becomes "50%". The toast stays up for GetDurationOnAd(),
			// and the final true marks it as a power-up toast.
			PowerUpActivatedMessageManager.instance.AddMessage (GameManager._instance.PWBattleCry.damageMultiplier.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.BattleCry.Message"), GameManager._instance.PWBattleCry.GetDurationOnAd (), GameManager._instance.PWBattleCry.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.NavigationVideoView("BattleCry");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Timeout:BattleCry");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");
		}

		else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_FINISHED") {
			// Success path: same activation and toast as the timeout path, reported as "Success".
			GameManager._instance.PWBattleCry.ActivatePower (true, true);

			PowerUpActivatedMessageManager.instance.AddMessage (GameManager._instance.PWBattleCry.damageMultiplier.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.BattleCry.Message"), GameManager._instance.PWBattleCry.GetDurationOnAd (), GameManager._instance.PWBattleCry.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.NavigationVideoView("BattleCry");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Success:BattleCry");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "Success");
		} else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_ABORTED") {
			// Aborted close activates nothing.
			AnalyticsEventLauncher.NavigationVideoView("BattleCry");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:BattleCry");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		} else if (resultBeforeSeeAd.Status == AdStatus.Error) {

			// Error status still activates the power-up, with no navigation event.
			GameManager._instance.PWBattleCry.ActivatePower (true, true);

			PowerUpActivatedMessageManager.instance.AddMessage ( GameManager._instance.PWBattleCry.damageMultiplier.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.BattleCry.Message"), GameManager._instance.PWBattleCry.GetDurationOnAd (), GameManager._instance.PWBattleCry.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Error:BattleCry");

			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");

		} else {
			// Unmatched outcome: no activation, reported as incomplete.
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Incomplete:BattleCry");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		}

		// Dialog is hidden whatever the outcome.
		GameManager._instance.UIcontroller.HideRewardedAdDialog ();
	}
}

/// <summary>
/// Midas variant: activates the gold-bonus power-up. Its toast uses the "PW.GodFavor.Message" text
/// key.
/// </summary>
public class RewardedAdCallbackMidas : T_D_RewardedAdCallback
{
	/// <summary>
	/// Prize label used in this class's reward and failure analytics.
	/// </summary>
	private string rewardPrize = "Midas";

	public override void OnAdStarted (Ad ad)

	{
		Debug.Log ("OnAdStarted. Ad " + ad.AdFormat + " with placementId: " + ad.PlacementId + " has started");
	}

	public override void OnAdFinished (AdResult result)

	{
		Debug.Log ("OnAdFinished. Ad " + result.AdFormat + " finished with status: " + result.Status + " and message: "
		+ result.Message);

		resultBeforeSeeAd = result;

		// Aborted close hides the dialog here, before GetReward runs.
		if (resultBeforeSeeAd.Message == "CLOSE_ABORTED") {
			AnalyticsEventLauncher.NavigationVideoView("Clone");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:Midas");
			GameManager._instance.UIcontroller.HideRewardedAdDialog ();
		} else {
			GameManager._instance.UIcontroller.rewardBalloonPanel.status = 3;
		}
	}

	public override void GetReward ()
	{
		if (resultBeforeSeeAd == null)
		{
			// Granted even with no stored result, and reported as a timeout.
			GameManager._instance.PWHandOfMidas.ActivatePower (true, true);

			// Unlike the other power-up variants, the toast duration comes from GetDuration()
			// rather than GetDurationOnAd(). goldBonus is shown as a whole percent, so 0.25
			// becomes "25%" under en-US.
			PowerUpActivatedMessageManager.instance.AddMessage (GameManager._instance.PWHandOfMidas.goldBonus.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.GodFavor.Message"), GameManager._instance.PWHandOfMidas.GetDuration (), GameManager._instance.PWHandOfMidas.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.NavigationVideoView("Midas");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Timeout:Midas");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");
		}

		else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_FINISHED") {
			// Success: Ok status with CLOSE_FINISHED.
			GameManager._instance.PWHandOfMidas.ActivatePower (true, true);

			PowerUpActivatedMessageManager.instance.AddMessage (GameManager._instance.PWHandOfMidas.goldBonus.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.GodFavor.Message"), GameManager._instance.PWHandOfMidas.GetDuration (), GameManager._instance.PWHandOfMidas.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.NavigationVideoView("Midas");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Success:Midas");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "Success");
		} else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_ABORTED") {

			// Aborted close: no activation.
			AnalyticsEventLauncher.NavigationVideoView("Midas");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:Midas");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		} else if (resultBeforeSeeAd.Status == AdStatus.Error) {

			// Error status still activates the bonus.
			GameManager._instance.PWHandOfMidas.ActivatePower (true, true);

			PowerUpActivatedMessageManager.instance.AddMessage ( GameManager._instance.PWHandOfMidas.goldBonus.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.GodFavor.Message"), GameManager._instance.PWHandOfMidas.GetDuration (), GameManager._instance.PWHandOfMidas.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Error:Midas");

			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");

		} else {

			// Unmatched outcome: nothing is activated.
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Incomplete:Midas");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		}

		// Closes the dialog after every branch.
		GameManager._instance.UIcontroller.HideRewardedAdDialog ();
	}
}

/// <summary>
/// Critical-hit variant: activates the critical power-up, and the toast shows its
/// criticalMultiplier.
/// </summary>
public class RewardedAdCallbackCritical : T_D_RewardedAdCallback
{
	/// <summary>
	/// Prize label used in this class's reward and failure analytics.
	/// </summary>
	private string rewardPrize = "Critical";

	public override void OnAdStarted (Ad ad)

	{
		Debug.Log ("OnAdStarted. Ad " + ad.AdFormat + " with placementId: " + ad.PlacementId + " has started");
	}

	public override void OnAdFinished (AdResult result)

	{
		Debug.Log ("OnAdFinished. Ad " + result.AdFormat + " finished with status: " + result.Status + " and message: "
		+ result.Message);

		resultBeforeSeeAd = result;

		// Abort handling matches the other subclasses apart from the exit-screen suffix.
		if (resultBeforeSeeAd.Message == "CLOSE_ABORTED") {
			AnalyticsEventLauncher.NavigationVideoView("Clone");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:Critical");
			GameManager._instance.UIcontroller.HideRewardedAdDialog ();
		} else {
			GameManager._instance.UIcontroller.rewardBalloonPanel.status = 3;
		}
	}

	public override void GetReward ()
	{
		if (resultBeforeSeeAd == null)
		{
			// Timeout path grants the power-up despite having no stored result.
			GameManager._instance.PWCriticalPower.ActivatePower (true, true);

			// criticalMultiplier is shown as a whole percent. The toast lasts GetDurationOnAd(),
			// the same duration source as battle cry and player damage.
			PowerUpActivatedMessageManager.instance.AddMessage (GameManager._instance.PWCriticalPower.criticalMultiplier.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.Critical.Message"), GameManager._instance.PWCriticalPower.GetDurationOnAd(), GameManager._instance.PWCriticalPower.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.NavigationVideoView("Critical");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Timeout:Critical");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");
		}

		else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_FINISHED") {
			// Success path, reported as "Success".
			GameManager._instance.PWCriticalPower.ActivatePower (true, true);

			PowerUpActivatedMessageManager.instance.AddMessage (GameManager._instance.PWCriticalPower.criticalMultiplier.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.Critical.Message"), GameManager._instance.PWCriticalPower.GetDurationOnAd(), GameManager._instance.PWCriticalPower.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.NavigationVideoView("Critical");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Success:Critical");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "Success");
		} else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_ABORTED") {

			// Aborted close: analytics only.
			AnalyticsEventLauncher.NavigationVideoView("Critical");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:Critical");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		} else if (resultBeforeSeeAd.Status == AdStatus.Error) {

			// Error status still grants the power-up.
			GameManager._instance.PWCriticalPower.ActivatePower (true, true);

			PowerUpActivatedMessageManager.instance.AddMessage ( GameManager._instance.PWCriticalPower.criticalMultiplier.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.Critical.Message"), GameManager._instance.PWCriticalPower.GetDurationOnAd(), GameManager._instance.PWCriticalPower.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Error:Critical");

			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");

		} else {
			// Unmatched outcome: nothing is granted.
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Incomplete:Critical");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		}

		// Dialog closed after every outcome.
		GameManager._instance.UIcontroller.HideRewardedAdDialog ();
	}
}

/// <summary>
/// Player-damage variant: activates the damage power-up. Its toast uses the "PW.DamageYami.Message"
/// text key.
/// </summary>
public class RewardedAdCallbackPlayerDamage : T_D_RewardedAdCallback
{
	/// <summary>
	/// Prize label used in this class's reward and failure analytics.
	/// </summary>
	private string rewardPrize = "PlayerDamage";

	public override void OnAdStarted (Ad ad)

	{
		Debug.Log ("OnAdStarted. Ad " + ad.AdFormat + " with placementId: " + ad.PlacementId + " has started");
	}

	public override void OnAdFinished (AdResult result)

	{
		Debug.Log ("OnAdFinished. Ad " + result.AdFormat + " finished with status: " + result.Status + " and message: "
		+ result.Message);

		resultBeforeSeeAd = result;

		// An aborted close hides the dialog at once. Any other close message sets the panel status
		// to 3.
		if (resultBeforeSeeAd.Message == "CLOSE_ABORTED") {
			AnalyticsEventLauncher.NavigationVideoView("Clone");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:PlayerDamage");
			GameManager._instance.UIcontroller.HideRewardedAdDialog ();
		} else {
			GameManager._instance.UIcontroller.rewardBalloonPanel.status = 3;
		}
	}

	public override void GetReward ()
	{
		if (resultBeforeSeeAd == null)
		{
			// Timeout path: activated even though no result has been stored.
			GameManager._instance.PWPlayerDamage.ActivatePower (true, true);

			// damageMultiplier is rendered with "P0" and shown for GetDurationOnAd().
			PowerUpActivatedMessageManager.instance.AddMessage (GameManager._instance.PWPlayerDamage.damageMultiplier.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.DamageYami.Message"), GameManager._instance.PWPlayerDamage.GetDurationOnAd (), GameManager._instance.PWPlayerDamage.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.NavigationVideoView("PlayerDamage");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Timeout:PlayerDamage");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");
		}
		else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_FINISHED") {
			// Success path: same activation, reported as "Success".
			GameManager._instance.PWPlayerDamage.ActivatePower (true, true);

			PowerUpActivatedMessageManager.instance.AddMessage (GameManager._instance.PWPlayerDamage.damageMultiplier.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.DamageYami.Message"), GameManager._instance.PWPlayerDamage.GetDurationOnAd (), GameManager._instance.PWPlayerDamage.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.NavigationVideoView("PlayerDamage");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Success:PlayerDamage");
			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "Success");
		} else if (resultBeforeSeeAd.Status == AdStatus.Ok && resultBeforeSeeAd.Message == "CLOSE_ABORTED") {

			// Aborted close grants nothing.
			AnalyticsEventLauncher.NavigationVideoView("PlayerDamage");
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Aborted:PlayerDamage");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		} else if (resultBeforeSeeAd.Status == AdStatus.Error) {

			// Error status still activates the power-up, with no navigation event.
			GameManager._instance.PWPlayerDamage.ActivatePower (true, true);

			PowerUpActivatedMessageManager.instance.AddMessage ( GameManager._instance.PWPlayerDamage.damageMultiplier.ToString ("P0")  + " " + LanguageManager.Instance.GetTextValue ("PW.DamageYami.Message"), GameManager._instance.PWPlayerDamage.GetDurationOnAd (), GameManager._instance.PWPlayerDamage.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Error:PlayerDamage");

			AnalyticsEventLauncher.BalloonVideoReward (rewardPrize, "FyberError");

		} else {
			// Unmatched outcome: no activation.
			AnalyticsEventLauncher.BalloonExitScreen(true, "Video_Incomplete:PlayerDamage");

			AnalyticsEventLauncher.BalloonVideoFail (rewardPrize, "Incomplete");
		}

		// Dialog hidden regardless of the branch taken.
		GameManager._instance.UIcontroller.HideRewardedAdDialog ();
	}
}
