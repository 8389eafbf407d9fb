/*
 * Holds one daily mission: its type, reward type, active flag and claimable flag. Progress is not
 * stored; a Comp delegate computes it each time completition is read. The parameterless
 * constructor makes an empty NoMission slot, and the other constructor takes every value,
 * including the progress delegate, from the caller.
 */
using UnityEngine;

public class DailyMissionInfo
{
    public DailyMissionInfo()
    {

        _type = DailyMissionManager.DailyMissionType.NoMission;
        // Progress is read by type, so a mission loaded from the save keeps it (NoMission reports 0).
        _completition = ()=> {return DailyMissionManager.instance.CompletitionOf(_type);} ;
        _active = true;

        _reward = DailyMissionManager.DailyMissionRewardType.NoReward;
    }
    public DailyMissionInfo(DailyMissionManager.DailyMissionType type, DailyMissionManager.DailyMissionRewardType RewardType , Comp completition, bool active)
    {

        _type = type;
        _rewardType = RewardType;
        _completition = completition;
        _active = active;

        _reward = RewardType;
    }

    DailyMissionManager.DailyMissionType _type;
    DailyMissionManager.DailyMissionRewardType _reward;
    Comp _completition;
    bool _active;
    /// <summary>
    /// Starts false in both constructors and changes only through CanClaim.
    /// </summary>
    bool _canClaim;
    DailyMissionManager.DailyMissionRewardType _rewardType;

    public DailyMissionManager.DailyMissionType type {
        get
        {
            return _type;
        }

        set
        {
            _type = value;
        }
    }

    public DailyMissionManager.DailyMissionRewardType RewardType
    {
        get
        {
            return _rewardType;
        }

        set
        {
            _rewardType = value;
        }
    }


    /// <summary>
    /// Signature of the progress source: it takes no arguments and returns the current completion
    /// as a double.
    /// </summary>
    public delegate double Comp();

    /// <summary>
    /// Invokes the delegate on every read, so the value always reflects the present state of the
    /// game.
    /// </summary>
    public double completition
    {
        get
        {
            return _completition();
        }
    }
    public bool active
    {
        get
        {
            return _active;
        }

        set
        {
            _active = value;
        }
    }

    public bool CanClaim
    {
        get
        {
            return _canClaim;
        }

        set
        {
            _canClaim = value;
        }
    }
}
