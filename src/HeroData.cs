/*
 * Per-hero snapshot that GameState.UpdateHeroData fills from a live hero.
 */
using System;

public class HeroData {

	public string heroKey = string.Empty;
	public bool unlocked;
	public bool alive = true;
	public DateTime resurrectionTime = DateTime.MinValue; 
	public bool[] unlockedAbilities;
	public int level;
}
