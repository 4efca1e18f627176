// Stand-in for the local notifications plug-in: nothing is shown; the scheduled notifications are
// kept in a list.
using System;
using System.Collections.Generic;

public static class Notifications
{
	public class LocalNotification
	{
		public DateTime fireDate;
		public string body;
		public string title;
	}

	public static readonly List<LocalNotification> pending = new List<LocalNotification>();

	public static void ScheduleLocalNotification(DateTime fireDate, string body, string title)
	{
		pending.Add(new LocalNotification { fireDate = fireDate, body = body, title = title });
	}

	public static void RemoveAllLocalNotifications()
	{
		pending.Clear();
	}
}
