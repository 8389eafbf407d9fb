using System;
using System.Linq;
using Xunit;

// Jobs G2, G3, G4, G33 (tap, levels and worlds, boss fights, boss rush) and G5, G10, G11 (tap hero, powers).
public class CombatTests
{
    static GameManager Gm => GameRun.Find<GameManager>();
    static void Near(double expected, double actual, double rel = 1e-9) => Assert.InRange(actual, expected - Math.Abs(expected) * rel, expected + Math.Abs(expected) * rel);

    /// <summary>Kills the monster or boss now on screen and lets the death, the coins and the next spawn run.</summary>
    static void Kill(GameRun run, float wait = 4f)
    {
        Gm.damageMonster(Gm.currentLife);
        run.Wait(wait);
    }

    // G2: a tap takes the tap damage off the HP and shows it; a kill drops coins (and a diamond) that add gold and
    // diamonds once each, and the next monster comes at full HP.
    [Fact]
    public void TapDamagesAndAKillPaysGoldAndADiamondThenTheNextMonsterComes()
    {
        using var run = new GameRun();
        var gm = Gm;
        Bonuses.CriticalChance = -1;
        double before = gm.currentLife;
        double d = gm.Tap(true);
        Assert.Equal(1.05, d, 9);
        Assert.Equal(before - d, gm.currentLife, 9);
        Assert.Contains("Canvas/HUD/DamageIndicatorPool/DamageIndicator0/Text: 1", run.Screen());
        Assert.Contains("Canvas/HUD/MonsterHP: 27", run.Screen());   // 27.32 - 1.05, rounded up

        Bonuses.DiamondRewardForMonsterChance = 1;
        var first = gm.currentMonster;
        gm.pjLvl = 100;
        gm.Tap(true);
        run.Wait(8);
        Assert.Equal(1, gm.gold);               // the rule's 27.32 HP x 0.02045 = 0.559, less 1%, rounds to one coin of 1
        Assert.Equal(1, gm.HardCurrency);
        Assert.Equal(1, gm.monstersKilled);
        Assert.NotSame(first, gm.currentMonster);
        Assert.Equal(gm.currentMaxLife, gm.currentLife);
        Assert.Empty(run.Exceptions());
    }

    // Tap damage: level x 1.05^level, floored at 1.
    [Theory]
    [InlineData(0, 1.0)]
    [InlineData(10, 16.288946267774418)]
    public void TapDamageGrowsWithTheTapHeroLevel(int pjLvl, double damage)
    {
        using var run = new GameRun();
        Assert.Equal(damage, Gm.GetTapDamage(pjLvl), 9);
    }

    // Critical: base chance + bonus + power; the damage is 5 to 10 times the tap damage, times the critical bonus.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ACriticalMultipliesTheTapDamage(bool critical)
    {
        using var run = new GameRun();
        var gm = Gm;
        gm.pjLvl = 10;
        Bonuses.CriticalChance = critical ? 1 : -0.01;
        Bonuses.CriticalDamage = 2;
        double d = gm.Tap(true);
        const double tap = 16.288946267774418;
        if (critical) Assert.InRange(d, 10 * tap, 20 * tap); else Assert.Equal(tap, d, 9);
        Assert.Equal(critical ? 1 : 0, gm.state.totalCriticals);
        Assert.Empty(run.Exceptions());
    }

    // Boss HP: level HP x boss multiplier (2,4,6,7,10 by round), cut by (3 - rebirths) x 2% and x 5% below 3
    // rebirths; level HP grows by 1.571 a level up to 156, then by 1.171. Boss gold: boss HP x (0.02 + 0.00045 x
    // min(level,150)), less 1%, rounded, at least 1.
    [Theory]
    [InlineData(1, 0, 18.5 * 1.571 * 0.94 * 2 * 0.85, 1)]
    [InlineData(160, 3, 1.395996003342142E+33, 1.395996003342142E+33 * 0.0875 * 0.99)]
    public void BossHpAndGoldFollowTheLevel(int level, int rebirths, double hp, double gold)
    {
        using var run = new GameRun();
        var gm = Gm;
        gm.level = level;
        gm.state.prestigesDone = rebirths;
        gm.GoToBoss(false);
        run.Wait(2);
        Near(hp, gm.currentMaxLife);
        Kill(run);
        Near(gold, gm.gold, 1e-4);
        Assert.Equal(level + 1, gm.level);
        Assert.Empty(run.Exceptions());
    }

