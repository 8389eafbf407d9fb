/*
 * Shows the first-achievement tutorial in two steps of UI objects once an achievement is unlocked.
 * Awake reads the stored completion flag: if it is set, Awake hides without finishing, and
 * otherwise it subscribes to the achievement event. An unlock during a boss fight puts off the
 * display until the boss dies, through a BossDeath handler that detaches itself; otherwise Show
 * runs at once. Only a finishing Hide sets the completed field, and after that the next unlock
 * unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;


public class TutorialFirstAchievement : BaseTutorial
{

    public List<GameObject> UX_FirstAchievementPaso1;
    public List<GameObject> UX_FirstAchievementPaso2;

	bool completed = false;
	public void Awake()
	{

		completed = TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstAchievement);
		if (completed)
		{
			Hide(false);
		}
		else
		{
			Suscribe();
		}
	}
	/// <summary>
	/// The compiler attaches whichever of the two instance_AchievementUnlocked overloads matches
	/// the delegate type of AchievementUnlocked, and Unsuscribe removes that same overload.
	/// </summary>
	override public void Suscribe()
	{
		base.Suscribe ();
		AchievementsManager.instance.AchievementUnlocked += instance_AchievementUnlocked;
	}

	void instance_AchievementUnlocked (AchievementsManager.AchievementType type, double ammount, int levelUnlocked)
	{
		if (!completed)
		{
			if (GameManager._instance.fightingAgainstBoss)
			{
				GameManager._instance.BossDeath += _instance_BossDeath;
			}
			else
			{
				Show();
			}
		}
		else
		{
			Unsuscribe();
		}

	}
	/// <summary>
	/// Detaches itself after showing, so a later boss death does not show the tutorial again.
	/// </summary>
	void _instance_BossDeath ()
	{
        Debug.Log("UX_FIRST_ACHIEVEMENT muerte del boss");
		Show();
		GameManager._instance.BossDeath -= _instance_BossDeath;
	}

	void instance_AchievementUnlocked (AchievementsManager.AchievementType type)
	{
		if (!completed)
		{
			if (GameManager._instance.fightingAgainstBoss)
			{
				GameManager._instance.BossDeath += _instance_BossDeath;
			}
			else
			{
				Show();
			}
		}
		else
		{
			Unsuscribe();
		}

	}
	override public void Unsuscribe()
	{
		base.Unsuscribe ();
		AchievementsManager.instance.AchievementUnlocked -= instance_AchievementUnlocked;
	}

	/// <summary>
	/// Does nothing when TutorialManager is absent or its Show returns false for this tutorial;
	/// otherwise it closes other panels, lowers master volume and activates step 1.
	/// </summary>
	public override void Show()
	{
        if (TutorialManager.instance == null)
        {
            Debug.Log("tutorial manager null -> nos salimos del tuto " + TutorialManager.Tutorial.FirstAchievement);
            return;
        }
        if (!TutorialManager.instance.Show(this.tutorial))
		{
			return;
		}

		AnalyticsEventLauncher.Tutorial("1","start_first_achievement");
		GameManager._instance.UIcontroller.HideAllPanelsForFTUX();
		AudioController.instance.SetMaster(SoundVolumeWhenActive);
		UX_FirstAchievementPaso1.ForEach(e =>{e.SetActive(true);});
	}

	public override void GoToStep(int i)
	{
		if (i == 2)
		{
			UX_FirstAchievementPaso1.ForEach(e =>{e.gameObject.SetActive(false);});
			UX_FirstAchievementPaso2.ForEach(e =>{e.gameObject.SetActive(true);});
		}
	}

	public override  void Hide(bool onFinish = false)
	{
		AudioController.instance.SetMaster(1f);
		UX_FirstAchievementPaso1.ForEach(e =>{e.SetActive(false);});
		UX_FirstAchievementPaso2.ForEach(e =>{e.SetActive(false);});
		if (onFinish)
		{
			AnalyticsEventLauncher.Tutorial("2","end_first_achievement");
		}
		base.Hide (onFinish);
		// completed is set only after base.Hide has run, and only for a finishing hide, so a plain
		// hide leaves the unlock handler still able to show.
		if (onFinish) { completed = true;}
	}
}
