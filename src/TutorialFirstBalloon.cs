/*
 * Shows a one-step tutorial each time a balloon is launched, unless the tutorial is stored as
 * completed. Show and Hide switch the step-1 objects and the master volume. Start analytics go out
 * only when TutorialManager accepts the display, and end analytics only when a hide finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialFirstBalloon : BaseTutorial
{
    public List<GameObject> UX_FirstBalloonPaso1;

    public void Awake()
    {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstBalloon))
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
        GameManager._instance.LaunchBalloon += _instance_LaunchBalloon;
    }

    /// <summary>
    /// Fires on every LaunchBalloon event while subscribed; the TutorialManager.Show check inside
    /// Show decides whether anything appears.
    /// </summary>
    void _instance_LaunchBalloon()
    {
        Show();
    }

    public override void Unsuscribe()
    {
        base.Unsuscribe();
        GameManager._instance.LaunchBalloon -= _instance_LaunchBalloon;
    }

    public override void Show()
    {
        if (TutorialManager.instance == null)
        {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.FirstBalloon);
            return;
        }
        if (!TutorialManager.instance.Show(this.tutorial))
        {
            return;
        }
        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
        AnalyticsEventLauncher.FTUE("49:start_tutorial_balloon");
        AnalyticsEventLauncher.Tutorial("1", "start_first_balloon");
        UX_FirstBalloonPaso1.ForEach(e => { e.SetActive(true); });
    }

    /// <summary>
    /// Restores full volume and hides the step on every call; the FTUE and tutorial end events are
    /// sent only when onFinish is true.
    /// </summary>
    public override void Hide(bool onFinish = false)
    {
        AudioController.instance.SetMaster(1f);
        UX_FirstBalloonPaso1.ForEach(e => { e.SetActive(false); });
        if (onFinish)
        {
       
            AnalyticsEventLauncher.FTUE("50:end_tutorial_balloon");
            AnalyticsEventLauncher.Tutorial("2", "end_first_balloon");
        }

        base.Hide(onFinish);
    }
}
