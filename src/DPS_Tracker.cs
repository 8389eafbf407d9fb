/*
 * UI components that each cache a Text, Button or Image from their own GameObject and rewrite it
 * from values held by GameManager, ArtifactManager, HeroManager and Bonuses. Most subscribe to
 * manager events in Start and then call their own handler once, so the display is right before any
 * event fires; others refresh every frame in Update instead. Numbers go through GameManager's
 * formatBigNum, and labels come from LanguageManager keys wrapped in a grey rich-text color tag.
 * The manager singletons must already exist when these Start methods run. HandFirstHeroBuyLevelUp
 * finds the hero panel keyed "Lonk" and adds a pointer-down trigger that levels it up.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#region For ALL
/// <summary>
/// Shows the all-damage bonus as a percentage gain and refreshes when an artifact is leveled up or
/// bought.
/// </summary>
public class TrackAllDamage : MonoBehaviour
{
    private Text text;

    void Awake()
    {
        // Caching in Awake ensures text is already set when Start calls the handler directly.
        text = GetComponent<Text>();
    }
    // Use this for initialization
    void Start()
    {
        ArtifactManager._instance.LevelUpArtifact_event += _instance_LevelUpArtifact_event;
        ArtifactManager._instance.PurchaseANewArtifact_event += _instance_LevelUpArtifact_event;

        // Passing null works because the handler ignores its artifact argument; this call fills
        // the text before any event arrives.
        _instance_LevelUpArtifact_event(null);
    }

    private void _instance_LevelUpArtifact_event(Artifact a)
    {
        // Bonuses.AllDamage acts as a multiplier, so subtracting 1 leaves the gain: 1.25 - 1 =
        // 0.25, which P0 formats as 25 percent with no decimals, giving "+25 %" followed by the
        // grey localized label.
        text.text = "+" + (Bonuses.AllDamage - 1).ToString("P0") + "<color=#48505e> " + LanguageManager.Instance.GetTextValue("Bonuses.AllDamage") + "</color>";
    }
}

/// <summary>
/// Enables this button only while the player's relics cover ArtifactManager's current cost for a
/// new artifact.
/// </summary>
public class TrackButtonGetNewArtifact : MonoBehaviour
{
    Button b;

    void Start()
    {
        b = GetComponent<Button>();

        // Relic changes and artifact purchases both lead to the same comparison, and the direct
        // call below sets the button state before either event fires.
        GameManager._instance.RelicsChanged += _instance_RelicsChanged;
        GameManager._instance.ArtifactBought += NewArtifactAvailable;

        _instance_RelicsChanged();
    }


    void _instance_RelicsChanged()
    {
        UpdateButton();
    }

    /// <summary>
    /// Coming from an event
    /// </summary>
    public void NewArtifactAvailable()
    {
        UpdateButton();
    }

    public void UpdateButton()
    {
        // The comparison is >=, so with a cost of 150 the button is disabled at 120 relics and
        // becomes interactable at exactly 150.
        b.interactable = GameManager._instance.relics >= ArtifactManager._instance.GetNewArtifactCost();
    }
}

public class TrackHardCurrency : MonoBehaviour
{
    private Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }
    // Use this for initialization
    void Start()
    {
        GameManager._instance.HardCurrencyChanged += GameManager_HardCurrencyChanged;

        // Sets the formatted hard currency once at start, and again on each HardCurrencyChanged
        // event.
        GameManager_HardCurrencyChanged();
    }



    private void GameManager_HardCurrencyChanged()
    {
        text.text = GameManager._instance.formatBigNum(GameManager._instance.HardCurrency);
    }
}

/// <summary>
/// Displays hero damage with a localized label; Update rewrites it every frame, so anything written
/// by Start or by the event handlers lasts at most until the next frame.
/// </summary>
public class TrackHeroDPS : MonoBehaviour
{
    private Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }
    private void Start()
    {
        GameManager._instance.HeroLevelUp += _instance_HeroLevelUp;

        HeroManager.instance.BuyNewHero_Event += instance_BuyNewHero_Event;

        // This first text uses HeroManager.GetHeroDPS, while the handlers and Update read
        // GameManager.heroDamage, so from the first Update on the display shows heroDamage.
        text.text = GameManager._instance.formatBigNum (HeroManager.instance.GetHeroDPS()) + "<color=#48505e> " + LanguageManager.Instance.GetTextValue("DPSTracker.heroes") + "</color>";
    }

    /// <summary>
    /// The hero key is ignored; buying a hero refreshes the text the same way a level-up does.
    /// </summary>
    void instance_BuyNewHero_Event(string HeroKey)
    {
        _instance_HeroLevelUp();
    }
    void _instance_HeroLevelUp()
    {
        text.text = GameManager._instance.formatBigNum (GameManager._instance.heroDamage) + "<color=#48505e> " + LanguageManager.Instance.GetTextValue("DPSTracker.heroes") + "</color>";
    }

    public void Update()
    {
        text.text = GameManager._instance.formatBigNum(GameManager._instance.heroDamage) + "<color=#48505e> " + LanguageManager.Instance.GetTextValue("DPSTracker.heroes") + "</color>";

    }
}

/// <summary>
/// Active and Deactive swap the Image sprite and tint the first child's Text; they depend on Start
/// having run, because that is where both references are fetched.
/// </summary>
public class TrackHeroPanelContainerOpen : MonoBehaviour
{
    public Sprite activeSprite;
    public Sprite deactiveSprite;
    Image im;
    Text text;

    /// <summary>
    /// Mid grey at full opacity, applied to the text by Deactive.
    /// </summary>
    Color c=new Color(0.5f,0.5f,0.5f,1.0f);
    void Start()
    {
        im = GetComponent<Image>();

        // The first child must carry a Text component.
        text = transform.GetChild(0).GetComponent<Text>();
    }

    public void Active()
    {
        im.sprite = activeSprite;
        text.color = Color.white;
    }

    public void Deactive()
    {
        im.sprite = deactiveSprite;
        text.color = c;
    }
}

public class TrackPrestigioLevel : MonoBehaviour
{
    Text target;
    void Start()
    {
        target = GetComponent<Text>();
    }
    private void Update()
    {
        // Shows the number of prestiges done plus one, so a player with zero prestiges sees 1; it
        // is rewritten every frame.
        target.text = (GameManager._instance.state.prestigesDone + 1).ToString();
    }
}


public class TrackRewardedDiamondPrize : MonoBehaviour
{

    Text t;
    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<Text>();
        GameManager._instance.MonsterDeath += _instance_MonsterDeath;
        _instance_MonsterDeath();
    }

    void _instance_MonsterDeath()
    {
        // The shown amount is the constant 5 passed through formatBigNum, so every monster death
        // writes the same text.
        t.text = GameManager._instance.formatBigNum(5);
    }
}


public class TrackRewardedGoldPrize : MonoBehaviour
{

    Text t;
    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<Text>();
        GameManager._instance.MonsterDeath += _instance_MonsterDeath;
        _instance_MonsterDeath();
    }

    void _instance_MonsterDeath()
    {
        // Multiplies the current level's gold by the all-gold bonus and by the remote rewarded-ad
        // multiplier, and recomputes this on every monster death; for example 1,000 × 1.5 × 2 is
        // shown as 3,000 after formatBigNum.
        t.text = GameManager._instance.formatBigNum(GameManager._instance.faseManager.getGoldOfLevel(GameManager._instance.level,false) * Bonuses.AllGold * RemoteParameters.GetInstance().softCurrencyRewardedAdMultiplier);
    }
}

public class TrackRewardedOffLineGold : MonoBehaviour
{

    Text t;
    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<Text>();
        GameManager._instance.GoldChanged += _instance_GoldChanged;
        _instance_GoldChanged();
    }

    void _instance_GoldChanged()
    {
        // Shows pendingGold, refreshed on each GoldChanged event.
        t.text = GameManager._instance.formatBigNum(GameManager._instance.pendingGold);
    }
}

public class TrackSoftCurrency : MonoBehaviour
{
    Text t;
    // Start is called before the first frame update
    void Start()
    {
        t = GetComponent<Text>();
        GameManager._instance.GoldChanged += _instance_GoldChanged;
        _instance_GoldChanged();
    }

    void _instance_GoldChanged()
    {
        // A trailing space is appended after the formatted gold.
        t.text = GameManager._instance.formatBigNum(GameManager._instance.gold) + " ";
    }
}

public class TrackTapDamage : MonoBehaviour
{
    Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }
    // Use this for initialization
    void Start()
    {
        // Tap damage is recomputed when the character levels, when an artifact is bought and when
        // an artifact levels up.
        GameManager._instance.PJLeveled += UpdateDamagePerTapShown;
        GameManager._instance.ArtifactBought += UpdateDamagePerTapShown;
        ArtifactManager._instance.LevelUpArtifact_event += _instance_LevelUpArtifact_event;
        
        UpdateDamagePerTapShown();
    }

    /// <summary>
    /// Adapter: the artifact event passes an Artifact, which the parameterless refresh has no use
    /// for.
    /// </summary>
    void _instance_LevelUpArtifact_event(Artifact art)
    {
        UpdateDamagePerTapShown();
    }

    private void UpdateDamagePerTapShown()
    {
        text.text = GameManager._instance.formatBigNum (GameManager._instance.DamagePerTap()) + "<color=#48505e> " + LanguageManager.Instance.GetTextValue("DPSTracker.yours") + "</color>";
    }
}

#endregion

public class HandFirstHeroBuyLevelUp : MonoBehaviour
{
   HeroPanel heropanelshop;
   public EventTrigger eventTrigger;

    // Start is called before the first frame update
    void Start()
    {
        // The inspector value is overwritten with the EventTrigger on this GameObject, so that
        // component must be present.
        eventTrigger = GetComponent<EventTrigger>();

        // Takes the first HeroPanel whose hero key is "Lonk"; FindObjectsOfType returns only
        // active objects, so the panel must be active when this Start runs.
        HeroPanel[] heroPanelList = FindObjectsOfType<HeroPanel>();
        foreach (HeroPanel hp in heroPanelList)
        {
            if (hp.heroReference.heroKey == "Lonk") {
                heropanelshop = hp;
                break;
            }
            
        }
        if (heropanelshop == null) {
            // Only an error is logged here, and Start goes on to register the trigger anyway.
            Debug.LogError("UX_Tuto3_ERROR");
        }

        // The listener is built at runtime and bound to PointerDown, so the level-up fires as soon
        // as the pointer is pressed rather than on a click.
        EventTrigger.TriggerEvent eventTriggerEvent = new EventTrigger.TriggerEvent();
        eventTriggerEvent.AddListener(
                    (eventData) => {
                        LevelUpLink();
                    }
                );
        EventTrigger.Entry entry = new EventTrigger.Entry
        {
            callback = eventTriggerEvent,
            eventID = EventTriggerType.PointerDown
        };
        eventTrigger.triggers.Add(entry);
    }

    void Update()
    {
        
    }
    public void LevelUpLink()
    {

        heropanelshop.LevelUp(false);

    }
}
