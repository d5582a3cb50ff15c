// Stand-in for the phone's notifications plug-in (Assets.SimpleAndroidNotifications): it keeps and
// prints what is scheduled; nothing is shown on a device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Star }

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
    }

    public static class NotificationManager
    {
        private static List<NotificationParams> scheduled = new List<NotificationParams>();

        public static void SendCustom(NotificationParams notificationParams)
        {
            scheduled.Add(notificationParams);
            DateTime at = DateTime.Now + notificationParams.Delay;
            Console.WriteLine("[notification] in " + notificationParams.Delay.ToString(@"d\.hh\:mm") + " (" + at.AddSeconds(30).ToString("ddd yyyy-MM-dd HH:mm") + "): " + notificationParams.Title);
        }

        public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            SendCustom(new NotificationParams { Id = scheduled.Count + 1, Delay = delay, Title = title, Message = message, SmallIconColor = smallIconColor, SmallIcon = smallIcon, LargeIcon = "app_icon" });
        }

        /// <summary>
        /// This only empties the stub's list, and lines already printed stay; the plug-in cancels
        /// the notifications still pending on the device.
        /// </summary>
        public static void CancelAll() { scheduled.Clear(); }
    }
}
