/*
 * Tutorial shown when the hero keyed "Vivi" is bought. Awake skips it if it is already completed;
 * otherwise it subscribes to HeroManager's BuyNewHero_Event. Show needs a TutorialManager that
 * accepts the tutorial. It then hides other panels, lowers master volume, shows the step-1 objects
 * and logs analytics. Hide reverses this, unsubscribes, and finishes the tutorial when onFinish is
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TutorialNextHeroIsFusion : BaseTutorial {
    public PinchZoomGesture zoomPG;
    public List<GameObject> UX_NextHeroFusion_Paso1;
    public bool currentlyShowing;
    public void Awake() {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.NextHeroIsFusion)) {
            Hide();
        } else {
            Suscribe();
        }
    }
    
    public override void Suscribe() {
        base.Suscribe();
        HeroManager.instance.BuyNewHero_Event += instance_BuyNewHero_Event;
    }

    void instance_BuyNewHero_Event(string HeroKey) {
        // Only a purchase with this exact key triggers the tutorial.
        if (HeroKey == "Vivi")
            Show();
    }
    public override void Unsuscribe() {
        base.Unsuscribe();
        HeroManager.instance.BuyNewHero_Event -= instance_BuyNewHero_Event;

    }
    public override void Show() {
        if (TutorialManager.instance == null) {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.FirstFusion);
            return;
        }
        if (!TutorialManager.instance.Show(tutorial))
            return;
        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
        AnalyticsEventLauncher.Tutorial("1", "start_first_panel");
        UX_NextHeroFusion_Paso1.ForEach(e => e.SetActive(true));
        currentlyShowing = true;
    }
    /// <summary>
    /// Coroutine that waits 0.4 seconds, then starts the pinch-zoom gesture's zoom animation.
    /// </summary>
    IEnumerator Zoom() {
        yield return new WaitForSeconds(.4f);
        zoomPG.AnimationZoomTo(2000f, .5f, .7f, 1f, true);
    }
    public override void Hide(bool onFinish = false) {
        base.Hide();
        Unsuscribe();
        AudioController.instance.SetMaster(1.0f);
        UX_NextHeroFusion_Paso1.ForEach(e => e.SetActive(false));
        
        if (onFinish) {
            AnalyticsEventLauncher.Tutorial("2", "end_first_panel");
            Finish();
        }
        // Cleared last, after the objects are hidden and completion is handled.
        currentlyShowing = false;
    }
}
