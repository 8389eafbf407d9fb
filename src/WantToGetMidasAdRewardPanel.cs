/*
 * Two labels build their localized text once in Awake: one joins the "want to get" phrase with the
 * GodFavor power name, and the other adds an inspector-chosen power name followed by the "watching
 * a video" phrase.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class WantToGetMidasAdRewardPanel : MonoBehaviour
{
    Text t;
    void Awake()
    {
        t = GetComponent<Text>();
        t.text = LanguageManager.Instance.GetTextValue("Ad.ShowAdDialog.WantToGet") + " " + LanguageManager.Instance.GetTextValue("PW.GodFavor.Name");
    }



}
public class WantToGet_PW_AdRewardPanel : MonoBehaviour
{
    Text t;
    /// <summary>
    /// Must be set before Awake runs, because the text is built there and never refreshed.
    /// </summary>
    public string LocalizationKey_PW;
    void Awake()
    {
        t = GetComponent<Text>();
        t.text = LanguageManager.Instance.GetTextValue("Ad.ShowAdDialog.WantToGet") + " " + LanguageManager.Instance.GetTextValue(LocalizationKey_PW) + " " + LanguageManager.Instance.GetTextValue("Ad.ShowAdDialog.WatchingAVideo");
    }



}
