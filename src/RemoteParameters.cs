/*
 * Holds tunable game-balance values as one static instance, with the field initializers as
 * defaults. LitJson maps public fields by name, so fields missing from the JSON keep their
 * defaults. LoadParameters reads a JSON file under persistentDataPath, writing the defaults there
 * first if the file is missing. GetInstance loads lazily. SetData swaps in a new instance and
 * overwrites the file, so the next load reads the new values.
 */
using System;
using System.IO;
using UnityEngine;
using LitJson;

public class RemoteParameters
{

    /// <summary>
    /// The single shared object, replaced as a whole by LoadParameters and SetData.
    /// </summary>
    static RemoteParameters instance;

    public DateTime lastUpdated = DateTime.MinValue;

    public int IDVersion;

    //CAMPAÑA
    public double monsterGoldMultiplier = 0.02;
    public double monsterGoldSlope = 0.00045;
    public double noMoreMonsterGoldSlope = 150.0;
    public double monsterHPMultiplier = 18.5;
    public double monsterHPBase1 = 1.571;
    public double monsterHPBase2 = 1.171;
    public double monsterHPLevelOff = 156.0;

    public float monsterGoblinApparitionProbability = .02f;
    public float monsterGoblinGoldMultiply = 10.0f;

    //MISIONES VARIAS
    public double NoMission_CompletitionValue = 0.0;
    public double Defeat_15M_CompletitionValue = 15.0;
    public double Defeat_30M_CompletitionValue = 30.0;
    public double GetMoney_15M_CompletitionValue = 9.9999999999e10;//1e10 has the problem of an exponential number;
    public double GetMoney_30M_CompletitionValue = 9.9999999999e10;
    public double Spend_10M_CompletitionValue = 9.9999999999e10;

    // ENEMIGOS
    public double BossGold = 1.0;
    public double BossKillHeroChance = .3;
    // Final-round bosses kill heroes only from this level on, as relics drop from level 80.
    public int stopReduceDamageFromLevel = 80;
    public int TimeBetween2xGoldBonus = 7200;
    public int Duration2xGoldBonus = 120;


    //TAP
    public int tapCostSlowDownLevel = 25;
    public int initialPlayerCostOffset = 3;
    public double playerUpgradeBase = 1.074;
    public double artifactPriceScale = 1.5;
    public double softCurrencyPerk = 30.0;
    public double BaseCriticalChance = 0.01;
    public double BaseCriticalDamageMin = 5.0;
    public double BaseCriticalDamageMax = 10.0;
    public double HeroDamageDiscount = 0.019;
    public double HeroLevelDamageDiscount = 0.9;
    public double HeroDamageDiscountIncrease = 15.00;
    public double HeroDamageDeScale = 0.098;

    //HEROS
    public double HeroCostMultiplier = 1.076;
    public double PassiveSkillCostMultiplier = 5.00;
    public double LevelToEvolve = 1500.00;
    public double EvolveExtraCost = 30.0;

    //RESURRECCION
    public double ResurrectionTimeMultiplier = 1.00;
    public int ResurrectHero_Min_Cost = 100;
    public int ResurrectHero_Maxi_Cost = 300;

    //POWERS
    public int SuperHitDamagePerLevel = 70;
    public int CloneHitsPerSecondPerClonePerLevel = 3;
    public double BattleCryBonusPerLevel = .5;
    public double CriticalBonusPerLevel = .03;
    public double PowerPlayerDamagePerLevel = .3;
    public float PowerMidasPerLevel = .05f;

    public float PowerBattleCry_Duration_Normal = 30.0f;
    public float PowerPlayerDamage_Duration_Normal = 30.0f;
    public float PowerCritical_Duration_Normal = 30.0f;
    public float PowerClone_Duration_Normal = 30.0f;


    public float PowerBattleCry_Duration_OnAd = 60.0f;
    public float PowerPlayerDamage_Duration_OnAd = 60.0f;
    public float PowerCritical_Duration_OnAd = 60.0f;
    public float PowerClone_Duration_OnAd = 60.0f;
    public float PocionRayoHitsPerSecond = 30.0f;

