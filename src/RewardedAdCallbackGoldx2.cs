/*
 * Handles a rewarded video ad whose reward doubles gold through GameManager's Goldx2Ad.
 * OnAdFinished stores the result in the inherited resultBeforeSeeAd, closes the dialog on an abort
 * and otherwise sets the balloon panel status to 3. GetReward later branches on that stored result
 * in the same way as the other rewarded-ad callbacks. A missing result, a finished ad and an Error
 * status all activate Goldx2Ad and show a "+100%" message for its duration, while other results
 * only log a failure. Analytics in OnAdFinished use the label "Goldx2Ad", but GetReward's exit
 * positions use "Soft".
 */
using UnityEngine;
using FyberPlugin;

public class RewardedAdCallbackGoldx2 : T_D_RewardedAdCallback
{
    /// <summary>
    /// Reward name passed as rewardPrize to the analytics reward and failure calls.
    /// </summary>
    string rewardPrize = "Goldx2";
    public override void OnAdStarted(Ad ad)
    {
        Debug.Log("OnAdStarted. Ad " + ad.AdFormat + " with placementId: " +
            ad.PlacementId + " has started");
        // Keep watching ad
    }

    public override void OnAdFinished(AdResult result)
    {
        Debug.Log("OnAdFinished. Ad " + result.AdFormat + " finished with status: " +
            result.Status + " and message: " + result.Message);
        Debug.Log("RESULT IS NULL?: " + (result == null) + " - RESULT: " + result);

        this.resultBeforeSeeAd = result;

        // Only the message decides this branch; any status carrying an abort message closes the
        // dialog right away.
        if (this.resultBeforeSeeAd.Message == "CLOSE_ABORTED")
        {
            AnalyticsEventLauncher.NavigationVideoView("Goldx2Ad");
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Aborted:" + "Goldx2Ad");

            GameManager._instance.UIcontroller.HideRewardedAdDialog();
        }
        else
        {
            GameManager._instance.UIcontroller.rewardBalloonPanel.status = 3;

        }

    }

    public override void GetReward()
    {
        // With no stored result the reward is still granted and reported as a timeout; this branch
        // logs no NavigationVideoView.
        if (resultBeforeSeeAd == null)
        {
            GameManager._instance.Goldx2Ad.GetReward_And_Active();
            // Shows the localized double-gold text prefixed with "+100%", lasting
            // Goldx2Ad.duration, with the gold and chest sprites from the balloon panel.
            PowerUpActivatedMessageManager.instance.AddMessage(
          "+100% " + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.Goldx2Ad.Message"),
          GameManager._instance.Goldx2Ad.duration,
          GameManager._instance.UIcontroller.rewardBalloonPanel.AD_GOLDx2_Sprite,
          GameManager._instance.UIcontroller.rewardBalloonPanel.Chest_Sprite,
          true);

            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Timeout:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoReward(rewardPrize: rewardPrize, rewardReason: "FyberError");
        }
        else if (this.resultBeforeSeeAd.Status == AdStatus.Ok && this.resultBeforeSeeAd.Message == "CLOSE_FINISHED")
        {
            //report reward
            GameManager._instance.Goldx2Ad.GetReward_And_Active();
            PowerUpActivatedMessageManager.instance.AddMessage(
          "+100% " + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.Goldx2Ad.Message"),
          GameManager._instance.Goldx2Ad.duration,
          GameManager._instance.UIcontroller.rewardBalloonPanel.AD_GOLDx2_Sprite,
          GameManager._instance.UIcontroller.rewardBalloonPanel.Chest_Sprite,
          true);


            // NavigationVideoView gets the lowercase label "soft" here, while the exit position
            // uses "Soft".
            AnalyticsEventLauncher.NavigationVideoView("soft");
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Success:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoReward(rewardPrize: rewardPrize, rewardReason: "Success");
        }
        else if (this.resultBeforeSeeAd.Status == AdStatus.Ok && this.resultBeforeSeeAd.Message == "CLOSE_ABORTED")
        {
            // Reached only when the status is Ok and the message is an abort, so nothing is
            // granted and a failure is logged.
            AnalyticsEventLauncher.NavigationVideoView("soft");
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Aborted:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoFail(rewardPrize: rewardPrize, rewardReasonFail: "Incomplete");
        }
        else if (this.resultBeforeSeeAd.Status == AdStatus.Error)
        {
            //we give the award anyway
            GameManager._instance.Goldx2Ad.GetReward_And_Active();
            PowerUpActivatedMessageManager.instance.AddMessage(
          "+100% " + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.Goldx2Ad.Message"),
          GameManager._instance.Goldx2Ad.duration,
          GameManager._instance.UIcontroller.rewardBalloonPanel.AD_GOLDx2_Sprite,
          GameManager._instance.UIcontroller.rewardBalloonPanel.Chest_Sprite,
          true);

            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Error:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoReward(rewardPrize: rewardPrize, rewardReason: "FyberError");
        }
        else
        {

            // Catches every remaining combination, such as an Ok status with a message other than
            // finished or aborted.
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Incomplete:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoFail(rewardPrize: rewardPrize, rewardReasonFail: "Incomplete");
        }
      
        // Hides the dialog after every branch, whether or not a reward was given.
        GameManager._instance.UIcontroller.HideRewardedAdDialog();
    }
}
