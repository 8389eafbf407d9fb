using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail popup of one owned artifact: icon, name, description, the effects that apply at its
/// level, level and the relic cost of the next level, with a level-up button. Its visible root is
/// the parent object, which Show and Hide switch on and off.
/// </summary>
public class ArtifactDetailInfo : MonoBehaviour
{
    public Image icon;
    public Text nameText;
    public Text descriptionText;
    public Text effectsText;
    public Text levelText;
    public Text costText;
    public Button levelUpButton;

    Artifact artifact;

    void Awake()
    {
        levelUpButton.onClick.AddListener(LevelUp);
    }

    void OnEnable()
    {
        if (GameManager._instance != null)
            GameManager._instance.RelicsChanged += Refresh;
    }

    void OnDisable()
    {
        if (GameManager._instance != null)
            GameManager._instance.RelicsChanged -= Refresh;
    }

    /// <summary>
    /// Shows the owned artifact with this key; artifacts not owned yet are not shown.
    /// </summary>
    public void LoadAndShowInfo(string artifactKey)
    {
        Artifact a;
        if (!ArtifactManager._instance.artifactByKey.TryGetValue(artifactKey, out a) || !GameManager._instance.state.ArtifactsLevels.ContainsKey(artifactKey))
        {
            Debug.LogError("ArtifactDetailInfo: artifact not owned: " + artifactKey);
            return;
        }
        Show(a);
    }

    public void Show(Artifact a)
    {
        artifact = a;
        transform.parent.gameObject.SetActive(true);
        Refresh();
    }

    public void Refresh()
    {
        if (artifact == null)
            return;
        icon.sprite = artifact.icon;
        nameText.text = artifact.Name();
        descriptionText.text = artifact.Description();
        // On the same conditions as Artifact.ApplyEffect.
        string effects = artifact.GetEffectDescription();
        if (artifact.secondEffectLevel != -1 && artifact.secondEffectLevel <= artifact.level)
            effects += "\n" + artifact.GetSecondaryEffectDescription();
        if (artifact.masterLevel != -1 && artifact.masterLevel <= artifact.level)
            effects += "\n" + artifact.GetMasterEffectDescription();
        effectsText.text = effects;
        levelText.text = "Lv." + artifact.level;
        bool maxed = artifact.maxLevel != -1 && artifact.level >= artifact.maxLevel;
        double cost = Math.Floor(artifact.GetUpgradeCost());
        costText.text = maxed ? "-" : GameManager._instance.formatBigNum(cost);
        levelUpButton.interactable = !maxed && Math.Floor(GameManager._instance.relics) >= cost;
    }

    /// <summary>
    /// Level-up button: Artifact.LevelUp checks and spends the relics itself.
    /// </summary>
    public void LevelUp()
    {
        if (artifact == null)
            return;
        artifact.LevelUp();
        Refresh();
    }

    public void Hide()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