    // G3 and the world of a level: every 5 levels a new world (after 10 worlds the first again); its scene,
    // monsters and level-strip indicators come from that world's assets.
    [Theory]
    [InlineData(6, 2)]
    [InlineData(36, 8)]
    [InlineData(51, 1)]
    public void BeatingTheBossMovesToTheNextLevelAndEveryFiveToANewWorld(int level, int world)
    {
        using var run = new GameRun();
        var gm = Gm;
        gm.pjLvl = 1000;
        gm.level = level - 1;
        Bonuses.CriticalChance = -1;
        Bonuses.GlobinAppearance = 0;   // no random goblin above level 10: the next monster is the world's
        for (int i = 0; i < 40 && !gm.fightingAgainstBoss; i++) { gm.Tap(true); run.Wait(0.7f); }
        Assert.True(gm.fightingAgainstBoss);    // the quota of 10 brings the boss by itself
        Assert.Equal(10, gm.monstersKilled);
        Kill(run);
        Assert.Equal(level, gm.level);
        Assert.False(gm.fightingAgainstBoss);
        Assert.Equal(0, gm.monstersKilled);
        Assert.StartsWith("World" + world + "ScenePropsTest", GameRun.Find<LevelFaseManager>().actualLevelFase.name);
        Assert.StartsWith("Monster" + world + "_", gm.currentMonster.name);
        Assert.StartsWith("IndicatorWorld" + world + "_", GameRun.Find<LevelFaseManager>().getIndicatorActualTextureOfLevel(level - 1).name);
        Assert.Contains("Canvas/HUD/LevelStrip/LevelCurrent/Number: " + level, run.Screen());
        // Props: each of the world's 6 (the last one too) before one repeats; then repeats within the 6.
        var props = new UnityEngine.GameObject("Props").AddComponent<LevelFaseManager>();
        var names = Enumerable.Range(0, 20).Select(i => props.getProp(world - 1).name).ToList();
        Assert.Equal(6, names.Take(6).Distinct().Count());
        Assert.Empty(run.Exceptions());
    }

    // G4: leaving the boss, or its countdown running out, brings back the level's monsters and counts the loss.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LeavingOrLosingTheBossReturnsToTheLevelsMonsters(bool leave)
    {
        using var run = new GameRun();
        var gm = Gm;
        gm.GoToBoss(true);
        run.Wait(2);
        Assert.StartsWith("Boss1_", gm.currentMonster.name);
        if (leave) gm.LeaveBoss(true); else run.Wait(30);
        run.Wait(2);
        Assert.False(gm.fightingAgainstBoss);
        Assert.Equal(1, gm.level);
        Assert.StartsWith("Monster1_", gm.currentMonster.name);
        Assert.Equal(gm.currentMaxLife, gm.currentLife);
        Assert.Equal(1, gm.state.consecutiveBossLossesOrAbandon);
        Assert.Equal(!leave, run.Screen().Contains("Canvas/HeroDiedTopNotification/Text: Battle lost"));
        Assert.Empty(run.Exceptions());
    }

    // G33: the boss rush perk counts down, starts the boss fight and lowers the quota by 10 for 120 s.
    [Fact]
    public void BossRushFightsTheBossAtOnceWithTheQuotaLoweredForItsTime()
    {
        using var run = new GameRun();
        var gm = Gm;
        gm.PerkBossRush();
        run.Wait(4.5f);
        Assert.True(gm.fightingAgainstBoss);
        Assert.Equal(0, gm.monstersToKill);
        run.Wait(120);
        Assert.Equal(10, gm.monstersToKill);
        Assert.False(gm.isBossRushActive);
        Assert.Empty(run.Exceptions());
    }

    // The spawn points a world scene does not list are taken from the first child of its child 1, from its first child
    // (all of them when it holds fewer than numberOfPhases).
    [Theory]
    [InlineData(0, 5)]
    [InlineData(2, 5)]
    [InlineData(0, 3)]
    public void AWorldSceneListingTooFewSpawnPointsTakesThemFromItsRing(int listed, int children)
    {
        using var run = new GameRun();
        var g = new UnityEngine.GameObject("Fase");
        new UnityEngine.GameObject("Background").transform.SetParent(g.transform);
        var cil = new UnityEngine.GameObject("Cilinder");
        cil.transform.SetParent(g.transform);
        var ring = new UnityEngine.GameObject("Ring");
        ring.transform.SetParent(cil.transform);
        var points = Enumerable.Range(0, children).Select(i => new UnityEngine.GameObject("P" + i)).ToArray();
        foreach (var p in points) p.transform.SetParent(ring.transform);
        g.SetActive(false);
        var lf = g.AddComponent<LevelFase>();
        lf.monsterSpawnPoints = points.Take(listed).ToArray();
        g.SetActive(true);
        Assert.Equal(points, lf.monsterSpawnPoints);
    }

