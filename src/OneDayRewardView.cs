/*
 * Styles one day's reward tile by status: a child named Collected marks claimed days, and the
 * tile's own Image is tinted.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneDayRewardView : MonoBehaviour {
    public enum DayRewardStatus {Collected,Ready,Future};
    GameObject collected;
    Image background;
    public Image icon;

    public void Start() {
        collected = transform.FindChild("Collected").gameObject;
        background = GetComponent<Image>();
    }

    
    public void SetState(DayRewardStatus state) {
        // SetState may run before Start, so the references are looked up here too while still
        // unset.
        if (collected == null) {
            collected = transform.FindChild("Collected").gameObject;
            background = GetComponent<Image>();
        }
        switch (state) {
            case DayRewardStatus.Collected:
                collected.SetActive(true);
                // Collected keeps white at about 39% opacity. Ready is orange, 255/173/0, and
                // Future is full white.
                background.color = new Color(1,1,1,1 * 0.3920F);
                break;
            case DayRewardStatus.Ready:
                collected.SetActive(false);
                background.color = new Color(255F / 255F, 173F / 255F, 0F / 255F, 1F);
                break;
            case DayRewardStatus.Future:
                collected.SetActive(false);
                background.color = new Color(1,1,1,1);
                break;
        }


    }
}
