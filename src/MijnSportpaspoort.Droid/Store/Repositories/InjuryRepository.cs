/*
 * Saves injuries and answers questions about the current user's injuries, where an open injury is
 * one whose End is still null.
 */
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Store.Repositories
{
    public class InjuryRepository : Repository, IInjuryRepository
    {
        public InjuryRepository(IStore store) : base(store)
        {
        }

        public Task Insert(Injury injury)
        {
            return Store.InsertOrReplaceAsync(injury);
        }

        public async Task<bool> HasInjury()
        {
            return await GetCurrentInjury() != null;
        }

        public async Task<Injury> GetCurrentInjury()
        {
            // With no logged-in user the ID falls back to 0, so the query matches only injuries
            // stored with Player 0.
            var userId = (await FindCurrentUser())?.ID ?? 0;
            return await Store.Table<Injury>().Where(i => i.Player == userId && i.End == null).FirstOrDefaultAsync();
        }

        public async Task<int> Count()
        {
            var userId = (await FindCurrentUser())?.ID ?? 0;
            return await Store.Table<Injury>().Where(i => i.Player == userId).CountAsync();
        }
    }
}
