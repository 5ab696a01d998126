/*
 * Stand-in for Unity's iOS local notifications (UnityEngine.iOS): nothing is shown; scheduling prints
 * "[Notification] scheduled <date> <text>" and keeps the notification, cancelling prints and clears.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.iOS
{
	public enum CalendarUnit { Day = 16 }

	public sealed class LocalNotification
	{
		public DateTime fireDate;
		public string alertBody;
		public CalendarUnit repeatInterval;
	}

	public static class NotificationServices
	{
		static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications => scheduled.ToArray();

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			scheduled.Add(notification);
			Console.WriteLine("[Notification] scheduled " + notification.fireDate.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)
				+ " \"" + notification.alertBody + "\"" + (notification.repeatInterval != 0 ? " every " + notification.repeatInterval : ""));
		}

		public static void CancelAllLocalNotifications()
		{
			Console.WriteLine("[Notification] cancelled " + scheduled.Count);
			scheduled.Clear();
		}
	}
}
