// Stand-in for the device's local-notification service (the plugin that schedules a notification on the
// phone): nothing is shown; what is scheduled is kept in DeviceNotifications.Scheduled until cancelled
// (or until its time passes: it is then dropped on the next Schedule/Cancel/read).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIns
{
    public class ScheduledNotification
    {
        public int Id;
        public DateTime FireTime;
        public string Message;
        public override string ToString() => Id + " at " + FireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + Message;
    }

    public static class DeviceNotifications
    {
        static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();

        /// <summary>The notifications pending on the device, soonest first.</summary>
        public static List<ScheduledNotification> Scheduled
        {
            get { Deliver(); return scheduled.OrderBy(n => n.FireTime).ToList(); }
        }

        /// <summary>Schedules a notification; one with the same id replaces the pending one.</summary>
        public static void Schedule(int id, DateTime fireTime, string message)
        {
            Deliver();
            scheduled.RemoveAll(n => n.Id == id);
            scheduled.Add(new ScheduledNotification { Id = id, FireTime = fireTime, Message = message });
        }

        public static void Cancel(int id)
        {
            Deliver();
            scheduled.RemoveAll(n => n.Id == id);
        }

        static void Deliver() => scheduled.RemoveAll(n => n.FireTime <= DateTime.Now);
    }
}
