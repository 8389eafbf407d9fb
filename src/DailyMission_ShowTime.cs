/*
 * Shows the countdown to the next daily mission while network time is valid, and otherwise a retry
 * or checking message; ReCheckTime restarts the time check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyMission_ShowTime : MonoBehaviour {
    public Text Time_Text;

    private void Awake()
    {
    }
    void Update()
    {
        if (DailyMissionManager.instance.timeIsValid&&
            !DailyMissionManager.instance.timeFailure)
        {
            TimeSpan t = DailyMissionManager.instance.nextMission - DailyMissionManager.instance.now;
            // Only the Hours component is shown, so whole days drop out; single digits get a
            // leading zero, e.g. 5 minutes become 05.
            Time_Text.text = "Next mission in:\n" + (t.Hours < 10 ? "0" + t.Hours : string.Empty + t.Hours) + ":" + (t.Minutes < 10 ? "0" + t.Minutes : string.Empty + t.Minutes) + ":" + (t.Seconds < 10 ? "0" + t.Seconds : string.Empty + t.Seconds);
        }
        else
        {
            if (DailyMissionManager.instance.timeFailure)
            {
                Time_Text.text = "No connection\nTap to retry";
            }
            else
            {
                Time_Text.text = "checking ...";
            }
        }
    }
    public void ReCheckTime()
    {
        // Restarts the check only once one has ended with an error, not while error still reads
        // Cheking.
        if (DailyMissionManager.instance.error != "Cheking"&&
            DailyMissionManager.instance.error!=string.Empty)
        {
            StartCoroutine(DailyMissionManager.instance.getNetWorkTime_Coroutine());
        }
    }
}
