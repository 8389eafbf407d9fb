/*
 * Handles a rewarded video ad whose reward calls GameManager.ReduceCooldown with the fixed value
 * 600. OnAdFinished stores the result in the inherited resultBeforeSeeAd, and either closes the
 * dialog on an abort or sets the balloon panel status to 3. GetReward grants on a missing result,
 * on a finished Ok result and on any Error status, and otherwise logs a failure. Unlike the other
 * rewarded-ad callbacks, no power-up message is shown when the reward is granted.
 */
using UnityEngine;
using FyberPlugin;

public class RewardedAdCallbackReduceCooldown : T_D_RewardedAdCallback
{
    /// <summary>
    /// Reward name passed as rewardPrize to the analytics reward and failure calls.
    /// </summary>
    string rewardPrize = "ReduceCooldown";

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

        // An abort message closes the dialog whatever the status; any other result sets status 3
        // and waits for GetReward.
        if (this.resultBeforeSeeAd.Message == "CLOSE_ABORTED")
        {
            AnalyticsEventLauncher.NavigationVideoView("ReduceCooldown");
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Aborted:" + "ReduceCooldown");

            GameManager._instance.UIcontroller.HideRewardedAdDialog();
        }
        else
        {
            GameManager._instance.UIcontroller.rewardBalloonPanel.status = 3;

        }
    }

    public override void GetReward()
    {
        // With no stored result, the cooldown is still reduced and the outcome is reported as a
        // timeout; this is the only branch here that logs a NavigationVideoView.
        if (resultBeforeSeeAd == null)
        {
            GameManager._instance.ReduceCooldown(600);

            AnalyticsEventLauncher.NavigationVideoView("soft");
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Timeout:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoReward(rewardPrize: rewardPrize, rewardReason: "FyberError");

            
        }
        else if (this.resultBeforeSeeAd.Status == AdStatus.Ok && this.resultBeforeSeeAd.Message == "CLOSE_FINISHED")
        {
            //report reward
            GameManager._instance.ReduceCooldown(600);
           
            // Exit positions in this class use the label "Soft", while the rewardPrize field is
            // "ReduceCooldown".
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Success:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoReward(rewardPrize: rewardPrize, rewardReason: "Success");
        }
        else if (this.resultBeforeSeeAd.Status == AdStatus.Ok && this.resultBeforeSeeAd.Message == "CLOSE_ABORTED")
        {
            // Reached only for an Ok status with an abort message, so the cooldown is left
            // unchanged.
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Aborted:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoFail(rewardPrize: rewardPrize, rewardReasonFail: "Incomplete");

        }
        else if (this.resultBeforeSeeAd.Status == AdStatus.Error)
        {
            //we give the award anyway
            GameManager._instance.ReduceCooldown(600);

            // An Error status reduces the cooldown whatever the message is.
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Error:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoReward(rewardPrize: rewardPrize, rewardReason: "FyberError");
        }
        else
        {
            // Catches every remaining combination, such as an Ok status whose message is neither
            // finished nor aborted.
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Incomplete:" + "Soft");
            AnalyticsEventLauncher.BalloonVideoFail(rewardPrize: rewardPrize, rewardReasonFail: "Incomplete");
        }

       
       
        // Runs after every branch, so the dialog closes whether or not the reward was given.
        GameManager._instance.UIcontroller.HideRewardedAdDialog();
    }
}
