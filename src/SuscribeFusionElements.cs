/*
 * Links the fusion map nodes to hero purchases and rebuilds their state at startup. Start
 * subscribes every listed node to BuyNewHero_Event, then loads each node's saved status, adding 0
 * where none exists. It then replays a purchase for every owned hero. The replay recurses into the
 * two entries of that hero's fusion guide, so ingredients of an owned fused hero also count as
 * bought. Unowned heroes change no node.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuscribeFusionElements : MonoBehaviour {
    public List<NodeFusionMap> nodes;

    void Start() {
        nodes.ForEach(g => HeroManager.instance.BuyNewHero_Event += g.instance_BuyNewHero_Event);
        InitHeroes();
    }

    void InitHeroes() {
        InitByGameState();

        foreach (Hero kv in HeroManager.instance.Heroes) {
            InitRecursiveHero(kv.heroKey, HeroManager.instance.CurrentHeroes.ContainsKey(kv.heroKey));
        }
    }

    void InitRecursiveHero(string herokey, bool buy) {
        if (HeroManager.instance.HeroNeedFusionToPurchase(herokey)) {
            InitRecursiveHero(HeroManager.instance.FusionGuide[herokey][0], buy);
            InitRecursiveHero(HeroManager.instance.FusionGuide[herokey][1], buy);
        }

        foreach (NodeFusionMap node in nodes) {
            if (buy) {
                node.instance_BuyNewHero_Event(herokey);
            }
        }
    }


    void InitByGameState() {
        foreach (NodeFusionMap node in nodes) {
            if (!GameManager._instance.state.FusionMapNodeStatusByHeroKey.ContainsKey(node.HeroKeyToColor))
                GameManager._instance.state.FusionMapNodeStatusByHeroKey.Add(node.HeroKeyToColor, 0);

            node.status = GameManager._instance.state.FusionMapNodeStatusByHeroKey[node.HeroKeyToColor];
            
        }
    }

}
