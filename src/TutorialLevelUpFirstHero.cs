/*
 * Guides the player to level up the hero keyed "Lonk" within a narrow early-game window, in two UI
 * steps. Gold changes and monster deaths both run one check. If any prestige has been done, the
 * check finishes the tutorial outright. Otherwise it shows the tutorial when every condition
 * holds, putting it off until BossDeath during a boss fight. Hide never calls base.Hide; a
 * finishing Hide goes through Finish, which also unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialLevelUpFirstHero : BaseTutorial
{
    public List<GameObject> UX_BuyHeroPaso1;
    public List<GameObject> UX_BuyHeroPaso2;
    public MenuButton Hero_MenuButton;
    /// <summary>
    /// Stops repeated gold or kill events from showing the tutorial twice; a successful Show sets
    /// it and every Hide clears it.
    /// </summary>
    public bool IsAlreadyShowed = false;

    public void Awake()
    {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.LevelUpFirstHero))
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
        GameManager._instance.GoldChanged += _instance_GoldChanged;
        GameManager._instance.MonsterDeath += _instance_GoldChanged;
        // Runs the check once at subscribe time, so the current state counts without waiting for
        // an event.
        _instance_GoldChanged();
    }

    void _instance_GoldChanged()
    {
        if (GameManager._instance.state.prestigesDone > 0)
        {
            Hide(true);
            return;
        }
        // Every condition must hold. For example, gold 54, level 8, monstersKilled 3 and Lonk at
        // level 1 shows the tutorial; monstersKilled 9 or Lonk at level 2 does not.
        if (!IsAlreadyShowed && GameManager._instance.gold >= 54 && GameManager._instance.level == 8 && GameManager._instance.monstersKilled >= 2
                && GameManager._instance.monstersKilled < 9 && HeroManager.instance.CurrentHeroes.ContainsKey("Lonk") && HeroManager.instance.CurrentHeroes["Lonk"].level <= 1)
        {
            if (GameManager._instance.fightingAgainstBoss)
            {
                // Removing before adding keeps a single BossDeath subscription, however many
                // events pass the check during the fight.
                GameManager._instance.BossDeath -= _instance_BossDeath;
                GameManager._instance.BossDeath += _instance_BossDeath;
                return;
            }
            Show();
        }
    }

    void _instance_BossDeath()
    {
        // Only gold is checked again here, at 50 or more; the level, kill and hero conditions are
        // not.
        if (GameManager._instance.gold > 49)
        {
            Show();
        }
        GameManager._instance.BossDeath -= _instance_BossDeath;
    }

    public override void Unsuscribe()
    {
        base.Unsuscribe();
        GameManager._instance.GoldChanged -= _instance_GoldChanged;
        GameManager._instance.MonsterDeath -= _instance_GoldChanged;
    }

    public override void Show()
    {
        if (TutorialManager.instance == null)
        {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.LevelUpFirstHero);
            return;
        }
        if (!TutorialManager.instance.Show(this.tutorial))
        {
            return;
        }
        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
        IsAlreadyShowed = true;
        AnalyticsEventLauncher.Tutorial("1", "start_conditional_lonk");
        // If the hero menu was the last button used, Show skips step 1 and goes straight to step
        // 2.
        if (MenuButton.LastButton == Hero_MenuButton) { GoToStep2(); }
        else { UX_BuyHeroPaso1.ForEach(e => { e.SetActive(true); }); }
    }

    public override void GoToStep(int step)
    {
        base.GoToStep(step);
        if (step == 2)
        {
            UX_BuyHeroPaso1.ForEach(e => { e.SetActive(false); });
            UX_BuyHeroPaso2.ForEach(e => { e.SetActive(true); });
            AnalyticsEventLauncher.Tutorial("2", "continue_conditional_lonk");
            TutorialManager.TutorialStepCompleted(tutorial, "paso1", false);
        }
    }

    public void GoToStep2()
    {
        GoToStep(2);
    }

    public override void Hide(bool onFinish = false)
    {
        AudioController.instance.SetMaster(1f);
        IsAlreadyShowed = false;
        UX_BuyHeroPaso1.ForEach(e => { e.SetActive(false); });
        UX_BuyHeroPaso2.ForEach(e => { e.SetActive(false); });
        if (onFinish)
        {
            AnalyticsEventLauncher.Tutorial("3", "end_conditional_lonk");
            Finish();
        }
    }

    public override void Finish()
    {
        base.Finish();
        Unsuscribe();
    }


}
