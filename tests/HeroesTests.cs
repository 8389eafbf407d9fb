using System;
using System.Linq;
using Xunit;

// Jobs G6-G9 (heroes: buy, level, abilities, details, fusion, death and revive), G12 (prestige), G13 (artifacts).
public class HeroesTests
{
    static GameManager GM => GameManager._instance;
    static HeroManager HM => HeroManager.instance;
    static HeroPanel Panel(string key) => HeroPanelManager.instance.heroPanels.First(p => p.KeyHeroIDPanel == key);

    /// <summary>Buys a hero through its row with plenty of gold and brings it to the level.</summary>
    static Hero Buy(string key, int level = 1)
    {
        GM.gold = 1e300;
        Panel(key).LevelUp(true);
        var h = HM.CurrentHeroes[key];
        if (level > 1) h.LevelUp(level - 1);
        return h;
    }

    // G6: the row buys Lonk for its base cost and places it in its slot; +10 levels cost the bulk price; Max levels
    // it to its fusion level, paying the abilities on the way, where +10 is off; the hero then hits the monster on
    // its own (no taps), and the HUD's hero damage is its DPS. Drahka's Buy, with Eda in its slot, is refused and
    // changes nothing.
    [Fact]
    public void BuyingAHeroPlacesItAndItHitsTheMonsterWithoutTaps()
    {
        using var run = new GameRun();
        GM.gold = 1000;
        run.Cmd("call HeroPanel#0 LevelUp true");
        var lonk = HM.CurrentHeroes["Lonk"];
        Assert.Equal(950, GM.gold);
        Assert.Equal(ApparitionPosition.PositionInOutScene.B, lonk.positionInOutScene);
        double cost10 = lonk.GetUpgradeCost(1, 10);
        run.Cmd("call HeroPanel#0 LevelUpNLevels 10");
        Assert.Equal((11, 950 - cost10), (lonk.level, GM.gold));
        Assert.Equal("11", Panel("Lonk").heroLevelIndicator.text);
        GM.gold = 1e300;
        run.Cmd("call HeroPanel#0 LevelUpMax");
        Assert.Equal((50, true, true, false), (lonk.level, lonk.unlocked[0], lonk.unlocked[1], lonk.unlocked[2]));
        Assert.Equal("not interactable", run.Cmd("click HeroPanel_Lonk/Plus10Button").Trim());
        GM.gold = 0;
        run.Wait(12);
        Assert.Equal(lonk.GetDPS(50), GM.heroDamage);
        Assert.True(GM.TotalDPS > 0);
        Buy("Eda");
        run.Cmd("click HeroPanel_Drahka/LevelUpButton");
        Assert.Equal(new[] { "Eda", "Lonk" }, HM.CurrentHeroes.Keys.OrderBy(k => k));
        Assert.Empty(run.Exceptions());
    }

    // Rule: cost of a level is the base cost grown by HeroCostMultiplier per level (30x from LevelToEvolve-1);
    // a bulk buy costs the sum of its single levels; DPS at level 1 and its rise with the level.
    [Fact]
    public void HeroCostAndDpsByLevel()
    {
        using var run = new GameRun();
        var rp = RemoteParameters.GetInstance();
        Hero lonk = HM.HeroesByKey["Lonk"], eda = HM.HeroesByKey["Eda"];
        Assert.Equal(50, lonk.GetUpgradeCost(0));
        Assert.Equal(Math.Ceiling(50 * Math.Pow(rp.HeroCostMultiplier, 20)), lonk.GetUpgradeCost(20));
        Assert.Equal(Math.Ceiling(50 * rp.EvolveExtraCost * Math.Pow(rp.HeroCostMultiplier, 1499)), lonk.GetUpgradeCost(1499));
        double sum = Enumerable.Range(30, 10).Sum(l => 50 * Math.Pow(rp.HeroCostMultiplier, l));
        Assert.Equal(Math.Ceiling(sum), lonk.GetUpgradeCost(30, 10), 6);
        Assert.Equal(50 * rp.HeroDamageDeScale, lonk.GetDPS(1), 9);
        Assert.Equal(150 * rp.HeroDamageDeScale * (1 - rp.HeroDamageDiscount), eda.GetDPS(1), 9);
        for (int l = 1; l < 1600; l++) Assert.True(lonk.GetDPS(l + 1) > lonk.GetDPS(l), "level " + l);
    }

