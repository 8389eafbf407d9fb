/*
 * Runs the boss fight timer by counting currentTime down by frame time, showing it on a slider and
 * as text with one decimal. At zero, if the boss still has life, the fight ends through
 * GameManager.LeaveBoss(false); Reset restarts the count.
 */
using UnityEngine;
using UnityEngine.UI;


public class BossCountdown : MonoBehaviour {
    public Text text;

    public Slider sliderTime;
    public float baseBossTime = 30.0f;
    public float currentTime = 30.0f;

    public GameManager gManager;

    public float GetBossTime()
    {
        return baseBossTime * Bonuses.BossTimeBonus;
    }

    // Update is called once per frame
    public void Update () {
       
        currentTime -= Time.deltaTime;

        // Fraction of the scaled boss time left: a base of 30 and a bonus of 1.5 give 45 seconds,
        // so 15 remaining shows 0.33.
        sliderTime.value = (currentTime / GetBossTime());

        if (currentTime <= 0)
        {
            currentTime = 0;

            if (gManager.currentLife > 0)
            {
                gManager.LeaveBoss(false);
            }
        }
        
        text.text = currentTime.ToString("0.0");
	}

    public void Reset()
    {
        currentTime = GetBossTime();
    }


}
