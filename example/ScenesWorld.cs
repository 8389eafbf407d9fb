// "Game" scene, part 2: the services and managers, the 24 heroes (prefabs HeroManager instantiates), the
// world (cameras, Yami, sinks) and the GameManager object, plus what must wake after GameManager.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public static partial class Scenes
{
    // Scene objects other parts point at.
    static Yami yami;
    /// <summary>
    /// BuildWorld fills these five fields and BuildGameManager then hands them to GameManager and
    /// LevelFaseManager, so BuildWorld has to run first or those references stay null.
    /// </summary>
    static GameObject worldCamera, coinSinkObj, dragonEyeSink, balloonContainer;
    static Transform worldPosition;

    static void BuildServices()
    {
        Add<ParametersManager>("ParametersManager");
        Add<AnalyticsEventLauncher>("AnalyticsEventLauncher");
        Add<AudioController>("AudioController");
        Add<FBManager>("FBManager");
        // The SDK bridges below keep themselves across scene loads (DontDestroyOnLoad): after a rebirth or a
        // deleted save the "Game" scene finds them alive and does not make second ones.
        if (GPManager.instance == null) Add<GPManager>("GPManager");
        if (FyberManagement.instance == null) Add<FyberManagement>("FyberManagement");
        if (AdsLibTDManager.instance == null) Add<AdsLibTDManager>("AdsLibTDManager");
    }

    /// <summary>A material with the fade shader's properties (heroes, monsters and fusion figures fade through it).</summary>
    static Material FadeMaterial()
    {
        // Each call builds a separate Material, so every hero, fusion figure or other user gets
        // its own instance: changing _TextureFade or _Color on one object's material does not fade
        // any other object.
        var m = new Material { name = "SkeletonFade" };
        m.SetFloat("_TextureFade", 0f);
        m.SetColor("_Color", Color.white);
        return m;
    }

    // ----- heroes -----

    /// <summary>The 24 heroes: key (HeroManager.BaseCosts) and spawn slot.</summary>
    static readonly (string key, ApparitionPosition.PositionInOutScene slot)[] HeroTable =
    {
        // Slots B..J; a fused hero takes the slot of its first parent, and a later hero reuses a slot that a
        // fusion freed (HeroManager.BuyHero refuses a hero whose slot is taken by a hero it is not fused from).
        ("Lonk", ApparitionPosition.PositionInOutScene.B),
        ("Eda", ApparitionPosition.PositionInOutScene.C),
        ("Vivi", ApparitionPosition.PositionInOutScene.D),
        ("Edonk", ApparitionPosition.PositionInOutScene.B),
        ("PilotBot", ApparitionPosition.PositionInOutScene.E),
        ("Tindra", ApparitionPosition.PositionInOutScene.F),
        ("Edelsa", ApparitionPosition.PositionInOutScene.G),
        ("MagoBot4K", ApparitionPosition.PositionInOutScene.D),
        ("Larry", ApparitionPosition.PositionInOutScene.H),
        ("Hestra", ApparitionPosition.PositionInOutScene.I),
        ("Freya", ApparitionPosition.PositionInOutScene.F),
        ("Barbabronce", ApparitionPosition.PositionInOutScene.J),
        ("Drahka", ApparitionPosition.PositionInOutScene.C),
        ("Randalf", ApparitionPosition.PositionInOutScene.H),
        ("Alucard", ApparitionPosition.PositionInOutScene.E),
        ("Wolf", ApparitionPosition.PositionInOutScene.G),
        ("Cyborg", ApparitionPosition.PositionInOutScene.B),
        ("Ravenna", ApparitionPosition.PositionInOutScene.I),
        ("Blackhorn", ApparitionPosition.PositionInOutScene.F),
        ("Thanar", ApparitionPosition.PositionInOutScene.D),
        ("Nerkhul", ApparitionPosition.PositionInOutScene.H),
        ("Eros", ApparitionPosition.PositionInOutScene.J),
        ("Dwimmerlaik", ApparitionPosition.PositionInOutScene.E),
        ("Munroe", ApparitionPosition.PositionInOutScene.C),
    };

    /// <summary>Heroes that are a parent in one of HeroManager's fusion recipes (HeroParents).</summary>
    static IEnumerable<string> FusionParents => HeroTable.SelectMany(h => HeroParents(h.key) ?? new string[0]).Distinct();

    /// <summary>
    /// AbilityCycle and AbilityAmounts are read with the same index, so each type is paired with
    /// the amount at the same place (increaseDamage 0.5, increaseCriticalChance 0.02,
    /// increaseCriticalDamage 0.2). Both arrays must keep the same length and order, or types and
    /// amounts drift apart.
    /// </summary>
    static readonly Hero.AbilityType[] AbilityCycle =
    {
        Hero.AbilityType.increaseDamage, Hero.AbilityType.increaseTapDamage, Hero.AbilityType.increaseCriticalChance,
        Hero.AbilityType.increaseAllDamage, Hero.AbilityType.increaseGoldDropped, Hero.AbilityType.increaseDamageOnBoss,
        Hero.AbilityType.increaseCriticalDamage,
    };
    static readonly float[] AbilityAmounts = { 0.5f, 0.1f, 0.02f, 0.1f, 0.1f, 0.1f, 0.2f };
    /// <summary>
    /// These seven levels are copied into every hero's levelUnlockAbilities and match its seven
    /// abilities one to one.
    /// </summary>
    static readonly int[] AbilityLevels = { 10, 25, 50, 100, 200, 400, 800 };

    /// <summary>
    /// A hero prefab: Spine skeleton whose "damaged" animation (the attack, played every timeBetweenAttacks
    /// seconds) raises the event "Attack" halfway, which makes the hero hit; a grave with its own skeleton; the
    /// battle-cry particles found by name; a resurrection particle that switches itself off; seven abilities.
    /// </summary>
    static Hero HeroPrefab(string key, ApparitionPosition.PositionInOutScene slot, int position)
    {
        var g = Obj(key);
        Skeleton(g, new SpineClip("Idle", 1f), new SpineClip("Jump", 0.5f), new SpineClip("damaged", 0.5f, new SpineClipEvent(0.25f, "Attack")));
        // The skeleton's renderer materials are replaced by a single fresh fade material, so this
        // hero fades on its own.
        g.GetComponent<MeshRenderer>().sharedMaterials = new[] { FadeMaterial() };
        var grave = Obj("Grave", g.transform, false);
        Skeleton(grave);
        Obj("FX Grito Batalla", g.transform, false);
        var res = Obj("ResurrectionParticle", g.transform, false);
        // One second after it is switched on, DeactiveByTime turns the particle object off again,
        // so it can be reused for the next resurrection.
        res.AddComponent<DeactiveByTime>().secondsToDeactivate = 1f;

        var h = g.AddComponent<Hero>();
        h.heroKey = key;
        h.positionInOutScene = slot;
        h.heroPosition = position;
        h.attackType = Hero.AttackType.SPINE_ANIMATION;
        h.timeBetweenAttacks = 2f;
        h.grave = grave;
        h.resurrectionParticle = res;
        h.levelUnlockAbilities = AbilityLevels.ToList();
        h.multiplierUnlockAbilities = Enumerable.Repeat(1f, 7).ToList();
        h.abilities = Enumerable.Range(0, 7).Select(i => AbilityCycle[(i + position) % AbilityCycle.Length]).ToList();
        h.abilitiesAmmount = Enumerable.Range(0, 7).Select(i => AbilityAmounts[(i + position) % AbilityAmounts.Length]).ToList();
        // All seven abilities start locked. The four lists above and the image lists below each
        // hold seven entries, one per ability.
        h.unlocked = Enumerable.Repeat(false, 7).ToList();
        h.AbilitiesImages = Arts(key + ".ability", 7);
        h.AbilitiesImagesGrey = Arts(key + ".abilityGrey", 7);
        h.AbilitiesNames = Enumerable.Repeat("", 7).ToList();
        h.HeroNormalFaceImage = Art(key + ".face");
        h.HeroHiddenFaceImage = Art(key + ".hidden");
        // FusionLevel is 50 for a hero named as a parent in any fusion recipe and 1000 for every
        // other hero. FusionParents is evaluated again on each call, walking all 24 rows.
        h.FusionLevel = FusionParents.Contains(key) ? 50 : 1000;
        // The four named fields belong to attack types other than SPINE_ANIMATION. They are passed
        // to Engine.LeaveEmpty instead of being filled.
        Engine.LeaveEmpty(h, "AttackProjectilePrefab", "StaticParticleAttackPrefab", "SpriteAnimationAttackPrefab", "EmisorPositionAttackTransform");
        // Engine.MakePrefab is called only after every field is set, so the prefab carries the
        // full configuration.
        Engine.MakePrefab(g);
        return h;
    }

    /// <summary>The figure the fusion cut-scene shows for a parent hero (HeroManager.heroesFusion).</summary>
    static HeroFusionBehaviour FusionFigure(string key)
    {
        var g = Obj(key + "Fusion");
        var sk = Skeleton(g, new SpineClip("Idle", 1f));
        g.GetComponent<MeshRenderer>().sharedMaterials = new[] { FadeMaterial() };
        // HeroFusionFade and HeroFusionBehaviour are both given the same SkeletonAnimation, so the
        // fade and the cut-scene act on one skeleton.
        var fade = g.AddComponent<HeroFusionFade>();
        fade.skeletonAnimation = sk;
        var f = g.AddComponent<HeroFusionBehaviour>();
        f.heroKey = key;
        f.skeletonAnimation = sk;
        f.FusionGlow1 = Effect("FusionGlow1");
        f.FusionGlow2 = Effect("FusionGlow2");
        Engine.MakePrefab(g);
        return f;
    }

    static void BuildManagers()
    {
        var ap = Add<ApparitionPosition>("ApparitionPosition");
        ap.positions = new List<Transform>();
        // Ten positions are created, each named after the enum value cast from i, so positions[i]
        // corresponds to enum value i. Their x runs from -4.5 to 4.5 in steps of 1 at y -1.5; for
        // example, i = 3 gives x -1.5.
        for (int i = 0; i < 10; i++)
        {
            var p = Obj("Position" + (ApparitionPosition.PositionInOutScene)i, ap.transform);
            p.transform.localPosition = new Vector3(-4.5f + i, -1.5f, 0);
            ap.positions.Add(p.transform);
        }

        var hm = Add<HeroManager>("HeroManager");
        // The index i is the row in HeroTable and becomes heroPosition and the ability offset.
        // Reordering the table changes both the heroes' positions and their abilities.
        hm.Heroes = HeroTable.Select((h, i) => HeroPrefab(h.key, h.slot, i)).ToList();
        // One fusion figure is made per distinct parent, in the order each parent first appears
        // while walking HeroTable.
        hm.heroesFusion = FusionParents.Select(FusionFigure).ToArray();

        var am = Add<AchievementsManager>("AchievementsManager");
        // Twenty icons are loaded, AchievementIcon0 through AchievementIcon19, indexed from 0.
        am.AchivementIcons = Enumerable.Range(0, 20).Select(i => Art("AchievementIcon" + i)).ToArray();

        var artm = Add<ArtifactManager>("ArtifactManager");
        // The expressions below skip effects[0] and cycle through the rest, so the enum needs at
        // least two values; with one, the modulo divides by zero and throws. With five values,
        // Artifact1 gets effects[1], [2], [3] and Artifact4 gets effects[4], [1], [2].
        var effects = (Artifact.Effect[])Enum.GetValues(typeof(Artifact.Effect));
        // Thirty Artifact objects, Artifact1 through Artifact30, become children of
        // ArtifactManager, and the array holds their GameObjects.
        artm.artifacts = Enumerable.Range(1, 30).Select(i =>
        {
            var a = Add<Artifact>("Artifact" + i, artm.transform);
            a.key = "Artifact" + i;
            a.icon = Art(a.key);
            a.effect = effects[1 + (i - 1) % (effects.Length - 1)];
            a.effectAmmount = 0.05f;
            a.effectAmmountPerLevel = 0.05f;
            a.secondEffect = effects[1 + i % (effects.Length - 1)];
            a.masterEffect = effects[1 + (i + 1) % (effects.Length - 1)];
            a.secondEffectAmmount = a.masterEffectAmmount = 0.05f;
            a.secondEffectAmmountPerLevel = a.masterEffectAmmountPerLevel = 0.05f;
            a.damageBase = 0.1f;
            a.damageBonusPerLevel = 0.1f;
            return a.gameObject;
        }).ToArray();

        Add<ItemManager>("ItemManager");
    }

    static void BuildWorld()
    {
        // The "MainCamera" tag is what Unity's Camera.main looks for; WorldCamera is a second,
        // untagged camera.
        var cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        worldCamera = Obj("WorldCamera");
        worldCamera.AddComponent<Camera>();

        var world = Obj("World");
        worldPosition = Obj("WorldPosition", world.transform).transform;
        coinSinkObj = Obj("CoinSink", world.transform);
        // The coin sink and the dragon-eye sink sit at mirrored local positions, (-2, 5) and (2,
        // 5), under World.
        coinSinkObj.transform.localPosition = new Vector3(-2, 5, 0);
        dragonEyeSink = Obj("DragonEyeSink", world.transform);
        dragonEyeSink.transform.localPosition = new Vector3(2, 5, 0);
        balloonContainer = Obj("BalloonContainer", world.transform);

        // Yami, the tap hero (no animation data: its animations raise no events the jobs need).
        var y = Obj("Yami", world.transform);
        Skeleton(y);
        yami = y.AddComponent<Yami>();
        yami.LevelUpParticles = Effect("LevelUpParticles");
        yami.PrestigioFX = Obj("PrestigioFX", y.transform, false);
        // Type.GetField(name) only finds public fields, so halo1 to halo5 must be public Yami
        // fields spelled exactly like this. Otherwise GetField returns null and SetValue throws.
        foreach (var n in new[] { "halo1", "halo2", "halo3", "halo4", "halo5" })
            typeof(Yami).GetField(n).SetValue(yami, Effect(n));

        // The yami reference is written into rayosPrefab's PW1Rayos1y2 before Engine.MakePrefab,
        // so the prefab already carries it. This means Yami must be created above first.
        rayosPrefab.GetComponent<PW1Rayos1y2>().yami = yami;
        Engine.MakePrefab(rayosPrefab);
    }

    static void BuildHeroPanelManager()
    {
        var hpm = Add<HeroPanelManager>("HeroPanelManager");
        hpm.panelPrefab = heroPanelPrefab;
        // The panel list is copied into a new List, so later changes to heroPanels do not affect
        // the manager's list.
        hpm.heroPanels = new List<HeroPanel>(heroPanels);
    }

    static void BuildGameManager()
    {
        // GameManager and LevelFaseManager live on the same object, and the pools and WhiteFade
        // below are its children.
        var g = Obj("GameManager");
        var gm = g.AddComponent<GameManager>();
        var lfm = g.AddComponent<LevelFaseManager>();
        gm.WorldCamera = worldCamera;
        gm.coinSink = coinSinkObj;
        gm.DragonEyeSink = dragonEyeSink;
        gm.coinPrefab = coinPrefab;
        gm.diamondPrefab = diamondPrefab;
        gm.relicPrefab = relicPrefab;
        gm.BallonPrefab = balloonPrefab;
        gm.BalloonContainer = balloonContainer;
        gm.BallonInitialPosition = new Vector3(-6, 4, 0);
        gm.deathParticles = smokePrefab;
        // The slash sound list holds a single AudioSource, created as a child of GameManager.
        gm.slashSounds = new List<AudioSource> { Add<AudioSource>("SlashSound", g.transform) };
        gm.PendingGoldButton = pendingGoldButton;
        gm.QA_PANEL = qaPanel;
        gm.QA_Buttons = qaButtons;
        gm.QA_CHECKING = qaInput;
        gm.QA_PANEL_OUT = qaOut;
        gm.BossRushAnimation = bossRushAnimation;
        gm.Fade = fade;
        // These fields are left for the game to fill at runtime, such as the current monster and
        // props.
        Engine.LeaveEmpty(gm, "currentMonster", "currentProps", "previousProps", "nextProps", "levelCilinder");

        lfm.worldPosition = worldPosition;
        lfm.monsterGoblin = goblinPrefab;
        lfm.poolProps_Destroyed = Obj("PoolPropsDestroyed", g.transform, false).transform;
        lfm.poolMonsters_Destroyed = Obj("PoolMonstersDestroyed", g.transform, false).transform;
        // Each of the ten worlds gets five indicator sprites, loaded from its own name prefix.
        lfm.IndicatorsOfWorld1 = Arts("IndicatorWorld1_", 5);
        lfm.IndicatorsOfWorld2 = Arts("IndicatorWorld2_", 5);
        lfm.IndicatorsOfWorld3 = Arts("IndicatorWorld3_", 5);
        lfm.IndicatorsOfWorld4 = Arts("IndicatorWorld4_", 5);
        lfm.IndicatorsOfWorld5 = Arts("IndicatorWorld5_", 5);
        lfm.IndicatorsOfWorld6 = Arts("IndicatorWorld6_", 5);
        lfm.IndicatorsOfWorld7 = Arts("IndicatorWorld7_", 5);
        lfm.IndicatorsOfWorld8 = Arts("IndicatorWorld8_", 5);
        lfm.IndicatorsOfWorld9 = Arts("IndicatorWorld9_", 5);
        lfm.IndicatorsOfWorld10 = Arts("IndicatorWorld10_", 5);
        Engine.LeaveEmpty(lfm, "actualLevelFase");

        var whiteFade = Obj("WhiteFade", g.transform, false);
        // WhiteFade is animated with two clips, FadeIn over 0.7 seconds and FadeOut over 0.3
        // seconds, and LevelFaseManager keeps the resulting animation.
        lfm.whiteFade = Anim(whiteFade, null, Clip("FadeIn", 0.7f), Clip("FadeOut", 0.3f));
    }
}
