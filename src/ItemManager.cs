/*
 * Builds the runtime item list from the ItemParameters catalog and handles completed store
 * purchases. Awake makes sure the catalog exists, publishes this component as instance, then
 * creates one Item for each catalog row with its sprite and payment method. purchaseSucceededEvent
 * maps a bought product id to a gem count, records the money spent and spawns the gems. It then
 * reports the sale to analytics with a price parsed from itemsPrices.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.Events;

using UnityEngine.Purchasing;
public class ItemManager : MonoBehaviour
{
    #region singleton
    /// <summary>
    /// Set in every Awake, so the last ItemManager to wake is the one other classes reach.
    /// </summary>
    public static ItemManager instance;
    #endregion
    [HideInInspector]
    public List<Item> itemsAvaiable = new List<Item>();

    public Sprite HardCurrency_Icon;

    public Sprite SoftCurrency_Icon;

    public Sprite Money_Icon;

    // Diccionario con los precios.
    public Dictionary<string, string> itemsPrices = new Dictionary<string, string>();
    public Sprite ZanzetsukenSprite;

    public Sprite HavelShieldSprite;

    public Sprite GoldenShowerSprite;

    public Sprite StormPotionSprite;

    public Sprite PhoenixTailSprite;

    public Sprite BagOfDiamondsLevel1Sprite;
    public Sprite BagOfDiamondsLevel2Sprite;
    public Sprite BagOfDiamondsLevel3Sprite;
    public Sprite BagOfDiamondsLevel4Sprite;
    public Sprite BagOfDiamondsLevel5Sprite;
    public Sprite BagOfDiamondsLevel6Sprite;

    public Sprite ExtractoGrandezaSprite;
    public Sprite PowersCooldownSprite;
    public Sprite BossRushTicketSprite;

   /// <summary>
   /// Currency code sent to analytics together with the parsed price.
   /// </summary>
   public string currencyCode = "EUR";
    /// <summary>
    /// Order matters: the catalog must exist before items are built. Building them in Awake means
    /// viewers that read itemsAvaiable in their Start find it filled.
    /// </summary>
    void Awake()
    {
        ItemParameters.GetInstance();
        instance = this;
        CreateItemsAndAssets();
        LoadItemPrices();
    }

    void Start()
    {
    }

	/// <summary>
	/// An unknown product id matches no case and credits nothing, but still reaches analytics with
	/// a gem count of 0.
	/// </summary>
	public void purchaseSucceededEvent(PurchaseEventArgs purchase)
	{
        int gemsCount = 0;
        switch (purchase.purchasedProduct.definition.id)
        {
            case "com.peltara.tapdragons.180gems":
                gemsCount = 180;
                //Update total money spent
                GameManager._instance.UpdateTotalMoneySpent(2); //Manual correction, real value 1.9
                GameManager._instance.SpawnDiamonds(180f);
                break;

            case "com.peltara.tapdragons.500gems":
                gemsCount = 500;
                //Update total money spent
                GameManager._instance.UpdateTotalMoneySpent(5);
                GameManager._instance.SpawnDiamonds(500f);
                break;

            case "com.peltara.tapdragons.1200gems":
                gemsCount = 1200;
                //Update total money spent
                GameManager._instance.UpdateTotalMoneySpent(10); //Manual correction, real value 9.99
                GameManager._instance.SpawnDiamonds(1200f);
                break;

            case "com.peltara.tapdragons.3100gems":
                gemsCount = 3100;
                //Update total money spent
                GameManager._instance.UpdateTotalMoneySpent(25);
                GameManager._instance.SpawnDiamonds(3100f);
                break;

            case "com.peltara.tapdragons.6500gems":
                gemsCount = 6500;
                //Update total money spent
                GameManager._instance.UpdateTotalMoneySpent(50);
                GameManager._instance.SpawnDiamonds(6500f);
                break;

            case "com.peltara.tapdragons.14000gems":
                gemsCount = 14000;
                //Update total money spent
                GameManager._instance.UpdateTotalMoneySpent(100);
                GameManager._instance.SpawnDiamonds(14000f);
                break;
            default:
                break;
        }

        // The price stays 1.0 when parsing cannot start, because a missing key or a too-short
        // string throws and the exception is caught. Otherwise the last character is dropped
        // before parsing: "1.99€" becomes 1.99 under a culture that uses a dot. A string that then
        // fails to parse sets the price to 0.
        float itemPrice = 1.0f;
        try
        {
            Single.TryParse(itemsPrices[purchase.purchasedProduct.definition.id].Substring(0, itemsPrices[purchase.purchasedProduct.definition.id].Length - 1), out itemPrice);
        }
        catch (Exception)
        {

        }

        AnalyticsEventLauncher.GemsPurchased(gemsCount,currencyCode, itemPrice, purchase.purchasedProduct.definition.id,"UNSUPORTED", purchase.purchasedProduct.receipt,purchase.purchasedProduct.transactionID);
    }

    //busca un objeto de la tina con el sku solicitado y lo retorna, si no lo encuentra
    //retorna null
    public Item GetItemBySKU(string sku)
    {
        // Returns the first item whose purchaseID equals sku, or null when none does.
        return itemsAvaiable.Where(i => i.purchaseID == sku).FirstOrDefault();
    }

    void LoadItemPrices()
	{
	}

	void GoogleIABManager_queryInventoryFailedEvent (string obj)
	{
        Debug.Log("Failed query inventory: "+obj);
	}
	
    /// <summary>
    /// Appends to itemsAvaiable without clearing it. Each row's sprite is loaded from Resources,
    /// falling back to the default path; IDs 0 to 13 then take the matching Inspector sprite, and
    /// other IDs keep the loaded one. Payment code 0 means gold, 1 means gems, and any other value
    /// means real money.
    /// </summary>
    public void CreateItemsAndAssets()
    {
        foreach(ItemValues item in ItemParameters.GetInstance().itemValues)
        {
            Sprite itemSprite = Resources.Load<Sprite>(item.ITEM_Sprite_Path);

            if (itemSprite == null)
            {
                itemSprite = Resources.Load<Sprite>(ItemParameters.GetInstance().SPRITE_DEFAULT_PATH);
            }

            switch(item.ITEM_ID)
            {
                case 0:
                    itemSprite = ZanzetsukenSprite;
                    break;
                case 1:
                    itemSprite = HavelShieldSprite;
                    break;
                case 2:
                    itemSprite = StormPotionSprite;
                    break;
                case 3:
                    itemSprite = GoldenShowerSprite;
                    break;
                case 4:
                    itemSprite = PhoenixTailSprite;
                    break;
                case 5:
                    itemSprite = BagOfDiamondsLevel1Sprite;
                    break;
                case 6:
                    itemSprite = BagOfDiamondsLevel2Sprite;
                    break;
                case 7:
                    itemSprite = BagOfDiamondsLevel3Sprite;
                    break;
                case 8:
                    itemSprite = BagOfDiamondsLevel4Sprite;
                    break;
                case 9:
                    itemSprite = BagOfDiamondsLevel5Sprite;
                    break;
                case 10:
                    itemSprite = BagOfDiamondsLevel6Sprite;
                    break;
                case 11:
                    itemSprite = ExtractoGrandezaSprite;
                    break;
                case 12:
                    itemSprite = PowersCooldownSprite;
                    break;
                case 13:
                    itemSprite = BossRushTicketSprite;
                    break;
            }
            

            itemsAvaiable.Add(new Item(
                item._ITEM_name, 
                item._ITEM_description, 
                item.ITEM_paymentMethod == 0 ? Item.PaymentMethod.SOFTCURRENCY : (item.ITEM_paymentMethod==1?Item.PaymentMethod.HARDCURRENCY:Item.PaymentMethod.MONEY), 
                item.ITEM_costPerItem , 
                itemSprite,
                item.GoogleSku)
            );

        }

    }
}
