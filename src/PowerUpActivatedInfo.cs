/*
 * Shows one timed power-up notice. It fades in on Start, then counts its remaining time down as
 * m:ss on each frame. When the time runs out it fades out and asks PowerUpActivatedMessageManager
 * to remove and destroy it. The manager fills in the text, the time and the visibility flags right
 * after it instantiates the notice.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PowerUpActivatedInfo : MonoBehaviour {

    public Image PWImage;
    public Image FirstImage;

    public Text MessageText;

    public Text TimeText;
    [HideInInspector]
    public float TimeActive;

    [HideInInspector]
    public bool _showSprite = false;
    [HideInInspector]
    public bool _showTime = true;

    public float TimeFades = 2.5f;

    void Start () {
        ActivateAnimation();
	}

    void RemoveFromManager()
    {
        PowerUpActivatedMessageManager.instance.RemoveMessage(this);
    }

    void Update()
    {
        // Run on every frame, so visibility flags set after instantiation still take effect.
        UpdateStatusInfo();
        // Once TimeActive goes negative, DeactivateAnimation is called once and this component stops
        // updating, so one fade and one removal run.
        if (TimeActive >= 0)
        {
            TimeActive -= Time.deltaTime;
            // Truncated to whole seconds: 65.8 gives 1:05 and 75.2 gives 1:15.
            TimeText.text = (int)TimeActive / 60 + ":" + ((((int)TimeActive % 60) < 10) ? "0" + (int)TimeActive % 60 : "" + (int)TimeActive % 60);
        }
        else
        {
            TimeText.text = "0:00";
            DeactivateAnimation();
            enabled = false;
        }
    }

    public void UpdateStatusInfo()
    {
        TimeText.gameObject.SetActive(_showTime);
        PWImage.gameObject.SetActive(_showSprite);
    }

    public void DeactivateAnimation()
    {
        PWImage.DOColor(new Color(0f,0f,0f,0f), TimeFades);
        FirstImage.DOColor(new Color(0f, 0f, 0f, 0f), TimeFades);

        MessageText.DOColor(new Color(0, 0, 0, 0), TimeFades);

        // Only this tween carries the callback; all four tweens last TimeFades, so removal happens
        // once the whole notice has faded.
        TimeText.DOColor(new Color(0, 0, 0, 0), TimeFades).OnComplete(() =>
        {
            PowerUpActivatedMessageManager.instance.RemoveMessage(this);
        });
    }

    public void ActivateAnimation()
    {
        // Everything starts as fully transparent white, so the tweens below fade each element in.
        PWImage.color = new Color(1, 1, 1, 0);

        MessageText.color = new Color(1, 1, 1, 0);

        TimeText.color = new Color(1, 1, 1, 0);

        FirstImage.color = new Color(1, 1, 1, 0);

        PWImage.DOColor(new Color(1, 1, 1, 1f), TimeFades);

        MessageText.DOColor(new Color(1, 1, 1, 1f), TimeFades);

        TimeText.DOColor(new Color(1, 1, 1, 1f), TimeFades);

        FirstImage.DOColor(new Color(1, 1, 1, 1f), TimeFades);
    }
}
