// Stand-in for Android.App notifications, pending intents and alarms: recorded by the host.
using System;
using Android.Content;
using Android.Host;

namespace Android.App
{
    public enum NotificationImportance
    {
        Default = 3
    }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
        }
    }

    public class Notification
    {
        internal string Title;
        internal string Text;
        internal Intent ContentIntent;
    }

    public class NotificationManager
    {
        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }

        public void Notify(int id, Notification notification)
        {
            AndroidHost.Notifications.RemoveAll(n => n.Id == id);
            AndroidHost.Notifications.Add(new NotificationInfo { Id = id, Title = notification.Title, Text = notification.Text, Intent = notification.ContentIntent });
        }

        public void CancelAll()
        {
            AndroidHost.Notifications.Clear();
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        CancelCurrent = 0x10000000
    }

    public class PendingIntent
    {
        internal Intent Intent;

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent { Intent = intent };
        }

        /// <summary>
        /// The intent is dropped here, unlike GetActivity, so this pending intent carries nothing
        /// to start.
        /// </summary>
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent();
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0
    }

    public class AlarmManager
    {
        /// <summary>
        /// Alarms are neither recorded nor fired here, unlike Android; the two exact variants below
        /// do the same.
        /// </summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
        }

        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
        }

        public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
        }
    }
}
