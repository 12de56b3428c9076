/*
 * After the device boots, reschedules training reminders, because a reboot clears pending alarms
 * and unpersisted jobs.
 */
using Android.App;
using Android.Content;
using Android.Runtime;

namespace MijnSportpaspoort.Droid.Services
{
    [BroadcastReceiver]
    [IntentFilter(new string[] { Android.Content.Intent.ActionBootCompleted })]
    public class BootReceiver : BroadcastReceiver
    {
        public override async void OnReceive(Context context, Intent intent)
        {
            // GoAsync keeps the broadcast alive until Finish, so the async rescheduling can
            // complete after OnReceive returns.
            var pendingResult = GoAsync();
            await DI.Container.GetInstance<Interfaces.INotificationService>().ResetNotifications(context);
            pendingResult.Finish();
        }
    }
}
