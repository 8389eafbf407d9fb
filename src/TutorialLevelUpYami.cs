/*
 * Tutorial shown once gold reaches 5. Awake hides it if it is already completed; otherwise it
 * subscribes to GoldChanged. Each gold change may call Show, which quits if TutorialManager is
 * missing or refuses the tutorial. Otherwise Show hides other panels, lowers master volume, turns
 * on the step-1 objects and the Yami panel button, and logs analytics. GoToStep(2) swaps in the
 * step-2 objects. Hide restores volume, hides both steps, shows the hero panel button,
 * unsubscribes and finishes the tutorial when onFinish is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialLevelUpYami : BaseTutorial {
    public List<GameObject> UX_YamiFirstLevel_Paso1;
    public List<GameObject> UX_YamiFirstLevel_Paso2;
    public GameObject YamiPanelButton;
    public GameObject HeroPanelButton;
    /// <summary>
    /// Stops the gold handler from showing the tutorial again while it is on screen. Show sets the
    /// flag and the end of Hide clears it.
    /// </summary>
    public bool currentlyShowing;
    public void Awake() {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.LevelUpYami)) {
            Hide();
        } else {
            Suscribe();
        }
    }
    public override void Suscribe() {
        base.Suscribe();
        GameManager._instance.GoldChanged += _instance_GoldChanged;
    }
    void _instance_GoldChanged() {
        if (GameManager._instance.gold >= 5 && !TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.LevelUpYami) && !currentlyShowing) {
            Debug.Log("tuto yami añlskdflñaskjdfñjasdlfkjasñldjfñlaskjdfñlasjdfñlaksjdfñlasjdf");
            Show();
        }
    }
    public override void Unsuscribe() {
        base.Unsuscribe();

        GameManager._instance.GoldChanged -= _instance_GoldChanged;
        // After unsubscribing, the handler runs once more against the current gold. When reached
        // from Hide, currentlyShowing is still true at this point, so this call does not reopen
        // the tutorial.
        _instance_GoldChanged();
    }
    public override void Show() {
            if (TutorialManager.instance == null) {
                Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.LevelUpYami);
                return;
            }
            if (!TutorialManager.instance.Show(tutorial))
            {
                Debug.Log("nos salimos del tuto de yami");
                return;
            }
            AnalyticsEventLauncher.FTUE("11:start_tutorial_level");
            AnalyticsEventLauncher.Tutorial("1", "start_first_level");
            GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
            AudioController.instance.SetMaster(SoundVolumeWhenActive);
            UX_YamiFirstLevel_Paso1.ForEach(e => e.SetActive(true));
            UX_YamiFirstLevel_Paso2.ForEach(e => e.SetActive(false));
            Debug.Log("activamos botones tuto de yami");
            YamiPanelButton.SetActive(true);
            currentlyShowing = true;
            
    }
    public override void GoToStep(int step) {
        base.GoToStep(step);
        if (step == 2) {
            UX_YamiFirstLevel_Paso1.ForEach(e => e.SetActive(false));
            UX_YamiFirstLevel_Paso2.ForEach(e => e.SetActive(true));

            AnalyticsEventLauncher.FTUE("12:continue_tutorial_level");
            AnalyticsEventLauncher.Tutorial("2", "continue_first_level");
        }
    }
    public override void Hide(bool onFinish = false) {
        // base.Hide is called without passing onFinish. Completion is signalled here only through
        // Finish below.
        base.Hide();
        Unsuscribe();

        AudioController.instance.SetMaster(1.0f);
        UX_YamiFirstLevel_Paso1.ForEach(e => e.SetActive(false));
        UX_YamiFirstLevel_Paso2.ForEach(e => e.SetActive(false));
        HeroPanelButton.SetActive(true);

        if (onFinish) {
            AnalyticsEventLauncher.FTUE("13:end_tutorial_level");
            AnalyticsEventLauncher.Tutorial("3", "end_first_level");
            Finish();
            
        }

        currentlyShowing = false;
    }

}
