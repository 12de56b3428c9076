/*
 * Schedules and shows the daily reminder to enter an EMI score after a team training.
 * RegisterUpcomingTrainingNotifications computes a trigger 15 minutes after each training day's
 * end for the coming weeks. RegisterNotification then schedules each trigger as a JobScheduler job
 * on Android 8+ or as an AlarmManager alarm on older versions. When a trigger fires,
 * HandleIncomingIntent checks the weekday, the logged-in user, today's training and whether
 * today's reminder was already shown. Only then does DisplayNotification post the reminder and
 * record the day. ResetNotifications cancels the jobs and reschedules two weeks ahead.
 */
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using MijnSportpaspoort.Extensions;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Services.Profiling;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Droid.Views;
using Sentry;
using Sentry.Protocol;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MijnSportpaspoort.Helpers;

namespace MijnSportpaspoort.Droid.Services
{
    public class NotificationService : Interfaces.INotificationService
    {
        /// <summary>
        /// Prefix of every notification, job and pending-intent id built below by string
        /// concatenation.
        /// </summary>
        public static readonly int Indentifier = 666;
        public static readonly string ChannelID = "mijnsportpaspoort";
        /// <summary>
        /// Intent extra keys. The first holds the weekday (as a DayOfWeek int) the intent is meant
        /// for; the presence of the second makes an intent count as a notification intent.
        /// </summary>
        public static readonly string IntentNotificationDayOfTraining = "day";
        public static readonly string IntentNotificationID = "id";

        /// <summary>
        /// Repositories are resolved from the container on each access instead of being held in
        /// fields.
        /// </summary>
        private ITrainingDaysRepository TrainingDaysRepository => DI.Container.GetInstance<ITrainingDaysRepository>();
        private IUserRepository UserRepository => DI.Container.GetInstance<IUserRepository>();

        private ITeamRepository TeamRepository => DI.Container.GetInstance<ITeamRepository>();

        /// <summary>
        /// The as-casts yield null if the system service is not of the expected type.
        /// </summary>
        private NotificationManager GetManager(Context context) => context.GetSystemService(Context.NotificationService) as NotificationManager;

        private AlarmManager GetAlarm(Context context) => context.GetSystemService(Context.AlarmService) as AlarmManager;

        private JobScheduler GetJobScheduler(Context context) => context.GetSystemService(Context.JobSchedulerService) as JobScheduler;

        public async Task HandleIncomingIntent(Context context, Intent intent)
        {
            await this.SentryNotification("HandleIncomingIntent");
            // A missing day extra gives -1, which never equals a DayOfWeek value, so such intents
            // are ignored. A trigger carrying a different weekday is also dropped.
            var day = intent.GetIntExtra(IntentNotificationDayOfTraining, -1);
            if (day != ((int)DateTime.Now.DayOfWeek)) return;

            var User = await UserRepository.CurrentUser();
            // With no logged-in user, pending jobs are cancelled so no further reminders fire.
            if (User == null)
            {
                RemoveAllNotifications(context);
                return;
            }
            var Team = await TeamRepository.GetTeamFromUser(User);
            var training = await TrainingDaysRepository.FindTrainingForDate(Team, DateTime.Now.WithoutTime());
            if (training == null) return;

            // This checks the record written by DisplayNotification, so a second trigger on the
            // same day returns here.
            var displayed = await NotificationAlreadyShown(DateTime.Now.DayOfYear, DateTime.Now.Year);
            if (displayed) return;

            await DisplayNotification(context, training);
        }

        public async Task DisplayNotification(Context context, TrainingDay training)
        {
            var title = "training";
            // The title is fixed to "training", and the start time uses 24-hour HH:mm format, e.g.
            // 19:00.
            var content = $"Vul vandaag nog uw EMI score in voor de {title} van {training.Begin.ToString("HH:mm")}";

            var style = new NotificationCompat.BigTextStyle().SetBigContentTitle(content);
            var builder = new NotificationCompat.Builder(context, ChannelID)
                .SetStyle(style)
                .SetPriority(NotificationCompat.PriorityDefault)
                .SetLargeIcon(BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.icon_default))
                .SetContentTitle("Mijn Sportpaspoort")
                .SetContentText(content);

            // From Lollipop on, the tinted small icon and the accent color are used; older
            // versions fall back to the default icon.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                builder.SetColor(Android.Support.V4.Content.ContextCompat.GetColor(context, Resource.Color.primaryTealColor));
                builder.SetSmallIcon(Resource.Drawable.icon);
            }
            else
            {
                builder.SetSmallIcon(Resource.Drawable.icon_default);
            }

