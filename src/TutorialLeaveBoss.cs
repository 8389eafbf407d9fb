/*
 * Shows the leave-boss tutorial when the player leaves or loses a boss fight, unless the tutorial
 * is already completed. LeaveBoss_Event and LoseBoss_Event both call the same handler, and
 * Unsuscribe detaches it from both events.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialLeaveBoss : BaseTutorial {

    public List<GameObject> UX_LeaveBoss;

    // Use this for initialization

    public void Awake()
    {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.LeaveBoss))
        {
            Hide(false);
        }
        else
        {
            Suscribe();
        }
    }

    public override void Suscribe()
    {
        base.Suscribe();
        GameManager._instance.LeaveBoss_Event += _instance_LeaveBoss_Event;
        GameManager._instance.LoseBoss_Event += _instance_LeaveBoss_Event;
    }

    /// <summary>
    /// Shows on every leave or loss while subscribed; whether the tutorial actually appears is left
    /// to the TutorialManager.Show check.
    /// </summary>
    void _instance_LeaveBoss_Event()
    {
        Show();
    }

    public override void Unsuscribe()
    {
        base.Unsuscribe();
        GameManager._instance.LeaveBoss_Event -= _instance_LeaveBoss_Event;
        GameManager._instance.LoseBoss_Event -= _instance_LeaveBoss_Event;
    }

    /// <summary>
    /// On success the order is: close other panels, lower volume, send start analytics, then
    /// activate the UI.
    /// </summary>
    public override void Show()
    {
        if (TutorialManager.instance == null)
        {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.LeaveBoss);
            return;
        }
        if (!TutorialManager.instance.Show(this.tutorial))
        {
            return;
        }
        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
        AnalyticsEventLauncher.Tutorial("1", "start_first_leaveBoss");
        UX_LeaveBoss.ForEach(e => { e.SetActive(true); });

    }

    /// <summary>
    /// Restores full master volume and hides the UI on every call; the end analytics are sent only
    /// on finish, before base.Hide.
    /// </summary>
    public override void Hide(bool onFinish = false)
    {
        AudioController.instance.SetMaster(1f);
        UX_LeaveBoss.ForEach(e => { e.SetActive(false); });
        if (onFinish)
        {
            AnalyticsEventLauncher.Tutorial("2", "end_first_leaveBoss");
        }
        base.Hide(onFinish);
    }

}
