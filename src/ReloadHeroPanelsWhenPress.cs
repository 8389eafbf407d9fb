/*
 * Forwards a press to HPM so it refreshes every hero reference.
 */
using UnityEngine;

public class ReloadHeroPanelsWhenPress : MonoBehaviour {

	public HeroPanelManager HPM;

	public void UpdateHPM(){
		HPM.RefreshAllHeroReferences();
	}

}
