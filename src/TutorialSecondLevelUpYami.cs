/*
 * Conditional tutorial checked on every monster death. Awake subscribes unless the tutorial is
 * completed. Each MonsterDeath hides the tutorial for good once any prestige has been done.
 * Otherwise it shows the tutorial when pjLvl is at most 2, the level is 4, 2 to 8 monsters are
 * killed and gold is at least 6, provided the tutorial is not completed or already showing.
 * TutorialManager must accept the tutorial for Show to proceed. GoToStep(2) swaps step-1 for
 * step-2 objects. Hide restores volume, unsubscribes and finishes when onFinish is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialSecondLevelUpYami : BaseTutorial {
    public List<GameObject> UX_YamiSecondLevel_Paso1;
    public List<GameObject> UX_YamiSecondLevel_Paso2;
    public bool currentlyShowing;
    public void Awake() {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.SecondLevelUpYami)) {
            Hide();
        } else {
            Suscribe();
        }
    }
    public override void Suscribe() {
        base.Suscribe();
        GameManager._instance.MonsterDeath += _instance_MonsterDeath;
    }
    void _instance_MonsterDeath() {
        // After a prestige, Hide unsubscribes this handler. The prestigesDone == 0 test below
        // keeps this same call from showing the tutorial.
        if (GameManager._instance.state.prestigesDone != 0)
        {
            Hide();
        }
        // Kills must be greater than 1 and less than 9, so 2 through 8. For example, 5 kills with
        // 6 gold at level 4 and pjLvl 2 shows the tutorial.
        if (GameManager._instance.pjLvl <= 2 && GameManager._instance.level == 4 && GameManager._instance.monstersKilled > 1 && GameManager._instance.monstersKilled < 9
            && GameManager._instance.gold >= 6 && !TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.SecondLevelUpYami) && !currentlyShowing && GameManager._instance.state.prestigesDone == 0)
            Show();
    }
    public override void Unsuscribe() {
        base.Unsuscribe();

        GameManager._instance.MonsterDeath -= _instance_MonsterDeath;
    }
    public override void Show() {
        if (TutorialManager.instance == null) {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.SecondLevelUpYami);
            return;
        }
        if (!TutorialManager.instance.Show(tutorial))
            return;
        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
        AnalyticsEventLauncher.Tutorial("1", "start_conditional_yami");
        UX_YamiSecondLevel_Paso1.ForEach(e => e.SetActive(true));
        UX_YamiSecondLevel_Paso2.ForEach(e => e.SetActive(false));
        currentlyShowing = true;
    }
    public override void GoToStep(int step) {
        base.GoToStep(step);
        if (step == 2) {
            UX_YamiSecondLevel_Paso1.ForEach(e => e.SetActive(false));
            UX_YamiSecondLevel_Paso2.ForEach(e => e.SetActive(true));
            AnalyticsEventLauncher.Tutorial("2", "continue_conditional_yami");
        }
    }
    public override void Hide(bool onFinish = false) {
        // base.Hide is called without onFinish. Completion goes through Finish below.
        base.Hide();
        Unsuscribe();

        AudioController.instance.SetMaster(1.0f);
        UX_YamiSecondLevel_Paso1.ForEach(e => e.SetActive(false));
        UX_YamiSecondLevel_Paso2.ForEach(e => e.SetActive(false));
        if (onFinish) {
            AnalyticsEventLauncher.Tutorial("3", "end_conditional_yami");
            Finish();
        }
        // Cleared after Unsuscribe, so nothing in this Hide can reopen the tutorial.
        currentlyShowing = false;
    }

}
