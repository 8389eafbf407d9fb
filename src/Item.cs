/*
 * Describes one shop entry and carries out its purchase. The name and description are stored as
 * localization keys and resolved when read, and the cost is clamped to zero or more.
 * ActionWhenPurchaseThisItem first spends a stored unit from ItemBalanceRegister if one exists,
 * and otherwise charges gold or gems from GameManager. It then matches the name key against
 * ItemParameters rows to trigger a perk, start a store purchase or store one unit.
 */
using UnityEngine;
using SmartLocalization;

public class Item
{
    /// <summary>
    /// Clave del texto, para la localizacion
    /// </summary>
    public string _name;         
    /// <summary>
    /// Clave del texto, para la localizacion
    /// </summary>
    public string _description;

    /// <summary>
    /// Selects the charge path in ActionWhenPurchaseThisItem: gold, gems, or no in-game charge for
    /// items bought through the store.
    /// </summary>
    public enum PaymentMethod { SOFTCURRENCY, HARDCURRENCY, MONEY };
    public PaymentMethod paymentMethod;
    /// <summary>
    /// Backing value for CostPerItem; only the setter writes it, so it stays at zero or above.
    /// </summary>
    private float _costPerItem = 0f;
    public Sprite ItemIconImage;
    /// <summary>
    /// Display text for the cost, set by ItemInfoViewer.UpdateCost; the numeric cost is kept
    /// separately.
    /// </summary>
    public string CostPerItemText = "-";
    /// <summary>
    /// Store product id; ItemManager fills it from the row's GoogleSku, and GetItemBySKU searches
    /// on it.
    /// </summary>
    public string purchaseID = string.Empty;
    public Item()
    {
        _name = "NewItem";
        _description = string.Empty;
        paymentMethod = PaymentMethod.SOFTCURRENCY;
        CostPerItem = 0f;
        // Builds a zero-sized sprite over Unity's black texture so a default item still has an
        // icon object.
        ItemIconImage = Sprite.Create(Texture2D.blackTexture, new Rect(), Vector2.zero);
    }

    public Item(Sprite ItemIconImage)
    {
        _name = "NewItem";
        _description = string.Empty;
        paymentMethod = PaymentMethod.SOFTCURRENCY;
        CostPerItem = 0f;
        this.ItemIconImage = ItemIconImage;
    }

    public Item(string name, string description, PaymentMethod paymentMethod, float CostPerItem, Sprite ItemIconImage, string sku)
    {
        _name = name;
        _description = description;
        this.paymentMethod = paymentMethod;
        // Assigned through the property, so a negative cost such as -3 is stored as 0.
        this.CostPerItem = CostPerItem;
        this.ItemIconImage = ItemIconImage;
        this.purchaseID = sku;
    }

    /// <summary>
    /// Localized Name
    /// </summary>
    public string name
    {
        // Resolves the _name key through the language manager on every read, so the text follows
        // the active language.
        get
        {
            return LanguageManager.Instance.GetTextValue(_name);
        }
    }

    /// <summary>
    /// Localized Description
    /// </summary>

    public string description
    {
        get
        {
            return LanguageManager.Instance.GetTextValue(_description);
        }
    }
    public float CostPerItem
    {
        get
        {
            return _costPerItem;
        }
        set
        {
            // Any value not above zero becomes 0: 12.5 stays 12.5, while 0 and -4 both store 0.
            if (value > 0)
                _costPerItem = value;
            else
                _costPerItem = 0f;
        }
    }