    // Rule: at an unlock level the next click pays the ability (not a level) and its bonus applies: Lonk's first
    // ability raises its own DPS by half, Eda's the static tap damage by 10%; the click after that levels up.
    [Fact]
    public void AtAnUnlockLevelTheClickBuysTheAbility()
    {
        using var run = new GameRun();
        Hero lonk = Buy("Lonk", 10), eda = Buy("Eda", 10);
        double dps = lonk.GetDPS(10), tap = Bonuses.TapDamage;
        GM.gold = 1e12;
        Panel("Lonk").LevelUp(true);
        Panel("Eda").LevelUp(true);
        Assert.Equal(1e12 - lonk.GetAbilityCost(0) - eda.GetAbilityCost(0), GM.gold, 3);
        Assert.Equal((10, true, 10, true), (lonk.level, lonk.unlocked[0], eda.level, eda.unlocked[0]));
        Assert.Equal(dps * 1.5, lonk.GetDPS(10), 6);
        Assert.Equal(tap + 0.1, Bonuses.TapDamage, 6);
        Panel("Lonk").LevelUp(true);
        Assert.Equal((11, false), (lonk.level, lonk.unlocked[1]));
    }

    /// <summary>Brings both parents of a fused hero to their fusion level.</summary>
    static void ReadyParents(string key)
    {
        foreach (var p in HM.FusionGuide[key].Select(k => HM.CurrentHeroes[k]))
            p.LevelUp(p.FusionLevel - p.level);
    }

    // Rule: with the scene's slots, every hero of the catalogue can be had in catalogue order, the fused ones by
    // fusing their parents (each fusion frees the parents' slots for the heroes that come after).
    [Fact]
    public void EveryHeroIsReachableInCatalogueOrder()
    {
        using var run = new GameRun();
        foreach (var h in HM.Heroes.OrderBy(h => h.heroPosition))
        {
            if (HM.HeroNeedFusionToPurchase(h.heroKey)) ReadyParents(h.heroKey);
            GM.gold = 1e300;
            HM.BuyHero(h.heroKey);
            Assert.True(HM.CurrentHeroes.ContainsKey(h.heroKey), h.heroKey);
            run.Wait(6);
        }
        Assert.Equal(8, GM.state.totalFusions);
        Assert.Equal(24, HM.PurchasedHeroes.Count);
        Assert.Empty(run.Exceptions());
    }

    // Rule: a hero whose slot is taken is refused (Drahka shares Eda's slot); a fusion is refused while a parent is
    // below its fusion level; a parent fused away cannot be bought again; once the fusion frees the slot, Drahka comes.
    [Fact]
    public void BuyingIsRefusedWhileTheSlotIsTakenOrTheFusionIsNotReady()
    {
        using var run = new GameRun();
        Buy("Lonk", 50);
        Buy("Eda", 49);
        HM.BuyHero("Drahka");
        HM.BuyHero("Edonk");
        Assert.Equal(new[] { "Eda", "Lonk" }, HM.CurrentHeroes.Keys.OrderBy(k => k));
        ReadyParents("Edonk");
        HM.BuyHero("Edonk");
        run.Wait(6);
        HM.BuyHero("Lonk");
        HM.BuyHero("Drahka");
        Assert.Equal(new[] { "Drahka", "Edonk" }, HM.CurrentHeroes.Keys.OrderBy(k => k));
    }

    // G7: the fusion map colours the bought hero's node, greys the ones it leads to and keeps the rest locked;
    // clicking the coloured node shows the detail panel (level, damage with its ability, abilities), clicking the
    // grey fusion node the fusion panel (parents, their levels).
    [Fact]
    public void FusionMapNodesShowTheHeroDetailsAndTheFusionParents()
    {
        using var run = new GameRun();
        var lonk = Buy("Lonk", 12);
        lonk.UnlockAbility(0);
        var nodes = GameRun.Find<SuscribeFusionElements>().nodes;
        NodeFusionMap Node(string key) => nodes.First(n => n.HeroKeyToColor == key);
        Assert.Equal((2, 1, 0), (Node("Lonk").status, Node("Edonk").status, Node("Vivi").status));
        Node("Lonk").ClickOnHero();
        run.Wait(0);
        var screen = string.Join("\n", run.Screen());
        Assert.Contains("Level 12", screen);
        Assert.Contains("DMG " + GM.formatBigNum(lonk.GetDPS(12)), screen);
        Assert.Contains(lonk.getAbilityDescription(0), screen);
        Node("Edonk").ClickOnHero();
        run.Wait(0);
        screen = string.Join("\n", run.Screen());
        Assert.Contains(lonk.HeroName + " al nivel 50", screen);
        Assert.Contains(HM.HeroesByKey["Eda"].HeroName + " al nivel 50", screen);
        Assert.Empty(run.Exceptions());
    }

