/// <summary>
/// Shop item ids. Each value is the index of its entry in ItemParameters.itemValues and
/// ItemManager's item list, so the order must follow the order the items are added there.
/// </summary>
public enum ShopItem
{
    ZANZETSUKEN,
    ACTIVATE_HAVEL_SHIELD,
    ACTIVATE_POTION_OF_LIGHTNING,
    GOLDEN_SHOWER,
    REVIVING_ALL_PHOENIX,
    BAG_OF_DIAMONDS_LVL1,
    BAG_OF_DIAMONDS_LVL2,
    BAG_OF_DIAMONDS_LVL3,
    BAG_OF_DIAMONDS_LVL4,
    BAG_OF_DIAMONDS_LVL5,
    BAG_OF_DIAMONDS_LVL6,
    EXTRACTO_GRANDEZA,
    POWERS_CD,
    BOSS_RUSH_TICKET
}
