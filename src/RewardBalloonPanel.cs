/*
 * Shows an offer to watch a rewarded video for one of nine reward kinds, then walks the player
 * through choosing, waiting for the ad and claiming. LoadInfoAndShow(type) builds localized texts,
 * icons and a factory delegate for the reward callback object, and the full overload resets the
 * panel and switches to the Yes/No layout. YES creates the callback object and passes it, cast by
 * AdType, to FyberManagement to play the video, while NO counts a rejection and closes the panel.
 * The int status drives the flow and is shared by every layout method and Update: 1 choice, 2
 * waiting, 3 confirm, 4 claimed, after which Update hides the panel. Fyber request failures start
 * a connectivity check whose result, through StatusConnection, either returns to the choice or
 * offers the reward anyway.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using FyberPlugin;


public class RewardBalloonPanel : MonoBehaviour 
{
	
	/// <summary>
	/// Each value selects the texts, icons and callback class in LoadInfoAndShow(type) and the cast
	/// used in YES and GET_REWARD. A new value needs a case in all three switches, otherwise YES
	/// plays no video and GET_REWARD grants nothing while still closing the panel.
	/// </summary>
	public enum RewardBalloonPanel_TypeReward{
		AD_SOFT,
		AD_HARD,
		AD_GODFAVOR,
		AD_CRITICAL,
		AD_PLAYERDAMAGE,
		AD_METEOR,
		AD_BATTLECRY,
		AD_GOLDx2,
		AD_REDUCECOOLDOWN
	}
	/// <summary>
	/// Kind of the offer now shown; set by both LoadInfoAndShow overloads and read when playing the
	/// ad, claiming and sending analytics.
	/// </summary>
	private RewardBalloonPanel_TypeReward AdType;


	/// <summary>
	/// Run when the player presses No; every offer built by LoadInfoAndShow(type) passes null, so
	/// NO only logs for those offers.
	/// </summary>
	public delegate void ActionWhenPress();
	/// <summary>
	/// Factory for the reward callback object, called once per YES press, so each accepted video
	/// gets a new object.
	/// </summary>
	public delegate T_D_RewardedAdCallback ActionWhenPressYes();
	ActionWhenPress ActionWhenPressNo_Function;
	ActionWhenPressYes ActionWhenPressYes_Function;

	public Text DoYouWantToSee_Static_Text;
	public Text WaitingRequestedAdText;
	public Image RewardIcon_Image;
	public Image ContainerIcon_Image;
	public Text   First_Property_Text; 
	
	public GameObject Yes_Button;
	public GameObject No_Button;
	public GameObject ConfirmReward_Button;
	
	/// <summary>
	/// Created by YES and cleared whenever a new offer loads, so GET_REWARD before YES takes its
	/// null branch and only closes the panel.
	/// </summary>
	T_D_RewardedAdCallback rewardObject;

    

	//SPRITES
	public Sprite Balloon_Sprite;
	/// <summary>
	/// Container frame for the offer: the gold-doubling and cooldown offers use Chest_Sprite, all
	/// others Balloon_Sprite.
	/// </summary>
	public Sprite Chest_Sprite;
    public Sprite AD_SOFT_Sprite;
    public Sprite AD_HARD_Sprite;
    public Sprite AD_GODFAVOR_Sprite;
    public Sprite AD_CRITICAL_Sprite;
    public Sprite AD_PLAYERDAMAGE_Sprite;
    public Sprite AD_METEOR_Sprite;
    public Sprite AD_BATTLECRY_Sprite;
    public Sprite AD_GOLDx2_Sprite;
    /// <summary>
    /// Used for AD_REDUCECOOLDOWN, which has no matching name field; its title comes from a fixed
    /// localization key instead.
    /// </summary>
    public Sprite AD_ReduceCooldown_Sprite;

	//NAMES REWARDS
	public string AD_SOFT_NameReward;
	/// <summary>
	/// Each *_NameReward field holds a localization key, not display text; LoadInfoAndShow passes
	/// it to GetTextValue.
	/// </summary>
	public string AD_HARD_NameReward;
	public string AD_GODFAVOR_NameReward;
	public string AD_CRITICAL_NameReward;
	public string AD_PLAYERDAMAGE_NameReward;
	public string AD_METEOR_NameReward;
	public string AD_BATTLECRY_NameReward;
	public string AD_GOLDx2_NameReward;
	
	public void Start() {
		// Subscribed in Start and removed in OnDestroy, so a destroyed panel (a scene load) leaves the
		// static Fyber events.
		FyberCallback.AdNotAvailable += FyberCallback_AdNotAvailable;
		FyberCallback.RequestFail += FyberCallback_RequestFail;
	}

	void OnDestroy() {
		FyberCallback.AdNotAvailable -= FyberCallback_AdNotAvailable;
		FyberCallback.RequestFail -= FyberCallback_RequestFail;
	}

    /// <summary>
    /// Result of the last connectivity check; written only through StatusConnection, whose setter
    /// also changes the layout.
    /// </summary>
    int _StatusConnection;

    /// <summary>
    /// Setting this drives the panel: 0 only records, 1 shows the no-connection notice and returns
    /// to the Yes/No choice, 2 sets reasonToGetReward and offers the reward anyway; any other value
    /// is stored as 0.
    /// </summary>
    int StatusConnection 
    {
        get { return _StatusConnection; }
        set
        {
            switch (value)
            {
                case 0:
                    _StatusConnection = value; //nothing
                    break;
                case 1:
                    _StatusConnection = value; //No Connection
                    HeroDiedTopNotification.instance.ShowNotification(HeroDiedTopNotification.reason.NoInetConnection);
                    // Status goes back to 1, so NO works again and YES can request another video.
                    LoadChooseYesNo();
                    break;
                case 2:
                    _StatusConnection = value; // NoVideo
                    reasonToGetReward = "FyberError";
                    LoadConfirmReward();
                    break;
                default:
                    _StatusConnection = 0;
                    break;
            }
        }
    }

    /// <summary>
    /// Clears the previous result before checking; the check runs as a coroutine because the web
    /// request spans several frames.
    /// </summary>
    void FyberCallback_RequestFail(RequestError obj)
    {
        StatusConnection = 0;
        //if there is an error verify the connection
        StartCoroutine(CheckINet());
    }
 
    /// <summary>
    /// Tells a failed ad request apart from a lost connection by fetching a public web page: an
    /// empty response body counts as no connection (1), any content as the ad service failing (2).
    /// </summary>
    IEnumerator CheckINet()
    {
        WWW w = new WWW("http://google.com");
        yield return w;
        Debug.Log(w.text);
        if (w.text == string.Empty)
        {
            StatusConnection = 1;
        }
        else
        {
            StatusConnection = 2;
        }
    }

    /// <summary>
    /// With no video to show, the panel jumps to the claim button with reason "NoVideo"; GET_REWARD
    /// then grants only if YES already created the reward object.
    /// </summary>
    void FyberCallback_AdNotAvailable(AdFormat obj)
    {
        reasonToGetReward = "NoVideo";
        LoadConfirmReward();
    }

	/// <summary>
	/// Builds the offer texts for one reward kind and hands them to the full overload, which shows
	/// the panel. Amounts are read from game state at call time, so they reflect the current level
	/// and power-up values.
	/// </summary>
	public void LoadInfoAndShow(RewardBalloonPanel_TypeReward type){

        switch (type)
        {
            // The gold amount is the current level's gold times Bonuses.AllGold times the remote
            // multiplier, computed twice for the title and the bonus line; e.g. 1000 gold, AllGold
            // 1.5 and multiplier 2 show 3000 in both.
            case RewardBalloonPanel_TypeReward.AD_SOFT:
                LoadInfoAndShow(
                    RewardBalloonPanel_TypeReward.AD_SOFT,                  //AdType our name for the ad
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.DoYouWantToSee"),               //DoYouWantToSee_string
                    GameManager._instance.formatBigNum(GameManager._instance.faseManager.getGoldOfLevel(GameManager._instance.level, false) * Bonuses.AllGold * RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier) + SmartLocalization.LanguageManager.Instance.GetTextValue(AD_SOFT_NameReward),     //DoYouWantToSee_NameReward_string
                    AD_SOFT_Sprite,                     //RewardIcon
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Bonus")+ "<color=#" + TDColors.COLOR_VerdeOliva + ">+" + GameManager._instance.formatBigNum(GameManager._instance.faseManager.getGoldOfLevel(GameManager._instance.level, false) * Bonuses.AllGold *RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier) + " "+SmartLocalization.LanguageManager.Instance.GetTextValue("Gold.Message")+"</color>", //First_Property_string      
                    string.Empty,  //Second_Property_string
                    new ActionWhenPressYes(() =>
                        {
                            return new RewardedAdCallback();
                        }),
                    null,
                    Balloon_Sprite);
                break;

            // The diamond amount is the literal 5 in both strings and is display text only; the
            // panel grants the reward solely through RewardedAdCallbackHard.GetReward.
            case RewardBalloonPanel_TypeReward.AD_HARD:
                LoadInfoAndShow(
                    RewardBalloonPanel_TypeReward.AD_HARD,          //AdType our name for the ad
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.DoYouWantToSee"),               //DoYouWantToSee_string
                    5 + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(AD_HARD_NameReward),    //DoYouWantToSee_NameReward_string
                    AD_HARD_Sprite,                     //RewardIcon
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Bonus") + "<color=#" + TDColors.COLOR_VerdeOliva + ">+" + 5 + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("Diamond.Message")+"</color>", //First_Property_string
                    string.Empty, //Second_Property_string
                    new ActionWhenPressYes(() =>
                        {
                            return new RewardedAdCallbackHard();
                        }),//actionReference
                    null,                               //Action function that will execute when de player press "No"
                    Balloon_Sprite);
                break;

            // F0 rounds the duration to whole seconds (29.6 shows as 30); P0 shows goldBonus as a
            // percentage, so 0.5 shows as 50 percent, with spacing set by the culture.
            case RewardBalloonPanel_TypeReward.AD_GODFAVOR:
                LoadInfoAndShow(
                    RewardBalloonPanel_TypeReward.AD_GODFAVOR,          //AdType our name for the ad
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.DoYouWantToSee"),               //DoYouWantToSee_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue(AD_GODFAVOR_NameReward),      //DoYouWantToSee_NameReward_string
                    AD_GODFAVOR_Sprite,                 //RewardIcon
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Duration") + "<color=#" + TDColors.COLOR_VerdeOliva + ">" + GameManager._instance.PWHandOfMidas.GetDuration().ToString("F0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("seconds") + "</color>", //First_Property_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Bonus") + "<color=#" + TDColors.COLOR_VerdeOliva + ">" + GameManager._instance.PWHandOfMidas.goldBonus.ToString("P0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.GodFavor.Message") + "</color>", //Second_Property_string
                    new ActionWhenPressYes(() =>
                        {
                            return new RewardedAdCallbackMidas();
                        }),//actionReference
                    null,                               //Action function that will execute when de player press "No"
                    Balloon_Sprite);
                break;

            // Takes the duration from GetDurationOnAd rather than GetDuration, and the bonus line
            // puts a plus sign before the percentage.
            case RewardBalloonPanel_TypeReward.AD_CRITICAL:
                LoadInfoAndShow(
                    RewardBalloonPanel_TypeReward.AD_CRITICAL,          //AdType our name for the ad
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.DoYouWantToSee"),               //DoYouWantToSee_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue(AD_CRITICAL_NameReward),         //DoYouWantToSee_NameReward_string
                    AD_CRITICAL_Sprite,                 //RewardIcon
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Duration") + "<color=#" + TDColors.COLOR_VerdeOliva + ">" + GameManager._instance.PWCriticalPower.GetDurationOnAd().ToString("F0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("seconds") + "</color>", //First_Property_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Bonus") + "<color=#" + TDColors.COLOR_VerdeOliva + ">+" + GameManager._instance.PWCriticalPower.criticalMultiplier.ToString("P0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.Critical.Message") + "</color>", //Second_Property_string
                    new ActionWhenPressYes(() =>
                        {
                            return new RewardedAdCallbackCritical();
                        }), //actionReference
                    null,                               //Action function that will execute when de player press "No"
                    Balloon_Sprite);
                break;

            case RewardBalloonPanel_TypeReward.AD_PLAYERDAMAGE:
                LoadInfoAndShow(
                    RewardBalloonPanel_TypeReward.AD_PLAYERDAMAGE,          //AdType our name for the ad
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.DoYouWantToSee"),               //DoYouWantToSee_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue(AD_PLAYERDAMAGE_NameReward),      //DoYouWantToSee_NameReward_string
                    AD_PLAYERDAMAGE_Sprite,             //RewardIcon
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Duration") + "<color=#" + TDColors.COLOR_VerdeOliva + ">" + GameManager._instance.PWPlayerDamage.GetDurationOnAd().ToString("F0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("seconds") + "</color>", //First_Property_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Bonus") + "<color=#" + TDColors.COLOR_VerdeOliva + ">+" + GameManager._instance.PWPlayerDamage.damageMultiplier.ToString("P0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.DamageYami.Message") + "</color>", //Second_Property_string
                    new ActionWhenPressYes(() =>
                        {
                            return new RewardedAdCallbackPlayerDamage();
                        }),                                      //actionReference
                    null,                               //Action function that will execute when de player press "No"
                    Balloon_Sprite);
                break;

            // The meteor offer describes PWClone and creates RewardedAdCallbackClones;
            // hitsPerSecond is concatenated with default number formatting.
            case RewardBalloonPanel_TypeReward.AD_METEOR:
                LoadInfoAndShow(
                    RewardBalloonPanel_TypeReward.AD_METEOR,            //AdType our name for the ad
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.DoYouWantToSee"),                //DoYouWantToSee_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue(AD_METEOR_NameReward),         //DoYouWantToSee_NameReward_string
                    AD_METEOR_Sprite,                   //RewardIcon
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Duration") + "<color=#" + TDColors.COLOR_VerdeOliva + ">" + GameManager._instance.PWClone.GetDurationOnAd().ToString("F0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("seconds") + "</color>", //First_Property_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Bonus") + "<color=#" + TDColors.COLOR_VerdeOliva + ">" + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.Clon.Message") + " " + GameManager._instance.PWClone.hitsPerSecond + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("TimesPerSec") + "</color>", //Second_Property_string
                    new ActionWhenPressYes(() =>
                        {
                            return new RewardedAdCallbackClones();
                        }),//actionReference
                    null,                               //Action function that will execute when de player press "No"
                    Balloon_Sprite);
                break;

            case RewardBalloonPanel_TypeReward.AD_BATTLECRY:
                LoadInfoAndShow(
                    RewardBalloonPanel_TypeReward.AD_BATTLECRY,         //AdType our name for the ad
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.DoYouWantToSee"),               //DoYouWantToSee_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue(AD_BATTLECRY_NameReward),        //DoYouWantToSee_NameReward_string
                    AD_BATTLECRY_Sprite,                //RewardIcon
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Duration") + "<color=#" + TDColors.COLOR_VerdeOliva + ">" + GameManager._instance.PWBattleCry.GetDurationOnAd().ToString("F0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("seconds") + "</color>", //First_Property_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Bonus") + "<color=#" + TDColors.COLOR_VerdeOliva + ">+" + GameManager._instance.PWBattleCry.damageMultiplier.ToString("P0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.BattleCry.Message") + "</color>", //Seconds_Property_string
                    new ActionWhenPressYes(() =>
                    {
                        return new RewardedAdCallbackBattleCry();
                    }), //actionReference
                    null,                               //Action function that will execute when de player press "No"
                    Balloon_Sprite);
                break;

            // The duration comes from the Goldx2Ad field and the multiplier text is a fixed "2x";
            // like the cooldown offer it uses Chest_Sprite.
            case RewardBalloonPanel_TypeReward.AD_GOLDx2:
                LoadInfoAndShow(
                    RewardBalloonPanel_TypeReward.AD_GOLDx2,            //AdType our name for the ad
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.DoYouWantToSee"),                //DoYouWantToSee_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue(AD_GOLDx2_NameReward),          //DoYouWantToSee_NameReward_string
                    AD_GOLDx2_Sprite,                   //RewardIcon
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Duration") + "<color=#" + TDColors.COLOR_VerdeOliva + ">" + GameManager._instance.Goldx2Ad.duration.ToString("F0") + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("seconds") + "</color>", //First_Property_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Bonus") + "<color=#" + TDColors.COLOR_VerdeOliva + ">2x " + SmartLocalization.LanguageManager.Instance.GetTextValue("PW.Goldx2Ad.Message") + "</color>", //Second_Property_string
                    new ActionWhenPressYes(() =>
                        {
                            return new RewardedAdCallbackGoldx2();
                        }),//actionReference
                    null,                               //Action function that will execute when de player press "No"
                    Chest_Sprite);
                break;

            // The title uses a fixed key instead of a name field, the 10 minutes are literal text,
            // and with an empty second line the property text ends in a newline.
            case RewardBalloonPanel_TypeReward.AD_REDUCECOOLDOWN:
                LoadInfoAndShow(
                    RewardBalloonPanel_TypeReward.AD_REDUCECOOLDOWN,    //AdType our name for the ad
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.DoYouWantToSee"),                //DoYouWantToSee_string
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.ReduceCooldown"),   //DoYouWantToSee_NameReward_string
                    AD_ReduceCooldown_Sprite,           //RewardIcon
                    SmartLocalization.LanguageManager.Instance.GetTextValue("Ad.Reward.Duration") + "<color=#" + TDColors.COLOR_VerdeOliva + ">10 " + SmartLocalization.LanguageManager.Instance.GetTextValue("minutes") + "</color>", //First_Property_string
                    string.Empty, //Second_Property_string
                
                    new ActionWhenPressYes(() =>
                        {
                            return new RewardedAdCallbackReduceCooldown();
                        }),//actionReference
                    null,                               //Action function that will execute when de player press "No"
                    Chest_Sprite);
                break;
        }

		// Runs even when no case matched, which leaves the panel unchanged but AdType updated.
		AdType = type;
	}

	/// <summary>
	/// Resets the panel for a new offer and shows it in the Yes/No layout. status is 0 while the
	/// fields are rewritten and ends at 1; isFirstTime and reasonToGetReward are reset so analytics
	/// and the claim see a fresh offer.
	/// </summary>
	public void LoadInfoAndShow(
	                   RewardBalloonPanel_TypeReward type,
	                   string DoYouWantToSee_string,
					   string DoYouWantToSee_NameReward_string,
	                   Sprite RewardIcon,
	                   string First_Property_string, 
					   string Second_Property_string, 
	                   ActionWhenPressYes actionYes, 
	                   ActionWhenPress actionNo,
	                   Sprite containerIcon){
		status = 0;
		// Drops any callback object from an earlier offer so it is never claimed under this
		// offer's AdType, where its cast would throw.
		rewardObject = null;
		ContainerIcon_Image.sprite = containerIcon;

		DoYouWantToSee_Static_Text.text = DoYouWantToSee_string+ " " +DoYouWantToSee_NameReward_string +" ?";

		RewardIcon_Image.sprite = RewardIcon;
	
		Debug.Log("Esta es la cadena: "+First_Property_string);
		// Both property lines share one Text, separated by a newline.
		First_Property_Text.text =  First_Property_string + "\n" + Second_Property_string;

		ActionWhenPressNo_Function = actionNo;
		ActionWhenPressYes_Function = actionYes;
		AdType = type;

		// The layout is applied before SetActive shows the object, and the resulting status 1 lets
		// NO respond.
		LoadChooseYesNo();
		this.gameObject.SetActive(true);
		status = 1;
		isFirstTime=true;
        reasonToGetReward = "Success";

	}
	
	/// <summary>
	/// Shows only the claim button and replaces the question with the prize prompt; status 3 makes
	/// Update re-apply this layout each frame until GET_REWARD sets 4, a new offer loads or a lost
	/// connection returns to the choice.
	/// </summary>
	public void LoadConfirmReward(){
		Yes_Button.SetActive(false);
		No_Button.SetActive(false);
		ConfirmReward_Button.SetActive(true);
		DoYouWantToSee_Static_Text.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GetYourPrize");
		WaitingRequestedAdText.gameObject.SetActive(false);
		status = 3;
	}
	
	/// <summary>
	/// Hides all buttons while the video is requested, so neither YES nor NO can be pressed again;
	/// status 2 is what waitingFyber checks before its fallback.
	/// </summary>
	public void LoadWaitingAd(){
		Yes_Button.SetActive(false);
		No_Button.SetActive(false);
		ConfirmReward_Button.SetActive(false);
		WaitingRequestedAdText.gameObject.SetActive(true);//este texto esta dentro de la carpeta top, pues debe aparecer en negro
		status = 2;
	}
	
	/// <summary>
	/// Private, but also reached from the StatusConnection setter when the connection is lost.
	/// </summary>
	private void LoadChooseYesNo(){
		Yes_Button.SetActive(true);
		No_Button.SetActive(true);
		ConfirmReward_Button.SetActive(false);
		WaitingRequestedAdText.gameObject.SetActive(false);//este texto esta dentro de la carpeta top, pues debe aparecer en negro
		status = 1;
	}


	/// <summary>
	/// Accepting an offer: switches to the waiting layout, builds a new reward object and asks
	/// FyberManagement to play the video with the object cast to the class for AdType. The cast
	/// must match what the factory returns or it throws InvalidCastException. The acceptance
	/// counters and the fallback timer run even when no factory was set.
	/// </summary>
	public void YES()//Preguntar si quiere video
	{
		//load the ad
		if (ActionWhenPressYes_Function!=null)
		{
			// The waiting layout comes first so status is 2 before the video starts and the
			// fallback timer can see it.
			LoadWaitingAd();
			rewardObject = ActionWhenPressYes_Function();
			if(rewardObject == null)
				Debug.LogError("rewardObject is null");
            
			// isFirstTime is true only for the first YES after an offer loads; a retry after a
			// lost connection reports false.
			AnalyticsEventLauncher.BalloonVideoAccepted (AdType.ToString(), isFirstTime);
			isFirstTime=false;
			switch (AdType){
				case RewardBalloonPanel_TypeReward.AD_SOFT:
					FyberManagement.instance.ShowRewardedVideo((RewardedAdCallback)rewardObject);
					break;
				case RewardBalloonPanel_TypeReward.AD_HARD:
					FyberManagement.instance.ShowRewardedVideo((RewardedAdCallbackHard)rewardObject);
						break;
				case RewardBalloonPanel_TypeReward.AD_BATTLECRY:
					FyberManagement.instance.ShowRewardedVideo((RewardedAdCallbackBattleCry)rewardObject);
					break;
				case RewardBalloonPanel_TypeReward.AD_CRITICAL:
					FyberManagement.instance.ShowRewardedVideo((RewardedAdCallbackCritical)rewardObject);
					break;
				case RewardBalloonPanel_TypeReward.AD_GODFAVOR:
					FyberManagement.instance.ShowRewardedVideo((RewardedAdCallbackMidas)rewardObject);
					break;
				case RewardBalloonPanel_TypeReward.AD_METEOR:
					FyberManagement.instance.ShowRewardedVideo((RewardedAdCallbackClones)rewardObject);
					break;
				case RewardBalloonPanel_TypeReward.AD_PLAYERDAMAGE:
					FyberManagement.instance.ShowRewardedVideo((RewardedAdCallbackPlayerDamage)rewardObject);
					break;
				case RewardBalloonPanel_TypeReward.AD_GOLDx2:
					FyberManagement.instance.ShowRewardedVideo((RewardedAdCallbackGoldx2)rewardObject);
					break;
				case RewardBalloonPanel_TypeReward.AD_REDUCECOOLDOWN:
					FyberManagement.instance.ShowRewardedVideo((RewardedAdCallbackReduceCooldown)rewardObject);
					break;
			}
		}
               
		else
			Debug.Log("Error al preguntar por el ActionWhenPressYes_Function: es null");
		// Each acceptance resets the consecutive-rejection count that NO increments.
		GameManager._instance.state.videosAceptados++;
        GameManager._instance.state.videosRechazadosConsecutivos = 0;

        // Fallback: if Fyber has not answered after the remote wait time, show the reward screen
        // anyway, only while the panel still waits for the ad (not back at the choice, shown or taken).
        StartCoroutine(waitingFyber());
        
	}

    /// <summary>
    /// The wait length comes from RemoteParameters. Several YES presses start several timers, and
    /// each checks status on its own when it ends.
    /// </summary>
    IEnumerator waitingFyber()
    {
        yield return new WaitForSeconds(RemoteParameters.GetInstance().WaitingTimeToFyberResponse);
        if (status == 2)
        {
            LoadConfirmReward();
        }
    }
	
	/// <summary>
	/// Rejecting an offer: counts it, runs the No action if one was given, reports it with
	/// isFirstTime and hides the panel. Only the choice (1) and claimed (4) states accept it; in 2
	/// and 3 the No button is hidden anyway.
	/// </summary>
	public void NO(){
		if(status != 1 && status != 4){//prevent press NO again by the player
			//flipflop 1->blue , 4->green
			return;	
		}
		GameManager._instance.state.videosRechazados++;
        GameManager._instance.state.videosRechazadosConsecutivos++;

        if (ActionWhenPressNo_Function != null)
		{
			ActionWhenPressNo_Function();
		}
		else
			Debug.Log("Error al preguntar por el ActionWhenPressNo_Function: es null");
		AnalyticsEventLauncher.BalloonVideoRejected (AdType.ToString(), isFirstTime);
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hiding the object also stops Update, so status keeps its value until the next
	/// LoadInfoAndShow.
	/// </summary>
	public void DeactivatePanel(){
		this.gameObject.SetActive (false);
	}
	
	//This function is posted before the video is showed, so we have to consider that the video hasn't been showed yet.
	public void GET_REWARD(){
		// Claims by calling GetReward on the callback object cast to AdType's class, then sets
		// status 4 so the next Update closes the panel. Without an object, because YES was not
		// pressed since the offer loaded, nothing is granted and the panel closes at once.
		if (rewardObject != null)
		{
			switch (AdType){
				case RewardBalloonPanel_TypeReward.AD_SOFT:
					((RewardedAdCallback)rewardObject).GetReward();
					break;
				case RewardBalloonPanel_TypeReward.AD_HARD:
					((RewardedAdCallbackHard)rewardObject).GetReward();
					break;
				case RewardBalloonPanel_TypeReward.AD_BATTLECRY:
					((RewardedAdCallbackBattleCry)rewardObject).GetReward();
					break;
				case RewardBalloonPanel_TypeReward.AD_CRITICAL:
					((RewardedAdCallbackCritical)rewardObject).GetReward();
					break;
				case RewardBalloonPanel_TypeReward.AD_GODFAVOR:
					((RewardedAdCallbackMidas)rewardObject).GetReward();
					break;
				case RewardBalloonPanel_TypeReward.AD_METEOR:
					((RewardedAdCallbackClones)rewardObject).GetReward();
					break;
				case RewardBalloonPanel_TypeReward.AD_PLAYERDAMAGE:
					((RewardedAdCallbackPlayerDamage)rewardObject).GetReward();
					break;
				case RewardBalloonPanel_TypeReward.AD_GOLDx2:
					((RewardedAdCallbackGoldx2)rewardObject).GetReward();
					break;
				case RewardBalloonPanel_TypeReward.AD_REDUCECOOLDOWN:
					((RewardedAdCallbackReduceCooldown)rewardObject).GetReward();
					break;
			}

			// Also lets NO accept a press if it comes before Update closes the panel.
			status = 4;
		}
		else
		{
			Debug.Log("Error al preguntar por el RewardObject: es null");
			DeactivatePanel ();
		}
	}

	/// <summary>
	/// Shared by every layout method, YES, NO, GET_REWARD, waitingFyber and Update; it is public,
	/// so other code can read or set it too.
	/// </summary>
	public int status;
	//0=Waiting to be prepared, should never be 0 at the moment you press any button
	//1=Yes No Option Loaded
	//2=WaitingRequestedAdLoaded, means you accepted the ad request
	//3=ConfirmRewardLoaded, means you successfully charge the ad
	//4=Reward GET ->calling GETREWARD and to close panel/finish activity
	
	[HideInInspector]
	public bool IsPanelActive{
		// activeSelf is the object's own flag, so this stays true even while a parent is inactive.
		get{
			return gameObject.activeSelf;
		}
	}
	/// <summary>
	/// Reset on every new offer and cleared by the first YES; sent with both acceptance and
	/// rejection analytics.
	/// </summary>
	bool isFirstTime=true;
    /// <summary>
    /// "Success" for a new offer, "NoVideo" when no ad is available, "FyberError" when the request
    /// failed but the connection works; not read in this class.
    /// </summary>
    public string reasonToGetReward="Success";

	// Update is called once per frame
	void Update () {
		// Shown only while waiting for the ad (status 2), as LoadWaitingAd sets it.
		WaitingRequestedAdText.gameObject.SetActive(status == 2);

		// Only states 3 and 4 act here: 3 re-applies the claim layout each frame, and 4 closes the
		// panel, which also stops Update until the next offer shows it.
		switch (status)
		{
			case 0://Waiting to be prepared, should never be 0 at the moment you press any button
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				LoadConfirmReward();
				break;
			case 4:
				DeactivatePanel();
				break;
		}
	}
	

}
