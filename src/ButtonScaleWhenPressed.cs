/*
 * Gives a pressed feel to a Button: Start hooks its onClick, and each click tweens the
 * RectTransform down to scale over time seconds, then back to 1 over the same time.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ButtonScaleWhenPressed : MonoBehaviour
{
    RectTransform target;
    Vector2 target_SizeDelta;
    Button target_button;
    public float time = 0.1f;
    public float scale = .95f;

    // Use this for initialization
    void Start()
    {
        target = GetComponent<RectTransform>();
        target_button = GetComponent<Button>();
        target_SizeDelta = target.sizeDelta;
        target_button.onClick.AddListener(() => {
            OnClickAnimation();
        });
    }
    public void OnClickAnimation()
    {
        target.DOScale(scale, time).OnComplete(() => { target.DOScale(1f, time); });
    }
    void Back()
    {
        target.DOScale(1, time);
    }
}
