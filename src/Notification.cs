/*
 * Schedules two Android local notifications each time it starts: one on Saturday at 18:55 and one
 * a configurable number of days ahead at 18:55. Start cancels everything first, so calling
 * ResetNotifications reschedules them rather than stacking copies. Both delays are computed as the
 * target time minus now.
 */
using Assets.SimpleAndroidNotifications;
using System;
using UnityEngine;

public class Notification : SingletonBehaviour<Notification>
{
    private void Start()
    {
        CancelNotifications();
        SetRepeatNotification();
        SetNextDayNotification();

    }

    public void ResetNotifications()
    {
        Start();
    }

    public void CancelNotifications()
    {
        NotificationManager.CancelAll();

    }

    public void SetRepeatNotification()
    {
        DateTime nextNotificationTime = GetClosestSaturday();
        // Delay is relative to now; GetClosestSaturday never returns a past time.
        TimeSpan value = nextNotificationTime - DateTime.Now;

        // Built with custom parameters so sound, vibration, light and the large app icon can be
        // set; the texts and colour match SetNextDayNotification.
        var notificationParams = new NotificationParams
        {
            Id = 1,
            Delay = value,
            Title = "Let Your Adventure Continue!",
            Message = "Forks are hot, knives are sharp. Come and show your skills.",
            Ticker = "Forks are hot, knives are sharp. Come and show your skills.",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Star,
            SmallIconColor = new Color(0f, 0.6f, 1f),
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(notificationParams);
    }

    public void SetNextDayNotification()
    {
        DateTime nextNotificationTime = GetNextNotificationTime();
        TimeSpan value = nextNotificationTime - DateTime.Now;
        NotificationManager.SendWithAppIcon(
            value,
            "Let Your Adventure Continue!",
            "Forks are hot, knives are sharp. Come and show your skills.",
            new Color(0f, 0.6f, 1f),
            NotificationIcon.Star);

    }





    DateTime GetClosestSaturday()
    {
        var date = DateTime.Today;

        // From 18:55 the search starts tomorrow, so a Saturday evening past the slot rolls to
        // next week.
        if (DateTime.Now >= date.AddHours(18).AddMinutes(55))
        {
            date = date.AddDays(1);
        }
        // For example, Wednesday 10:00 stays on Wednesday and walks forward to that week's
        // Saturday, returning Saturday 18:55.
        while (date.DayOfWeek != DayOfWeek.Saturday)
            date = date.AddDays(1);

        return date.AddHours(18).AddMinutes(55);

    }

    DateTime GetNextNotificationTime()
    {

        DateTime today = System.DateTime.Today;
        DateTime nextNotificationTime = System.DateTime.Now;
        DateTime now = System.DateTime.Now;

        // Day offset read from FirebaseController; each branch adds it to midnight today, not to
        // the current time.
        int localDaysValue = FirebaseController.instance.GetLocalNotifAfterDaysValue();
        // On Thursday one extra day is added. With an offset of 1, Thursday gives Saturday 18:55
        // instead of Friday, while Monday gives Tuesday 18:55.
        if (now.DayOfWeek == DayOfWeek.Thursday)
        {
            nextNotificationTime = today.AddDays(localDaysValue + 1).AddHours(18).AddMinutes(55);
        }
        else
        {
            nextNotificationTime = today.AddDays(localDaysValue).AddHours(18).AddMinutes(55);
        }

        return nextNotificationTime;
    }

}
