using UnityEngine;


/// <summary>
/// Global multipliers shared by all systems; 1 means no change and additive chances start at 0.
/// </summary>
public class Bonuses  {
//BONUSES 

    public static double AllDamage = 1; //Daño baase
    public static double TapDamage = 1; //Daño al tap
    public static double AllGold = 1; //Oro de todo
    public static double MonstersGold = 1; //Oro de monstruos
    public static double OfflineGold = 1; //Oro offline
    public static double OnlineGold = 1; //Oro online
    /// <summary>
    /// Chance-style fields start at 0 because they add to a base rather than multiply it.
    /// </summary>
    public static double CriticalChance;
    public static double CriticalDamage = 1;
    public static double DPSToTapDamage;//Toap percent
    public static double SuperHitCooldown = 1;
    public static double CloneCooldown = 1;
    public static double CriticalCooldown = 1;
    public static double SelfDamageCooldown = 1;
    public static double BattleCryCooldown = 1;
    public static double HandOfMidasCooldown = 1;
    public static double CloneDuration = 1;
    public static double BattleCryDuration = 1;
    public static double CriticalPowerDuration = 1;
    public static double DamagePowerDuration = 1;
    public static double MidasPowerDuration = 1;
    public static double SuperHitDamage = 1;
    public static double BattleCryBonus = 1; //Cantidad de bonus de la furia
    public static double PlayerPowerBonus = 1; //Como de potente son los poderes
    public static double AllPurchaseDiscount = 1;
    public static double HeroDeathTime = 1; //Tiempo que tarda en morirse el héroe 
    public static double DiamondRewardForMonsterChance = 0;

    public static double GoblinMonsterGoldBonus = 1; //Bonus multiplicativo del monstruo de oro
    public static double GlobinAppearance = 1; //probabilidad de que aparezca
    public static double BossLifeBonus = 1; //Bonus multiplicativo de la vida del boss
    /// <summary>
    /// Float, not double, because BossCountdown multiplies it into a float time.
    /// </summary>
    public static float BossTimeBonus = 1;
    public static double BossDamage = 1;
    public static double BossGold =1;
    public static double MinionGold = 1;
    public static float BalloonCoolDown = 1;
    public static double AllRelics = 1;
    public static double KillHeroChance = 1; //Posibilidad de matar al héroe de un solo


    /// <summary>
    /// Must match the field initializers; a value left out here survives a reset from the previous
    /// run.
    /// </summary>
    public static void RESET()
    {
        AllDamage = 1;
        TapDamage = 1;
        AllGold = 1;
        MonstersGold = 1;
        OfflineGold = 1;
        OnlineGold = 1;
        CriticalChance = 0;
        CriticalDamage = 1;
        DPSToTapDamage = 0;
        SuperHitCooldown = 1;
        CloneCooldown = 1;
        CriticalCooldown = 1;
        SelfDamageCooldown = 1;
        BattleCryCooldown = 1;
        HandOfMidasCooldown = 1;
        CloneDuration = 1;
        BattleCryDuration = 1;
        CriticalPowerDuration = 1 ;
        DamagePowerDuration = 1;
        MidasPowerDuration = 1;
        SuperHitDamage = 1;
        BattleCryBonus = 1;
        PlayerPowerBonus = 1;
        AllPurchaseDiscount = 1;
        HeroDeathTime = 1;
        DiamondRewardForMonsterChance = 0;
        GoblinMonsterGoldBonus = 1;
        GlobinAppearance = 1;
        BossLifeBonus = 1;
        BossTimeBonus = 1;
        BossDamage = 1;
        BossGold = 1;
        MinionGold = 1;
        BalloonCoolDown = 1;
        AllRelics = 1;
        KillHeroChance = 1;
    }
}
