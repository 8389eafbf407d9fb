/*
 * Switches which of three optional panels is visible. Each method sets the active state of every
 * assigned panel and skips null references, so at most one panel ends up shown.
 */
using UnityEngine;

public class ButtonSelectionClassHeroManager : MonoBehaviour {
    public RectTransform CurrentHeroesPanel;
    public RectTransform ShopHeroesPanel;
    public RectTransform MaskFussion;

    public void ShowMaskClass1()
    {
        if(CurrentHeroesPanel != null)
        CurrentHeroesPanel.gameObject.SetActive(true);
        if (ShopHeroesPanel != null)
            ShopHeroesPanel.gameObject.SetActive(false);
        if (MaskFussion != null)
            MaskFussion.gameObject.SetActive(false);
    }
    public void ShowMaskClass2()
    {
        if (CurrentHeroesPanel != null)
            CurrentHeroesPanel.gameObject.SetActive(false);
        if (ShopHeroesPanel != null)
            ShopHeroesPanel.gameObject.SetActive(true);
        if (MaskFussion != null)
            MaskFussion.gameObject.SetActive(false);
    }
    /// <summary>
    /// Unlike the other three methods, this one shows no panel: all three assigned panels are
    /// deactivated.
    /// </summary>
    public void ShowMaskClass3()
    {
        if (CurrentHeroesPanel != null)
            CurrentHeroesPanel.gameObject.SetActive(false);
        if (ShopHeroesPanel != null)
            ShopHeroesPanel.gameObject.SetActive(false);
        if (MaskFussion != null)
            MaskFussion.gameObject.SetActive(false);
    }

    public void ShowMaskFussion()
    {
        if (CurrentHeroesPanel != null)
            CurrentHeroesPanel.gameObject.SetActive(false);
        if (ShopHeroesPanel != null)
            ShopHeroesPanel.gameObject.SetActive(false);
        if (MaskFussion != null)
            MaskFussion.gameObject.SetActive(true);
    }
}
