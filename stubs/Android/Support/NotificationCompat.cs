// Stand-in for Android.Support.V4.App.NotificationCompat: builds an Android.App.Notification.
using Android.App;
using Android.Content;
using Android.Graphics;

namespace Android.Support.V4.App
{
    public class NotificationCompat
    {
        public const int PriorityDefault = 0;

        public class BigTextStyle
        {
            public BigTextStyle SetBigContentTitle(string title) => this;
        }

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
            }

            /// <summary>
            /// SetStyle, SetPriority, SetLargeIcon, SetColor and SetSmallIcon drop their values,
            /// while Android's builder puts them on the notification.
            /// </summary>
            public Builder SetStyle(BigTextStyle style) => this;

            public Builder SetPriority(int pri) => this;

            public Builder SetLargeIcon(Bitmap icon) => this;

            public Builder SetColor(int argb) => this;

            public Builder SetSmallIcon(int icon) => this;

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent.Intent;
                return this;
            }

            public Notification Build() => notification;
        }
    }
}
