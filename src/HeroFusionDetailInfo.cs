/*
 * Fills and opens the panel that previews fusing two heroes into a result hero. LoadAndShowInfo
 * stores the result hero and its panel, Load fills the icons, requirement texts and three status
 * toggles from HeroManager and GameManager, and Show opens the parent object. DoFusion levels up
 * the stored panel and closes the panel and the fusion map.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Informacion contenida en el panel que te muestra la informacion de lo que conseguiras al
/// hacer el merge de 2 heroes.
/// </summary>

public class HeroFusionDetailInfo : MonoBehaviour {

	public Image IconFusion1;
	public Image IconFusion2;
	public Image IconResult;

	public Text Hero1LevelRequired;
	public Text Hero2LevelRequired;
	public Text GoldRequired;
	public Text DPSUpdate;

	public Toggle toggle1;
	public Toggle toggle2;
	public Toggle toggle3;
	public Button DoFusionButton;

	public Hero heroResult;//heroe resultante del fusionamiento, con que se cargan los datos de la info

	public HeroPanel HeroResultPanel;//panel del heroe que se usara como resultado.

	void Start() {
		GameManager._instance.GoldChanged += _instance_GoldChanged;
		// The three toggles only show whether each requirement is met. Load sets them, so the
		// player cannot click them.
		toggle1.interactable = false;
		toggle2.interactable = false;
		toggle3.interactable = false;
	}

	void _instance_GoldChanged() {
	}

	public void LoadAndShowInfo(Hero heroResult, HeroPanel HeroResultPanel) {
		this.heroResult = heroResult;
		this.HeroResultPanel = HeroResultPanel;
		// Load reads heroResult, so both fields are stored before it runs.
		Load();
		Show();
	}

	public void Load() {
		// FusionGuide maps the result hero's key to its two ingredient keys, at indexes 0 and 1.
		Hero Hero1 = HeroManager.instance.HeroesByKey[HeroManager.instance.FusionGuide[heroResult.heroKey][0]];
		Hero Hero2 = HeroManager.instance.HeroesByKey[HeroManager.instance.FusionGuide[heroResult.heroKey][1]];

		// A hero not yet purchased shows its hidden face instead of its normal one.
		IconFusion1.sprite = ((HeroManager.instance.PurchasedHeroes.Contains(Hero1.heroKey)) ? Hero1.HeroNormalFaceImage : Hero1.HeroHiddenFaceImage);
		IconFusion2.sprite = ((HeroManager.instance.PurchasedHeroes.Contains(Hero2.heroKey)) ? Hero2.HeroNormalFaceImage : Hero2.HeroHiddenFaceImage);
		IconResult.sprite = ((HeroManager.instance.PurchasedHeroes.Contains(heroResult.heroKey)) ? heroResult.HeroNormalFaceImage : heroResult.HeroHiddenFaceImage);

		Hero1LevelRequired.text = Hero1.HeroName + " al nivel " + Hero1.FusionLevel;
		// ContainsKey is checked first, so a hero not in CurrentHeroes counts as unmet instead of
		// failing the lookup. For example, FusionLevel 10 needs level 10 or more.
		toggle1.isOn = (HeroManager.instance.CurrentHeroes.ContainsKey(Hero1.heroKey)) && HeroManager.instance.CurrentHeroes[Hero1.heroKey].level >= Hero1.FusionLevel;

		Hero2LevelRequired.text = Hero2.HeroName + " al nivel " + Hero2.FusionLevel;
		toggle2.isOn = (HeroManager.instance.CurrentHeroes.ContainsKey(Hero2.heroKey)) && HeroManager.instance.CurrentHeroes[Hero2.heroKey].level >= Hero2.FusionLevel;

		GoldRequired.text = GameManager._instance.formatBigNum(heroResult.GetUpgradeCost(0));
		toggle3.isOn = (GameManager._instance.gold >= heroResult.GetUpgradeCost(0));
		
		DPSUpdate.text = LanguageManager.Instance.GetTextValue("DPSTracker.heroes") + ": +" + GameManager._instance.formatBigNum(heroResult.GetDPS(1));
	
		// Fusion is allowed only when both heroes meet their level and the gold covers the result
		// hero's upgrade cost at level 0.
		DoFusionButton.interactable = toggle1.isOn && toggle2.isOn && toggle3.isOn;

	}

	public void Show() {
		transform.parent.gameObject.SetActive(true);
	}

	public void Hide() {
		transform.parent.gameObject.SetActive(false);
	}

	public void DoFusion() {
		HeroResultPanel.LevelUp(true);
		Hide();
		UIController.HideFusionMap();
	}

	public void Update() {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Sets the shared escKeyManaged flag before hiding the panel's parent.
			GameManager.escKeyManaged = true;
			Hide();
		}
	}



}
