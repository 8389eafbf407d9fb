/*
 * Shows a dead hero's details and lets the player pay hard currency to bring it back.
 * UpdateHeroData stores the hero and fills the image, death text, lost-ability summary and revival
 * time, and Update then refreshes the countdown and price every frame. The caller sets PreDeathDPS
 * and PreDeathDPT beforehand, since the summary compares them with the current values. GotoConfirm
 * either pays and resurrects the hero or opens the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using List = System.Collections.Generic.List<object>;
using Dict = System.Collections.Generic.Dictionary<object,object>;
using System.Collections.Generic;
using SmartLocalization;

public class HeroKillPanel : MonoBehaviour {

	public Text deathDescription;
	public Image heroImage;
	public Text abilitiesLostText;
	public Text revivalTime;
	/// <summary>
	/// The moment the hero comes back, copied from Hero.resurrectionTime; Update counts down to it.
	/// </summary>
	public DateTime revivalDate;
	public Text revivalPrice;
	private Hero heroDead;
	/// <summary>
	/// Damage per tap and per second from before the death. The ability summaries read them, so
	/// they must be set before UpdateHeroData.
	/// </summary>
	public double PreDeathDPT;
	public double PreDeathDPS;
	private TimeSpan span;

	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Update reads heroDead, so UpdateHeroData has to run before the panel becomes active.
		span = revivalDate - DateTime.Now;
		// Once the revival time has passed the countdown stays at zero.
		if (span < TimeSpan.Zero) span = TimeSpan.Zero;

		// Two digits per field, hours counting whole days, e.g. 1h 5m 9s shows as "01:05:09" and 1d 2h as "26:00:00".
		revivalTime.text = ((int)span.TotalHours).ToString("00") +":"+ span.Minutes.ToString("00") +":"+span.Seconds.ToString("00");
		// The price is half of ResurrectCost, the same amount GotoConfirm checks and charges, and
		// it is recomputed every frame.
		revivalPrice.text = (heroDead.ResurrectCost() / 2).ToString();
	}

	public void UpdateHeroData(Hero h) {
		heroDead = h;

		heroImage.sprite = h.HeroNormalFaceImage;
		// Joins the hero name, the localized killed-by text and GameManager.lastHeroAssasin, with
		// the two names wrapped in color tags.
		deathDescription.text = "<color=#21252C>" + h.HeroName + "</color>" + LanguageManager.Instance.GetTextValue("DeathHero.KilledBy") + "<color=#21252CFF>" + GameManager._instance.lastHeroAssasin + "</color>";
	
		abilitiesLostText.text = InfoAbilities_All(h);
		revivalDate = h.resurrectionTime;
		revivalPrice.text = (h.ResurrectCost() / 2).ToString();
	
	}


	/// <summary>
	/// Builds the same summary as InfoAbilities_All but capped. i is checked after it is
	/// incremented, so the loop stops once five ability keys have been visited, and keys that hit
	/// the default case still count.
	/// </summary>
	public string InfoAbilities_Clamped(Hero h) {
		Dictionary<Hero.AbilityType, float> abilities = h.GetAllAbilitiesEffect();
		string t = string.Empty;
		// The DPS line is always present: the stored pre-death DPS beside the current hero DPS in
		// the loss color.
		t += GameManager._instance.formatBigNum(PreDeathDPS) + " DPS -> <color=#D54815FF>" + GameManager._instance.formatBigNum(HeroManager.instance.GetHeroDPS()) + " DPS</color>\n";
		// The DPT line appears only when the pre-death DPT is higher than the current
		// DamagePerTap; otherwise nothing is added.
		t += (PreDeathDPT > GameManager._instance.DamagePerTap()) ? GameManager._instance.formatBigNum(PreDeathDPT) + " DPT -> <color=#D54815FF>" + GameManager._instance.formatBigNum(GameManager._instance.DamagePerTap()) + " DPT</color>\n" : string.Empty;
		int max = 4;
		int i = 0;
		foreach(Hero.AbilityType type in abilities.Keys) {
			switch(type) {
			case Hero.AbilityType.increaseAllDamage:
				// Each effect is a fraction shown as a negative percentage. For example, 0.25
				// becomes "-25% " followed by the localized bonus name.
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.AllDamage") + "\n";
				break;
			case Hero.AbilityType.increaseChestGold:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.GoblinMonsterGoldBonus") + "\n";
				break;
			case Hero.AbilityType.increaseCriticalChance:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.CriticalChance") + "\n";
				break;
			case Hero.AbilityType.increaseCriticalDamage:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.CriticalDamage") + "\n";
				break;
			case Hero.AbilityType.increaseDamageOnBoss:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.BossDamage") + "\n";
				break;
			case Hero.AbilityType.increaseGoldDropped:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.MonstersGold") + "\n";
				break;
			case Hero.AbilityType.increaseTapDamagePerDPS:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.DPSToTapDamage") + "\n";
				break;
			case Hero.AbilityType.increaseTapDamage:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.TapDamage") + "\n";
				break;
			default:
				break;
			}
			i++;
			if(i > max) {
				break;
			}
		}

		return t;
	}

	/// <summary>
	/// Lists every ability effect of the hero, one line each, after the DPS and DPT lines. Ability
	/// types without a case add no line.
	/// </summary>
	public string InfoAbilities_All(Hero h) {
		Dictionary<Hero.AbilityType, float> abilities = h.GetAllAbilitiesEffect();
		string t = string.Empty;
		t += GameManager._instance.formatBigNum(PreDeathDPS) + " DPS -> <color=#D54815FF>" + GameManager._instance.formatBigNum(HeroManager.instance.GetHeroDPS()) + " DPS</color>\n";
		t += (PreDeathDPT > GameManager._instance.DamagePerTap()) ? GameManager._instance.formatBigNum(PreDeathDPT) + " DPT -> <color=#D54815FF>" + GameManager._instance.formatBigNum(GameManager._instance.DamagePerTap()) + " DPT</color>\n" : string.Empty;

		foreach(Hero.AbilityType type in abilities.Keys) {
			switch(type) {
			case Hero.AbilityType.increaseAllDamage:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.AllDamage") + "\n";
				break;
			case Hero.AbilityType.increaseChestGold:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.GoblinMonsterGoldBonus") + "\n";
				break;
			case Hero.AbilityType.increaseCriticalChance:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.CriticalChance") + "\n";
				break;
			case Hero.AbilityType.increaseCriticalDamage:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.CriticalDamage") + "\n";
				break;
			case Hero.AbilityType.increaseDamageOnBoss:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.BossDamage") + "\n";
				break;
			case Hero.AbilityType.increaseGoldDropped:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.MonstersGold") + "\n";
				break;
			case Hero.AbilityType.increaseTapDamagePerDPS:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.DPSToTapDamage") + "\n";
				break;
			case Hero.AbilityType.increaseTapDamage:
				t += "<color=#D54815FF>-" + abilities[type] * 100 + "% </color>" + LanguageManager.Instance.GetTextValue("Bonuses.TapDamage") + "\n";
				break;
			default:
				break;
			}
		}
		return t;
	}

	public void GotoConfirm() {
		// The check and the charge use the same half of ResurrectCost that revivalPrice shows.
		if(GameManager._instance.HardCurrency >= (heroDead.ResurrectCost() / 2)) {
			GameManager._instance.HardCurrency -= (heroDead.ResurrectCost() / 2);
			// The currency is taken and the analytics event is sent before Resurrect, and the
			// panel closes only on this path.
			AnalyticsEventLauncher.ResurrectHero(heroDead, AnalyticsEventLauncher.ResurrectCause.OfferBuy);
			heroDead.Resurrect();
			HidePanel();
		}else{
			// Without enough hard currency nothing is charged and the shop panel opens instead,
			// while this panel stays open.
			GameManager._instance.UIcontroller.ShowOrHide_ShopPanel();
		}
	}
	
	public void ShowPanel() {
		gameObject.SetActive(true);
	}

	public void HidePanel() {
		gameObject.SetActive(false);
	}
}
