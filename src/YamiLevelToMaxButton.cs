using UnityEngine.UI;
using System;
using UnityEngine;

/// <summary>
/// Shows how many levels the current gold can unlock, and keeps a shown flag that is cleared
/// timeShown seconds after ShowButton.
/// </summary>
public class YamiLevelToMaxButton : MonoBehaviour {

	public Text levelsText;
	public GameManager gManager;
	public bool showed = false;
	public DateTime timeToHide = DateTime.MinValue;
	public float timeShown = 5;//In seconds

	void Update () {
		if(showed && DateTime.Now > timeToHide)
		{
			HideButton();
		}
	}

	void OnEnable()
	{
		// These subscriptions are paired with the ones removed in OnDisable, so a disabled button
		// stops updating.
		gManager.GoldChanged += gManager_GoldChanged;
		gManager.PJLeveled += gManager_GoldChanged;
	}

	void gManager_GoldChanged ()
	{
		levelsText.text = "+ " + gManager.GetNumLevelsToUnlockByGivenGoldAmount(gManager.gold);
	}

	void OnDisable()
	{
		gManager.GoldChanged -= gManager_GoldChanged;
		gManager.PJLeveled -= gManager_GoldChanged;
	}

	public void ShowButton()
	{
		// Below the level that LevelTo2ndCurveUpgradeCost returns, the call does nothing: neither
		// the flag nor the timer changes.
		if(gManager.pjLvl < gManager.LevelTo2ndCurveUpgradeCost())
		{
			return;
		}
		showed = true;
		// Update clears the flag once the clock passes this time.
		timeToHide = DateTime.Now.AddSeconds(timeShown);
	}
	public void HideButton()
	{
		showed = false;
	}
}
