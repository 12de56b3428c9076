/*
 * Notification operations. At start, MainActivity creates the channel and removes the notification
 * for its launch intent.
 */
using System.Threading.Tasks;
using Android.Content;

namespace MijnSportpaspoort.Droid.Interfaces
{
    public interface INotificationService
    {
        Task HandleIncomingIntent(Context context, Intent intent);

        Task ResetNotifications(Context context);

        void CreateChannel(Context context);

        void RemoveNotification(Context context, Intent intent);
    }
}
