/*
 * Introduces hard currency once the player holds any, in two UI steps plus a reward step. The
 * HardCurrencyChanged handler ignores balances of zero or below, and during a boss fight it waits
 * for BossDeath before showing. Show also closes the achievements panel and turns on the artifacts
 * and purchase buttons. GoToStep moves from step 1 to step 2, and step 3 grants diamonds and
 * finishes the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialFirstHardCurrency : BaseTutorial
{
    public List<GameObject> UX_FirstHardCurrencyPaso1;
    public List<GameObject> UX_FirstHardCurrencyPaso2;
    public GameObject ArtifactsPanelButton;
    public GameObject PurchasePanelButton;

    public void Awake()
    {
        if (TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstHardCurrency))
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
        GameManager._instance.HardCurrencyChanged += _instance_HardCurrencyChanged;
    }

    void _instance_HardCurrencyChanged()
    {
        // A balance of 0 or less is skipped, so a change that leaves the player with no hard
        // currency does not trigger the tutorial.
        if (GameManager._instance.HardCurrency <= 0)
        {
            return;
        }

        if (GameManager._instance.fightingAgainstBoss)
        {

            GameManager._instance.BossDeath += _instance_BossDeath;
            return;
        }

        Show();

    }

    /// <summary>
    /// Shows the deferred tutorial and detaches itself, so each deferral shows it only once.
    /// </summary>
    void _instance_BossDeath()
    {
        Show();
        GameManager._instance.BossDeath -= _instance_BossDeath;
    }

    public override void Unsuscribe()
    {
        base.Unsuscribe();
        GameManager._instance.HardCurrencyChanged -= _instance_HardCurrencyChanged;
    }

    public override void Show()
    {
        if (TutorialManager.instance == null)
        {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.FirstHardCurrency);
            return;
        }
        if (!TutorialManager.instance.Show(this.tutorial))
        {
            return;
        }

        GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
        AnalyticsEventLauncher.Tutorial("1", "start_first_hardCurrency");
        AudioController.instance.SetMaster(SoundVolumeWhenActive);
        // Toggles the achievements panel only when it is open, then calls HideAchievementPanel
        // whether or not it was open.
        if (UIController.IsOpenAchievementsPanel())
        {
            UIController.ShowORHideAchievementPanel();
        }
        UIController.HideAchievementPanel();
        UX_FirstHardCurrencyPaso1.ForEach(e => { e.SetActive(true); });
        ArtifactsPanelButton.SetActive(true);
        PurchasePanelButton.SetActive(true);

    }

    public override void Hide(bool onFinish = false)
    {
        AudioController.instance.SetMaster(1f);
        UX_FirstHardCurrencyPaso1.ForEach(e => { e.SetActive(false); });
        UX_FirstHardCurrencyPaso2.ForEach(e => { e.SetActive(false); });
        if (onFinish)        {
            AnalyticsEventLauncher.Tutorial("2", "end_first_hardCurrency");
        }
        base.Hide(onFinish);
    }

    public override void GoToStep(int step)
    {
        base.GoToStep(step);
        switch (step)
        {
            case 2:
                UX_FirstHardCurrencyPaso1.ForEach(e => { e.SetActive(false); });
                UX_FirstHardCurrencyPaso2.ForEach(e => { e.SetActive(true); });
                break;
            // Spawns 50 diamonds before the finishing Hide, which restores volume, hides both
            // steps and sends the end analytics.
            case 3:
                GameManager._instance.SpawnDiamonds(50);
                Hide(true);
                break;
        }
    }
}
