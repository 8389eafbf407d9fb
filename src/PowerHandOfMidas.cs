/*
 * Drives a timed gold-bonus skill and its button. Each frame, Update either advances the active
 * period or shows the remaining cooldown, and it enables the button only when level is 1 or more.
 * A normal activation starts a full period and restarts the cooldown. Fairy and ad activations
 * only shift activeFor, so they skip the cooldown check. Upgrades recompute goldBonus from
 * RemoteParameters, while duration, cooldown and cost are scaled by Bonuses values.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PowerHandOfMidas : MonoBehaviour
{
    public GameManager gManager;
    public Button PWButton;
    public Image image;
    public Text CDtext;
    public double goldBonus;
    /// <summary>
    /// Set to the moment the component is created, so the skill already counts as ready on the next
    /// frame.
    /// </summary>
    public System.DateTime nextTimeAvailable = System.DateTime.Now;
    public float maxCoolDownBase = 10 * 60f;
    /// <summary>
    /// Seconds elapsed in the current active period; the period ends once this exceeds
    /// GetDuration().
    /// </summary>
    public float activeFor = 0;
    public bool active = false;

    public int baseDuration = 30;

    public int level;

    public GameObject FX;
    int secsActive = 0;

    private void Start()
    {
    }

    private void Update()
    {
        if (active)
            ActiveUpdate();
        else
            InactiveUpdate();

        if (level <= 0)
        {
            PWButton.interactable = false;
        }
        else
        {
            PWButton.interactable = true;
        }
    }

    public float GetDuration()
    {
        // The base seconds are scaled by the bonus, e.g. 30 × 1.5 = 45 s.
        return baseDuration * (float)Bonuses.MidasPowerDuration;
    }
    public void InactiveUpdate()
    {
        if (FX.activeSelf)
            FX.SetActive(false);
        //fillAmount
        if (nextTimeAvailable.CompareTo(System.DateTime.Now) < 0)
        {
            image.fillAmount = 1;
            CDtext.text = string.Empty;
        }
        else
        {
            // The fill rises toward 1 as the cooldown runs out, e.g. with a 600 s cooldown and 150
            // s left it is 1 − 150/600 = 0.75.
            image.fillAmount = (float)(1 - ((nextTimeAvailable - System.DateTime.Now).TotalSeconds / GetCoolDown()));


            // Builds a zero-padded mm:ss label; TimeSpan.Minutes drops whole hours.
            CDtext.text = (nextTimeAvailable - System.DateTime.Now).Minutes < 10 ? "0" + (nextTimeAvailable - System.DateTime.Now).Minutes : string.Empty + (nextTimeAvailable - System.DateTime.Now).Minutes;
            CDtext.text += ":" + ((nextTimeAvailable - System.DateTime.Now).Seconds < 10 ? "0" + (nextTimeAvailable - System.DateTime.Now).Seconds : string.Empty + (nextTimeAvailable - System.DateTime.Now).Seconds);
        }
    }

    public int getSecsActive()
    {
        if (active)
        {
            // Remaining seconds, truncated toward zero.
            return (int)(GetDuration() - activeFor);
        }
        else
        {
            return 0;
        }
    }
    public void ActiveUpdate()
    {
        if (!FX.activeSelf)
            FX.SetActive(true);

        activeFor += Time.deltaTime;

        secsActive = (int)(GetDuration() - activeFor);

        image.fillAmount = (activeFor / GetDuration());
        CDtext.gameObject.SetActive(true);
        if (secsActive / 60 < 0)
            CDtext.text = "00";
        else
            CDtext.text = (secsActive / 60 < 10) ? "0" + (secsActive / 60) : string.Empty + (secsActive / 60);
        CDtext.text += ":" + ((secsActive % 60 < 10) ? "0" + (secsActive % 60) : string.Empty + (secsActive % 60));

        // The period ends on the first frame after activeFor passes the duration, and the yellow
        // tint set at activation is removed.
        if (activeFor > GetDuration())
        {
            FinishPowerAnimation();
            active = false;
            image.color = Color.white;
        }
    }

    public double GetCoolDown()
    {
        // The bonus factor is floored at 0.5, so the cooldown never drops below half the 600 s
        // base, which is 300 s.
        return maxCoolDownBase * Math.Max(.5, Bonuses.HandOfMidasCooldown);
    }

    public void ActivatePower()
    {
        ActivatePower(false, false);
    }

    public void ActivatePower(bool calledByFairy = false, bool calledByAd = false)
    {
        //If we are launching by Fairy or ad half of the duration
        if (!calledByFairy)
        {
            // Activation happens only after the cooldown has passed; an early press does nothing.
            if (nextTimeAvailable.CompareTo(System.DateTime.Now) < 0)
            {
                StartPowerAnimation();
                image.color = Color.yellow;
                // The cooldown starts counting at activation, so it runs at the same time as the
                // active period.
                nextTimeAvailable = System.DateTime.Now.Add(TimeSpan.FromSeconds(GetCoolDown()));
                GameManager._instance.HandOfMidasActivated();
                AnalyticsEventLauncher.UseSkill("HandOfMidas", level);
                if (!TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstSkill))
                    TutorialManager.TutorialStepCompleted(TutorialManager.Tutorial.FirstSkill, "Final", true);
            }
        }
        else
        {
            // The fairy path ignores the cooldown and leaves nextTimeAvailable unchanged; starting
            // at half the duration leaves half the period to run.
            active = true;
            activeFor = GetDuration() / 2;
            if (calledByAd)
                activeFor = GetDuration() - GetDurationOnAd();
        }
    }


    public float GetDurationOnAd()
    {
        return RemoteParameters.GetInstance().PowerCritical_Duration_OnAd;
    }

    public void StartPowerAnimation()
    {
        active = true;
        activeFor = 0;
    }

    public void FinishPowerAnimation()
    {
    }

    void Power()
    {
    }

    public double NextLevelCost(int currentLevel)
    {
        double baseValue;

        if (currentLevel == -1)
            baseValue = 1.8979e17 * Math.Pow(12112, (uint)level);
        else
            baseValue = 1.8979e17 * Math.Pow(12112, (uint)currentLevel);


        return baseValue * Bonuses.AllPurchaseDiscount;
    }

    public void UpgradePower()
    {
        level++;
        UpdateMultiplier();
    }

    public void UpdateMultiplier()
    {
        // A level below 1 counts as 1, so the bonus is at least 0.1 + PowerMidasPerLevel.
        goldBonus = BonusToLevel(Mathf.Max(1, level));
    }

    public double BonusToLevel(int lvl)
    {
        lvl = Mathf.Max(1, lvl);
        // For example, level 4 at 0.05 per level gives 0.1 + 0.2 = 0.3.
        return 0.1 + RemoteParameters.GetInstance().PowerMidasPerLevel * lvl;
    }
}
