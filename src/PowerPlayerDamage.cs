/*
 * Drives a timed tap-damage skill and its button. Each frame, Update either advances the active
 * period or shows the remaining cooldown. While the skill is active, damageMultiplier is written
 * into the shared Bonuses.PlayerPowerBonus, and FinishPowerAnimation puts it back to 1 when the
 * period ends. Normal activations check and restart the cooldown, while fairy and ad activations
 * only shift activeFor. Upgrades recompute damageMultiplier from RemoteParameters.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PowerPlayerDamage : MonoBehaviour
{
    public GameManager gManager;
    public Button PWButton;
    public Image image;
    public Text CDtext;
    public System.DateTime nextTimeAvailable = System.DateTime.Now;
    public float maxCoolDownBase = 1 * 60f;

    public double damageMultiplier = .7;
    public float activeFor = 0;
    public bool active = false;

    public int baseDuration = 30;

    public int level;

    public GameObject FX;

    int secsActive = 0;

    private void Start()
    {
        // Replaces the inspector value with the remote normal duration, floored to whole seconds,
        // e.g. 30.9 becomes 30.
        baseDuration = (int)Mathf.Floor(RemoteParameters.GetInstance().PowerPlayerDamage_Duration_Normal);
    }

    private void Update()
    {
        if (active)
            ActiveUpdate();
        else
            InactiveUpdate();

        // The skill stays unusable until bought: a level of 0 or below disables the button.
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
        return baseDuration * (float)Bonuses.DamagePowerDuration;
    }

    public float GetDurationOnAd()
    {
        return RemoteParameters.GetInstance().PowerPlayerDamage_Duration_OnAd;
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
            // Fill is the fraction of the cooldown already elapsed, e.g. with 60 s total and 15 s
            // left it is 0.75.
            image.fillAmount = (float)(1 - ((nextTimeAvailable - System.DateTime.Now).TotalSeconds / GetCoolDown()));


            // Builds a zero-padded mm:ss label from the remaining time; TimeSpan.Minutes drops
            // whole hours.
            CDtext.text = (nextTimeAvailable - System.DateTime.Now).Minutes < 10 ? "0" + (nextTimeAvailable - System.DateTime.Now).Minutes : string.Empty + (nextTimeAvailable - System.DateTime.Now).Minutes;
            CDtext.text += ":" + ((nextTimeAvailable - System.DateTime.Now).Seconds < 10 ? "0" + (nextTimeAvailable - System.DateTime.Now).Seconds : string.Empty + (nextTimeAvailable - System.DateTime.Now).Seconds);
        }
    }

    public int getSecsActive()
    {
        if(active)
        {
            return (int)(GetDuration() - activeFor);
        } else
        {
            return 0;
        }
    }

    public void ActiveUpdate()
    {
        if (!FX.activeSelf)
            FX.SetActive(true);
        // The bonus is written on every active frame, not only at activation, so fairy and ad
        // activations, which never call StartPowerAnimation, apply it too.
        Bonuses.PlayerPowerBonus = damageMultiplier;
        activeFor += Time.deltaTime;

        secsActive = (int)(GetDuration() - activeFor);

        image.fillAmount = (activeFor / GetDuration());
        CDtext.gameObject.SetActive(true);
        if (secsActive / 60 < 0)
            CDtext.text = "00";
        else
            CDtext.text = (secsActive / 60 < 10) ? "0" + (secsActive / 60) : string.Empty + (secsActive / 60);
        CDtext.text += ":" + ((secsActive % 60 < 10) ? "0" + (secsActive % 60) : string.Empty + (secsActive % 60));

        // Ending the period calls FinishPowerAnimation first, which sets the shared bonus back to
        // 1.
        if (activeFor > GetDuration())
        {
            FinishPowerAnimation();
            active = false;
            image.color = Color.white;
        }
    }

    public double GetCoolDown()
    {
       // The factor is floored at 0.5 of the 60 s base, so the cooldown is at least 30 s.
       return maxCoolDownBase * Math.Max(.5, Bonuses.SelfDamageCooldown);
    }

    public void ActivatePower()
    {
        ActivatePower(false, false);
    }

    public void ActivatePower(bool calledByFairy = false, bool calledByAd = false)
    {
        if (!calledByFairy)
        {
            if (nextTimeAvailable.CompareTo(System.DateTime.Now) < 0)
            {
                StartPowerAnimation();
                image.color = Color.yellow;
                // The cooldown starts at activation, so it overlaps the active period.
                nextTimeAvailable = System.DateTime.Now.Add(TimeSpan.FromSeconds(GetCoolDown()));
                GameManager._instance.PlayerDamageActivated();
                AnalyticsEventLauncher.UseSkill("PlayerDamage", level);
                if (!TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstSkill))
                    TutorialManager.TutorialStepCompleted(TutorialManager.Tutorial.FirstSkill, "Final", true);
            }
        }
        else
        {
            active = true;
            // Half the duration counts as already elapsed; an ad instead leaves exactly the on-ad
            // duration, e.g. 30 − 60 = −30 gives 60 s.
            activeFor = GetDuration() / 2;
            if (calledByAd)
                activeFor = GetDuration() - GetDurationOnAd();
        }
    }
    public void StartPowerAnimation()
    {
        active = true;
        activeFor = 0;
    }

    public void FinishPowerAnimation()
    {
        // On finish the player power bonus goes back to no bonus.
        Bonuses.PlayerPowerBonus = 1;
    }

    void Power()
    {
    }

    public double NextLevelCost(int currentLevel)
    {
        double baseValue;

        if (currentLevel == -1)
            baseValue = 1.3622e14 * Math.Pow(12110, (uint)level);
        else
            baseValue = 1.3622e14 * Math.Pow(12110, (uint)currentLevel);


        return baseValue * Bonuses.AllPurchaseDiscount;
    }

    public void UpgradePower()
    {
        level++;
        UpdateMultiplier();
    }

    public void UpdateMultiplier()
    {
        // A level below 1 counts as 1, e.g. level 2 at 0.3 per level gives 0.4 + 0.6 = 1.0.
        damageMultiplier = .4 + RemoteParameters.GetInstance().PowerPlayerDamagePerLevel * Mathf.Max(1, level);
    }

    public double BonusToLevel(int lvl)
    {
        // Unlike UpdateMultiplier, this starts from 1 and does not clamp lvl, e.g. lvl 2 gives 1 +
        // 0.6 = 1.6.
        return 1 + RemoteParameters.GetInstance().PowerPlayerDamagePerLevel * lvl;
    }

}
