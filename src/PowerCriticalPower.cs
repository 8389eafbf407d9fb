/*
 * Runs the critical power. Update switches between counting down the active time with the effect
 * object shown and showing the cooldown with it hidden. ActivatePower starts the power on a
 * cooldown or, from the fairy or ad path, for free. Level sets criticalMultiplier, the upgrade
 * cost and whether the button can be pressed; the multiplier is not read in this class.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PowerCriticalPower : MonoBehaviour {
    public GameManager gManager;
	public Button PWButton;
	
	public Image image;
	
	public Text CDtext;
	
	public DateTime nextTimeAvailable = DateTime.Now;
	
	public float maxCoolDownBase = 30f;
    /// <summary>
    /// Stays 0.1 until the first upgrade replaces it through UpdateMultiplier.
    /// </summary>
    public float criticalMultiplier = 0.1f;
	public float activeFor = 0f;
	
	public bool active = false;
	public int level = 0;
	public GameObject FX;
    public int baseDuration = 30;
    void Start()
    {
        // Floored to whole seconds.
        baseDuration = Mathf.FloorToInt(RemoteParameters.GetInstance().PowerCritical_Duration_Normal);
    }
	void Update () {
		
		if(active) {
			ActiveUpdate();
		} else {
			InactiveUpdate();
		}
		

        if(level <= 0)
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
        return baseDuration * (float)Bonuses.CriticalPowerDuration;
    }
    public float GetDurationOnAd()
    {
        return RemoteParameters.GetInstance().PowerCritical_Duration_OnAd;
    }
	public void InactiveUpdate () {
		
		if(FX.activeSelf){
			FX.SetActive(false);
		}
		
		if(nextTimeAvailable.CompareTo(DateTime.Now) < 0) {
			image.fillAmount = 1;
			CDtext.text = "";
		} else {
			// Fill is the elapsed share of the cooldown, so 9 s left of 30 gives 0.7 and the text
			// 00:09.
			image.fillAmount = (float)(1-(nextTimeAvailable - DateTime.Now).TotalSeconds / GetCoolDown());
			CDtext.text = ((nextTimeAvailable - DateTime.Now).Minutes < 10 ? "0" + (nextTimeAvailable - DateTime.Now).Minutes : "" + (nextTimeAvailable - DateTime.Now).Minutes);
			CDtext.text += ":" + ((nextTimeAvailable - DateTime.Now).Seconds < 10 ? "0" + (nextTimeAvailable - DateTime.Now).Seconds : "" + (nextTimeAvailable - DateTime.Now).Seconds); 
		}
	}
    int secsActive;
    public int getSecsActive()
    {
        if (active) return (int)(GetDuration()-activeFor);
        return 0;
    }
    public void ActiveUpdate()
    {
        if (!FX.activeSelf) FX.SetActive(true);
        activeFor += Time.deltaTime;
        secsActive = (int)(GetDuration() - activeFor);
        // Fill grows from 0 to 1 over the active time. The text counts the remaining seconds as
        // mm:ss, so 75 s shows 01:15.
        image.fillAmount = activeFor / GetDuration();
        CDtext.gameObject.SetActive(true);
        if (secsActive / 60 < 0)
            CDtext.text = "00";
        else
            CDtext.text = (secsActive / 60 < 10 ? "0" + secsActive / 60 : "" + secsActive / 60);
        CDtext.text += ":" + (secsActive % 60 < 10 ? "0" + secsActive % 60 : "" + secsActive % 60);

        // Passing the full duration ends the power. The cooldown was set when it started, so the
        // next frame shows whatever of it remains.
        if (activeFor > GetDuration()) {
            FinishPowerAnimation();
            active = false;
            image.color = Color.white;
        }
    }
    public double GetCoolDown()
    {
        // Floored at half the base: 30 s × max(0.5, 0.4) = 15 s.
        return maxCoolDownBase * Math.Max(0.5, Bonuses.CriticalCooldown);
    }
	public void ActivatePower() {
		ActivatePower (false, false);
	}
	public void ActivatePower(bool calledByFairy = false,bool calledByAd = false) {
		
		if(!calledByFairy) {
			if(nextTimeAvailable.CompareTo(DateTime.Now) < 0) {
				
				StartPowerAnimation();
				image.color = Color.yellow;
				nextTimeAvailable = DateTime.Now.Add(TimeSpan.FromSeconds(GetCoolDown()));
				
				GameManager._instance.CriticalPowerActivated();
				
				AnalyticsEventLauncher.UseSkill ("CriticalPower", level);
                if (!TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstSkill))
                    TutorialManager.TutorialStepCompleted(TutorialManager.Tutorial.FirstSkill, "Final", true);
			}
		} else {
			
			active = true;
			// The free paths leave the cooldown untouched. They start halfway through, or with
			// GetDurationOnAd left on the ad path.
			activeFor = GetDuration()/2;
			if(calledByAd) {
				activeFor = GetDuration() - GetDurationOnAd();
			}
		}
	}
	
	public void StartPowerAnimation () {
		active = true;
		activeFor = 0;
	}
	
	public void FinishPowerAnimation () {
	}
	
	private void Power() {
	}
	
    public double NextLevelCost(int currentLevel)
    {
        double i;
 
        // -1 uses the power's own level. The cost is 71,730,000 × 24955^level times the discount.
        if (currentLevel == -1)
            i = 71730000 * Math.Pow(24955, level);
        else
            i = 71730000 * Math.Pow(24955, currentLevel);
        
        return i * Bonuses.AllPurchaseDiscount;
    }
    public void UpgradePower()
    {
        level++;
        UpdateMultiplier();
    }
    public void UpdateMultiplier()
    {
        criticalMultiplier = (float) BonusToLevel(Mathf.Max(1,level));
    }
    public double BonusToLevel(int lvl)
    {
        // Base 0.14 plus the per-level bonus, so with 0.01 per level, level 3 gives 0.17.
        // UpdateMultiplier always passes at least 1.
        return 0.14 + RemoteParameters.GetInstance().CriticalBonusPerLevel * lvl;
    }
}
