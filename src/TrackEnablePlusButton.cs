/*
 * Enables the attached multi-level buy button only when gold covers PackLevels levels. Packs
 * larger than one also need the hero at LevelTo2ndCurveUpgradeCost or higher. It refreshes only
 * when gold changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackEnablePlusButton : MonoBehaviour {

	Button b;
    public int PackLevels = 10;

	private void Start () {
        GameManager._instance.GoldChanged += _instance_GoldChanged;
		
		b = GetComponent<Button>();
	}
	
	private void _instance_GoldChanged ()
    {
        if (PackLevels > 1)
        {
            if (GameManager._instance.pjLvl >= GameManager._instance.LevelTo2ndCurveUpgradeCost())
            {
                b.interactable = GameManager._instance.gold >= GameManager._instance.GetUpgradeCostByMultiLevels(PackLevels);
            }
            else
            {
                b.interactable = false;
            }
        }
        else
        {
            b.interactable = GameManager._instance.gold >= GameManager._instance.GetUpgradeCostByMultiLevels(PackLevels);
        }
    }
}