            var intent = new Intent(context, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.SingleTop);
            // The extra is Indentifier plus today's weekday, e.g. 666 + 3 = 669 on a Wednesday.
            // Its presence lets IsNotificationIntent recognise the launch from the notification.
            intent.PutExtra(IntentNotificationID, Indentifier + ((int)DateTime.Now.DayOfWeek));
            var pendingIntent = PendingIntent.GetActivity(context, 0, intent, 0);
            builder.SetContentIntent(pendingIntent);
            // The id concatenates the prefix, the training's day of year and the current
            // millisecond, e.g. 666, 45 and 123 give 66645123, so the id varies between posts.
            var notification_id = int.Parse($"{Indentifier}{training.Begin.DayOfYear}{DateTime.Now.Millisecond}");
            GetManager(context).Notify(notification_id, builder.Build());


            // Recorded only after posting, so NotificationAlreadyShown stops repeats later on the
            // same day.
            await RegisterNotificationRun(DateTime.Now.DayOfYear, DateTime.Now.Year);
            await this.SentryNotification("DisplayNotification " + content);
        }

        public async Task ResetNotifications(Context context)
        {
            RemoveAllNotifications(context);
            // Schedules two weeks of triggers, starting from the current moment.
            await this.RegisterUpcomingTrainingNotifications(context, 2, DateTime.Now).ConfigureAwait(true);
        }

        /// <summary>
        /// Dates scheduled in the current registration run; the list is cleared at the start of
        /// each run.
        /// </summary>
        private List<DateTime> RegisteredDates = new List<DateTime>();

        /// <summary>
        /// Android 8+ needs a channel before a notification can be posted, and its id must match
        /// the ChannelID the builder uses. Earlier versions have no channels.
        /// </summary>
        public void CreateChannel(Context context)
        {
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.O)
                return;

            const NotificationImportance importance = NotificationImportance.Default;
            var channel = new NotificationChannel(ChannelID, "Mijn Sportpaspoort EMI Training Notificaties", importance);
            GetManager(context).CreateNotificationChannel(channel);
        }

        public bool IsNotificationIntent(Intent intent)
        {
            return intent != null && intent.HasExtra(IntentNotificationID);
        }

        /// <summary>
        /// Cancels every notification this app has posted, not only the one the intent refers to.
        /// </summary>
        public void RemoveNotification(Context context, Intent intent)
        {
            if (!IsNotificationIntent(intent)) return;

            GetManager(context).CancelAll();
        }

        /// <summary>
        /// Refreshes the Sentry properties, then logs the message at Info level with an "Android: "
        /// prefix.
        /// </summary>
        private async Task SentryNotification(string msg)
        {
            await Logger.UpdateSentryProps().ConfigureAwait(false);
            SentrySdk.CaptureMessage("Android: " + msg, SentryLevel.Info);
        }

        public async Task RegisterUpcomingTrainingNotifications(Context context, int totalWeeks, DateTime from)
        {
            this.RegisteredDates.Clear();

            var User = await UserRepository.CurrentUser().ConfigureAwait(true);
            var Team = await TeamRepository.GetTeamFromUser(User);

            var Days = await TrainingDaysRepository.GetDaysFromTeam(Team);

            // Only users of type "player" with at least one training day get reminders.
            if (Days.Count == 0 || User == null || User.Type != "player")
            {
                await this.SentryNotification("Nothing to register: There are no trainingdays or the user is no player");
                return;
            }

            await this.SentryNotification("RegisterUpcomingTrainingNotifications from " + from.ToString());

            // Each weekly pass schedules every training day that falls on or after from. It then
            // moves from to the next Monday, e.g. a Wednesday plus 8 - 3 = 5 days. A Sunday is
            // left as it is, and TranslateDate then works relative to that Sunday.
            for (int weekI = 0; weekI < totalWeeks; weekI++)
            {
                foreach (var day in Days)
                {
                    var dt = TranslateDate(from, day, 15);
                    // from advances to each scheduled time. So if a day later in the list falls
                    // earlier in the week than one already scheduled, it fails this check and is
                    // skipped.
                    if (dt.Date >= from.Date)
                    {
                        RegisterNotification(context, day, dt);
                        from = dt;
                    }
                }

                if (from.DayOfWeek != DayOfWeek.Sunday) from = from.AddDays(8 - (int)from.DayOfWeek).WithoutTime();
            }
        }

        /// <summary>
        /// Moves Base to the training day in the same week and sets the time to the training's end
        /// plus AddMinutes. The day offset is 1 + GetDayOfWeek(day.Day) minus Base's weekday. E.g.
        /// if GetDayOfWeek returns 2 and Base is a Wednesday (3), the offset is 0, and an end time
        /// of 19:30 gives 19:45 that day.
        /// </summary>
        private DateTime TranslateDate(DateTime Base, TrainingDay day, int AddMinutes = 15)
        {
            DateTime ret = Base.WithoutTime();
            ret = ret.AddDays(1 + DateHelper.GetDayOfWeek(day.Day) - (int)Base.DayOfWeek);
            ret = ret.AddHours(day.End.Hour);
            ret = ret.AddMinutes(day.End.Minute + AddMinutes);

            return ret;
        }

        private bool isSaterday(DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Saturday;
        }

        /// <summary>
        /// Records the date, then schedules by API level: a job on Android 8+, an exact alarm
        /// allowed while idle on 6+, an exact alarm on 4.4+, and a plain alarm before that.
        /// </summary>
        public void RegisterNotification(Context context, TrainingDay training, DateTime dateTime)
        {
            RegisteredDates.Add(dateTime);

            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                RegisterNotificationJob(context, training, dateTime);
                return;
            }

            // The calendar starts at the current instant, so the current seconds and milliseconds
            // are kept while the year, day of year, hour and minute are replaced.
            Java.Util.Calendar calendar = Java.Util.Calendar.Instance;
            calendar.Set(Java.Util.CalendarField.Year, dateTime.Year);
            calendar.Set(Java.Util.CalendarField.DayOfYear, dateTime.DayOfYear);
            calendar.Set(Java.Util.CalendarField.HourOfDay, dateTime.Hour);
            calendar.Set(Java.Util.CalendarField.Minute, dateTime.Minute);
            
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                // RtcWakeup wakes the device at wall-clock time, and each alarm's PendingIntent
                // starts NotificationIntentService.
                GetAlarm(context).SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, calendar.TimeInMillis, CreatePendingIntent(context, dateTime));
                SentryNotification("SetExactAndAllowWhileIdle for " + dateTime.ToString());
            }
            else if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            {
                GetAlarm(context).SetExact(AlarmType.RtcWakeup, calendar.TimeInMillis, CreatePendingIntent(context, dateTime));
                SentryNotification("SetExact for " + dateTime.ToString());
            }
            else
            {
                GetAlarm(context).Set(AlarmType.RtcWakeup, calendar.TimeInMillis, CreatePendingIntent(context, dateTime));
                SentryNotification("Old method for " + dateTime.ToString());
            }
        }

        public void RegisterNotificationJob(Context context, TrainingDay training, DateTime dateTime)
        {
            // The job id concatenates the prefix, day of year and minute, e.g. 666, 45 and 30 give
            // 6664530. Scheduling a job whose id is already pending replaces that job.
            var notification_id = int.Parse($"{Indentifier}{dateTime.DayOfYear}{dateTime.Minute}");
            // Milliseconds until the trigger, plus one. A time already in the past gives a
            // negative delay, and nothing is scheduled.
            var delay = 1 + (int)(dateTime - DateTime.Now).TotalMilliseconds;
            if (delay < 0) return;

            // The job runs AlarmJobService, which supplies today's weekday itself.
            var componentName = new ComponentName(context, Java.Lang.Class.FromType(typeof(AlarmJobService)).Name);
            var builder = new JobInfo.Builder(notification_id, componentName);
            builder.SetMinimumLatency(delay);
            // The deadline makes the job run at most two seconds after the minimum latency, even
            // if other job constraints are unmet.
            builder.SetOverrideDeadline(delay + 2000);
            GetJobScheduler(context).Schedule(builder.Build());
            SentryNotification("RegisterNotificationJob for " + dateTime.ToString());
        }

        private PendingIntent CreatePendingIntent(Context context, DateTime dateTime)
        {
            // Uses the same id scheme as RegisterNotificationJob for the request code. With
            // CancelCurrent, an alarm with the same id replaces the earlier PendingIntent.
            var notification_id = int.Parse($"{Indentifier}{dateTime.DayOfYear}{dateTime.Minute}");
            var intent = new Intent(context, typeof(NotificationIntentService));
            // The weekday of the trigger date means HandleIncomingIntent accepts this alarm only
            // on that day.
            intent.PutExtra(IntentNotificationDayOfTraining, (int)dateTime.DayOfWeek);
            intent.PutExtra(IntentNotificationID, notification_id);
            return PendingIntent.GetService(context, notification_id, intent, PendingIntentFlags.CancelCurrent);
        }

        /// <summary>
        /// Only scheduled jobs are cancelled, and only on Android 8+. AlarmManager alarms are not
        /// touched here.
        /// </summary>
        public void RemoveAllNotifications(Context context)
        {
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var manager = GetJobScheduler(context);
                manager.CancelAll();
            }
        }

        /// <summary>
        /// Stores the day of year and year of a shown reminder; NotificationAlreadyShown queries
        /// the same pair.
        /// </summary>
        private async Task RegisterNotificationRun(int DayOfYear, int Year)
        {
            await DI.Container.GetInstance<INotificationRepository>().Insert(new Store.Models.Notification() { DayOfYear = DayOfYear, Year = Year }); 
        }

        private async Task<bool> NotificationAlreadyShown(int DayOfYear, int Year)
        {
            return await DI.Container.GetInstance<INotificationRepository>().AlreadyShown(DayOfYear, Year);
        }
    }
}
