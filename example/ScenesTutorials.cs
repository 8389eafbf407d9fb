// "Game" scene, part 4: the first-time guides (TutorialManager and the twelve Tutorial* components). They wake
// after GameManager, since their Awake subscribes to its events. Each step's on-screen elements (the UX_*
// lists) are one hidden message per step, showing the tutorial's localised text while the step is shown.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization.Editor;

public static partial class Scenes
{
    static T Tutorial<T>(Transform parent, TutorialManager.Tutorial which) where T : BaseTutorial
    {
        var t = Add<T>(typeof(T).Name, parent);
        t.tutorial = which;
        var steps = new List<FieldInfo>();
        foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(List<GameObject>) && f.Name.StartsWith("UX_")) steps.Add(f);
        for (int i = 0; i < steps.Count; i++)
        {
            var step = Obj(steps[i].Name, t.transform, false);
            step.AddComponent<Text>();
            step.AddComponent<LocalizedText>().localizedKey = "Tutorial." + which;
            steps[i].SetValue(t, new List<GameObject> { step });
            // The step's "continue" button: the next step, or the end of the guide (the first tap passes
            // the tap on; the diamonds guide pays its 50 diamonds in step 3).
            int next = i + 2;
            UnityEngine.Events.UnityAction go =
                i < steps.Count - 1 ? () => t.GoToStep(next)
                : t is TutorialFirstTap tap ? tap.Tap
                : t is TutorialFirstHardCurrency ? () => t.GoToStep(3)
                : () => t.Hide(true);
            OnClick(step.transform, "ContinueButton", go);
        }
        return t;
    }

    static void BuildTutorials()
    {
        var root = Obj("Tutorials");
        var tm = root.AddComponent<TutorialManager>();
        var r = root.transform;
        Tutorial<TutorialFirstTap>(r, TutorialManager.Tutorial.TapMonster);
        var yamiUp = Tutorial<TutorialLevelUpYami>(r, TutorialManager.Tutorial.LevelUpYami);
        yamiUp.YamiPanelButton = yamiMenuButton.gameObject;
        yamiUp.HeroPanelButton = heroesMenuButton.gameObject;
        Tutorial<TutorialSecondLevelUpYami>(r, TutorialManager.Tutorial.SecondLevelUpYami);
        var firstHero = Tutorial<TutorialLevelUpFirstHero>(r, TutorialManager.Tutorial.LevelUpFirstHero);
        firstHero.Hero_MenuButton = heroesMenuButton;
        // The pointing hand of the first step: pressing it levels up Lonk.
        var hand = Obj("Hand", firstHero.UX_BuyHeroPaso1[0].transform);
        hand.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        hand.AddComponent<HandFirstHeroBuyLevelUp>();
        Tutorial<TutorialFirstBalloon>(r, TutorialManager.Tutorial.FirstBalloon);
        var hc = Tutorial<TutorialFirstHardCurrency>(r, TutorialManager.Tutorial.FirstHardCurrency);
        hc.ArtifactsPanelButton = artifactsMenuButton.gameObject;
        hc.PurchasePanelButton = shopButton;
        Tutorial<TutorialFirstRelic>(r, TutorialManager.Tutorial.FirstRelic).ArtifactPanel = artifactsMenuButton.panel.gameObject;
        Tutorial<TutorialFirstPrestige>(r, TutorialManager.Tutorial.FirstPrestige);
        Tutorial<TutorialFirstAchievement>(r, TutorialManager.Tutorial.FirstAchievement);
        Tutorial<TutorialLeaveBoss>(r, TutorialManager.Tutorial.LeaveBoss);
        Tutorial<TutorialNextHeroIsFusion>(r, TutorialManager.Tutorial.NextHeroIsFusion);
        Tutorial<TutorialOfflineGold>(r, TutorialManager.Tutorial.OfflineGold);
        foreach (var t in root.GetComponentsInChildren<BaseTutorial>(true)) tm.tutorials.Add(t);
    }
}
