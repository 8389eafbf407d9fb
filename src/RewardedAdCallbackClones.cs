/*
 * Handles a rewarded video ad whose reward activates the Clone power-up. OnAdFinished stores the
 * ad result in the inherited resultBeforeSeeAd, and then either closes the reward dialog at once
 * on an abort or sets the balloon panel status to 3. GetReward later reads that stored result to
 * decide whether to activate the power and which analytics events to log. A missing result, a
 * finished ad and an Error status all grant the reward, while an Ok abort or any other result only
 * logs a failure. Every path through GetReward ends by hiding the reward dialog.
 */
using UnityEngine;
using FyberPlugin;


public class RewardedAdCallbackClones : T_D_RewardedAdCallback
{
    /// <summary>
    /// Reward name sent as rewardPrize in the analytics reward and failure events.
    /// </summary>
    string rewardPrize = "Clone";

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

        this.resultBeforeSeeAd = result;

        // Only the message is checked here, whatever the status; any result other than an abort
        // moves the balloon panel to status 3.
        if (this.resultBeforeSeeAd.Message == "CLOSE_ABORTED")
        {
            AnalyticsEventLauncher.NavigationVideoView("Clone");
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Aborted:" + "Clone");

            GameManager._instance.UIcontroller.HideRewardedAdDialog();
        }
        else
        {
            GameManager._instance.UIcontroller.rewardBalloonPanel.status = 3;
          
        }

    }

    public override void GetReward()
    {

        // With no result stored, the power is still granted and the outcome is reported as a
        // timeout with the reason "FyberError".
        if (resultBeforeSeeAd == null)
        {
            GameManager._instance.PWClone.ActivatePower(true, true);
            // The message joins the localized clone text, the power's hits-per-second and the
            // "times per second" text, and is shown for the ad duration with the clone and balloon
            // sprites.
            PowerUpActivatedMessageManager.instance.AddMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("PW.Clon.Message") + " " + GameManager._instance.PWClone.hitsPerSecond + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("TimesPerSec"),
        GameManager._instance.PWClone.GetDurationOnAd(),
        GameManager._instance.PWClone.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);

            AnalyticsEventLauncher.NavigationVideoView("Clone");
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Timeout:" + "Clone");
            AnalyticsEventLauncher.BalloonVideoReward(rewardPrize: rewardPrize, rewardReason: "FyberError");
        }
        else if (this.resultBeforeSeeAd.Status == AdStatus.Ok && this.resultBeforeSeeAd.Message == "CLOSE_FINISHED")
        {
            //report reward
            GameManager._instance.PWClone.ActivatePower(true, true);
            PowerUpActivatedMessageManager.instance.AddMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("PW.Clon.Message") + " " + GameManager._instance.PWClone.hitsPerSecond + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("TimesPerSec"),
        GameManager._instance.PWClone.GetDurationOnAd(),
        GameManager._instance.PWClone.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);

            AnalyticsEventLauncher.NavigationVideoView("Clone");
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Success:" + "Clone");
            AnalyticsEventLauncher.BalloonVideoReward(rewardPrize: rewardPrize, rewardReason: "Success");
        }
        else if (this.resultBeforeSeeAd.Status == AdStatus.Ok && this.resultBeforeSeeAd.Message == "CLOSE_ABORTED")
        {
            AnalyticsEventLauncher.NavigationVideoView("Clone");
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Aborted:" + "Clone");
            AnalyticsEventLauncher.BalloonVideoFail(rewardPrize: rewardPrize, rewardReasonFail: "Incomplete");
        }
        else if (this.resultBeforeSeeAd.Status == AdStatus.Error)
        {
            //we give the award anyway
            GameManager._instance.PWClone.ActivatePower(true, true);
            PowerUpActivatedMessageManager.instance.AddMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("PW.Clon.Message") + " " + GameManager._instance.PWClone.hitsPerSecond + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("TimesPerSec"),
            GameManager._instance.PWClone.GetDurationOnAd(),
            GameManager._instance.PWClone.image.sprite, GameManager._instance.UIcontroller.rewardBalloonPanel.Balloon_Sprite, true);

            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Error:" + "Clone");
            AnalyticsEventLauncher.BalloonVideoReward(rewardPrize: rewardPrize, rewardReason: "FyberError");
        }
        else
        {

            // Catches every remaining combination, such as an Ok status whose message is neither
            // finished nor aborted.
            AnalyticsEventLauncher.BalloonExitScreen(continueButton: true, exitPosition: "Video_Incomplete:" + "Clone");
            AnalyticsEventLauncher.BalloonVideoFail(rewardPrize: rewardPrize, rewardReasonFail: "Incomplete");
        }


        // Runs after whichever branch was taken, rewarded or not.
        GameManager._instance.UIcontroller.HideRewardedAdDialog();
    }
}
