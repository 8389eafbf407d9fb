/*
 * Drives the rebirth card. It shows how many rebirths are done and unlocks the button once the
 * hero reaches the level stored at index 6 of GameManager.levelNeededToPW. Start subscribes to
 * hero level-ups and refreshes once. TryPrestigio opens the confirmation panel and asks it to
 * refresh its values.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrestigioPanel : MonoBehaviour
{
    public Image Icon;
    public Sprite IconWhenEnabled;
    public Sprite IconWhenDisabled;

    public Image NewImage;

    public Button LevelUpButton;
    public Text LevelUpButton_LevelUp;
    public Text LevelUpButton_UnlockAtLv;
    public string LocalizedUnlockAtLvKey = "UnlockAtLv";

    public RectTransform PreguntarPrestigioPanel;

    public Text HeroLevelBonus_Count;
    public Text StageCompletionBonus_Count;
    public Text FullTeamBonus_Count;
    public Text Total_Count;

    public Text description;

    /// <summary>
    /// Private and fixed, unlike the Inspector-set PWID of the power cards.
    /// </summary>
    int PWID = 6;

    // Use this for initialization
    public void Start()
    {
        GameManager._instance.PJLeveled += _instance_HeroLevelUp;
        
        LevelUpButton_UnlockAtLv.text = SmartLocalization.LanguageManager.Instance.GetTextValue(LocalizedUnlockAtLvKey) + " " + GameManager.levelNeededToPW[PWID];
        description.text = SmartLocalization.LanguageManager.Instance.GetTextValue("YouAreOnYourReborn") + " " + GameManager._instance.state.prestigesDone;

        _instance_HeroLevelUp();
    }

    private void _instance_HeroLevelUp()
    {
        // The rebirth count is rewritten on every level-up as well as in Start.
        description.text = SmartLocalization.LanguageManager.Instance.GetTextValue("YouAreOnYourReborn") + " " + GameManager._instance.state.prestigesDone;
        if (GameManager._instance.pjLvl >= GameManager.levelNeededToPW[PWID])
        {
            LevelUpButton_UnlockAtLv.gameObject.SetActive(false);
            LevelUpButton_LevelUp.gameObject.SetActive(true);
            // Once unlocked, the button stays enabled; no gold check applies to this card.
            LevelUpButton.interactable = true;

            Icon.sprite = IconWhenEnabled;
        }
        else
        {
            LevelUpButton_UnlockAtLv.gameObject.SetActive(true);
            LevelUpButton_LevelUp.gameObject.SetActive(false);
            LevelUpButton.interactable = false;

            Icon.sprite = IconWhenDisabled;
        }
    }

    public void TryPrestigio()
    {
        PreguntarPrestigioPanel.gameObject.SetActive(true);
        // The panel is activated before UpdatePanelValues runs on its ConfirmationPrestigePanel.
        PreguntarPrestigioPanel.GetComponent<ConfirmationPrestigePanel>().UpdatePanelValues();
    }
}
