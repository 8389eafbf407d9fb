/*
 * Tracks a streak of consecutive days played and shows the daily reward button while today's prize
 * is unclaimed.
 */
using UnityEngine;
using System;

public class DailyRewardManager
{
    public static int maxStreak = 14;

    public static void Init(GameManager gm)
    {
        DateTime dtp=  gm.state.LastDayPlayed.Date;
        if (dtp.Equals(System.DateTime.Now.Date))
        {
            if (!gm.state.todayStreakPrizeClaimed)
                gm.UIcontroller.DailyRewardButton.SetActive(true);
            return;
        }

        // Playing the day before extends the streak, wrapping past maxStreak back to 1 (14 becomes
        // 15, then 1); a longer gap restarts it at 1, and a new day clears the claimed flag.
        if (dtp.Equals(System.DateTime.Now.Date.AddDays(-1)))
        {
            gm.state.daysPlayedStreak++;
            if (gm.state.daysPlayedStreak > maxStreak)
                gm.state.daysPlayedStreak = 1;
        }
        else
            gm.state.daysPlayedStreak = 1;

        gm.state.todayStreakPrizeClaimed = false;
        gm.UIcontroller.DailyRewardButton.SetActive(true);
        gm.state.LastDayPlayed = System.DateTime.Now;
    }
}
