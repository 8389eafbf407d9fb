/*
 * Two-step tutorial triggered by GameManager's PendingGold_Event, which Awake subscribes to unless
 * the tutorial is completed. Each event calls Show, which needs TutorialManager to accept the
 * tutorial. Show then hides other panels, lowers master volume and shows the step-1 objects.
 * GoToStep swaps step 1 for step 2 for any step number. Hide restores volume and hides both steps.
 * It does not call Unsuscribe or Finish itself, but passes onFinish on to base.Hide.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialOfflineGold : BaseTutorial {
    public List<GameObject> UX_OfflineGold_Paso1;
    public List<GameObject> UX_OfflineGold_Paso2;

    public void Awake() {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.OfflineGold)) {
            Hide();
        } else {
            Suscribe();
        }
    }
    

    public override void Suscribe() {
        base.Suscribe();
        GameManager._instance.PendingGold_Event += _instance_PendingGold_Event;


    }
    public void _instance_PendingGold_Event() {
        Show();
    }
    public override void Unsuscribe() {
        base.Unsuscribe();
        GameManager._instance.PendingGold_Event -= _instance_PendingGold_Event;
    }
    public override void Show() {
        if (TutorialManager.instance == null) {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.OfflineGold);
            return;
        }
        if (!TutorialManager.instance.Show(tutorial))
            return;
        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
        AnalyticsEventLauncher.Tutorial("1", "start_first_offlineGold");
        UX_OfflineGold_Paso1.ForEach(e => e.SetActive(true));
    }
    public override void GoToStep(int step) {
        base.GoToStep(step);
        UX_OfflineGold_Paso1.ForEach(e => e.SetActive(false));
        UX_OfflineGold_Paso2.ForEach(e => e.SetActive(true));
        AnalyticsEventLauncher.Tutorial("2", "continue_first_offlineGold");
        // The swap above has already happened by now; this check only logs when the step is not 2.
        if (step != 2) {
            Debug.LogError("Esto puede estar saliendo mal");
        }
    }
    public override void Hide(bool onFinish = false) {
        AudioController.instance.SetMaster(1.0f);
        UX_OfflineGold_Paso1.ForEach(e => e.SetActive(false));
        UX_OfflineGold_Paso2.ForEach(e => e.SetActive(false));
        if (onFinish) {
            AnalyticsEventLauncher.Tutorial("3", "end_first_offlineGold");
        }
        // base.Hide runs last, after the step objects are hidden, and is the only call here that
        // receives onFinish.
        base.Hide(onFinish);
    }
}
