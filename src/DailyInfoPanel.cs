/*
 * Drives one daily mission card. LoadInfo fills the text, the icon and the claim button.
 * ReloadMission spends hard currency to replace a mission, and ReclaimPrice pays out a claimable
 * one. The reload button's state, cost label and caption are refreshed whenever GameManager raises
 * HardCurrencyChanged, so the GameManager instance must exist by Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class DailyInfoPanel : MonoBehaviour {

    public Text Title_Text , Description_Text , Text_Button_Text , Cost_Button_Text;
    public Image Icon_Image;

    public Button GetReward_Button , ReloadMission_Button ;

    public Sprite Active_Button_Sprite;
    public Sprite Completed_Button_Sprite;

    void Awake()
    {
       GameManager._instance.HardCurrencyChanged += _instance_HardCurrencyChanged;
    }

    /// <summary>
    /// With 50 hard currency and a reload cost of 30, the button is enabled and the caption uses
    /// DailyMission.NoBoost; with 20 it is disabled and DailyMission.Boost is shown.
    /// </summary>
    void _instance_HardCurrencyChanged()
    {
        ReloadMission_Button.interactable = GameManager._instance.HardCurrency >= DailyMissionManager.instance.GetReloadCost();
        Cost_Button_Text.text = GameManager._instance.formatBigNum(DailyMissionManager.instance.GetReloadCost());
        Text_Button_Text.text = GameManager._instance.HardCurrency >= DailyMissionManager.instance.GetReloadCost() ? LanguageManager.Instance.GetTextValue("DailyMission.NoBoost") : LanguageManager.Instance.GetTextValue("DailyMission.Boost");
    }

    public void LoadInfo(string title , string description , Sprite Icon , bool completed)
    {
        Title_Text.text = title;
        Description_Text.text = description;
        Icon_Image.sprite = Icon;

        // The claim button is usable only for a completed mission.
        GetReward_Button.interactable = completed;
    }


    /// <summary>
    /// Nothing happens when the cost cannot be paid. Otherwise the currency is deducted and the
    /// saved reload counter is incremented before the mission in slot i is replaced.
    /// </summary>
    public void ReloadMission(int i)
    {
        if (GameManager._instance.HardCurrency >= DailyMissionManager.instance.GetReloadCost())
        {
            GameManager._instance.HardCurrency -= DailyMissionManager.instance.GetReloadCost();
            GameManager._instance.state.num_reloads_daily_mission++;
            DailyMissionManager.instance.ReloadMission(i);
        }
    }

    public void ReclaimPrice(int i)
    {
        // Does nothing if the mission is not claimable; reward is chosen by the mission's type, and
        // the claim empties the slot.
        if(DailyMissionManager.instance.ActiveDailyMission[i].CanClaim)
        {
            DailyMissionManager.instance.ReclaimRewardByType(DailyMissionManager.instance.ActiveDailyMission[i].RewardType);
            DailyMissionManager.instance.ActiveDailyMission[i] = new DailyMissionInfo();
            DailyMissionManager.instance.UpdateInfoUI_All();
        }
    }

}
