using System;
using System.Collections.Generic;
using StandIns;

/// <summary>
/// Schedules the game's local notifications on the device. With replacePending a type keeps a single
/// pending notification (offline gold is sent again on every save); without it each call adds its own
/// (one revive per fallen hero). Cancelling a type drops all of its pending notifications. Nothing is
/// scheduled when the player has turned notifications off (GameState.hasNotificationAllowed).
/// </summary>
public class TapDragonNotifications
{
	public enum TDNotifType { OFFLINE_GOLD, HERO_REVIVE }

	// Device ids: type * 1000 for the replaceable notification, the next 999 for the added ones.
	static readonly Dictionary<TDNotifType, List<int>> pending = new Dictionary<TDNotifType, List<int>>();
	static int added;

	public static void SendNotification(TDNotifType type, int days, int hours, string message)
	{
		SendNotification(type, new TimeSpan(days, hours, 0, 0), message, true);
	}

	public static void SendNotification(TDNotifType type, TimeSpan delay, string message, bool replacePending)
	{
		if (GameManager._instance != null && GameManager._instance.state != null && !GameManager._instance.state.hasNotificationAllowed)
			return;
		if (delay <= TimeSpan.Zero)
			return;
		if (replacePending)
			CancelNotification(type);
		int id = (int)type * 1000 + (replacePending ? 0 : 1 + (added++ % 999));
		Ids(type).Add(id);
		DeviceNotifications.Schedule(id, DateTime.Now + delay, message);
	}

	public static void CancelNotification(TDNotifType type)
	{
		foreach (int id in Ids(type))
			DeviceNotifications.Cancel(id);
		Ids(type).Clear();
	}

	static List<int> Ids(TDNotifType type)
	{
		if (!pending.ContainsKey(type))
			pending[type] = new List<int>();
		return pending[type];
	}
}