    // The fusion map's zoom-to brings both scroll positions to the target, also when one is there already.
    [Fact]
    public void FusionMapZoomToReachesBothPositions()
    {
        using var run = new GameRun();
        run.Cmd("click FusionMapButton");
        var map = GameRun.Find<PinchZoomGesture>();
        map.scroll.horizontalNormalizedPosition = 0.5f;
        map.AnimationZoomTo(2, 0.5f, 0.7f, 0.5f);
        run.Wait(1);
        Assert.InRange(map.scroll.verticalNormalizedPosition, 0.69f, 0.71f);
    }

    // G8: with both parents at their fusion level, DoFusion removes them and brings the fused hero, which carries
    // every ability of its ancestors; the fusion counter rises.
    [Fact]
    public void FusionReplacesTheParentsWithTheFusedHero()
    {
        using var run = new GameRun();
        Buy("Lonk", 50);
        Buy("Eda", 50);
        double allDamage = Bonuses.AllDamage, tap = Bonuses.TapDamage, crit = Bonuses.CriticalChance;
        Panel("Edonk").LevelUp();
        run.Cmd("call HeroFusionDetailInfo DoFusion");
        run.Wait(6);
        Assert.Equal(new[] { "Edonk" }, HM.CurrentHeroes.Keys);
        Assert.True(HM.CurrentHeroes["Edonk"].gameObject.activeSelf);
        Assert.Equal(1, HM.CurrentHeroes["Edonk"].level);
        Assert.Equal((1d, 1), (GM.state.totalFusions, AchievementsManager.instance.DoFusionsUnlocked));
        var inherited = new[] { "Lonk", "Eda" }.SelectMany(k => HM.HeroesByKey[k].abilities.Zip(HM.HeroesByKey[k].abilitiesAmmount)).ToList();
        double Sum(Hero.AbilityType t) => inherited.Where(a => a.First == t).Sum(a => (double)a.Second);
        Assert.Equal(allDamage + Sum(Hero.AbilityType.increaseAllDamage), Bonuses.AllDamage, 5);
        Assert.Equal(tap + Sum(Hero.AbilityType.increaseTapDamage), Bonuses.TapDamage, 5);
        Assert.Equal(crit + Sum(Hero.AbilityType.increaseCriticalChance), Bonuses.CriticalChance, 5);
        Assert.False(Panel("Lonk").gameObject.activeSelf);
        Assert.Empty(run.Exceptions());
    }

    // G9: a killed hero deals no damage and its revive is scheduled; the offer panel revives it for half the cost,
    // the row's confirm panel for the full cost; a hero left dead revives by itself when its time comes.
    [Fact]
    public void ADeadHeroDealsNoDamageAndRevivesForDiamondsOrInTime()
    {
        using var run = new GameRun();
        var lonk = Buy("Lonk", 50);
        var bonus = Bonuses.AllDamage;
        lonk.UnlockAbility(3);   // increaseAllDamage
        HM.KillRandomHero();
        run.Wait(1);
        Assert.False(lonk.alive);
        Assert.Equal(0, HM.GetHeroDPS());
        Assert.Equal(bonus, Bonuses.AllDamage, 9);
        Assert.Contains(StandIns.DeviceNotifications.Scheduled, n => n.Message.Contains(lonk.HeroName));
        int cost = lonk.ResurrectCost();
        Assert.Equal(RemoteParameters.GetInstance().ResurrectHero_Min_Cost + (RemoteParameters.GetInstance().ResurrectHero_Maxi_Cost - RemoteParameters.GetInstance().ResurrectHero_Min_Cost) * 59 / 1440, cost);

        GM.HardCurrency = 1000;
        GM.heroKillPanel.UpdateHeroData(lonk);
        GM.heroKillPanel.gameObject.SetActive(true);
        run.Cmd("call HeroKillPanel GotoConfirm");
        Assert.Equal((true, 1000 - cost / 2), (lonk.alive, GM.HardCurrency));
        Assert.Equal(bonus + 0.1, Bonuses.AllDamage, 6);
        Assert.DoesNotContain(StandIns.DeviceNotifications.Scheduled, n => n.Message.Contains(lonk.HeroName));

        lonk.Kill();
        GM.HardCurrency = 1000;
        Panel("Lonk").ShowReviveConfirmation();
        run.Cmd("call ReviveHeroConfirmPanel PayHCToResurrect");
        Assert.Equal((true, 1000 - lonk.ResurrectCost()), (lonk.alive, GM.HardCurrency));

        lonk.Kill();
        GM.HardCurrency = 10;
        Panel("Lonk").ShowReviveConfirmation();
        run.Cmd("call ReviveHeroConfirmPanel PayHCToResurrect");
        Assert.Equal((false, 10), (lonk.alive, GM.HardCurrency));
        lonk.resurrectionTime = DateTime.Now;
        run.Wait(0.1f);
        Assert.True(lonk.alive);
        Assert.True(HM.GetHeroDPS() > 0);
        Assert.Empty(run.Exceptions());
    }

