/*
 * Runs the clone power. While active, it taps the monster automatically through
 * gManager.damageMonster at hitsPerSecond, with its effect object and sound on. Update switches
 * between the active countdown and the cooldown display. ActivatePower starts the power on a
 * cooldown or, from the fairy or ad path, for free. Level sets the hit rate, the upgrade cost and
 * whether the button can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class PowerClone : MonoBehaviour {
	
    public GameManager gManager;
	public Button PWButton;
	
	public Image image;
	
	public Text CDtext;
	
	public DateTime nextTimeAvailable = DateTime.Now;
	
	public float maxCoolDownBase = 30f;
	public float activeFor = 0f;
	
	public bool active = false;
	public int level = 0;
	public GameObject FX;
    public AudioSource FX_Sound;
	
	public float timeSinceLastHit;
	
	public int cloneDuration = 10;
	public int numClones = 1;
    public int baseDuration = 30;
    public int hitsPerSecond = 3;
    void Start()
    {
        baseDuration = Mathf.FloorToInt(RemoteParameters.GetInstance().PowerClone_Duration_Normal);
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
        return baseDuration * (float)Bonuses.CloneDuration;
    }
    public float GetDurationOnAd()
    {
        return RemoteParameters.GetInstance().PowerClone_Duration_OnAd;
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
        // The clip is replayed whenever it stops, so it loops for as long as the power runs.
        if (!FX_Sound.isPlaying) FX_Sound.PlayOneShot(FX_Sound.clip);
        timeSinceLastHit += Time.deltaTime;
        float frequency = 1f / hitsPerSecond;
		// Leftover time carries between frames, and several hits can land in one frame. At 3 per
		// second the gap is 0.333 s, so 0.2 s carried plus a 0.5 s frame gives two hits and leaves
		// 0.033 s.
		while(timeSinceLastHit > frequency)
		{
            gManager.damageMonster(gManager.DamagePerTap(), true, true, false, true);
			timeSinceLastHit -= frequency;
			
		}
		
		
		activeFor += Time.deltaTime;
        secsActive = (int)(GetDuration() - activeFor);
        image.fillAmount = activeFor / GetDuration();
		CDtext.gameObject.SetActive(true);
        // This branch runs only at -60 s or less, because integer division truncates toward zero.
        if (secsActive / 60 < 0)
            CDtext.text = "00";
        else
            CDtext.text = (secsActive / 60 < 10 ? "0" + secsActive / 60 : "" + secsActive / 60);
        CDtext.text += ":" + (secsActive % 60 < 10 ? "0" + secsActive % 60 : "" + secsActive % 60);

        if (activeFor > GetDuration()) {
			FinishPowerAnimation();
			active = false;
			image.color = Color.white;
		}
	}
    public double GetCoolDown()
    {
        return maxCoolDownBase * Math.Max(0.5,Bonuses.CloneCooldown);
    }
	public void InactiveUpdate () {
		
		// The effect and its sound are switched off together, once, on the first inactive frame.
		if(FX.activeSelf){
			FX.SetActive(false);
            FX_Sound.Stop();
		}
		
		if(nextTimeAvailable.CompareTo(DateTime.Now) < 0) {
			image.fillAmount = 1;
			CDtext.text = "";
		} else {
			image.fillAmount = (float)(1-(nextTimeAvailable - DateTime.Now).TotalSeconds / GetCoolDown());	
			CDtext.text = ((nextTimeAvailable - DateTime.Now).Minutes < 10 ? "0" + (nextTimeAvailable - DateTime.Now).Minutes : "" + (nextTimeAvailable - DateTime.Now).Minutes);
			CDtext.text += ":" + ((nextTimeAvailable - DateTime.Now).Seconds < 10 ? "0" + (nextTimeAvailable - DateTime.Now).Seconds : "" + (nextTimeAvailable - DateTime.Now).Seconds);
		}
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
				GameManager._instance.CloneActivated();
				AnalyticsEventLauncher.UseSkill ("Clone", level);
                if (!TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstSkill))
                    TutorialManager.TutorialStepCompleted(TutorialManager.Tutorial.FirstSkill, "Final", true);
			}
		} else {
			
			// Fairy and ad starts skip the cooldown. Half the duration is left to run, or exactly
			// GetDurationOnAd on the ad path.
			active = true;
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

    private void Power()
    {

    }
    public double NextLevelCost(int currentLevel)
    {
        double i;
 
        // -1 uses the power's own level. The cost is 103,729 × 1383^level times the discount.
        if (currentLevel==-1)
            i = 103729 * Math.Pow(1383, level);
        else
            i = 103729 * Math.Pow(1383, currentLevel);
        
        return i * Bonuses.AllPurchaseDiscount;
    }
    public void UpgradePower()
    {
        level++;
        // hitsPerSecond keeps its field value of 3 until the first upgrade recomputes it.
        UpdateHitsPerSecond();
    }
    public void UpdateHitsPerSecond()
    {
        // Level 0 counts as 1. With 2 per level, level 3 gives 4 + 6 = 10 hits per second.
        hitsPerSecond = 4 + RemoteParameters.GetInstance().CloneHitsPerSecondPerClonePerLevel * Mathf.Max(1, level);
    }
    public double BonusToLevel(int level)
    {
        // Returns only the per-level part, without the base 4: level 3 at 2 per level gives 6.
        return RemoteParameters.GetInstance().CloneHitsPerSecondPerClonePerLevel * level;
    }
    
}
