/*
 * Exposes a parameterless Action that ends the level-phase animation on the UIController.
 */
using UnityEngine;

public class LevelFaseContainerCaller : MonoBehaviour 
{
	public UIController UIcontroller;
	
	public void Action()
	{
		UIcontroller.EndLevelFaseAnimation();
	}
}
