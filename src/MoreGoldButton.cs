/*
 * Adds currency to the linked GameManager by the chosen type. Soft turns gold into (gold +
 * 1,000,000) × 2000, so 0 becomes 2,000,000,000. Hard adds 100 and Relics adds 10.
 */
using UnityEngine;

public class MoreGoldButton : MonoBehaviour {

    public enum CurrencyType {Soft,Hard,Relics};
    public CurrencyType type;
    public GameManager gManager;

    public void AddGold() {
        switch (type) {
            case CurrencyType.Soft:
                gManager.gold = (gManager.gold + 1000000) * 2000;
                break;
            case CurrencyType.Hard:
                gManager.HardCurrency += 100;
                break;
            case CurrencyType.Relics:
                gManager.relics += 10;
                break;
        }
    }
}