    static ArtifactManager AM => ArtifactManager._instance;

    /// <summary>Every static bonus, and the run's tap damage and monster quota.</summary>
    static string Effects() => string.Join(" ", typeof(Bonuses).GetFields().Select(f => f.Name + "=" + Convert.ToDouble(f.GetValue(null)).ToString("G9"))
        .Append("tap=" + GM.DamagePerTap().ToString("G9")).Append("quota=" + GM.monstersToKill));

    // G12: from the rebirth button, the confirm panel shows the relic breakdown; StartPrestige plays the animation
    // whose event runs the prestige: relics granted, and through "Blanca" the new run starts at level 1 without heroes.
    [Fact]
    public void PrestigeGrantsTheRelicsAndStartsANewRunAtLevelOne()
    {
        using var run = new GameRun();
        Buy("Lonk", 50);
        Buy("Eda", 30);
        GM.level = 120;
        GM.pjLvl = GameManager.levelNeededToPW[6];
        run.Cmd("call PrestigioPanel TryPrestigio");
        Assert.Equal("12", GameRun.Find<ConfirmationPrestigePanel>().Total_Count.text);
        run.Cmd("call ConfirmationPrestigePanel StartPrestige");
        run.Wait(8);
        Assert.Equal((1, 1, 12d, 1), (GM.level, GM.pjLvl, GM.relics, GM.state.prestigesDone));
        Assert.Empty(HM.CurrentHeroes);
        Assert.Equal("0", Panel("Lonk").heroLevelIndicator.text);
        run.Restart();
        Assert.Equal((1, 12d), (GM.level, GM.relics));
        Assert.Empty(run.Exceptions());
    }

    // Rule: relics = hero levels/1000 (a fused hero counts its ancestors' fusion levels) + stage bonus, both again
    // if no hero is dead, and again with an ExtractoGrandeza.
    [Fact]
    public void RelicsByHeroLevelsStageFullTeamAndExtract()
    {
        using var run = new GameRun();
        GM.level = 60;
        Assert.Equal(2, GM.Prestige_TotalRelics());
        Buy("Lonk", 50);
        Buy("Eda", 50);
        HM.BuyHero("Edonk");
        run.Wait(6);
        Buy("Ravenna", 900);
        GM.level = 150;
        Assert.Equal((1d, 15d, 32d), (GM.Prestige_HeroLevelBonusRelics(), GM.Prestige_StageCompletionBonusRelics(), GM.Prestige_TotalRelics()));
        ItemBalanceRegister.AddOneOf("ItemParameters.Name.ExtractoGrandeza");
        Assert.Equal(48, GM.Prestige_TotalRelics());
        HM.KillRandomHero();
        Assert.Equal(32, GM.Prestige_TotalRelics());
    }

    // Rule (G12): the heroes' ability bonuses (living, dead and fused) do not carry into the new run: its effects
    // are those of a fresh start of the same save, which holds only the artifacts.
    [Fact]
    public void AfterAPrestigeTheEffectsAreThoseOfAFreshStart()
    {
        using var run = new GameRun();
        GM.relics = 10;
        AM.GetNewArtifact();
        AM.GetNewArtifact();
        foreach (var key in new[] { "Lonk", "Eda", "Vivi", "PilotBot" })
        {
            var h = Buy(key, 50);
            for (int i = 0; i < 3; i++) h.UnlockAbility(i);
        }
        HM.BuyHero("Edonk");
        run.Wait(6);
        HM.CurrentHeroes["Edonk"].UnlockAbility(0);
        HM.CurrentHeroes["Vivi"].Kill();
        GM.Prestigio();
        run.Wait(1);
        string after = Effects();
        run.Restart();
        Assert.Equal(Effects().Split(' '), after.Split(' '));
    }

