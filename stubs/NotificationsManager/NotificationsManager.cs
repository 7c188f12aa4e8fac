// Stands in for NotificationsManager, the device's local notifications plugin: it keeps the scheduled
// notifications by name and logs them (nothing is shown). The date of the last one scheduled is kept
// under "AndroidNotificationDate", where the game (IM.cs) reads it back.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NotificationsManager
{
	public enum Notification { Randomic }

	static readonly Dictionary<string, DateTime> scheduled = new Dictionary<string, DateTime>();

	public static void CreateNotification(DateTime date, Notification notification)
	{
		scheduled[notification.ToString()] = date;
		CryptoPlayerPrefs.SetString("AndroidNotificationDate", date.ToString());
		Debug.Log("Notification " + notification + " scheduled for " + date);
	}

	public static void DeleteNotification(string name)
	{
		scheduled.Remove(name);
		Debug.Log("Notification " + name + " deleted");
	}
}
