using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pays an achievement's diamonds and shows them flying from the claimed row to the diamond
/// counter inside the achievements view. The diamonds are credited at once, so the reward is never
/// lost to a closed panel or an unfinished flight.
/// </summary>
public class AchievementsHardCurrencyPool : MonoBehaviour {

    /// <summary>
    /// Diamond icons reused in turn, at most one per claim.
    /// </summary>
    public GameObject[] gems;
    /// <summary>
    /// Where the icons fly to (the diamond counter of the achievements view).
    /// </summary>
    public Transform target;
    public float flyTime = 0.8f;
    int current;

    public void SpawnHC(int amount, Vector3 position)
    {
        GameManager._instance.HardCurrency += amount;

        if (gems == null || gems.Length == 0 || target == null)
            return;
        GameObject gem = gems[current];
        current = (current + 1) % gems.Length;
        DOTween.Kill(gem.transform);
        gem.transform.position = position;
        gem.SetActive(true);
        gem.transform.DOMove(target.position, flyTime).OnComplete(() => gem.SetActive(false));
    }
}
