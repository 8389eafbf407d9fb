using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene singleton that decides which tutorial may show: one at a time, and never one already
/// completed. Completion is kept in GameState.performedTutorials (key = the enum name), so it is
/// written with the save, survives a restart and is cleared by deleting the save.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public enum Tutorial
    {
        TapMonster,
        LevelUpYami,
        SecondLevelUpYami,
        LevelUpFirstHero,
        FirstSkill,
        FirstBalloon,
        FirstAchievement,
        FirstHardCurrency,
        FirstRelic,
        FirstPrestige,
        FirstFusion,
        NextHeroIsFusion,
        LeaveBoss,
        OfflineGold
    }

    static TutorialManager _instance;

    /// <summary>
    /// Found on first use, so tutorials whose Awake runs before this object's Awake still reach it.
    /// </summary>
    public static TutorialManager instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<TutorialManager>();
            return _instance;
        }
    }

    /// <summary>
    /// The scene's tutorials; any left out in the editor are added in Awake or when they subscribe.
    /// </summary>
    public List<BaseTutorial> tutorials = new List<BaseTutorial>();
    [NonSerialized]
    public Dictionary<Tutorial, BaseTutorial> tutorialsByEnum = new Dictionary<Tutorial, BaseTutorial>();

    Tutorial? active;
    int shownFrame = -1;
    bool saveRequested;

    /// <summary>
    /// The tutorial on screen, or null. It is reported from the frame after Show accepted it: each
    /// tutorial calls HideAllPanelsForFTUX right after Show, and HideAchievementPanel would
    /// otherwise finish FirstAchievement in the very call that shows it.
    /// </summary>
    public Tutorial? actualTutorialActive
    {
        get { return shownFrame == Time.frameCount ? null : active; }
    }

    void Awake()
    {
        _instance = this;
        foreach (BaseTutorial t in tutorials.ToList())
            Register(t);
        foreach (BaseTutorial t in FindObjectsOfType<BaseTutorial>())
            Register(t);
    }

    void Update()
    {
        // Saves requested by a finished tutorial are written here, once every Awake has run.
        if (saveRequested && GameManager._instance != null)
        {
            saveRequested = false;
            GameManager._instance.SaveData();
        }
    }

    public void Register(BaseTutorial t)
    {
        if (t == null)
            return;
        if (!tutorials.Contains(t))
            tutorials.Add(t);
        tutorialsByEnum[t.tutorial] = t;
    }

    /// <summary>
    /// True when t may show now; t then becomes the active tutorial until it is hidden or finished.
    /// </summary>
    public bool Show(Tutorial t)
    {
        if (active != null || GetTutorialCompleted(t))
            return false;
        active = t;
        shownFrame = Time.frameCount;
        return true;
    }

    /// <summary>
    /// Ends t's turn on screen without completing it; another tutorial's turn is left alone.
    /// </summary>
    public void Release(Tutorial t)
    {
        if (active == t)
            active = null;
    }

    public int GetNumTutorialsFinished()
    {
        return Enum.GetValues(typeof(Tutorial)).Cast<Tutorial>().Count(GetTutorialCompleted);
    }

    public static bool GetTutorialCompleted(Tutorial t)
    {
        bool done;
        return GameManager._instance != null && GameManager._instance.state.performedTutorials != null
            && GameManager._instance.state.performedTutorials.TryGetValue(t.ToString(), out done) && done;
    }

    /// <summary>
    /// Reports a step; final marks the tutorial completed, ends its turn and saves.
    /// </summary>
    public static void TutorialStepCompleted(Tutorial t, string step, bool final = false)
    {
        AnalyticsEventLauncher.FinishTutorialStep(t.ToString(), step);
        if (!final || GameManager._instance == null || GetTutorialCompleted(t))
            return;

        if (GameManager._instance.state.performedTutorials == null)
            GameManager._instance.state.performedTutorials = new Dictionary<string, bool>();
        GameManager._instance.state.performedTutorials[t.ToString()] = true;

        if (instance != null)
        {
            instance.Release(t);
            instance.saveRequested = true;
        }
        else
        {
            GameManager._instance.SaveData();
        }
    }
}
