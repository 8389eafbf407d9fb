/*
 * Holds the shop's update time, its offered elements and today's purchase count per element.
 */
using System.Collections.Generic;
using System;

public partial class ShopInfo
{
    public DateTime lastUpdated;
    public List<element> elementsAvailable;
    public Dictionary<element, int> elementsPurchasedToday;
}
