// "Game" scene, part 1: the prefabs (coin, diamond, relic, balloon and its crate, monsters, bosses, goblin,
// props, world pieces, effects) and the assets LevelFaseManager loads by Resources path. Art is blank; the
// animation data is placeholder data wherever a job goes through an animation event.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public static partial class Scenes
{
    // Prefabs other parts of the scene point at.
    static GameObject coinPrefab, diamondPrefab, relicPrefab, balloonPrefab, boxPrefab, goblinPrefab, smokePrefab;
    static GameObject rayosPrefab, vientoPrefab, powerUpInfoPrefab;

    /// <summary>A short-lived effect: it destroys itself a second after it wakes.</summary>
    static GameObject Effect(string name)
    {
        var g = Obj(name);
        var d = g.AddComponent<Destroy>();
        d.DestroyCountDownOnAwake = true;
        d.DestroyCountDown = 1f;
        return Engine.MakePrefab(g);
    }

    /// <summary>A pickup flying to its counter: a Rigidbody, a shadow as first child, a particle at the end.</summary>
    static GameObject Pickup<T>(string name, GameObject particle) where T : Component
    {
        var g = Obj(name);
        Add<SpriteRenderer>("Shadow", g.transform, false);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<Rigidbody>();
        var c = g.AddComponent<T>();
        c.GetType().GetField("GoldParticle").SetValue(c, particle);
        c.GetType().GetField("shadow").SetValue(c, g.transform.GetChild(0).gameObject);
        return g;
    }

    static SkeletonAnimation Skeleton(GameObject g, params SpineClip[] clips)
    {
        g.AddComponent<MeshRenderer>();
        var s = g.AddComponent<SkeletonAnimation>();
        s.clips.AddRange(clips);
        return s;
    }

    /// <summary>A monster or boss: Spine skeleton (no animation data, so no events), renderer, name key.</summary>
    static GameObject MonsterPrefab(string name, string nameKey)
    {
        var g = Obj(name);
        var s = Skeleton(g);
        var m = g.AddComponent<Monster>();
        m.skeletonAnimation = s;
        m.monsterNameKey = nameKey;
        return Engine.MakePrefab(g);
    }

    static GameObject Container(string name, List<GameObject> items)
    {
        var g = Obj(name);
        g.AddComponent<PropsContainer>().props = items;
        return Engine.MakePrefab(g);
    }

    /// <summary>
    /// One world's scene piece: a LevelFase whose cylinder carries ten sectors, each holding a spawn point
    /// (GameManager turns the cylinder 36 degrees per monster and hangs props on the spawn point's parent).
    /// </summary>
    static GameObject WorldScene(int world)
    {
        var g = Obj("World" + world + "ScenePropsTest");
        Obj("Background", g.transform);
        var cil = Obj("Cilinder", g.transform);
        var points = new GameObject[10];
        for (int i = 0; i < points.Length; i++)
        {
            var sector = Obj("Sector" + i, cil.transform);
            sector.transform.localRotation = Quaternion.Euler(0, 0, 36 * i);
            points[i] = Obj("SpawnPoint" + i, sector.transform);
            points[i].transform.localPosition = new Vector3(0, 3, 0);
        }
        var lf = g.AddComponent<LevelFase>();
        lf.cilinder = cil;
        lf.monsterSpawnPoints = points;
        Engine.LeaveEmpty(lf, "cameraTransform", "LFManager");   // found at Awake: the world camera, the scene's manager
        return Engine.MakePrefab(g);
    }

    static void BuildPrefabs()
    {
        var goldParticle = Effect("GoldParticle");
        smokePrefab = Effect("Smoke");

        coinPrefab = Engine.MakePrefab(Pickup<Coin>("Coin", goldParticle));
        coinPrefab.GetComponent<Coin>().ShadowSpriteRenderer = coinPrefab.transform.GetChild(0).GetComponent<SpriteRenderer>();
        diamondPrefab = Engine.MakePrefab(Pickup<Diamond>("Diamond", goldParticle));
        relicPrefab = Engine.MakePrefab(Pickup<Relic>("Relic", goldParticle));

        // The crate falls for a second and lands on the floor: the landing is the collision with the
        // "CoinFloor" object that Unity's physics would report (there is no physics here).
        var box = Obj("BoxBalloon");
        box.AddComponent<Rigidbody>();
        box.AddComponent<BoxBalloon>().skeletonAnimation = Skeleton(box, new SpineClip("Falling", 1f), new SpineClip("Stand", 1f));
        var landing = new Collision { gameObject = new GameObject("Floor") { tag = "CoinFloor" } };
        Anim(box, "Fall", Clip("Fall", 1f, (0f, "AnimationStartFalling", null), (1f, "OnCollisionEnter", landing)));
        boxPrefab = Engine.MakePrefab(box);

        // The balloon floats across the screen and back, and leaves after 12 s unless the player pops it
        // (call Balloon AnimationStartExplode).
        var balloon = Obj("Balloon");
        var bs = Skeleton(balloon, new SpineClip("Falling", 1f), new SpineClip("LeftToRight", 2f), new SpineClip("MoveToRight", 2f),
            new SpineClip("RightToLeft", 2f), new SpineClip("MoveToLeft", 2f), new SpineClip("Explode", 0.3f));
        var b = balloon.AddComponent<Balloon>();
        b.skeletonAnimation = bs;
        b.boxPrefab = boxPrefab;
        b.handTuto = Obj("HandTuto", balloon.transform);
        Anim(balloon, "Fly", Clip("Fly", 12f, (0f, "AnimationStartFalling", null), (2f, "AnimationStartLeftToRight", null), (7f, "AnimationStartRightToLeft", null), (12f, "DestroyThis", null)));
        balloonPrefab = Engine.MakePrefab(balloon);

        goblinPrefab = MonsterPrefab("Goblin", "Goblin");

        // Per world: the scene piece, props, five monsters and five bosses (the boss of level n is (n-1)%5).
        for (int w = 1; w <= 10; w++)
        {
            Resources.Register("TD/WorldScenes/World" + w + "ScenePropsTest", WorldScene(w));
            var props = new List<GameObject>();
            for (int i = 0; i < 6; i++) props.Add(Engine.MakePrefab(Obj("Prop" + w + "_" + i)));
            var enemies = new List<GameObject>();
            for (int i = 0; i < 5; i++) enemies.Add(MonsterPrefab("Monster" + w + "_" + i, "Monster" + w));
            var bosses = new List<GameObject>();
            for (int i = 0; i < 5; i++) bosses.Add(MonsterPrefab("Boss" + w + "_" + i, "Boss" + w));
            Resources.Register("TD/WorldScenes/World" + w + "Props/Props" + w, Container("Props" + w, props));
            Resources.Register("TD/WorldScenes/World" + w + "Props/Enemies" + w, Container("Enemies" + w, enemies));
            Resources.Register("TD/WorldScenes/World" + w + "Props/Boss" + w, Container("Boss" + w, bosses));
        }

        // SuperHit: the lightning prefab's animation strikes after 0.5 s (the event InstantiateThander deals
        // the damage); the wind is a short effect.
        vientoPrefab = Effect("Viento");
        var rayos = Obj("Rayos1y2");
        var pr = rayos.AddComponent<PW1Rayos1y2>();
        pr.thander = Effect("Thander");
        Anim(rayos, "Strike", Clip("Strike", 0.6f, (0.1f, "BlinkFade", null), (0.5f, "InstantiateThander", null)));
        rayosPrefab = rayos;   // made a prefab once Yami exists (it points at the scene's Yami)

        // One power-up notice ("power X active 0:30").
        var info = Obj("PowerUpActivatedInfo");
        var pi = info.AddComponent<PowerUpActivatedInfo>();
        pi.MessageText = Label(info.transform, "MessageText");
        pi.TimeText = Label(info.transform, "TimeText");
        powerUpInfoPrefab = Engine.MakePrefab(info);
    }
}