    // G5 and the tap hero's cost formula: min(25, 3 + level) x 1.074^level a level (rounded up); a pack of n
    // levels costs 25 x 1.074^level x (1.074^n - 1) / 0.074. One gold short spends nothing.
    [Theory]
    [InlineData(1, 1, 5.0)]
    [InlineData(30, 1, 213.0)]
    [InlineData(30, 10, 2997.0)]
    public void LevellingTheTapHeroSpendsGoldByTheCostFormula(int from, int levels, double cost)
    {
        using var run = new GameRun();
        var gm = Gm;
        run.Cmd("click MenuYami");
        var yp = GameRun.Find<YamiPanel>();
        gm.pjLvl = from;
        Action up = () => { if (levels == 1) yp.LevelUp(); else yp.LevelUp(levels); };
        gm.gold = cost - 1;
        up();
        Assert.Equal(from, gm.pjLvl);
        Assert.Equal(cost - 1, gm.gold);
        gm.gold = cost;
        up();
        Assert.Equal(from + levels, gm.pjLvl);
        Assert.Equal(0, gm.gold);
        Assert.Equal(gm.GetTapDamage(from + levels), gm.DamagePerTap());
        if (from < gm.LevelTo2ndCurveUpgradeCost()) return;   // the max button works past the curve only
        gm.gold = cost * 3;
        yp.LevelUpToTheMax();
        Assert.True(gm.pjLvl > from + levels && gm.gold < gm.GoldCostToPJNextLevel(), gm.pjLvl + " " + gm.gold);
        Assert.Empty(run.Exceptions());
    }

    static object Power(GameManager gm, string name) => typeof(GameManager).GetField("PW" + name.Substring(5)).GetValue(gm);
    static object Field(object o, string f) => o.GetType().GetField(f).GetValue(o);

    // G10: a power's panel stays locked below its tap-hero level; once unlocked, each upgrade spends the power's
    // price (level 0 price given) and raises its level and effect value (the value at level 2 given); the panel
    // texts follow (the gain of the next level given).
    [Theory]
    [InlineData(1, "PowerSuperHit", 50, 1990.0, "damageMultiplier", 210.0, "+ 70")]
    [InlineData(2, "PowerClone", 100, 103729.0, "hitsPerSecond", 10.0, "+3")]
    [InlineData(3, "PowerCriticalPower", 200, 71730000.0, "criticalMultiplier", 0.20, "+3.00%")]
    [InlineData(4, "PowerBattleCry", 300, 99210000000.0, "damageMultiplier", 2.0, "+50 %")]
    [InlineData(5, "PowerPlayerDamage", 500, 1.3622e14, "damageMultiplier", 1.0, "+30 %")]
    [InlineData(6, "PowerHandOfMidas", 600, 1.8979e17, "goldBonus", 0.2, "+5.00%")]
    public void PowerPanelsUnlockAtTheirLevelAndUpgradeForGold(int panel, string power, int unlock, double price, string effect, double value, string gain)
    {
        using var run = new GameRun();
        var gm = Gm;
        var pw = Power(gm, power);
        run.Cmd("click MenuYami");
        gm.pjLvl = unlock - 1;
        gm.gold = 1e40;
        Assert.Equal("not interactable", run.Cmd("click PW" + panel + "Panel/LevelUpButton").Trim());
        Assert.Equal(0, Field(pw, "level"));
        gm.pjLvl = unlock;
        gm.gold = price;
        run.Cmd("click PW" + panel + "Panel/LevelUpButton");
        Assert.Equal(1, Field(pw, "level"));
        Assert.True(gm.gold < price * 1e-9);
        gm.gold = 1e40;
        run.Cmd("click PW" + panel + "Panel/LevelUpButton");
        Assert.Equal(2, Field(pw, "level"));
        Near(value, Convert.ToDouble(Field(pw, effect)), 1e-6);
        Assert.Contains("Canvas/Tabs/YamiTab/PW" + panel + "Panel/ActualLevel: Level: 2", run.Screen());
        Assert.Contains("Canvas/Tabs/YamiTab/PW" + panel + "Panel/LevelUpButton_PropertyCountWhenLvUp: " + gain, run.Screen());
        Assert.Empty(run.Exceptions());
    }

