/*
 * Runs the battle cry power. A per-frame loop switches between showing the cooldown and counting
 * down the active time. ActivatePower starts the power either on a cooldown or, from the fairy and
 * ad paths, for free. While active it writes damageMultiplier into Bonuses.BattleCryBonus each
 * frame and enlarges the living heroes; FinishPowerAnimation resets the bonus to 1 and shrinks
 * them back. Level drives the upgrade cost, the multiplier and whether the button can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class PowerBattleCry : MonoBehaviour {
	
    public GameManager gManager;
	public Button PWButton;
	
	public Image image;
	
	public Text CDtext;
	
	/// <summary>
	/// Starts at load time, so the power reads as ready as soon as the clock passes it.
	/// </summary>
	public DateTime nextTimeAvailable = DateTime.Now;
	
	public float maxCoolDownBase = 30f;
    public double damageMultiplier = 1.5;
	public float activeFor = 0f;
	
	public bool active = false;
	public int level = 0;
    public int baseDuration = 30;
    public float factorScale = 1.2f;
    public float secondsToFactorScaleTween = 0.3f;

    void Start()
    {
        // The remote duration is floored to whole seconds, so 24.8 becomes 24.
        baseDuration = Mathf.FloorToInt(RemoteParameters.GetInstance().PowerBattleCry_Duration_Normal);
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
        return baseDuration * (float)Bonuses.BattleCryDuration;
    }
    public float GetDurationOnAd()
    {
        return RemoteParameters.GetInstance().PowerBattleCry_Duration_OnAd;
    }
	public void InactiveUpdate() {
		// update cooldown!
		if(nextTimeAvailable.CompareTo(DateTime.Now) < 0) {
			image.fillAmount = 1;
			
			CDtext.text = "";

		} else {
			// Fill is the share of the cooldown already elapsed. With a 30 s cooldown and 12 s
			// left it is 1 - 12/30 = 0.6, and the text reads 00:12.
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
	public void ActiveUpdate() {
        Bonuses.BattleCryBonus = damageMultiplier;
		activeFor += Time.deltaTime;
        secsActive = (int)(GetDuration() - activeFor);
        image.fillAmount = activeFor / GetDuration();
		CDtext.gameObject.SetActive(true);
        // Integer division truncates toward zero, so this branch runs only at -60 s or less. The
        // seconds part on the next line is appended either way.
        if (secsActive / 60 < 0)
            CDtext.text = "00";
        else
            CDtext.text = (secsActive / 60 < 10 ? "0" + secsActive / 60 : "" + secsActive / 60);
            CDtext.text += ":" + (secsActive % 60 < 10 ? "0" + secsActive % 60 : "" + secsActive % 60) ;
		if(activeFor > GetDuration()) {
			active = false;
			image.color = Color.white;
			FinishPowerAnimation();
		}
	}
	public double GetCoolDown()
    {
        // The cooldown bonus is floored at 0.5, so a 30 s base never drops below 15 s. A bonus of
        // 0.8 gives 24 s.
        return maxCoolDownBase* Math.Max(0.5, Bonuses.BattleCryCooldown);
	}
	
	public void ActivatePower() {
		ActivatePower (false, false);
	}
	public void ActivatePower(bool calledByFairy = false,bool calledByAd = false) {
		// Heroes already enlarged by a running battle cry are not enlarged again: the finish shrinks them once.
		bool wasActive = active;
		
		if(!calledByFairy) {
			// Fires only once the cooldown has passed; otherwise the call does nothing.
			if(nextTimeAvailable.CompareTo(DateTime.Now) < 0) {
				
				StartPowerAnimation();
				image.color = Color.yellow;
				nextTimeAvailable = DateTime.Now.Add(TimeSpan.FromSeconds(GetCoolDown()));
				
				GameManager._instance.BattleCryActivated();
                
                foreach (Hero h in HeroManager.instance.CurrentHeroes.Values)
                {
                    if (h.alive && !wasActive)
                    {
                        h.battleCryParticles.SetActive(true);
                        h.battleCryParticles.transform.localScale *= factorScale;
                        h.gameObject.transform.DOScale(h.transform.localScale * factorScale, secondsToFactorScaleTween);
                    }
                }

                AnalyticsEventLauncher.UseSkill("BattleCry", level);
                if (!TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstSkill))
                    TutorialManager.TutorialStepCompleted(TutorialManager.Tutorial.FirstSkill, "Final", true);

                
			}
		} else {
			
			// Fairy and ad starts skip the cooldown check and leave nextTimeAvailable as it is.
			// Starting at half the duration leaves half to run. The ad path instead leaves exactly
			// GetDurationOnAd: with 30 and 20, activeFor is 10 and 20 s remain.
			active = true;
			activeFor = GetDuration()/2;
			if(calledByAd) {
				activeFor = GetDuration() - GetDurationOnAd();
			}

			foreach (Hero h in HeroManager.instance.CurrentHeroes.Values)
			{
				if (h.alive && !wasActive)
				{
					h.battleCryParticles.SetActive(true);
					h.battleCryParticles.transform.localScale *= factorScale;
					h.gameObject.transform.DOScale(h.transform.localScale * factorScale, secondsToFactorScaleTween);
				}
			}
		}
	}
	
	public void StartPowerAnimation () {
		active = true;
		activeFor = 0;
	}
	
	public void FinishPowerAnimation () {
        // Particles go off for every hero, but only living heroes are shrunk, by 1/factorScale.
        // With 1.2, a scale of 1 that grew to 1.2 returns to 1.
        Bonuses.BattleCryBonus = 1f;
        foreach (Hero k in HeroManager.instance.CurrentHeroes.Values)
        {
            k.battleCryParticles.SetActive(false);
            if (k.alive)
            {
                k.battleCryParticles.transform.localScale *= (1/factorScale);
                k.gameObject.transform.DOScale(k.transform.localScale * (1 / factorScale), secondsToFactorScaleTween);
            }
            
        }

	}

    private void Power()
    {
    }
    public double NextLevelCost(int currentLevel)
    {
        double i;

        // -1 means the power's own level. The cost is 99,210,000,000 × 2850^level times the
        // discount, so level 1 costs 2850 times level 0.
        if (currentLevel == -1)
            i = 99210000000 * Math.Pow(2850, level);
        else
            i = 99210000000 * Math.Pow(2850, currentLevel);
        
        return i * Bonuses.AllPurchaseDiscount;
    }
    public void UpgradePower()
    {
        level++;
        UpdateMultiplier();
    }
    public void UpdateMultiplier()
    {
        // Level 0 is treated as 1. With 0.5 per level, levels 0 and 1 both give 1.5 and level 2
        // gives 2.0. BonusToLevel uses the level as given.
        damageMultiplier = 1 + RemoteParameters.GetInstance().BattleCryBonusPerLevel * Mathf.Max(1, level);
    }
    public double BonusToLevel(int lvl)
    {
        return 1 + RemoteParameters.GetInstance().BattleCryBonusPerLevel * lvl;
    }
}
