using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps one HeroPanel row per hero of the roster, in heroPosition order, under the hero list
/// container: bought heroes to level up, and the ones still to buy or fuse (the fusion map opens
/// those rows too). Rows of heroes fused away are hidden, since those cannot be bought again.
/// </summary>
public class HeroPanelManager : MonoBehaviour
{
    static HeroPanelManager _instance;

    /// <summary>
    /// Found on first use, so a load that runs before this object's Awake still builds the rows.
    /// </summary>
    public static HeroPanelManager instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<HeroPanelManager>();
            return _instance;
        }
    }

    /// <summary>
    /// Row cloned for every hero that has no row yet.
    /// </summary>
    public HeroPanel panelPrefab;
    /// <summary>
    /// Parent of the rows; when unset, the first of UIController.heroPanelContainers.
    /// </summary>
    public Transform container;
    public List<HeroPanel> heroPanels = new List<HeroPanel>();

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // LoadGame normally builds the rows; this covers a scene where it ran without this object.
        InitPanels();
    }

    Transform Container()
    {
        if (container == null)
        {
            var containers = GameManager._instance != null ? GameManager._instance.UIcontroller.heroPanelContainers : null;
            container = containers != null && containers.Count > 0 ? containers[0].transform : transform;
        }
        return container;
    }

    static bool FusedAway(string heroKey)
    {
        return HeroManager.instance.PurchasedHeroes.Contains(heroKey) && !HeroManager.instance.CurrentHeroes.ContainsKey(heroKey);
    }

    /// <summary>
    /// The row of heroKey: the kept one, a row already placed under the container, or a new clone.
    /// </summary>
    HeroPanel PanelFor(string heroKey)
    {
        HeroPanel panel = heroPanels.FirstOrDefault(p => p != null && p.KeyHeroIDPanel == heroKey);
        if (panel != null)
            return panel;

        panel = Container().GetComponentsInChildren<HeroPanel>(true).FirstOrDefault(p => p != panelPrefab && p.KeyHeroIDPanel == heroKey);
        if (panel == null)
        {
            if (panelPrefab == null)
            {
                Debug.LogError("HeroPanelManager: no panel prefab for " + heroKey);
                return null;
            }
            panel = Instantiate(panelPrefab, Container());
            panel.KeyHeroIDPanel = heroKey;
            panel.name = "HeroPanel_" + heroKey;
        }
        heroPanels.Add(panel);
        return panel;
    }

    /// <summary>
    /// Builds or updates the rows from HeroManager's data (after a load).
    /// </summary>
    public void InitPanels()
    {
        heroPanels.RemoveAll(p => p == null);
        int index = 0;
        foreach (Hero hero in HeroManager.instance.Heroes.OrderBy(h => h.heroPosition))
        {
            if (FusedAway(hero.heroKey))
            {
                RemovePanel(hero.heroKey);
                continue;
            }
            HeroPanel panel = PanelFor(hero.heroKey);
            if (panel == null)
                continue;
            panel.gameObject.SetActive(true);
            panel.transform.SetSiblingIndex(index++);
        }
        RefreshAllHeroReferences();
    }

    /// <summary>
    /// A hero in roster slot heroPosition was bought: its row now follows the bought hero, and every
    /// row redraws (the fusion hints of the others depend on it).
    /// </summary>
    public void NewHeroBought(int heroPosition)
    {
        foreach (Hero hero in HeroManager.instance.HeroesByHeroPosition(heroPosition))
        {
            if (!HeroManager.instance.CurrentHeroes.ContainsKey(hero.heroKey))
                continue;
            HeroPanel panel = PanelFor(hero.heroKey);
            if (panel == null)
                continue;
            panel.gameObject.SetActive(true);
            if (panel.heroReference != null)
                panel.RefreshHeroReference();
        }
        HeroManager.instance.LaunchUpdateAllHeroPanels();
    }

    /// <summary>
    /// Hides the row of a hero that left the scene (fused away, or reset by a prestige).
    /// </summary>
    public void RemovePanel(string heroKey)
    {
        HeroPanel panel = heroPanels.FirstOrDefault(p => p != null && p.KeyHeroIDPanel == heroKey);
        if (panel != null)
            panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// After a prestige every hero can be bought again: all rows show, following the catalogue heroes.
    /// </summary>
    public void Prestigio()
    {
        foreach (HeroPanel panel in heroPanels.Where(p => p != null))
            panel.gameObject.SetActive(true);
        RefreshAllHeroReferences();
    }

    /// <summary>
    /// Points every started row at the hero it shows now (the bought one, or the catalogue one).
    /// Rows not started yet pick their hero in their own Start.
    /// </summary>
    public void RefreshAllHeroReferences()
    {
        foreach (HeroPanel panel in heroPanels.Where(p => p != null && p.heroReference != null))
            panel.RefreshHeroReference();
    }
}