    /// <summary>
    /// Returns early with nothing applied when funds are short; cartType is only passed on to the
    /// store purchase of the diamond bags.
    /// </summary>
    public void ActionWhenPurchaseThisItem(string cartType)
    {
        int IDArtefacto = ItemParameters.GetInstance().GetIDOf(_name);
        Debug.Log("BUY one of " + _name + " ID: " + IDArtefacto + " payBy: " + paymentMethod + " purchaseID: "+purchaseID );
        // A stored unit is spent instead of paying. BalanceOf also creates a zero entry for a new
        // key, and UseOneOf relies on that entry.
        if (ItemBalanceRegister.BalanceOf(_name) > 0)
        {
            Debug.Log("Usamos uno de los que teniamos");
            ItemBalanceRegister.UseOneOf(_name);
            // Stops here so a stored extract is only consumed; continuing would reach the extract
            // branch below and add it straight back.
            if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.EXTRACTO_GRANDEZA]._ITEM_name)
            {
                return;
            }
        }
        else
        {
            // MONEY items match neither branch and are not charged in game; their payment goes
            // through the store call further down.
            if (paymentMethod == PaymentMethod.SOFTCURRENCY)
            {
                // Equal funds are enough: a cost of 100 with 100 gold leaves 0.
                if (CostPerItem <= GameManager._instance.gold)
                {
                    GameManager._instance.gold -= CostPerItem;
                }
                else
                {
                    Debug.Log("No tienes suficiente oro, Make it Shower!");
                    return;
                }
            }
            else if (paymentMethod == PaymentMethod.HARDCURRENCY)
            {
                if (CostPerItem <= GameManager._instance.HardCurrency)
                {
                    GameManager._instance.HardCurrency -= CostPerItem;
                    // Reports the spend as a whole number of gems with the localized name, after
                    // the deduction.
                    AnalyticsEventLauncher.GemsSpent((int)CostPerItem, name, "PowerUp");
                }
                else
                {
                    Debug.Log("No tienes suficientes diamantes, compralos");
                    return;
                }
            }
        }

        // Each branch compares the stored key with a catalog row picked by ShopItem index, so the
        // ShopItem order must match the ItemParameters list order.
        if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.ZANZETSUKEN]._ITEM_name)
        {
            GameManager._instance.PerkZantetsuken();
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.ACTIVATE_HAVEL_SHIELD]._ITEM_name)
        {
            GameManager._instance.PerkProtectHeroesFromDeath();
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.ACTIVATE_POTION_OF_LIGHTNING]._ITEM_name)
        {
            GameManager._instance.PerkPocionRayo();
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.GOLDEN_SHOWER]._ITEM_name)
        {
            GameManager._instance.PerkMakeItRain();
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.REVIVING_ALL_PHOENIX]._ITEM_name)
        {
            GameManager._instance.PerkColaDeFenix();
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL1]._ITEM_name)
        {
            // Logs the attempt with the row's store SKU, then asks the store manager to buy it; no
            // gems are added in this method.
            AnalyticsEventLauncher.TryBuyingItem(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL1].GoogleSku, "PanelShop");
            TDStoreManager.instance.BuyProductID(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL1].GoogleSku, cartType);
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL2]._ITEM_name)
        {
            AnalyticsEventLauncher.TryBuyingItem(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL2].GoogleSku, "PanelShop");
            TDStoreManager.instance.BuyProductID(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL2].GoogleSku, cartType);
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL3]._ITEM_name)
        {
            AnalyticsEventLauncher.TryBuyingItem(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL3].GoogleSku, "PanelShop");
            TDStoreManager.instance.BuyProductID(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL3].GoogleSku, cartType);
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL4]._ITEM_name)
        {
            AnalyticsEventLauncher.TryBuyingItem(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL4].GoogleSku, "PanelShop");
            TDStoreManager.instance.BuyProductID(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL4].GoogleSku, cartType);
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL5]._ITEM_name)
        {
            AnalyticsEventLauncher.TryBuyingItem(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL5].GoogleSku, "PanelShop");
            TDStoreManager.instance.BuyProductID(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL5].GoogleSku, cartType);
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL6]._ITEM_name)
        {
            AnalyticsEventLauncher.TryBuyingItem(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL6].GoogleSku, "PanelShop");
            TDStoreManager.instance.BuyProductID(ItemParameters.GetInstance().itemValues[(int)ShopItem.BAG_OF_DIAMONDS_LVL6].GoogleSku, cartType);
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.EXTRACTO_GRANDEZA]._ITEM_name)
        {
            // An extract paid for with gems is stored rather than applied; the next activation
            // spends it in the branch above.
            ItemBalanceRegister.AddOneOf(_name);
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.POWERS_CD]._ITEM_name)
        {
            GameManager._instance.PWResetCooldown();
        }
        else if (_name == ItemParameters.GetInstance().itemValues[(int)ShopItem.BOSS_RUSH_TICKET]._ITEM_name)
        {
            GameManager._instance.PerkBossRush();
        }
    }
}
