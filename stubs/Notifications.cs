// Stand-in for the Simple Android Notifications asset: Android and its notifications are a device
// here, so SendCustom only logs what it would schedule.
using System;
using Assets.SimpleAndroidNotifications.Data;
using Assets.SimpleAndroidNotifications.Enums;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public static class NotificationManager
	{
		public static void SendCustom(NotificationParams notificationParams)
		{
			Debug.Log("schedules \"" + notificationParams.Title + "\" in " + notificationParams.Delay + ", every " + notificationParams.RepeatInterval);
		}
	}
}

namespace Assets.SimpleAndroidNotifications.Data
{
	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		public bool Sound;
		public bool Vibrate;
		public bool Light;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;
		public NotificationExecuteMode ExecuteMode;
		public string CallbackData;
		public bool Repeat;
		public TimeSpan RepeatInterval;
	}
}

namespace Assets.SimpleAndroidNotifications.Enums
{
	/// <summary>
	/// Only the value the game uses is declared here; the asset's enum has more.
	/// </summary>
	public enum NotificationIcon { Skull }

	public enum NotificationExecuteMode { Exact }
}

namespace Assets.SimpleAndroidNotifications.Helpers
{
	public static class NotificationIdHandler
	{
		static int lastId;

		public static int GetNotificationId() => ++lastId;
	}
}
