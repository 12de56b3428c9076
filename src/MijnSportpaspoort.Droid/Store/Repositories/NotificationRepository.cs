/*
 * Records shown notifications and checks, by day of year and year, whether one was already
 * recorded for that day.
 */
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Store.Repositories
{
    public class NotificationRepository : Repository, INotificationRepository
    {
        public NotificationRepository(IStore store) : base(store)
        {
        }

        public Task Insert(Notification notification)
        {
            return Store.InsertAsync(notification);
        }

        public async Task<bool> AlreadyShown(int dayOfYear, int year)
        {
            // Any matching row counts, so recording the same day twice still gives true; only rows
            // equal in both DayOfYear and Year match.
            return await Store.Table<Notification>().Where(n => n.DayOfYear == dayOfYear && n.Year == year).CountAsync() > 0;
        }
    }
}
