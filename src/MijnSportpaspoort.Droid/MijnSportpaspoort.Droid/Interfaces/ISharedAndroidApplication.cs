/*
 * Holds a Context that MainActivity sets before it calls RegisterNotifications.
 */
using System.Threading.Tasks;
using Android.Content;

namespace MijnSportpaspoort.Droid.Interfaces
{
    public interface ISharedAndroidApplication
    {
        Context Context { get; set; }

        Task RegisterNotifications();
    }
}
