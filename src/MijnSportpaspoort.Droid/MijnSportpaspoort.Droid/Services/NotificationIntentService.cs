/*
 * Service that the AlarmManager alarms used before Android 8 start. Each start request passes its
 * intent to the shared notification handler along with the application context. OnStartCommand
 * runs the handler to completion through AsyncHelper.RunSync and returns NotSticky, so the system
 * does not restart a killed service with that intent. OnBind returns a binder that exposes the
 * service instance to clients that bind to it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using MijnSportpaspoort.Helpers;
using System;

namespace MijnSportpaspoort.Droid.Services
{
    [Service(Label = "NotificationIntentService", 
            Name ="nl.example.sportpaspoort.NotificationIntentService",
            Enabled =true,
            Exported =true)]
    public class NotificationIntentService : IntentService
    {
        public static readonly string BroadcastFilter = "nl.example.sportpaspoort.intent.action.Notification";
        private IBinder binder;

        protected override async void OnHandleIntent(Intent intent)
        {
           await DI.Container.GetInstance<Droid.Interfaces.INotificationService>().HandleIncomingIntent(Application.Context, intent);
        }

        [return: GeneratedEnum]
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            // base.OnStartCommand is not called, so each intent is handled here instead of being
            // queued for OnHandleIntent on the IntentService worker thread.
            AsyncHelper.RunSync(async () =>
            {
                await DI.Container.GetInstance<Droid.Interfaces.INotificationService>().HandleIncomingIntent(Application.Context, intent);
            });

            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return new NotificationIntentServiceBinder(this);
        }
    }

    /// <summary>
    /// Local binder whose only job is to return the service instance it was created with.
    /// </summary>
    public class NotificationIntentServiceBinder : Binder
    {
        private readonly NotificationIntentService service;

        public NotificationIntentServiceBinder(NotificationIntentService service)
        {
            this.service = service;
        }

        public NotificationIntentService GetNotificationIntentService()
        {
            return service;
        }
    }
}
