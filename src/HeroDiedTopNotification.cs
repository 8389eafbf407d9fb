/*
 * Shows a colored, localized message by using DOTween to move this object to ShowPos's height,
 * holding it there for timeToShow seconds, then moving it back to HiddenPos's height.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using SmartLocalization;

public class HeroDiedTopNotification : MonoBehaviour {

    public static HeroDiedTopNotification instance; 
    public Transform HiddenPos;
    public Transform ShowPos;

    public Text text;
    public float timeToShow = 5f;

    public enum reason
    {
        HeroDied
        ,Relic
        ,LostBattle
        ,NoInetConnection
    }

    void Start () {
        // instance is assigned in Start, so it stays null until this object's Start has run.
        instance = this;
	}

    void Update()
    {
       
    }

    public void ShowNotification(reason r)
    {
        switch (r)
        {
            case reason.HeroDied:
                text.color = Color.red;
                text.text = LanguageManager.Instance.GetTextValue("AheroDied");
                break;
            case reason.LostBattle:
                text.color = Color.red;
                text.text = LanguageManager.Instance.GetTextValue("BattleLost");
                break;
            case reason.Relic:
                text.color = Color.white;
                text.text = LanguageManager.Instance.GetTextValue("RelicObtained");
                break;
            case reason.NoInetConnection:
                text.color = Color.red;
                text.text = LanguageManager.Instance.GetTextValue("TopPanel.NoINetConnection");
                break;
            // An unmatched reason keeps the previous text and color but still slides the message
            // in.
            default:
                break;
        }

        // Each call starts its own coroutine, so with overlapping calls the first call's return
        // tween fires timeToShow seconds after that first call.
        StartCoroutine(ShowRoutine());
    }

    IEnumerator ShowRoutine()
    {
        transform.DOMoveY(ShowPos.position.y, 0.5f);
        yield return new WaitForSeconds(timeToShow);
        transform.DOMoveY(HiddenPos.position.y, 0.5f);

    }
}
