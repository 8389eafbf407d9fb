/*
 * Drives a button that grants a timed double-gold bonus. Every frame, Update compares the remote
 * cooldown with the time since the saved LastTime2xGoldPressed. It either enables the button or
 * shows the remaining time as HH:MM:SS. Pressing records the time and asks GameManager to show an
 * ad. GetReward_And_Active increments Bonuses.AllGold and starts the bonus. Update ends the bonus
 * through Deactive once the remote duration has passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Goldx2WithAdButton : MonoBehaviour
{

    public Sprite chest_color;
    public Sprite chest_BN;
    public Image button_Image;
    public Image button_degradado;

    public Button button_Button;
    public Text button_Text;

    public Animator animator;

    private bool _canBePressed;
    /// <summary>
    /// The setter keeps interactable, the sprite and the animator's lanza bool in step with the
    /// flag. It runs on every assignment, including twice per frame from Update.
    /// </summary>
    private bool canBePressed
    {
        get { return _canBePressed; }
        set
        {
            button_Button.interactable = value;
            if (value == true)
            {
                button_Image.sprite = chest_color;

                animator.SetBool("lanza", true);
            }
            else if (value == false)
            {
                button_Image.sprite = chest_BN;

                animator.SetBool("lanza", false);
            }

            _canBePressed = value;
        }
    }

    private bool active = false;

    private DateTime lastActive;

    private void Start()
    {

        canBePressed = false;

        active = false;
    }

    public float duration
    {
        get { return RemoteParameters.GetInstance().Duration2xGoldBonus; }
    }


    private void Update()
    {
        button_degradado.gameObject.SetActive(!canBePressed);
        // Seconds left equals the cooldown minus the whole seconds since the last press. The value
        // is zero or negative once the cooldown is over.
        int waitTime = RemoteParameters.GetInstance().TimeBetween2xGoldBonus - ((int)(DateTime.Now - GameManager._instance.state.LastTime2xGoldPressed).TotalSeconds);

        if (waitTime <= 0)
        {
            canBePressed = true;

            button_Text.text = string.Empty;
        }
        else
        {
            canBePressed = false;

            // Example: waitTime 3725 gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
            // Hours above 99 print with more than two digits.
            int hours = waitTime / 3600;
            int minutes = (waitTime - hours * 3600) / 60;
            int seconds = waitTime - hours * 3600 - minutes * 60;

            button_Text.text = (hours <= 9 ? "0" + hours : string.Empty + hours) + ":" + (minutes <= 9 ? "0" + minutes : string.Empty + minutes) + ":" + (seconds <= 9 ? "0" + seconds : string.Empty + seconds);
        }

        // Ends the bonus once more than duration seconds have passed since activation. The active
        // flag keeps Deactive from running again on later frames.
        if (active && duration - ((int)(DateTime.Now - this.lastActive).TotalSeconds) < 0)
            Deactive();
    }

    public void PRESS_TO_GET_BONUS()
    {
        GameManager._instance.state.LastTime2xGoldPressed = DateTime.Now;
        GameManager._instance.PrizeShowAdsForGoldx2();
        AnalyticsEventLauncher.Bonus2xOpen(GameManager._instance.level);
    }

    public void GetReward_And_Active()
    {
        AnalyticsEventLauncher.Bonus2xGained(GameManager._instance.level);
        GameManager._instance.state.LastTime2xGoldPressed = DateTime.Now;
        active = true;
        Bonuses.AllGold++;

        lastActive = DateTime.Now;
    }

    public void Deactive()
    {
        active = false;

        // Bonuses.AllGold goes up once per activation and down once here, so activations and
        // deactivations must stay paired.
        Bonuses.AllGold--;
    }
}
