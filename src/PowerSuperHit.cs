/*
 * Drives a one-shot strike skill. Update shows the cooldown fill and an mm:ss label that is
 * visible only while cooling down, and it disables the button below level 1. ActivatePower checks
 * the cooldown and then spawns the lightning and wind effects beside the player object, plays both
 * sounds and records analytics. Damage is dealt in Power, which runs through FinishPowerAnimation,
 * for DamagePerTap × damageMultiplier × Bonuses.SuperHitDamage, and the same product is shown by
 * the damage indicator.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PowerSuperHit : MonoBehaviour
{
    public GameManager gManager;
    public Button PWButton;
    public Image image;
    public Text CDtext;
    public System.DateTime nextTimeAvailable = System.DateTime.Now;
    /// <summary>
    /// Cooldown in seconds before the bonus factor is applied.
    /// </summary>
    public float maxCoolDownBase = 30;
    public int damageMultiplier = 70;
    public int level;

    public GameObject Rayos1y2;
    public Image Fade;
    public GameObject Viento;
    public AudioSource soundUI;
    public AudioSource soundGameplay;
    public DamageIndicatorBehaviour raikiriDamageIndicator;

    private void Start()
    {
    }

    private void Update()
    {
        if (nextTimeAvailable.CompareTo(System.DateTime.Now) < 0)
        {
            image.fillAmount = 1;
            CDtext.text = string.Empty;
            // The label object is hidden entirely when the skill is ready.
            CDtext.gameObject.SetActive(false);
        }
        else
        {
            image.fillAmount = (float)(1 - ((nextTimeAvailable - System.DateTime.Now).TotalSeconds / GetCoolDown()));
            CDtext.gameObject.SetActive(true);
            CDtext.text = (nextTimeAvailable - System.DateTime.Now).Minutes < 10 ? "0" + (nextTimeAvailable - System.DateTime.Now).Minutes : string.Empty + (nextTimeAvailable - System.DateTime.Now).Minutes;
            CDtext.text += ":" + ((nextTimeAvailable - System.DateTime.Now).Seconds < 10 ? "0" + (nextTimeAvailable - System.DateTime.Now).Seconds : string.Empty + (nextTimeAvailable - System.DateTime.Now).Seconds);
        }


        if (level <= 0)
        {
            PWButton.interactable = false;
        }
        else
        {
            PWButton.interactable = true;
        }
    }

    public double GetCoolDown()
    {
        // The factor is floored at 0.5, so the cooldown is at least 15 s.
        return maxCoolDownBase * Math.Max(.5, Bonuses.SuperHitCooldown);
    }

    public void ActivatePower()
    {
        if (nextTimeAvailable.CompareTo(System.DateTime.Now) < 0)
        {
            StartPowerAnimation();
            // The cooldown restarts at activation; the damage itself only arrives with
            // FinishPowerAnimation.
            nextTimeAvailable = System.DateTime.Now.Add(TimeSpan.FromSeconds(GetCoolDown()));
            GameManager._instance.SuperHitActivated();
            soundUI.Play();
            soundGameplay.Play();
            AnalyticsEventLauncher.UseSkill("SuperHit", level);
            if (!TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstSkill))
                TutorialManager.TutorialStepCompleted(TutorialManager.Tutorial.FirstSkill, "Final", true);
        }
    }

    public void StartPowerAnimation()
    {
        GameObject rayos1y2 = Instantiate(Rayos1y2);
        // The effects share the player's parent, so they sit beside gManager.PJ rather than under
        // it.
        rayos1y2.transform.parent = gManager.PJ.transform.parent;
        PW1Rayos1y2 scriptRayos = rayos1y2.gameObject.GetComponent<PW1Rayos1y2>();
        scriptRayos.Fade = Fade;
        // The spawned script receives the fade image and the player reference before the player's
        // animation starts.
        scriptRayos.yami = gManager.PJ;
        GameObject viento = Instantiate(Viento);
        viento.transform.parent = gManager.PJ.transform.parent;

        scriptRayos.yami.AnimationStartPW1();

    }

    public void FinishPowerAnimation()
    {
        Power();
    }

    void Power()
    {
        gManager.damageMonster(gManager.DamagePerTap() * damageMultiplier * Bonuses.SuperHitDamage, false, true, false, false);
        // The indicator receives the same product as the damage dealt just above.
        raikiriDamageIndicator.Launch(gManager.DamagePerTap() * damageMultiplier * Bonuses.SuperHitDamage, false);
    }

    public void UpgradePower()
    {
        level++;
        UpdateMultiplier();
    }

    public void UpdateMultiplier()
    {
        // The field is an int, and a level below 1 counts as 1, e.g. level 3 at 70 per level gives
        // 70 + 210 = 280.
        damageMultiplier = 70 + RemoteParameters.GetInstance().SuperHitDamagePerLevel * Mathf.Max(1, level);
    }

    public double BonusToLevel(int lvl)
    {
        // Returns only the per-level increase times lvl, without the base of 70.
        return RemoteParameters.GetInstance().SuperHitDamagePerLevel * lvl;
    }

    public double NextLevelCost(int currentLevel)
    {
        // Levels 5 and up use the geometric formula and levels 0–4 use the fixed table below; a
        // negative level reaches default and costs 0.
        if (currentLevel >= 5)
            return 2614 * Math.Pow(10, 25) * Math.Pow(105967, (uint)(currentLevel - 5)) * Bonuses.AllPurchaseDiscount;

        switch (currentLevel)
        {
            case 0: return 1990 * Bonuses.AllPurchaseDiscount;

            case 1: return 206980000 * Bonuses.AllPurchaseDiscount;

            case 2: return 2194 * Math.Pow(10, 7) * Bonuses.AllPurchaseDiscount;

            case 3: return 232 * Math.Pow(10, 16) * Bonuses.AllPurchaseDiscount;

            case 4: return 24661 * Math.Pow(10, 19) * Bonuses.AllPurchaseDiscount;


            default:
                return 0;
        };
    }
}
