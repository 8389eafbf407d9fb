/*
 * Keeps a key-to-Artifact lookup built from the artifacts array and drives artifact ownership
 * through GameManager's saved state.ArtifactsLevels. LoadArtifacts restores the saved levels and
 * applies each artifact's bonuses, UnApplyAllArtifactsClaimed removes them again, and
 * GetNewArtifact spends relics on a random unowned artifact at level 1. Artifact.LevelUp reports
 * upgrades back through LevelUpArtifact, and both purchases and upgrades are exposed as events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class ArtifactManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Artifact.LevelUp reaches the manager through it.
    /// </summary>
    public static ArtifactManager _instance;
    public GameObject[] artifacts;
    public Dictionary<string, Artifact> artifactByKey = new Dictionary<string, Artifact>();

    public delegate void PurchaseANewArtifact_delegate(Artifact art);
    public event PurchaseANewArtifact_delegate PurchaseANewArtifact_event;
    public event PurchaseANewArtifact_delegate LevelUpArtifact_event;

    public void LevelUpArtifact(Artifact a)
    {
        if (LevelUpArtifact_event != null)
        {
            LevelUpArtifact_event(a);
        }
    }

    /// <summary>
    /// Builds artifactByKey in Awake, before other scripts' Start runs. A repeated key overwrites
    /// the earlier entry, so only the last artifact with that key stays reachable.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        foreach (GameObject artGO in artifacts)
        {
            Artifact art = artGO.GetComponent<Artifact>();
            if (art.key == string.Empty)
            {
                Debug.LogError("Artefacto sin key");
            }
            artifactByKey[art.key] = art;
        }
    }

    /// <summary>
    /// Every saved key must be registered in artifactByKey, or the lookup throws. Effects are added
    /// rather than set, so call this once per load, or only after UnApplyAllArtifactsClaimed.
    /// </summary>
    public void LoadArtifacts()
    {
        foreach (var artKey in GameManager._instance.state.ArtifactsLevels.Keys)
        {
            artifactByKey[artKey].level = GameManager._instance.state.ArtifactsLevels[artKey];
            artifactByKey[artKey].ApplyEffect();
        }
    }

    public void GetNewArtifact()
    {
        GameManager gameManager = GameManager._instance;
        // Both the price and the owned count are checked. The cost stays the same through this
        // block because the owned count changes only at the Add below.
        if (gameManager.relics >= GetNewArtifactCost() && gameManager.state.ArtifactsLevels.Count < artifacts.Length)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_ARTIFACT_DISCOVERER", 100, (bool success) => { });

            AnalyticsEventLauncher.RelicsUsed(AnalyticsEventLauncher.RelicSink.Purchase, (int)GetNewArtifactCost(), GameManager._instance.level);
            gameManager.relics -= GetNewArtifactCost();
            // Candidates are registered keys that are not yet in the saved levels. Random.Range
            // with ints excludes its upper bound, so it picks a valid index into the list.
            List<string> posibles = new List<string>();
            foreach (string k in artifactByKey.Keys)
            {
                if (!gameManager.state.ArtifactsLevels.ContainsKey(k))
                {
                    posibles.Add(k);
                }
            }
            if (posibles.Count == 0)
            {
                Debug.Log("O los tienes todos o esta mal");
            }
            string key = posibles[UnityEngine.Random.Range(0, posibles.Count)];

            // A new artifact starts at level 1. Add would throw on a key that is already saved,
            // which the candidate filter rules out.
            gameManager.state.ArtifactsLevels.Add(key, 1);
            artifactByKey[key].level = 1;
            artifactByKey[key].ApplyEffect();

            if (PurchaseANewArtifact_event != null)
            {
                PurchaseANewArtifact_event(artifactByKey[key]);
            }
            gameManager.NewArtifactBought();
        }
    }

    /// <summary>
    /// The price depends only on how many artifacts are already owned and is read from a fixed
    /// table. At 30 owned, or when every registered artifact is owned, it returns double.MaxValue,
    /// so the relics check in GetNewArtifact fails for any smaller balance.
    /// </summary>
    public double GetNewArtifactCost()
    {
        int artifactsCount = GameManager._instance.state.ArtifactsLevels.Count;
        if (artifactsCount > 29 || artifactsCount >= artifactByKey.Count)
        {
            Debug.Log("MAXIMO 30 artefactos");
            return double.MaxValue;
        }
        switch (artifactsCount)
        {
            case 0:
                return 1;
            case 1:
                return 4;
            case 2:
                return 8;
            case 3:
                return 12;
            case 4:
                return 24;
            case 5:
                return 35;
            case 6:
                return 56;
            case 7:
                return 89;
            case 8:
                return 135;
            case 9:
                return 197;
            case 10:
                return 303;
            case 11:
                return 552;
            case 12:
                return 641;
            case 13:
                return 945;
            case 14:
                return 1250;
            case 15:
                return 1950;
            case 16:
                return 2803;
            case 17:
                return 4011;
            case 18:
                return 5656;
            case 19:
                return 8073;
            case 20:
                return 11515;
            case 21:
                return 15983;
            case 22:
                return 23014;
            case 23:
                return 33333;
            case 24:
                return 44897;
            case 25:
                return 64312;
            case 26:
                return 91347;
            case 27:
                return 125047;
            case 28:
                return 175682;
            case 29:
                return 246851;
            default:
                return double.MaxValue;
        }       
    }

    /// <summary>
    /// Subtracts every owned artifact's bonuses at its current level. Levels and saved state stay
    /// as they are, so LoadArtifacts can add the bonuses back later.
    /// </summary>
    public void UnApplyAllArtifactsClaimed()
    {
        foreach (string artKey in GameManager._instance.state.ArtifactsLevels.Keys)
        {
            artifactByKey[artKey].UnapplyEffect();
        }
    }
}