    // G11, SuperHit: the lightning's animation event lands a hit of tap damage x 140 (level 1); the first use
    // completes the FirstSkill tutorial; during the 30 s cooldown the power refuses.
    [Fact]
    public void SuperHitStrikesThroughTheLightningThenCoolsDown()
    {
        using var run = new GameRun();
        var gm = Gm;
        gm.PWSuperHit.UpgradePower();
        double before = gm.currentLife;
        gm.PWSuperHit.ActivatePower();
        Assert.Equal(before, gm.currentLife);
        run.Wait(1);
        Assert.Equal(before - 1.05 * 140, gm.currentLife, 9);
        Assert.True(TutorialManager.GetTutorialCompleted(TutorialManager.Tutorial.FirstSkill));
        Assert.InRange((gm.PWSuperHit.nextTimeAvailable - DateTime.Now).TotalSeconds, 25, 30);
        gm.PWSuperHit.ActivatePower();
        Assert.Equal(1, gm.state.totalRaikiriUses);
        Assert.Empty(run.Exceptions());
    }

    // The cooldown bonus shortens a power's cooldown, but never below half.
    [Theory]
    [InlineData(0.8, 24)]
    [InlineData(0.2, 15)]
    public void CooldownBonusStopsAtHalf(double bonus, double seconds)
    {
        using var run = new GameRun();
        Bonuses.SuperHitCooldown = bonus;
        Assert.Equal(seconds, Gm.PWSuperHit.GetCoolDown(), 9);
    }

    // G11, timed powers: active for their duration (30 s), then the cooldown runs on (given); a press during it
    // is refused. While active each gives its effect: Clone hits by itself (7 hits a second of tap damage),
    // Critical adds its chance (made 1 here), BattleCry multiplies hero DPS by 1 + 1.5, PlayerDamage multiplies
    // tap damage by 1 + 0.7, Midas drops 15% of the monster's gold on each tap. At the end no power bonus stays.
    [Theory]
    [InlineData("PowerClone", 30)]
    [InlineData("PowerCriticalPower", 30)]
    [InlineData("PowerBattleCry", 30)]
    [InlineData("PowerPlayerDamage", 60)]
    [InlineData("PowerHandOfMidas", 600)]
    public void TimedPowersGiveTheirEffectForTheirDurationThenCoolDown(string power, double cooldown)
    {
        using var run = new GameRun();
        var gm = Gm;
        var pw = Power(gm, power);
        Bonuses.CriticalChance = -0.01;
        gm.PWCriticalPower.criticalMultiplier = 1;
        Action activate = () => pw.GetType().GetMethod("ActivatePower", Type.EmptyTypes).Invoke(pw, null);
        var hero = HeroManager.instance.Heroes[0];
        gm.currentMaxLife = gm.currentLife = 1e6;   // no kill: only the power's own gold
        double tap = gm.DamagePerTap(), dps = hero.GetDPS(10), life;
        gm.Tap(true);
        run.Wait(4);
        Assert.Equal(0, gm.gold);
        Assert.Equal(0, gm.state.totalCriticals);
        life = gm.currentLife;

        activate();
        run.Wait(1);
        Assert.True((bool)Field(pw, "active"));
        Assert.InRange((((DateTime)Field(pw, "nextTimeAvailable")) - DateTime.Now).TotalSeconds, cooldown - 5, cooldown);
        if (power == "PowerClone") Assert.InRange(life - gm.currentLife, 6 * tap - 1e-9, 7 * tap + 1e-9);
        if (power == "PowerBattleCry") Assert.Equal(dps * 2.5, hero.GetDPS(10), 9);
        if (power == "PowerPlayerDamage") Assert.Equal(tap * 1.7, gm.DamagePerTap(), 9);
        gm.Tap(true);
        run.Wait(4);
        Assert.Equal(power == "PowerCriticalPower" ? 1 : 0, gm.state.totalCriticals);
        if (power == "PowerHandOfMidas") Near(18.5 * 1.571 * 0.94 * (0.02 + 0.00045) * 0.15, gm.gold, 1e-6); else Assert.Equal(0, gm.gold);

        activate();                               // refused while cooling down: the run is not restarted
        Assert.True((float)Field(pw, "activeFor") > 4);
        run.Wait(26);
        Assert.False((bool)Field(pw, "active"));
        Assert.Equal(tap, gm.DamagePerTap(), 9);
        Assert.Equal((1d, 1d), (Bonuses.BattleCryBonus, Bonuses.PlayerPowerBonus));
        Assert.Empty(run.Exceptions());
    }
}
