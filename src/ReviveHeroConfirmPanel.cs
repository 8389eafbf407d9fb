using UnityEngine;
using UnityEngine.UI;

public class ReviveHeroConfirmPanel : MonoBehaviour {

	public Text ResurrectCost;
	public Text Revive_Text;

	Hero heroReference;
	
	/// <summary>
	/// Keeps the hero so the cost checked on payment is the one of the hero shown.
	/// </summary>
	public void ShowPanel(HeroPanel heroPanel){
		heroReference = heroPanel.heroReference;

		ResurrectCost.text = heroReference.ResurrectCost()+string.Empty; //show price of resurrect

		Revive_Text.text = SmartLocalization.LanguageManager.Instance.GetTextValue("DeathHero.ForRevive") 
							+ " " + heroReference.HeroName +"?";
		this.gameObject.SetActive(true); //turn on the panel
	}
	
	public void HidePanel(){

		this.gameObject.SetActive(false);
	}
	
	public void PayHCToResurrect(){
		// Cost is read again here so a change since ShowPanel is respected; with too few diamonds
		// nothing is spent and the shop opens instead.
		if(GameManager._instance.HardCurrency >= heroReference.ResurrectCost()){
			GameManager._instance.HardCurrency -= heroReference.ResurrectCost();
			AnalyticsEventLauncher.ResurrectHero(heroReference,  AnalyticsEventLauncher.ResurrectCause.NormalBuy);
			heroReference.Resurrect();//resurrect hero
			HidePanel();
		}
		else{
			//if the player don't have enought "Hard Currency" show the shop
			GameManager._instance.UIcontroller.ShowOrHide_ShopPanel();
		}
	}
}
