/*
 * Runs a rotation of daily missions held in three slots whose data lives in the shared game state.
 * Awake starts a network-time check, builds the tables of mission types and targets, subscribes to
 * gold and monster-death events and fills the panels. Once the time is valid, Update ticks a local
 * clock and, at each passing midnight, tries to fill an empty slot. Gold and kill events raise
 * per-type counters, which each mission reads back through a lambda, and a mission that reaches
 * its target becomes claimable. Each slot index is also used as an index into panels.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class DailyMissionManager : MonoBehaviour
{
    /// <summary>
    /// Values at 0x80 and above have bit 7 set, which DailyMissionIsHard reads as a hard mission;
    /// easy ones sit below 0x80.
    /// </summary>
    public enum DailyMissionType
    {
        NoMission=                  0x00,
        GetMoney_15M=               0x01,
        Defeat_15M=                 0x02,
        Spend_10M=                  0x03,

        GetMoney_30M=               0x80,
        Defeat_30M=                 0x81,
    }
    /// <summary>
    /// Set in Awake; the progress lambdas built in GenerateMissionAt and DailyMission_ShowTime
    /// reach the manager through it.
    /// </summary>
    public static DailyMissionManager instance;
    [HideInInspector]
    public List<DailyMissionType> DailyMissionsTypes;
    /// <summary>
    /// Target each type's progress must reach before CanClaim is set; Awake fills it with all six
    /// enum values, so a lookup by any of them finds a key.
    /// </summary>
    public Dictionary<DailyMissionType, double> DailyMissionFinalCompletitionValue;
    public Dictionary<DailyMissionType, List<DailyMissionRewardType>> DailyMission_RamdonReward;
    public delegate void JustCheckTime_Delegate(DateTime time);
    public event JustCheckTime_Delegate JustCheckTime_Event;

    /// <summary>
    /// Subscribers run before the stamp below, so on a first launch CheckTodayMission still sees a
    /// MinValue date, which differs from any current date.
    /// </summary>
    public void Launch_JustCheckTime_Event(DateTime t)
    {
        if (JustCheckTime_Event != null)
        {
            JustCheckTime_Event(t);
        }
        if (GameManager._instance.state.Last_reload_daily_mission == DateTime.MinValue)
        {
            GameManager._instance.state.Last_reload_daily_mission = t;
        }
    }
    /// <summary>
    /// Same split as the mission types: rewards at 0x80 and above count as hard for
    /// DailyMissionRewardIsHard.
    /// </summary>
    public enum DailyMissionRewardType
    {
        NoReward=                   0x00,
        Gold_Easy=                  0x01,
        Diamond_Easy=               0x02,
        Reload_Random_Ability=      0x03,

        Gold_Hard=                  0x80,
        Diamond_Hard=               0x81,
        Perk_Piece=                 0x82,
    }
    /// <summary>
    /// Shifting right by 7 leaves 1 only for values 0x80 to 0xFF, e.g. Defeat_30M (0x81) gives 1
    /// and Spend_10M (0x03) gives 0.
    /// </summary>
    public bool DailyMissionIsHard(DailyMissionType type)
    {
        if ((int)type >> 7 == 0x01)
            return true;
        else return false;
    }
    public bool DailyMissionRewardIsHard(DailyMissionRewardType type)
    {
        if ((int)type >> 7 == 0x01)
            return true;
        else return false;
    }
    /// <summary>
    /// The slots are the state array itself, so writes through this property change the stored
    /// missions; the code reads indexes 0 to 2 and pairs each with the panel at the same index.
    /// </summary>
    public DailyMissionInfo[] ActiveDailyMission
    {
        get
        {
            return GameManager._instance.state.ActiveDailyMissions;
        }
    }
    /// <summary>
    /// Gold amount last seen by this manager, the baseline for working out how much gold was gained
    /// or spent on each GoldChanged event.
    /// </summary>
    double Track_ActualGold_SpendMoney_GetMoney;
    /// <summary>
    /// Each counter property maps one mission type's progress onto its field in the game state
    /// rather than onto this component; GenerateMissionAt resets it to zero when that type is
    /// assigned.
    /// </summary>
    double GetMoney_15M_var
    {
        get
        {
            return GameManager._instance.state.DailyMission_GetMoney_15M_var;
        }
        set
        {
            GameManager._instance.state.DailyMission_GetMoney_15M_var = value;
        }
    }
    double GetMoney_30M_var
    {
        get
        {
            return GameManager._instance.state.DailyMission_GetMoney_30M_var;
        }
        set
        {
            GameManager._instance.state.DailyMission_GetMoney_30M_var = value;
        }
    }

    double SpendMoney_10M_var
    {
        get
        {
            return GameManager._instance.state.DailyMission_SpendMoney_10M_var;
        }
        set
        {
            GameManager._instance.state.DailyMission_SpendMoney_10M_var = value;
        }
    }
    int Defeat_15M_var
    {
        get
        {
            return GameManager._instance.state.DailyMission_Defeat_15M_var;
        }
        set
        {
            GameManager._instance.state.DailyMission_Defeat_15M_var = value;
        }
    }
    int Defeat_30M_var
    {
        get
        {
            return GameManager._instance.state.DailyMission_Defeat_30M_var;
        }
        set
        {
            GameManager._instance.state.DailyMission_Defeat_30M_var = value;
        }
    }


    public List<DailyInfoPanel> panels;
    public Sprite NoReward_Reward_Sprite;
    public Sprite Gold_Easy_Reward_Sprite;
    public Sprite Diamond_Easy_Reward_Sprite;
    public Sprite Reload_Random_Ability_Reward_Sprite;

    public Sprite Gold_Hard_Reward_Sprite;
    public Sprite Diamond_Hard_Reward_Sprite;
    public Sprite Perk_Piece_Reward_Sprite;

    /// <summary>
    /// oneSecondTime and deltaTimeAcumm drive the local clock: frame times are summed and now
    /// advances one second per full second collected.
    /// </summary>
    const float oneSecondTime = 1.0f;
    float deltaTimeAcumm;

    [HideInInspector]
    public DateTime now;
    [HideInInspector]
    public DateTime nextMission;
    public TimeSpan timeLeftToNextMission;
    [HideInInspector]
    public string error;
    [HideInInspector]
    public bool timeIsValid;
    [HideInInspector]
    public bool timeFailure;

    void Awake()
    {
        instance = this;

        // Baseline is taken before Suscribe, so the first GoldChanged compares against the gold
        // held at startup.
        Track_ActualGold_SpendMoney_GetMoney = GameManager._instance.gold;
        nextMission = DateTime.MinValue;
        StartCoroutine(getNetWorkTime_Coroutine());
        Initialize_DailyMissionTypes();
        Initialize_DailyMissionFinalCompletitionValue();
        Initialize_DailyMissionNonRamdonReward();
        Suscribe();
        LoadInfo();
    }
    void Update()
    {
        if (timeIsValid && !timeFailure) 
        {
            // The next midnight becomes the countdown target, again each time the clock passes it,
            // and then an empty slot fills if a day has passed since the last mission.
            if (nextMission <= now)
            {
                // now.Date.AddDays(1) is the next midnight, e.g. now at 15:20 on day D gives D+1
                // at 00:00.
                nextMission = now.Date.AddDays(1);
                TryGenerateMissionByTime();
            }
            // Leftover frame time carries over: a sum of 1.03 s advances now by one second and
            // keeps 0.03 s for the next frame.
            deltaTimeAcumm += Time.deltaTime;
            if (deltaTimeAcumm >= oneSecondTime)
            {
                now = now.AddSeconds(1);
                deltaTimeAcumm -= oneSecondTime;
            }
        }
        else
        {
            // Clearing the sum while time is invalid makes a later valid check start counting from
            // zero.
            deltaTimeAcumm = 0;
        }
    }
    void Initialize_DailyMissionFinalCompletitionValue()
    {
        DailyMissionFinalCompletitionValue = new Dictionary<DailyMissionType, double>();
        DailyMissionFinalCompletitionValue.Add(DailyMissionType.NoMission, 0.0);
        DailyMissionFinalCompletitionValue.Add(DailyMissionType.Defeat_15M, 15.0);
        DailyMissionFinalCompletitionValue.Add(DailyMissionType.Defeat_30M, 30.0);
        DailyMissionFinalCompletitionValue.Add(DailyMissionType.GetMoney_15M, 15000000.0);
        DailyMissionFinalCompletitionValue.Add(DailyMissionType.GetMoney_30M, 30000000.0);
        DailyMissionFinalCompletitionValue.Add(DailyMissionType.Spend_10M, 10000000.0);
    }
    /// <summary>
    /// NoMission sits at index 0, which the first draw in GenerateAnotherType skips by starting its
    /// range at 1.
    /// </summary>
    void Initialize_DailyMissionTypes()
    {
        DailyMissionsTypes = new List<DailyMissionType>();
        DailyMissionsTypes.Add(DailyMissionType.NoMission);
        DailyMissionsTypes.Add(DailyMissionType.Defeat_15M);
        DailyMissionsTypes.Add(DailyMissionType.Defeat_30M);
        DailyMissionsTypes.Add(DailyMissionType.GetMoney_15M);
        DailyMissionsTypes.Add(DailyMissionType.GetMoney_30M);
        DailyMissionsTypes.Add(DailyMissionType.Spend_10M);
    }
    void Initialize_DailyMissionNonRamdonReward()
    {
        DailyMission_RamdonReward = new Dictionary<DailyMissionType, List<DailyMissionRewardType>>();
    }
    /// <summary>
    /// Runs CheckTodayMission first, then replaces null slots with blank DailyMissionInfo objects
    /// and refreshes the first three panels, so every slot drawn has an object behind it.
    /// </summary>
    public void LoadInfo()
    {
        CheckTodayMission();
        for (int i = 0; i < 3; i++)
        {
            if (ActiveDailyMission[i] == null)
            {
                ActiveDailyMission[i] = new DailyMissionInfo();
            }
             UpdateInfoUI(panels[i], ActiveDailyMission[i]);
        }

    }
    /// <summary>
    /// Acts only with a valid network time. When the last reload fell on another calendar day it
    /// fills just the first empty slot (the break), so one call adds at most one mission; null
    /// slots met before it are replaced with blank ones.
    /// </summary>
    public void CheckTodayMission()
    {
        if (timeFailure||!timeIsValid) return;
        if (GameManager._instance.state.Last_reload_daily_mission.Year != now.Year||
            GameManager._instance.state.Last_reload_daily_mission.Month != now.Month||
            GameManager._instance.state.Last_reload_daily_mission.Day != now.Day)
        {
            for (int i = 0; i < 3; i++)
            {
                if (ActiveDailyMission[i] == null)
                {
                    ActiveDailyMission[i] = new DailyMissionInfo();
                }
                if (ActiveDailyMission[i].type == DailyMissionType.NoMission)
                {
                    GenerateMissionAt(i);
                    break;
                }
            }
        }


    }
    /// <summary>
    /// Adds every non-null slot's type to the caller's list, then redraws until it gets a type that
    /// is neither NoMission nor in that list. As GenerateMissionAt calls it for a slot from 0 to 2,
    /// at most three of the five real types are ruled out, so the loop ends.
    /// </summary>
    public DailyMissionType GenerateAnotherType(List<DailyMissionType> t)
    {
        // Random.Range with int bounds excludes the upper one, so this first draw comes from
        // indexes 1 to 5.
        DailyMissionType type = DailyMissionsTypes[UnityEngine.Random.Range(1, DailyMissionsTypes.Count)];
        for (int i = 0; i < 3; i++)
        {
            if (ActiveDailyMission[i] != null)
            {
                t.Add(ActiveDailyMission[i].type);
            }
        }
        while (type == DailyMissionType.NoMission ||t.Contains(type))
        {
            type = DailyMissionsTypes[UnityEngine.Random.Range(0, DailyMissionsTypes.Count)];
        }
        return type;
    }
    /// <summary>
    /// The slot's current type is excluded, so a reload never hands back the same mission. Each
    /// case resets that type's counter and stores a lambda reading it through instance, so later
    /// events move the progress without touching the slot. With saveTime false, as ReloadMission
    /// passes, the last reload time stays unchanged and rerolling does not push back the next daily
    /// mission.
    /// </summary>
    public void GenerateMissionAt(int i, bool saveTime=true)
    {
        List<DailyMissionType> types = new List<DailyMissionType>();
        types.Add(ActiveDailyMission[i].type);
        DailyMissionType type = GenerateAnotherType(types);
        switch (type)
        {
            case DailyMissionType.NoMission:
            ActiveDailyMission[i] = new DailyMissionInfo(
                type,
                GetRewardRandom(type),
                () =>
                {
                    return 0.00;
                }, true);
            break;
            case DailyMissionType.Defeat_15M:
            Defeat_15M_var = 0;
            ActiveDailyMission[i] = new DailyMissionInfo(
               type,
               GetRewardRandom(type),
               () =>
               {
                   return instance.Defeat_15M_var;
               }, true);
            break;
            case DailyMissionType.Defeat_30M:
            Defeat_30M_var = 0;
            ActiveDailyMission[i] = new DailyMissionInfo(
               type,
               GetRewardRandom(type),
               () =>
               {
                   return instance.Defeat_30M_var;
               }, true);
            break;
            case DailyMissionType.GetMoney_15M:
            GetMoney_15M_var = 0;
            ActiveDailyMission[i] = new DailyMissionInfo(
               type,
               GetRewardRandom(type),
               () =>
               {
                   return instance.GetMoney_15M_var;
               }, true);
            break;
            case DailyMissionType.GetMoney_30M:
            GetMoney_30M_var = 0;
            ActiveDailyMission[i] = new DailyMissionInfo(
               type,
               GetRewardRandom(type),
               () =>
               {
                   return instance.GetMoney_30M_var;
               }, true);
            break;
            case DailyMissionType.Spend_10M:
            SpendMoney_10M_var = 0;
            ActiveDailyMission[i] = new DailyMissionInfo(
               type,
               GetRewardRandom(type),
               () =>
               {
                   return instance.SpendMoney_10M_var;
               }, true);
            break;
            default:
            ActiveDailyMission[i] = new DailyMissionInfo(
               type,
               GetRewardRandom(type),
               () =>
               {
                   return 0.00;
               }, true);
            break;
        }
        UpdateInfoUI(panels[i], ActiveDailyMission[i]);

        Debug.Log("Mission generated at " + i + ": Type: " + type);
        if (saveTime)
        {
            if (timeIsValid && !timeFailure) 
            {
                GameManager._instance.state.Last_reload_daily_mission = now;
            }
            else
            {
                // Falls back to the device clock when network time is not available.
                GameManager._instance.state.Last_reload_daily_mission = DateTime.Now;
            }
            Debug.Log(GameManager._instance.state.Last_reload_daily_mission);
        }

    }
    public void ReloadMission(int i)
    {
        GenerateMissionAt(i, false);
    }
    /// <summary>
    /// Takes the first empty slot and fills it only when more than one day separates the coming
    /// midnight from the last reload. E.g. with a last reload at D 10:00, once the clock passes D+1
    /// 00:00 nextMission becomes D+2 00:00, the gap is 38 hours and a mission is made; before that
    /// the gap is 14 hours. Every slot must be non-null, which LoadInfo ensures at startup.
    /// </summary>
    public bool TryGenerateMissionByTime()
    {
        int i = 0;
        for (; i < 3; i++)
        {
            if (ActiveDailyMission[i].type == DailyMissionType.NoMission)
              break;
        }
        TimeSpan t = nextMission - GameManager._instance.state.Last_reload_daily_mission;
        if (i < 3 && t.TotalDays > 1)
        {
            GenerateMissionAt(i);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Hooks gold and death events on GameManager and routes the time-check event to
    /// CheckTodayMission, so each completed network check may add the day's mission.
    /// </summary>
    public void Suscribe()
    {
        GameManager._instance.GoldChanged += _instance_GoldChanged;
        GameManager._instance.MonsterDeath += _instance_MonsterDeath;
        JustCheckTime_Event += DailyMissionManager_JustCheckTime_Event;
    }

    void DailyMissionManager_JustCheckTime_Event(DateTime time)
    {
            CheckTodayMission();
    }

    /// <summary>
    /// Each slot holding a kill mission adds one kill; generated missions in different slots have
    /// distinct types, so a counter rises once per death.
    /// </summary>
    void _instance_MonsterDeath()
    {
        for (int i = 0; i < ActiveDailyMission.Length; i++)
        {
            if (ActiveDailyMission[i].type == DailyMissionType.Defeat_15M)
            {
                Defeat_15M_var++;
            }
            if (ActiveDailyMission[i].type == DailyMissionType.Defeat_30M)
            {
                Defeat_30M_var++;
            }
        }
        CheckSomeMissionCompleted();
    }

    /// <summary>
    /// A rise in gold since the baseline goes to the gold-gain counters, a drop or no change to the
    /// spend counter. E.g. baseline 100 and gold 250 add 150 to GetMoney_15M_var when that mission
    /// is active. The baseline is updated only after the loop, so every slot sees the same
    /// difference.
    /// </summary>
    void _instance_GoldChanged()
    {
        for (int i = 0; i < ActiveDailyMission.Length; i++)
        {
            if (Track_ActualGold_SpendMoney_GetMoney < GameManager._instance.gold)
            {
                if (ActiveDailyMission[i].type == DailyMissionType.GetMoney_15M)
                {
                    GetMoney_15M_var += GameManager._instance.gold - Track_ActualGold_SpendMoney_GetMoney;
                }
                if (ActiveDailyMission[i].type == DailyMissionType.GetMoney_30M)
                {
                    GetMoney_30M_var += GameManager._instance.gold - Track_ActualGold_SpendMoney_GetMoney;
                }
            }
            else
            {
                if (ActiveDailyMission[i].type == DailyMissionType.Spend_10M)
                {
                    SpendMoney_10M_var += Track_ActualGold_SpendMoney_GetMoney - GameManager._instance.gold;
                }
            }
        }
        Track_ActualGold_SpendMoney_GetMoney = GameManager._instance.gold;
        CheckSomeMissionCompleted();
    }
    /// <summary>
    /// CanClaim is set once progress reaches the type's target, e.g. 15 kills for Defeat_15M; every
    /// panel is then redrawn.
    /// </summary>
    void CheckSomeMissionCompleted()
    {
        for (int i = 0; i < ActiveDailyMission.Length; i++)
        {
            // Once claimable, a mission stays claimable until its claim empties the slot.
            if (ActiveDailyMission[i].completition >= DailyMissionFinalCompletitionValue[ActiveDailyMission[i].type])
            {
                ActiveDailyMission[i].CanClaim = true;
            }
             UpdateInfoUI(panels[i], ActiveDailyMission[i]);
        }
    }
    /// <summary>
    /// An empty slot shows its title and the formatted reload cost with no claim option; an active
    /// one shows its description with progress over target, e.g. a last line of 7/15.
    /// </summary>
    public void UpdateInfoUI(DailyInfoPanel dip, DailyMissionInfo info)
    {
        if (info.type == DailyMissionType.NoMission)
        {
            dip.LoadInfo(GetTitle(info.type),
                GameManager._instance.formatBigNum(GetReloadCost()),
                GetIconReward(info.RewardType), false);
        }
        else
        {
            dip.LoadInfo(GetTitle(info.type),
            GetDescription(info.type) + "\n" + info.completition + "/" + DailyMissionFinalCompletitionValue[info.type],
            GetIconReward(info.RewardType), info.CanClaim);
        }
    }
    public void UpdateInfoUI_All()
    {
        for (int i = 0; i < ActiveDailyMission.Length; i++)
        {
            UpdateInfoUI(panels[i], ActiveDailyMission[i]);
        }
    }

    /// <summary>
    /// Returns Reload_Random_Ability for every mission type.
    /// </summary>
    public DailyMissionRewardType GetRewardRandom(DailyMissionType mission)
    {
        return DailyMissionRewardType.Reload_Random_Ability;
    }
    /// <summary>
    /// NoReward and any value without a case grant nothing.
    /// </summary>
    public void ReclaimRewardByType(DailyMissionRewardType reward)
    {
        switch (reward)
        {
            case DailyMissionRewardType.Diamond_Easy:
                GetReward_Diamond_Easy();
                break;
            case DailyMissionRewardType.Gold_Easy:
                GetReward_Gold_Easy();
                break;
            case DailyMissionRewardType.Reload_Random_Ability:
                GetReward_Reload_Random_Ability();
                break;
            case DailyMissionRewardType.Diamond_Hard:
                GetReward_Diamond_Hard();
                break;
            case DailyMissionRewardType.Gold_Hard:
                GetReward_Gold_Hard();
                break;
            case DailyMissionRewardType.Perk_Piece:
                GetReward_Perk_Piece();
                break;
        }
    }

    /// <summary>
    /// Random.Range with int bounds gives each of the five item keys an equal chance.
    /// </summary>
    void GetReward_Perk_Piece()
    {
        string[] items = { "ItemParameters.Name.StormPotion", "ItemParameters.Name.Phoenix", "ItemParameters.Name.GoldenRain", "ItemParameters.Name.ShieldOfHavel", "ItemParameters.Name.Zantetsuken" };
        ItemBalanceRegister.AddOneOf(items[UnityEngine.Random.Range(0, items.Length)]);
    }


    void GetReward_Gold_Hard()
    {
        GameManager._instance.SpawnGoldCoinsMonsterDeath(3.0f);
    }

    void GetReward_Diamond_Hard()
    {
        GameManager._instance.SpawnDiamonds(3.0f);
    }

    void GetReward_Reload_Random_Ability()
    {
        GameManager gm = GameManager._instance;
        // Only a power still cooling down is picked; with none cooling, there is nothing to reload.
        DateTime[] next = { gm.PWSuperHit.nextTimeAvailable, gm.PWBattleCry.nextTimeAvailable, gm.PWClone.nextTimeAvailable,
            gm.PWCriticalPower.nextTimeAvailable, gm.PWPlayerDamage.nextTimeAvailable, gm.PWHandOfMidas.nextTimeAvailable };
        List<int> cooling = new List<int>();
        for (int i = 0; i < next.Length; i++)
            if (next[i] > DateTime.Now) cooling.Add(i);
        if (cooling.Count == 0) return;
        // The drawn entry of cooling is an index into next, e.g. cooling holding 1 and 4 gives
        // BattleCry or PlayerDamage; setting its time to now makes that power available at once.
        switch (cooling[UnityEngine.Random.Range(0, cooling.Count)])
        {
            case 0: gm.PWSuperHit.nextTimeAvailable = DateTime.Now; break;
            case 1: gm.PWBattleCry.nextTimeAvailable = DateTime.Now; break;
            case 2: gm.PWClone.nextTimeAvailable = DateTime.Now; break;
            case 3: gm.PWCriticalPower.nextTimeAvailable = DateTime.Now; break;
            case 4: gm.PWPlayerDamage.nextTimeAvailable = DateTime.Now; break;
            default: gm.PWHandOfMidas.nextTimeAvailable = DateTime.Now; break;
        }
    }

    void GetReward_Gold_Easy()
    {
        GameManager._instance.SpawnGoldCoinsMonsterDeath(1.0f);
    }

    void GetReward_Diamond_Easy()
    {
        GameManager._instance.SpawnADiamond(1.0f);
    }

    /// <summary>
    /// The key is built from the enum name, e.g. DailyMission_Defeat_15M_Title.
    /// </summary>
    public string GetTitle(DailyMissionManager.DailyMissionType type)
    {
       return LanguageManager.Instance.GetTextValue("DailyMission_"+type.ToString()+"_Title");
    }
    public string GetDescription(DailyMissionManager.DailyMissionType type)
    {
        return LanguageManager.Instance.GetTextValue("DailyMission_" + type.ToString()+"_Description");
    }
    /// <summary>
    /// Values without a case fall back to the no-reward sprite.
    /// </summary>
    public Sprite GetIconReward(DailyMissionRewardType type)
    {
        switch (type)
        {
            case DailyMissionRewardType.Diamond_Easy:
                return Diamond_Easy_Reward_Sprite;
            case DailyMissionRewardType.Diamond_Hard:
                return Diamond_Hard_Reward_Sprite;
            case DailyMissionRewardType.Gold_Easy:
                return Gold_Easy_Reward_Sprite;
            case DailyMissionRewardType.Gold_Hard:
                return Gold_Hard_Reward_Sprite;
            case DailyMissionRewardType.NoReward:
                return NoReward_Reward_Sprite;
            case DailyMissionRewardType.Perk_Piece:
                return Perk_Piece_Reward_Sprite;
            case DailyMissionRewardType.Reload_Random_Ability:
                return Reload_Random_Ability_Reward_Sprite;
        }
        return NoReward_Reward_Sprite;
    }

    /// <summary>
    /// Progress of the mission of that type (each type has its own counter in the state).
    /// </summary>
    public double CompletitionOf(DailyMissionType type)
    {
        switch (type)
        {
            case DailyMissionType.Defeat_15M: return Defeat_15M_var;
            case DailyMissionType.Defeat_30M: return Defeat_30M_var;
            case DailyMissionType.GetMoney_15M: return GetMoney_15M_var;
            case DailyMissionType.GetMoney_30M: return GetMoney_30M_var;
            case DailyMissionType.Spend_10M: return SpendMoney_10M_var;
        }
        // NoMission and any other type have no counter and report 0.
        return 0;
    }

    /// <summary>
    /// Free while the reload count is zero; after that F times F to the power of the count, with F
    /// as FirstReloadDailyMission, e.g. F of 2 and three reloads give 2 × 8 = 16.
    /// </summary>
    public double  GetReloadCost()
    {
        return GameManager._instance.state.num_reloads_daily_mission == 0 ? 0 : RemoteParameters.GetInstance().FirstReloadDailyMission * Mathf.Pow((float)RemoteParameters.GetInstance().FirstReloadDailyMission, (float)GameManager._instance.state.num_reloads_daily_mission);
    }
    /// <summary>
    /// GetNetworkTime fills error through its out parameter, replacing the value set just before,
    /// and leaves it empty on success. The two flags then become opposites and the time-check event
    /// fires even on failure, with now holding whatever time came back.
    /// </summary>
    public IEnumerator getNetWorkTime_Coroutine()
    {
        error = "Cheking";
        now = TimeFromServer.GetNetworkTime(out error);
        while (error == "Checking")
        {
            Debug.Log(error);
            yield return new WaitForEndOfFrame();
        }
        timeIsValid = !(error != string.Empty);
        timeFailure = error != string.Empty;
        Launch_JustCheckTime_Event(now);
    }
}
