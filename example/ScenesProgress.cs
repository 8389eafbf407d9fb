// Console handles on the time server that the daily missions ask (the NTP responder started in Register),
// so dates move through its clock rather than by waiting:
//   call Scenes TimeServerDays 1      its clock a day ahead (0 puts it back)
//   call Scenes TimeServerOn false    stops it (its port refuses); true starts it again
using System;

public static partial class Scenes
{
    public static void TimeServerDays(double days) => ntp.Offset = TimeSpan.FromDays(days);

    public static void TimeServerOn(bool on)
    {
        if (on) ntp.Resume();
        else ntp.Stop();
    }
}