    // G13: relics buy a random artifact whose effect applies at once; its detail panel shows it and levels it up
    // for relics; the buy button is off when the relics left are short of the next artifact; the artifact and its level
    // stay after a restart and after a prestige.
    [Fact]
    public void AnArtifactIsBoughtWithRelicsLevelledAndKept()
    {
        using var run = new GameRun();
        GM.relics = 4;
        double damage = Bonuses.AllDamage;
        run.Cmd("click MenuArtifacts");
        run.Wait(0);
        run.Cmd("click GetNewArtifactButton");
        var (key, level) = GM.state.ArtifactsLevels.Single();
        var art = AM.artifactByKey[key];
        // Its damage, and its effect too when that is all damage.
        double Gain(int n) => art.damageBase + n * art.damageBonusPerLevel + (art.effect == Artifact.Effect.AllDamage ? art.effectAmmount + n * art.effectAmmountPerLevel : 0);
        Assert.Equal((1, 3d), (level, GM.relics));
        Assert.Equal("not interactable", run.Cmd("click GetNewArtifactButton").Trim());
        Assert.Equal(damage + Gain(1), Bonuses.AllDamage, 6);
        run.Cmd("click ArtifactsTab/" + key);
        run.Wait(0);
        var screen = string.Join("\n", run.Screen());
        Assert.Contains(art.Name(), screen);
        Assert.Contains(art.Description(), screen);
        Assert.Contains("Lv.1", screen);
        Assert.Equal(art.GetEffectDescription(), GM.UIcontroller.ArtifactDetailInfo.effectsText.text);
        GM.UIcontroller.ArtifactDetailInfo.levelUpButton.onClick.Invoke();
        Assert.Equal((2, 2d), (GM.state.ArtifactsLevels[key], GM.relics));
        Assert.Contains("Lv.2", string.Join("\n", run.Screen()));
        Assert.Equal(damage + Gain(2), Bonuses.AllDamage, 6);
        GM.Prestigio();
        run.Wait(1);
        run.Restart();
        Assert.Equal(2, AM.artifactByKey[key].level);
        Assert.Equal(damage + Gain(2), Bonuses.AllDamage, 6);
        // The secondary effect's text comes with the secondary effect, at secondEffectLevel.
        art = AM.artifactByKey[key];
        GM.relics = 1e6;
        run.Cmd("click MenuArtifacts");
        run.Cmd("click ArtifactsTab/" + key);
        var panel = GM.UIcontroller.ArtifactDetailInfo;
        while (art.level < art.secondEffectLevel)
        {
            Assert.DoesNotContain(art.GetSecondaryEffectDescription(), panel.effectsText.text);
            panel.levelUpButton.onClick.Invoke();
        }
        Assert.Equal(art.GetEffectDescription() + "\n" + art.GetSecondaryEffectDescription(), panel.effectsText.text);
        Assert.Empty(run.Exceptions());
    }

    // Rule: a new artifact costs by the table of how many are owned; a level costs floor(base*(scale)^level);
    // with too few relics nothing is spent and nothing changes.
    [Fact]
    public void ArtifactCostTableLevelCostAndTooFewRelics()
    {
        using var run = new GameRun();
        var table = new[] { 1, 4, 8, 12, 24, 35, 56, 89, 135, 197, 303, 552, 641, 945, 1250, 1950, 2803, 4011, 5656, 8073,
            11515, 15983, 23014, 33333, 44897, 64312, 91347, 125047, 175682, 246851 };
        GM.relics = 3;
        AM.GetNewArtifact();
        AM.GetNewArtifact();
        Assert.Equal((1, 2d), (GM.state.ArtifactsLevels.Count, GM.relics));
        var art = AM.artifactByKey[GM.state.ArtifactsLevels.Keys.Single()];
        art.LevelUp();
        art.LevelUp();
        Assert.Equal((2, 1d), (art.level, GM.relics));
        Assert.Equal(Math.Floor(Math.Pow(RemoteParameters.GetInstance().artifactPriceScale, 2)), Math.Floor(art.GetUpgradeCost()));
        GM.relics = 1e9;
        foreach (var cost in table.Skip(1))
        {
            Assert.Equal(cost, AM.GetNewArtifactCost());
            double before = GM.relics;
            AM.GetNewArtifact();
            Assert.Equal(before - cost, GM.relics);
        }
        Assert.Equal(double.MaxValue, AM.GetNewArtifactCost());
        AM.GetNewArtifact();
        Assert.Equal(30, GM.state.ArtifactsLevels.Count);
    }
}
