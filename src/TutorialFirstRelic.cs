/*
 * Teaches relics the first time the relic count changes, or at once if a relic is already owned.
 * The subscribed flag keeps the RelicsChanged handler attached at most once, and the handler
 * unsubscribes after its first call. Once Show succeeds, Update checks every frame whether
 * ArtifactPanel is active. It switches between step 2 (panel open) and step 1 (panel closed) until
 * Hide clears TutorialStarted.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialFirstRelic : BaseTutorial
{
    public List<GameObject> UX_FirstRelicPaso1;
    public List<GameObject> UX_FirstRelicPaso2;
    public GameObject ArtifactPanel;
    /// <summary>
    /// Tracks whether _instance_RelicsChanged is attached, so repeated Suscribe or Unsuscribe calls
    /// do not add or remove it twice.
    /// </summary>
    public bool subscribed;
    private bool TutorialStarted = false;
    /// <summary>
    /// Hide never resets this flag, so the continue event is sent at most once per component
    /// instance.
    /// </summary>
    private bool analyticsPaso2Send = false;

    // Use this for initialization
    public void Awake()
    {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstRelic))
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
        if (!subscribed)
        {
            GameManager._instance.RelicsChanged += _instance_RelicsChanged;
            subscribed = true;
        }
        // A player who already owns relics gets the tutorial straight away instead of waiting for
        // the next change.
        if (GameManager._instance.relics > 0)
        {
            _instance_RelicsChanged();
        }
    }

    void _instance_RelicsChanged()
    {
        // Show runs before Unsuscribe, so even when TutorialManager declines the display the
        // handler is detached and will not try again.
        Show();
        Unsuscribe();
    }

    public override void Unsuscribe()
    {
        base.Unsuscribe();
        if (subscribed)
        {
            GameManager._instance.RelicsChanged -= _instance_RelicsChanged;
            subscribed = false;
        }
    }

    public override void Show()
    {
        if (TutorialManager.instance == null)
        {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.FirstRelic);
            return;
        }
        if (!TutorialManager.instance.Show(this.tutorial))
        {
            return;
        }
        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
        AnalyticsEventLauncher.Tutorial("1", "start_first_relic");
        TutorialStarted = true;
        UX_FirstRelicPaso1.ForEach(e => { e.SetActive(true); });
        // Jumps straight to step 2 if the artifacts panel is already open when the tutorial
        // starts.
        if (ArtifactPanel.activeSelf) { GoToStep(2); }
    }

    public override void Hide(bool onFinish = false)
    {
        AudioController.instance.SetMaster(1f);
        UX_FirstRelicPaso1.ForEach(e => { e.SetActive(false); });
        UX_FirstRelicPaso2.ForEach(e => { e.SetActive(false); });
        TutorialStarted = false;
        if (onFinish)
        {
            AnalyticsEventLauncher.Tutorial("3", "end_first_relic");
        }
        base.Hide(onFinish);
    }


    public override void GoToStep(int step)
    {
        base.GoToStep(step);
        if (step == 2)
        {
            UX_FirstRelicPaso1.ForEach(e => { e.SetActive(false); });
            UX_FirstRelicPaso2.ForEach(e => { e.SetActive(true); });
            if (!analyticsPaso2Send)
            {
                AnalyticsEventLauncher.Tutorial("2", "continue_first_relic");
                analyticsPaso2Send = true;
            }

        }
        if (step == 1)
        {
            UX_FirstRelicPaso1.ForEach(e => { e.SetActive(true); });
            UX_FirstRelicPaso2.ForEach(e => { e.SetActive(false); });
        }
    }


    /// <summary>
    /// Runs every frame: with the panel open it calls GoToStep(2), otherwise GoToStep(1), so
    /// closing the panel returns the player to step 1.
    /// </summary>
    void Update()
    {
        if (TutorialStarted == true)
        {
            if (ArtifactPanel.activeSelf)
            {
                GoToStep(2);
            }
            else
            {
                GoToStep(1);
            }
        }
    }
}
