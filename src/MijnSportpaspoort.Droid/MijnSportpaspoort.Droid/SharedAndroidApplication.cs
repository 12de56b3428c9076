/*
 * Android application hook that reschedules training reminders through the notification service,
 * using the Context assigned beforehand. The Context is cleared afterwards, so it must be set
 * again before each call.
 */
using MijnSportpaspoort.Droid.Interfaces;
using MijnSportpaspoort.Services;
using System;
using System.Threading.Tasks;

namespace MijnSportpaspoort.Droid
{
    public class SharedAndroidApplication : SharedApplication, ISharedAndroidApplication
    {
        public global::Android.Content.Context Context { get; set; }

        public override async Task RegisterNotifications()
        {
            var notificationService = DI.Container.GetInstance<INotificationService>();
            await notificationService.ResetNotifications(Context); 
            Context = null;
        }
    }
}
