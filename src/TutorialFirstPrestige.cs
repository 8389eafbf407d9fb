/*
 * Shows the prestige tutorial once the character level reaches 400. It listens to PJLeveled and
 * also checks once inside Suscribe, so a save already at that level shows the tutorial without
 * waiting for another level-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialFirstPrestige : BaseTutorial
{
    public List<GameObject> UX_FirstPrestige;

    public void Awake()
    {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstPrestige))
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
        GameManager._instance.PJLeveled += _instance_PJLevelUp;
        _instance_PJLevelUp();
    }

    /// <summary>
    /// The threshold is inclusive: pjLvl 399 does nothing, while 400 or any higher level calls
    /// Show, and this happens on every level-up while subscribed.
    /// </summary>
    void _instance_PJLevelUp()
    {
        if (GameManager._instance.pjLvl >= 400)
        {
            Show();
        }
    }

    public override void Unsuscribe()
    {
        base.Unsuscribe();
        GameManager._instance.PJLeveled -= _instance_PJLevelUp;
    }

    /// <summary>
    /// Returns early when TutorialManager is missing or its Show returns false, so analytics and
    /// volume change only for an accepted display.
    /// </summary>
    public override void Show()
    {
        if (TutorialManager.instance == null)
        {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.FirstPrestige);
            return;
        }
        if (!TutorialManager.instance.Show(this.tutorial))
        {
            return;
        }
        AnalyticsEventLauncher.Tutorial("1", "start_first_prestige");
        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
        UX_FirstPrestige.ForEach(e => { e.SetActive(true); });
    }

    public override void Hide(bool onFinish = false)
    {
        AudioController.instance.SetMaster(1f);
        UX_FirstPrestige.ForEach(e => { e.SetActive(false); });
        if (onFinish)
        {
            AnalyticsEventLauncher.Tutorial("2", "end_first_prestige");
        }
        base.Hide(onFinish);
    }

}
