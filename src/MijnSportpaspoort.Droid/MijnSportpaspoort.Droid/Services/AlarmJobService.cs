/*
 * Job service that the notification scheduler targets on Android 8 and later. When a job fires, it
 * builds an intent for today and passes it to the shared notification handler, then reports the
 * job as finished without rescheduling.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using System;

namespace MijnSportpaspoort.Droid.Services
{
    /// <summary>
    /// JobScheduler binds the service only if it is protected by the BIND_JOB_SERVICE permission.
    /// </summary>
    [Service(Name = "nl.example.sportpaspoort.Droid.Services.AlarmJobService",
              Permission = "android.permission.BIND_JOB_SERVICE")]
    public class AlarmJobService : Android.App.Job.JobService
    {
        public AlarmJobService()
        {
        }

        public AlarmJobService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool OnStartJob(Android.App.Job.JobParameters @params)
        {
            Intent i = new Intent();
            // Today's weekday always passes the handler's day check, and the id extra marks the
            // intent as a notification intent.
            i.PutExtra(Droid.Services.NotificationService.IntentNotificationDayOfTraining, (int)System.DateTime.Now.DayOfWeek);
            i.PutExtra(Droid.Services.NotificationService.IntentNotificationID, 1);

            DI.Container.GetInstance<Interfaces.INotificationService>().HandleIncomingIntent(this, i);
            
            this.JobFinished(@params, false);
            return true;
        }

        public override bool OnStopJob(Android.App.Job.JobParameters @params)
        {
            return true;
        }
    }
}
