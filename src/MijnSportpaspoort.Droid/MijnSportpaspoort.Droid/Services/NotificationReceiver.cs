/*
 * Broadcast receiver for the app's notification action. It forwards each intent to the shared
 * notification handler.
 */
using Android.App;
using Android.Content;
using Sentry;
using System;

namespace MijnSportpaspoort.Droid.Services
{
    [BroadcastReceiver(Enabled = true, Exported = true, Label = "Notification Handler")]
    [IntentFilter(new[] { "nl.example.sportpaspoort.intent.action.Notification" } )]
    public class NotificationReceiver : BroadcastReceiver
    {
        public static readonly string NotificationID = "notification_id";
        public static readonly string Notification = "notification";

        public override async void OnReceive(Context context, Intent intent)
        {
            // GoAsync keeps the broadcast pending until Finish, so the awaited handler can
            // complete after OnReceive returns.
            var pendingResult = GoAsync();
            await DI.Container.GetInstance<Interfaces.INotificationService>().HandleIncomingIntent(context, intent);
            pendingResult.Finish();
        }
    }
}
