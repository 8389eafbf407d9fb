// The scenes the scripts load by name, built as a Unity scene file would hold them: the GameObjects, the
// project's components and the data an editor would have set. Slots left unset are filled by the engine
// stand-in when the scene loads (Engine.FillSlots).
//
// "Game" is split over several files: this one holds the order of the root objects (which is the order of
// their Awake/OnEnable calls) and small helpers; ScenesPrefabs.cs the prefabs and Resources assets;
// ScenesWorld.cs the managers, the world and the heroes; ScenesUI.cs the canvas (HUD and panels);
// ScenesTutorials.cs the first-time guides; ScenesButtons.cs the buttons' persistent calls (for `click`);
// ScenesProgress.cs the console handles on the time server.
// Slots that a saved scene holds as None (runtime state such as GameManager.currentMonster) are marked with
// Engine.LeaveEmpty so the loader does not fill them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static StandIns.NtpResponder ntp;

    public static void Register()
    {
        // The daily missions ask an NTP server for the time: point them at the stand-in on this machine.
        ntp ??= StandIns.NtpResponder.Start();
        TimeFromServer.server = ntp.Host;
        TimeFromServer.port = ntp.Port;
        // The store's product list (its console data): the packs the game sells for money, at their prices.
        foreach (var item in ItemParameters.GetInstance().itemValues)
            if (item.ITEM_paymentMethod == 2) UnityEngine.Purchasing.StoreStandIn.Prices[item.GoogleSku] = (decimal)item.ITEM_costPerItem;
        Engine.RegisterScene("Game", BuildGame);
        Engine.RegisterScene("Blanca", () => new GameObject("Blanca").AddComponent<BlancaSceneReturner>());
        Engine.RegisterScene("BorrarPartida", () => new GameObject("BorrarPartida").AddComponent<DeleteGameAndRestart>());
    }

    /// <summary>
    /// The order of the roots meets the scripts' Awake/OnEnable needs (notes J26): the services and the managers
    /// that GameManager.OnEnable (LoadGame) reaches wake first (HeroManager, AchievementsManager, ArtifactManager,
    /// AudioController, the powers, the HUD); then GameManager; then what needs GameManager._instance in its
    /// own Awake (DailyMissionManager, the tutorials).
    /// </summary>
    static void BuildGame()
    {
        BuildPrefabs();          // assets: out of the scene, no lifecycle
        BuildServices();         // ParametersManager, analytics, audio, SDK bridges
        BuildManagers();         // ApparitionPosition, HeroManager, AchievementsManager, ArtifactManager, ItemManager
        BuildWorld();            // cameras, Yami, sinks
        BuildCanvas();           // HUD (UIController), powers, panels
        BuildHeroPanelManager(); // the hero rows' keeper (LoadGame builds the rows through it)
        BuildGameManager();      // GameManager + LevelFaseManager
        Add<DailyMissionManager>("DailyMissionManager").panels = dailyPanels;
        BuildTutorials();        // the first-time guides (they need GameManager._instance in Awake)
        WireButtons();           // the buttons' persistent calls
    }

    // ----- helpers -----

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        => Obj(name, parent, active).AddComponent<T>();

    static Text Label(Transform parent, string name, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>An Image with a Text child (ability slots and the like read GetChild(0).GetComponent&lt;Text&gt;()).</summary>
    static Image ImageWithText(Transform parent, string name)
    {
        var i = Add<Image>(name, parent);
        Label(i.transform, "Text");
        return i;
    }

    static Button ButtonWithText(Transform parent, string name)
    {
        var b = Add<Button>(name, parent);
        b.gameObject.AddComponent<Image>();
        Label(b.transform, "Text");
        return b;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    static List<Sprite> Arts(string prefix, int n)
    {
        var l = new List<Sprite>();
        for (int i = 0; i < n; i++) l.Add(Art(prefix + i));
        return l;
    }

    static AnimClip Clip(string name, float length, params (float time, string function, object arg)[] events)
        => new AnimClip { name = name, length = length, events = new List<(float, string, object)>(events) };

    static Animator Anim(GameObject g, string defaultState, params AnimClip[] clips)
    {
        var a = g.GetComponent<Animator>() ?? g.AddComponent<Animator>();
        foreach (var c in clips) a.clips[c.name] = c;
        a.defaultState = defaultState;
        return a;
    }
}
