/*
 * Shows one catalog item in the shop UI and keeps its buy button current. LoadItemValues binds the
 * card to ItemManager.itemsAvaiable[IDItemTracked], fills in the image, texts and cost, and wires
 * the button to Item.ActionWhenPurchaseThisItem. Start calls it and then subscribes the refresh
 * handler to gem changes and monster deaths, running it once. The refresh needs itemTracked, so
 * loading must come first. Other handlers rebuild the golden rain text on level changes and
 * recheck the boss rush ticket.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using SmartLocalization;
public class ItemInfoViewer : MonoBehaviour {
    /// <summary>
    /// Holds every viewer between its Awake and its OnDestroy; the first Awake creates this shared
    /// list.
    /// </summary>
    public static List<ItemInfoViewer> instances;
    public string cartType = "panelShop";
	public Image itemImage;
    public Text nameText;
    public Text descriptionText;
    public Image currencyIconImage;
    public Text costValueText;
    public Button BuyButton;
    public Sprite BuyButtonSprite_HC;
    public Sprite BuyButtonSprite_REALMONEY;
    public Sprite BuyButtonSprite_Disabled;
    public Text BuyButton_GetIt;
    public Text ItemBalanceText;
    /// <summary>
    /// Index into ItemManager.itemsAvaiable; it is also compared with ShopItem values, so both
    /// orderings must agree.
    /// </summary>
    public int IDItemTracked;
    private Item itemTracked;

    private SpriteState spriteState;

    void Awake()
    {
        if (instances == null)
        {
            instances = new List<ItemInfoViewer>();
        }
        instances.Add(this);
    }

    void OnDestroy()
    {
        instances.Remove(this);
    }

	// Use this for initialization
	void Start () {

        GameManager._instance.HardCurrencyChanged += new System.Action(_instance_HardCurrencyChanged);
        GameManager._instance.MonsterDeath += new System.Action(_instance_HardCurrencyChanged);
        LoadItemValues();

        spriteState = new SpriteState();
        // Real-money items get their own button image; gold and gem items share the gem image.
        if (itemTracked.paymentMethod == Item.PaymentMethod.MONEY)
        {
            BuyButton.GetComponent<Image>().sprite = BuyButtonSprite_REALMONEY;
            spriteState.highlightedSprite = BuyButtonSprite_REALMONEY;
        }
        else
        {
            BuyButton.GetComponent<Image>().sprite = BuyButtonSprite_HC;
            spriteState.highlightedSprite = BuyButtonSprite_HC;
        }

        spriteState.disabledSprite = BuyButtonSprite_Disabled;

        // Runs the full rules once, replacing the simpler enable check made in LoadItemValues.
        _instance_HardCurrencyChanged();
	}

    /// <summary>
    /// A gem item is disabled only when gems fall short and none is stored. For example, a cost of
    /// 100 with 80 gems and none stored disables it, while one stored unit enables it. The phoenix
    /// item also needs at least one dead hero. Other payment methods start enabled, and the checks
    /// below can only narrow that result.
    /// </summary>
    void _instance_HardCurrencyChanged()
    {
        BuyButton.transition = Selectable.Transition.SpriteSwap;

        if (itemTracked.paymentMethod == Item.PaymentMethod.HARDCURRENCY)
        {
            if (GameManager._instance.HardCurrency < itemTracked.CostPerItem && ItemBalanceRegister.BalanceOf(itemTracked._name) <= 0)
                BuyButton.interactable = false;
            else if (IDItemTracked == (int)ShopItem.REVIVING_ALL_PHOENIX)
                BuyButton.interactable = HeroManager.instance.CurrentHeroes.Values.Any(h => !h.alive);
            else
                BuyButton.interactable = true;

        }
        else
        {
            BuyButton.interactable = true;
        }

        // When units are stored, the label shows the count and the use prompt instead of the buy
        // message.
        if (ItemBalanceRegister.BalanceOf(itemTracked._name) > 0)
        {
            BuyButton_GetIt.text = LanguageManager.Instance.GetTextValue("YouHave") + " " + ItemBalanceRegister.BalanceOf(itemTracked._name)
                + "\n " + LanguageManager.Instance.GetTextValue("Achievement.Use");
        }
        else
        {
            BuyButton_GetIt.text = LanguageManager.Instance.GetTextValue("ShopPanel.Item.ButtonMessage");
        }

        ItemBalanceText.gameObject.SetActive(false);

        if (itemTracked._name == ItemParameters.GetInstance().itemValues[(int)ShopItem.ACTIVATE_HAVEL_SHIELD]._ITEM_name)
        {
            BuyButton.interactable = BuyButton.interactable && !GameManager._instance.isProtectHeroesActive();
        }
        else if (itemTracked._name == ItemParameters.GetInstance().itemValues[(int)ShopItem.ACTIVATE_POTION_OF_LIGHTNING]._ITEM_name)
        {
            BuyButton.interactable = BuyButton.interactable && !GameManager._instance.isPocionRayoActive();
        }
        else if (itemTracked._name == ItemParameters.GetInstance().itemValues[(int)ShopItem.ZANZETSUKEN]._ITEM_name)
        {
            // Also requires the level rotation flag and that damage is currently allowed.
            BuyButton.interactable = BuyButton.interactable && GameManager._instance.levelRotationAchieved && GameManager._instance.CanDamage;
        }
        else if (itemTracked._name == ItemParameters.GetInstance().itemValues[(int)ShopItem.BOSS_RUSH_TICKET]._ITEM_name)
        {
            BuyButton.interactable = BuyButton.interactable && !GameManager._instance.isBossRushActive;
        }
        else if (itemTracked._name == ItemParameters.GetInstance().itemValues[(int)ShopItem.EXTRACTO_GRANDEZA]._ITEM_name)
        {
            // Enabled only while the stored count is zero.
            BuyButton.interactable = BuyButton.interactable && ItemBalanceRegister.BalanceOf(itemTracked._name) < 1;
        }
    }

    /// <summary>
    /// An index out of range logs an error and leaves itemTracked unchanged: with 14 items, IDs 0
    /// to 13 load and 14 does not.
    /// </summary>
    public void LoadItemValues()
    {
        if(ItemManager.instance.itemsAvaiable.Count <= IDItemTracked)
        {
            Debug.LogError("ID Item: " + IDItemTracked + " not correct.");
            return;
        }
		itemTracked = ItemManager.instance.itemsAvaiable[IDItemTracked];

        if (itemTracked != null)
        {
			itemImage.sprite = itemTracked.ItemIconImage;
			nameText.text = itemTracked.name;
            descriptionText.text = itemTracked.description;

            // Golden rain appends the current gold payout in coloured rich text and subscribes to
            // level changes to rebuild it.
            if (IDItemTracked == (int)ShopItem.GOLDEN_SHOWER)
            {
                descriptionText.text += " <color=#" + TDColors.COLOR_VerdeOliva + ">"
                    + GameManager._instance.formatBigNum(GameManager._instance.GetGoldFromMakeItRain()) + "</color>";

                GameManager._instance.LevelReached += new Action(_instance_LevelReached);
            }
            
            // Gem icon for HARDCURRENCY, gold icon for SOFTCURRENCY, money icon for any other
            // method.
            currencyIconImage.sprite = itemTracked.paymentMethod == Item.PaymentMethod.HARDCURRENCY ? ItemManager.instance.HardCurrency_Icon
                                    : (itemTracked.paymentMethod == Item.PaymentMethod.SOFTCURRENCY ? ItemManager.instance.SoftCurrency_Icon  : ItemManager.instance.Money_Icon);

            costValueText.text = itemTracked.CostPerItem + string.Empty;

            // Real-money items show the store's localized price for their purchaseID instead of
            // the number.
            if (itemTracked.paymentMethod == Item.PaymentMethod.MONEY)
                costValueText.text = TDStoreManager.GetLocalizedPrice(itemTracked.purchaseID);
            
            // A click runs the item's purchase with this card's cartType.
            BuyButton.onClick.AddListener( 
                () => { 
                    itemTracked.ActionWhenPurchaseThisItem(cartType); 
                } 
            );

            // This first pass compares gems for every item and disables the button whenever a unit
            // is stored; Start's refresh replaces it with the per-method rules.
            if (GameManager._instance.HardCurrency < itemTracked.CostPerItem || ItemBalanceRegister.BalanceOf(itemTracked._name) > 0)
                BuyButton.interactable = false;
            else
                BuyButton.interactable = true;

            if (ItemBalanceRegister.BalanceOf(itemTracked._name) > 0)
            {
                BuyButton_GetIt.text = LanguageManager.Instance.GetTextValue("YouHave") + " " + ItemBalanceRegister.BalanceOf(itemTracked._name) 
                    +"\n " + LanguageManager.Instance.GetTextValue("Achievement.Use");
            }
            else
            {
                BuyButton_GetIt.text = LanguageManager.Instance.GetTextValue("ShopPanel.Item.ButtonMessage"); 
            }

            ItemBalanceText.gameObject.SetActive(false);

            // The start and the end of a boss rush both rerun one check, so the ticket greys out
            // during a rush and becomes available again afterwards.
            if (itemTracked._name == ItemParameters.GetInstance().itemValues[(int)ShopItem.BOSS_RUSH_TICKET]._ITEM_name)
            {
                GameManager._instance.BossRushStart += _instance_BossRushStart;
                GameManager._instance.BossRushEnd += _instance_BossRushStart;
            }
        }
    }

    /// <summary>
    /// Same gem and stock test as the refresh, and also blocked while a boss rush runs.
    /// </summary>
    void _instance_BossRushStart()
    {
        if (GameManager._instance.HardCurrency < itemTracked.CostPerItem && ItemBalanceRegister.BalanceOf(itemTracked._name) <= 0)
            BuyButton.interactable = false;
        else
            BuyButton.interactable = true;

        BuyButton.interactable = BuyButton.interactable && !GameManager._instance.isBossRushActive;
    }

    void _instance_LevelReached()
    {
        // Rebuilds from the plain localized description so the payout is not appended a second
        // time.
        descriptionText.text = itemTracked.description + " <color=#" + TDColors.COLOR_VerdeOliva + ">"
            + GameManager._instance.formatBigNum(GameManager._instance.GetGoldFromMakeItRain()) + "</color>";
    }

    /// <summary>
    /// The price goes through the item's clamp, so -1 stores 0, while the text s is shown as given.
    /// </summary>
    public void UpdateCost(float price,string s)
    {
        itemTracked.CostPerItem = price;
        itemTracked.CostPerItemText = s;
        costValueText.text = s; 
    }
}