    //FAIRYS
    public double minLevelForFairy = 6;
    public int FairyMinSecondsToAppear = 75;
    public int FairyMaxSecondsToAppear = 120;
    public float FairyAtStartOnlyOnce_SecondsAfterStart = 7;
    public float FairyAtStartOnlyOnce_TimeBetweenFairies = 7200;
    public double softCurrencyEggMultiplier = 10.0;

    //ADS
    public double softCurrencyRewardedAdMultiplier = 30.0;
    public float TimeBetweenFirstAds = 7200;
    public float TimeBetweenAds = 240;
    public float FairyPrizeAdProbability = .5f;
    public float WaitingTimeToFyberResponse = 10;
    public int ShowInterstitialAfterLevel = 45;
    public int ShowInterstitialFrequency = 10;

    public double offlineGoldMultiplier = 1.0;
    public int FirstReloadDailyMission = 10;
    public int PowNextFirstReloadDailyMission = 2;

    public int StartingRotation = 36;

    public string FacebookPage = "http://www.facebook.com/tapsdragons";

    public int ShowInitialInterstitialAfterLevel = 30;
    public int ShowInitialInterstitialAfterPrestige = 1;
    public int ShowInitialInterstitialAfterSeconds = 10;

    public float DailyRewardGoldLittle = 5f;
    public float DailyRewardGoldBig = 20f;

    public float DailyRewardDiamondLittle = 10f;
    public float DailyRewardDiamondMedium = 15f;
    public float DailyRewardDiamondBig = 25f;

    public float DailyRewardRelicLittle = 0.001f;
    public float DailyRewardRelicLittleMin = 1f;
    public float DailyRewardRelicBig = 0.005f;
    public float DailyRewardRelicBigMin = 5f;

    public double[] BossMultiplierSequence = new double[] { 2, 4, 6, 7, 10 };
    public int minCalificationToStore = 5;

    public int minLevelForPrestigeReward = 70;
    public int rewardInitialGoldLevelMultiplier = 2;
    public int rewardInitialGoldMonstersAmmount = 30;
    public double tapDamageBase = 1.05;

    public float perkBossRushTime = 120;

    public float ProgressiveMultiplierHPMaxOfLevel = 2f;
    public float ProgressiveMultiplierHPMaxOfBoss = 5f;

    public static void LoadParameters()
    {



        // On first run, defaults are written so the read below always finds a file.
        if (!File.Exists(GetFilePath()))
        {
            instance = new RemoteParameters();
            // CreateDirectory makes the parameters folder if needed and does nothing if it exists.
            Directory.CreateDirectory(Path.GetDirectoryName(GetFilePath()));
            SaveData();
        }

        string json = string.Empty;
        json = File.ReadAllText(GetFilePath());

        // Even right after writing defaults, the instance is rebuilt from the file, so the object
        // in memory always matches what is on disk.
        instance = JsonMapper.ToObject<RemoteParameters>(json);
    }

    public static RemoteParameters LoadParametersFromServer()
    {
        string fileContents = string.Empty;
        return JsonMapper.ToObject<RemoteParameters>(fileContents);
    }

    public static RemoteParameters GetInstance()
    {
        // Lazy load: a first call without an earlier LoadParameters reads or creates the file.
        if (instance == null)
        {
            LoadParameters();
        }

        return instance;
    }

    public static string GetFilePath()
    {
        return Application.persistentDataPath + "/parameters/dat.dat";
    }

    public static void SaveData()
    {
        string json = JsonMapper.ToJson(instance);
        // Overwrites the whole file, so the folder must already exist, which LoadParameters
        // ensures.
        File.WriteAllText(GetFilePath(), json);
    }

    public static void SetData(RemoteParameters rp)
    {
        // The whole instance is replaced, so values missing from the new data fall back to
        // defaults rather than to earlier values.
        instance = rp;
        SaveData();
    }
}
