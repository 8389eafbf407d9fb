/*
 * Shows the "new" markers for powers whenever gold changes. Start subscribes to GameManager's
 * GoldChanged and runs the check once, so the markers match the current state from the first
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PJPanel : MonoBehaviour {
    public Image newPW1Image;
    public Image newPW2Image;
    public Image newPJ;

    void Start() {
        GameManager._instance.GoldChanged += gManager_GoldChanged;
        gManager_GoldChanged();
    }

    void gManager_GoldChanged() {
        // The first power's marker needs three things: gold covering its next level cost, the
        // power still at level 0, and pjLvl at least levelNeededToPW[0].
        if (GameManager._instance.gold >= GameManager._instance.PWSuperHit.NextLevelCost(GameManager._instance.PWSuperHit.level) && GameManager._instance.PWSuperHit.level == 0 && GameManager._instance.pjLvl >= GameManager.levelNeededToPW[0])
            ShowNewPWImage(1);
        else
            hideNewPWImage(1);
        if (GameManager._instance.gold >= GameManager._instance.PWBattleCry.NextLevelCost(GameManager._instance.PWBattleCry.level) && GameManager._instance.PWBattleCry.level == 0 && GameManager._instance.pjLvl >= GameManager.levelNeededToPW[1])
            ShowNewPWImage(2);
        else
            hideNewPWImage(2);
    }

    public void ShowNewPWImage(int i) {
        switch (i) {
            case 1:
                newPW1Image.gameObject.SetActive(true);
                newPJ.gameObject.SetActive(true);
                break;
            case 2:
                break;
        }
    }
    public void hideNewPWImage(int i) {
        switch (i) {
            case 1:
                newPW1Image.gameObject.SetActive(false);
                break;
            case 2:
                break;
        }
        // The shared newPJ marker is hidden only while the first power's marker is off, so hiding
        // the second power leaves it as it is.
        if (!newPW1Image.gameObject.activeSelf) {
            newPJ.gameObject.SetActive(false);
        }
    }


}
