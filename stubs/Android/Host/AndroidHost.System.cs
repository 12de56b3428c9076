// Stand-in host, system part: system services, posted notifications, scheduled jobs and broadcasts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.App.Job;
using Android.Content;

namespace Android.Host
{
    public class NotificationInfo
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        internal Intent Intent;
    }

    public static partial class AndroidHost
    {
        static readonly NotificationManager notificationManager = new NotificationManager();
        static readonly JobScheduler jobScheduler = new JobScheduler();
        static readonly AlarmManager alarmManager = new AlarmManager();

        public static List<NotificationInfo> Notifications { get; } = new List<NotificationInfo>();

        public static IList<JobInfo> Jobs { get; } = new List<JobInfo>();

        internal static object GetSystemService(string name)
        {
            if (name == Context.NotificationService)
            {
                return notificationManager;
            }
            if (name == Context.JobSchedulerService)
            {
                return jobScheduler;
            }
            return name == Context.AlarmService ? alarmManager : null;
        }

        internal static void ResetSystem()
        {
            Notifications.Clear();
            Jobs.Clear();
        }

        public static void OpenNotification(int n) => Run(() => StartActivity(Notifications[n].Intent, null, -1));

        /// <summary>
        /// Runs each pending job at once and synchronously on every call, whatever its constraints,
        /// unlike Android's JobScheduler, which starts jobs only when their conditions are met.
        /// </summary>
        public static void RunJobs()
        {
            foreach (var job in Jobs.ToList())
            {
                var type = AppTypes().First(t => typeof(JobService).IsAssignableFrom(t) && Java.Lang.Class.FromType(t).Name == job.Service.ClassName);
                var parameters = new JobParameters();
                var running = Run(() => ((JobService)Activator.CreateInstance(type)).OnStartJob(parameters));
                if (!running || parameters.Finished)
                {
                    Jobs.Remove(job);
                }
            }
        }

        /// <summary>
        /// Receivers are found by reflection over the loaded app types, not from a manifest, and
        /// each gets a new instance.
        /// </summary>
        public static void Broadcast(string action)
        {
            foreach (var type in AppTypes().Where(t => t.GetCustomAttribute<BroadcastReceiverAttribute>() != null
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action))))
            {
                Run(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Application.Context, new Intent(action)));
            }
        }

        public static void Boot()
        {
            Broadcast(Intent.ActionBootCompleted);
        }

        static IEnumerable<Type> AppTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "Mono.Android"))
                .SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract);
        }
    }
}
