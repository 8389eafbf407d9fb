/*
 * Holds the lazily created item catalog as a list of ItemValues rows. The constructor fills it
 * with fourteen entries whose ITEM_ID equals their list position. GetInstance builds the catalog
 * on first use, SetData swaps in another instance, and SaveData writes the current one as JSON
 * under the persistent data path. Rows store localization keys, which the struct's properties
 * resolve on read.
 */
using UnityEngine;
using LitJson;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;

public class ItemParameters
{   
    private static ItemParameters instance;
    public int lastVersion;
    private int myVersion;
    /// <summary>
    /// Resources path that ItemManager falls back to when a row's own sprite path fails to load;
    /// every row here also uses it as its sprite path.
    /// </summary>
    public string SPRITE_DEFAULT_PATH = "DEFAULT_ITEM_ICON";
    public List<ItemValues> itemValues;

	public ItemParameters()
	{
		// ITEM_ID reads itemValues.Count before each Add, so IDs follow insertion order:
		// Zantetsuken gets 0 and the boss rush ticket gets 13. Reordering rows shifts their IDs,
		// and the order must stay in step with ShopItem.
		itemValues = new List<ItemValues>();
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.Zantetsuken",       
            _ITEM_description = "ItemParameters.Description.Zantetsuken",   ITEM_costPerItem = 100f,ITEM_paymentMethod = 1, ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = string.Empty});
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.ShieldOfHavel",     
            _ITEM_description = "ItemParameters.Description.ShieldOfHavel",ITEM_costPerItem = 100f,ITEM_paymentMethod = 1, ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = string.Empty});
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.StormPotion",       
            _ITEM_description = "ItemParameters.Description.StormPotion",   ITEM_costPerItem = 50f,ITEM_paymentMethod = 1, ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = string.Empty});
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.GoldenRain",        
            _ITEM_description = "ItemParameters.Description.GoldenRain",ITEM_costPerItem = 100f,ITEM_paymentMethod = 1, ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = string.Empty});
        itemValues.Add(new ItemValues() 
        { _ITEM_name = "ItemParameters.Name.Phoenix",
         _ITEM_description = "ItemParameters.Description.Phoenix",   ITEM_costPerItem = 200f,ITEM_paymentMethod = 1, ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = string.Empty});

        // Payment code 2 marks real-money rows; the cost is a price in currency units, and
        // GoogleSku names the product that purchaseSucceededEvent recognizes.
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.DiamondsBag",       
            _ITEM_description = "ItemParameters.Description.DiamondsBag",    ITEM_costPerItem = 1.9f,ITEM_paymentMethod = 2,ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = "com.peltara.tapdragons.180gems"});
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.DiamondsCoat",      
            _ITEM_description = "ItemParameters.Description.DiamondsCoat",   ITEM_costPerItem = 4.99f,ITEM_paymentMethod = 2,ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = "com.peltara.tapdragons.500gems"});
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.DiamondsChest",     
            _ITEM_description = "ItemParameters.Description.DiamondsChest",  ITEM_costPerItem = 9.99f,ITEM_paymentMethod = 2,ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = "com.peltara.tapdragons.1200gems"});
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.DiamondsTrunk",     
            _ITEM_description = "ItemParameters.Description.DiamondsTrunk",  ITEM_costPerItem = 24.99f,ITEM_paymentMethod = 2,ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = "com.peltara.tapdragons.3100gems"});
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.DiamondsMine",      
            _ITEM_description = "ItemParameters.Description.DiamondsMine",   ITEM_costPerItem = 49.99f,ITEM_paymentMethod = 2,ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = "com.peltara.tapdragons.6500gems"});
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.DiamondsGreatWarehouse", 
            _ITEM_description = "ItemParameters.Description.DiamondsGreatWarehouse",ITEM_costPerItem = 99.99f,ITEM_paymentMethod = 2,ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = "com.peltara.tapdragons.14000gems"});
        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.ExtractoGrandeza", 
            _ITEM_description = "ItemParameters.Description.ExtractoGrandeza",ITEM_costPerItem = 100f,ITEM_paymentMethod = 1,ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = string.Empty });

        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.PowersCooldown", 
            _ITEM_description = "ItemParameters.Description.PowersCooldown",ITEM_costPerItem = 200f,ITEM_paymentMethod = 1,ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = string.Empty });

        itemValues.Add(new ItemValues() { _ITEM_name = "ItemParameters.Name.BossRushTicket", 
            _ITEM_description = "ItemParameters.Description.BossRushTicket",ITEM_costPerItem = 100f,ITEM_paymentMethod = 1,ITEM_ID = itemValues.Count, ITEM_Sprite_Path = SPRITE_DEFAULT_PATH, GoogleSku = string.Empty });
	}

    /// <summary>
    /// Linear search for the first row with this name key; returns -1 when none matches.
    /// </summary>
    public int GetIDOf(string ITEM_name)
    {
        foreach (ItemValues x in itemValues)
        {
            if (x._ITEM_name == ITEM_name)
            {
                return x.ITEM_ID;
            }
        }
        return -1;
    }

	/// <summary>
	/// Replaces the instance with a freshly built default catalog, discarding any set through
	/// SetData.
	/// </summary>
	public static void LoadParameters()
	{
		instance = new ItemParameters();
	}

    /// <summary>
    /// Creates the catalog on the first call; later calls return the same instance.
    /// </summary>
    public static ItemParameters GetInstance()
    {
        if (instance == null)
        {
            LoadParameters();
        }

        return instance;
    }

    public static string GetFilePath()
    {
        return Application.persistentDataPath + "/items/dat.dat";
    }

    /// <summary>
    /// Serializes the current instance with LitJson and overwrites items/dat.dat in the persistent
    /// data folder.
    /// </summary>
    public static void SaveData()
    {
        string jsonStr = JsonMapper.ToJson(instance);
        File.WriteAllText(GetFilePath(), jsonStr);
    }

    /// <summary>
    /// Replaces the shared catalog and persists it at once, so later GetInstance calls return rp.
    /// </summary>
    public static void SetData(ItemParameters rp)
    {
        instance = rp;
        SaveData();
    }
}

/// <summary>
/// Because this is a struct, rows read from itemValues are copies, and changing a field requires
/// writing the row back into the list.
/// </summary>
public struct ItemValues
{
    public string _ITEM_name;
    public string _ITEM_description;
    /// <summary>
    /// 0 means gold, 1 means gems, and any other value means real money, as ItemManager maps it.
    /// </summary>
    public int ITEM_paymentMethod;
    public float ITEM_costPerItem;
    public int ITEM_ID;
    public string ITEM_Sprite_Path;
    public string GoogleSku;
    /// <summary>
    /// Each read resolves the key through the language manager; comparisons elsewhere use the raw
    /// key in _ITEM_name.
    /// </summary>
    public string ITEM_name
    {
        get
        {
            return LanguageManager.Instance.GetTextValue(_ITEM_name);
        }
    }

    /// <summary>
    /// Localized Description
    /// </summary>
    public string ITEM_description
    {
        get
        {
            return LanguageManager.Instance.GetTextValue(_ITEM_description);
        }
    }
    
}
