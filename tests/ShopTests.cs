using System;
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

// G14: the shop (ItemInfoViewer rows, Item.ActionWhenPurchaseThisItem, GameManager perks, TDStoreManager).
public class ShopTests
{
    static GameManager Open(GameRun run, double diamonds)
    {
        var gm = GameRun.Find<GameManager>();
        gm.HardCurrency = diamonds;
        run.Cmd("click ShopButton");
        run.Wait(0);
        return gm;
    }

    static string Buy(GameRun run, int item) => run.Cmd($"click Item{item}/BuyButton");

    static string Row(GameRun run, int item, string text) =>
        run.Screen().First(l => l.Contains($"/Item{item}/{text}:")).Split(": ", 2)[1];

    // The job: the rows show the items; Zantetsuken costs its price and kills the current monster.
    [Fact]
    public void RowsShowTheItemsAndABuySpendsDiamondsOnTheEffect()
    {
        using var run = new GameRun();
        var gm = Open(run, 150);
        Assert.Equal("Zantetsuken", Row(run, 0, "nameText"));
        Assert.Equal("100", Row(run, 0, "costValueText"));
        Assert.Equal("1.90€", Row(run, 5, "costValueText"));   // the store's price text

        Buy(run, 0);
        run.Wait(1);
        Assert.Equal(50, gm.HardCurrency);
        Assert.Equal(1, gm.monstersKilled);
        Assert.Empty(run.Exceptions());
    }

    // With too few diamonds the row refuses the buy, and the item itself spends nothing either.
    [Fact]
    public void TooFewDiamondsBuyNothing()
    {
        using var run = new GameRun();
        var gm = Open(run, 99);
        Assert.Equal("not interactable", Buy(run, 0).Trim());
        ItemManager.instance.itemsAvaiable[0].ActionWhenPurchaseThisItem("test");
        run.Wait(1);
        Assert.Equal(99, gm.HardCurrency);
        Assert.Equal(0, gm.monstersKilled);
    }

    // Instant perks: gold rain, phoenix, power refresh.
    [Fact]
    public void InstantPerksDoTheirEffect()
    {
        using var run = new GameRun();
        var gm = Open(run, 500);
        Buy(run, 3);                                   // gold rain: level gold x 30 (16.76 here), less 1%
        run.Wait(10);
        Assert.InRange(gm.gold, 17, 18);              // split into 2..6 rounded coins

        Assert.Equal("not interactable", Buy(run, 4).Trim());   // no dead hero: nothing to revive
        gm.gold = 1000;
        HeroManager.instance.BuyHero("Lonk");
        run.Wait(1);
        var hero = HeroManager.instance.CurrentHeroes.Values.Single();
        HeroManager.instance.KillRandomHero();
        run.Wait(0);
        Buy(run, 4);
        Assert.True(hero.alive);

        gm.PWCriticalPower.nextTimeAvailable = DateTime.Now.AddMinutes(10);
        Buy(run, 12);
        Assert.True(gm.PWCriticalPower.nextTimeAvailable <= DateTime.Now);
        Assert.Equal(0, gm.HardCurrency);
        Assert.Empty(run.Exceptions());
    }

    // Timed perks: the shield keeps heroes alive for 24 h; the storm potion taps while the player holds
    // the screen; the boss-rush ticket starts the boss rush (its course is the G33 test).
    [Fact]
    public void TimedPerksLastTheirTime()
    {
        using var run = new GameRun();
        var gm = Open(run, 250);
        gm.gold = 1000;
        HeroManager.instance.BuyHero("Lonk");
        run.Wait(1);
        Buy(run, 1);
        HeroManager.instance.KillRandomHero();
        Assert.True(HeroManager.instance.CurrentHeroes.Values.Single().alive);
        Assert.InRange((gm.state.heroesCantDieUntil - DateTime.Now).TotalHours, 23.9, 24);
        run.Wait(0);
        Assert.Equal("not interactable", Buy(run, 1).Trim());

        Buy(run, 2);
        run.Wait(1);
        Assert.Equal(0, gm.state.totalTaps);           // not held: no taps
        UnityEngine.Input.HoldTouch(true);
        run.Wait(1);
        UnityEngine.Input.HoldTouch(false);
        Assert.True(gm.state.totalTaps > 0);

        Buy(run, 13);
        run.Wait(4);                                   // the "3, 2, 1, Go!" animation
        Assert.True(gm.isBossRushActive && gm.fightingAgainstBoss);
        Assert.Equal(0, gm.monstersToKill);
        Assert.Equal(0, gm.HardCurrency);
        Assert.Empty(run.Exceptions());
    }

    // Items held in ItemBalanceRegister are used before diamonds; the extract is kept (one at most).
    [Fact]
    public void HeldItemsAreUsedBeforeDiamonds()
    {
        using var run = new GameRun();
        var gm = Open(run, 100);
        ItemBalanceRegister.AddOneOf("ItemParameters.Name.Zantetsuken");   // as a daily reward gives it
        run.Wait(0);
        Assert.Equal("You have 1 /  Use", Row(run, 0, "BuyButton_GetIt"));
        Buy(run, 0);
        run.Wait(1);
        Assert.Equal(0, ItemBalanceRegister.BalanceOf("ItemParameters.Name.Zantetsuken"));
        Assert.Equal(1, gm.monstersKilled);
        Assert.Equal(100, gm.HardCurrency);

        Buy(run, 11);
        run.Wait(0);
        Assert.Equal(1, ItemBalanceRegister.BalanceOf("ItemParameters.Name.ExtractoGrandeza"));
        Assert.Equal(0, gm.HardCurrency);
        gm.HardCurrency = 100;
        run.Wait(0);
        Assert.Equal("not interactable", Buy(run, 11).Trim());
    }

    // A diamond pack: the billing stand-in declines unless the test pays; paid, the pack's diamonds land and its price
    // is reported in cents.
    [Theory]
    [InlineData(5, false, 0, 0f, null)]
    [InlineData(5, true, 180, 2f, 190.0)]
    [InlineData(6, true, 500, 5f, 499.0)]
    public void DiamondPackGrantsOnlyWhenPaid(int item, bool pay, double diamonds, float spent, double? cents)
    {
        using var run = new GameRun();
        var gm = Open(run, 0);
        int failed = StoreStandIn.Failed.Count, events = GameAnalyticsSDK.GameAnalytics.Events.Count;
        StoreStandIn.PayNextPurchase = pay;
        Buy(run, item);
        run.Wait(10);
        Assert.Equal(diamonds, gm.HardCurrency);
        Assert.Equal(spent, gm.state.moneySpent);
        Assert.Equal(pay ? failed : failed + 1, StoreStandIn.Failed.Count);
        Assert.Equal(cents, GameAnalyticsSDK.GameAnalytics.Events.Skip(events).SingleOrDefault(e => e.Kind == "BusinessGooglePlay")?.Value);
        Assert.Empty(run.Exceptions());
    }
}
