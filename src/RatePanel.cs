using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One-time rating prompt: once a star is picked, hasRatedGame is set and Start hides the panel on
/// later loads.
/// </summary>
public class RatePanel : MonoBehaviour {

	//GooglePlay 
	public string URL_RATING_GOOGLE_PLAY;

	//Apple IStore
	public string URL_RATING_IOS;

	public double Diamond_Reward;

	public GameObject ThanksForRateUs_Text;
	public GameObject NoButton;

	public Button ClaimButton;


	public GameObject Star1, Star2, Star3, Star4, Star5;
	int chosenRating = -1;

	public Text HardCurrency_reward;



	// Use this for initialization	
	public void Start () {
		// Already rated: the whole parent is hidden and the rest of setup is skipped.
		if(GameManager._instance.state.hasRatedGame){
			
			Hide();
			return;
		}
		
		//disable claim button
		ClaimButton.interactable = false;

		//hide ratestars
		Star1.gameObject.SetActive(false);
		Star2.gameObject.SetActive(false);
		Star3.gameObject.SetActive(false);
		Star4.gameObject.SetActive(false);
		Star5.gameObject.SetActive(false);

		HardCurrency_reward.text = GameManager._instance.formatBigNum(Diamond_Reward);
	}
	
	public void  RateThis(int rate)
		
	{
		//block open for rate again
		GameManager._instance.state.hasRatedGame = true;
		
		//ponemos las estrellitas amarillas en cantidad de lo seleccionado por el usuario
		chosenRating = rate;
		// Stars fill cumulatively; rate 3 lights Star1 to Star3 and hides Star4 and Star5.
		Star1.SetActive ((rate >= 1));
		Star2.SetActive ((rate >= 2));
		Star3.SetActive ((rate >= 3));
		Star4.SetActive ((rate >= 4));
		Star5.SetActive ((rate == 5));
		
		//enable claim button
		ClaimButton.interactable=true;
		
	}


	/// <summary>
	/// Acts on the parent because the panel's backdrop lives there.
	/// </summary>
	public void Hide(){
		this.transform.parent.gameObject.SetActive(false);
	}
	
	public void Show(){
		this.transform.parent.gameObject.SetActive(true);
	}
	
	public void ClaimReward(){
		AnalyticsEventLauncher.RateSelected(chosenRating);
		GameManager._instance.HardCurrency += Diamond_Reward;
		NoButton.SetActive(true);
		
		
		// Only ratings at or above the remote threshold open the store page; lower ratings just
		// close the panel. Only the Google Play URL is opened.
		if (chosenRating >= RemoteParameters.GetInstance().minCalificationToStore){
			Application.OpenURL(URL_RATING_GOOGLE_PLAY);
		}
		
		//no more auto show
		Hide();
	}
	
	
}
