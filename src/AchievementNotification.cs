using UnityEngine;

/// <summary>
/// Badge on the achievements button: shown while any unlocked achievement tier is still to be
/// claimed. Refreshed when the achievements panel opens or closes and when a tier unlocks.
/// </summary>
public class AchievementNotification : MonoBehaviour {

    public static AchievementNotification instance;

    /// <summary>
    /// The badge object turned on and off; a child, so this component keeps running.
    /// </summary>
    public GameObject notice;

    void Awake () {
        instance = this;
    }

    void Start () {
        AchievementsManager.instance.AchievementUnlocked += instance_AchievementUnlocked;
        Notificate();
    }

    void OnDestroy () {
        if (instance == this) instance = null;
        if (AchievementsManager.instance != null)
            AchievementsManager.instance.AchievementUnlocked -= instance_AchievementUnlocked;
    }

    void instance_AchievementUnlocked (AchievementsManager.AchievementType type, double ammount, int levelUnlocked) {
        Notificate();
    }

    public void Notificate () {
        notice.SetActive(AchievementsManager.instance != null && AchievementsManager.instance.CheckNotClaimedAchievements());
    }
}
