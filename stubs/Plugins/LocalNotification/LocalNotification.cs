// Stand-in for the local notifications plug-in (LocalNotification): keeps and logs what is scheduled and cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Notifications the device would show later, by id; nothing is shown here.</summary>
public static class LocalNotification
{
    public static readonly Dictionary<int, (DateTime due, string title, string message)> Scheduled = new Dictionary<int, (DateTime, string, string)>();

    /// <summary>Schedules notification id to show delay seconds from now, replacing one with the same id.</summary>
    public static void SendNotification(int id, long delay, string title, string message, Color bgColor, bool sound = true, bool vibrate = true)
    {
        Scheduled[id] = (DateTime.Now.AddSeconds(delay), title, message);
        Debug.Log("Notification " + id + " scheduled for " + Scheduled[id].due + ": " + title + " - " + message);
    }

    public static void CancelAllNotifications()
    {
        Debug.Log("Notifications cancelled: " + Scheduled.Count);
        Scheduled.Clear();
    }
}
