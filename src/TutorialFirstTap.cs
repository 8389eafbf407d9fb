/*
 * Shows the first-tap tutorial as soon as the component wakes, unless the TapMonster tutorial is
 * stored as completed. Tap passes a tap on to GameManager and finishes the tutorial in a single
 * step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialFirstTap : BaseTutorial
{

    public List<GameObject> UX_FirstTap;

    // Use this for initialization


    public void Awake()
    {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.TapMonster))
        {
            Hide(false);
        }
        else
        {
            Suscribe();
        }
    }

    /// <summary>
    /// Attaches no events and skips base.Suscribe; for this tutorial, subscribing means showing
    /// immediately.
    /// </summary>
    public override void Suscribe()
    {
        Show();

    }

    public override void Show()
    {
        if (TutorialManager.instance == null)
        {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.TapMonster);
            return;
        }
        if (!TutorialManager.instance.Show(this.tutorial))
        {
            return;
        }
        AnalyticsEventLauncher.FTUE("4:start_tutorial_tap");
        AnalyticsEventLauncher.Tutorial("1", "start_first_tap");
        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AudioController.instance.SetMaster(SoundVolumeWhenActive);

        UX_FirstTap.ForEach(go => { go.SetActive(true); });
    }

    /// <summary>
    /// Only a finishing call sends the FTUE and tutorial end events, and it sends both.
    /// </summary>
    public override void Hide(bool onFinish = false)
    {
        AudioController.instance.SetMaster(1f);
        UX_FirstTap.ForEach(go => { go.SetActive(false); });

        if (onFinish)
        {
            AnalyticsEventLauncher.FTUE("5:end_tutorial_tap");
            AnalyticsEventLauncher.Tutorial("2", "end_first_tap");
        }

        base.Hide(onFinish);
    }

    /// <summary>
    /// Forwards the tap with false before the finishing Hide, so the tap still reaches the game
    /// while the tutorial ends.
    /// </summary>
    public void Tap()
    {
        GameManager._instance.Tap(false);
        Hide(true);
    }
}
