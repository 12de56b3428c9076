using Android.App;
using Android.Content;
using Android.Runtime;

namespace MijnSportpaspoort.Droid.Services
{
    [BroadcastReceiver]
    [IntentFilter(new string[] { Android.Content.Intent.ActionBootCompleted })]
    public class BootReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            DI.Container.GetInstance<Interfaces.INotificationService>().ResetNotifications(context);
        }
    }
}
