/*
 * Stores WeekStress rows with their Day children: reads all with children, rebuilds from a fresh
 * list, and returns the weeks sorted by Week.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.Repositories.WeekStress;
using MijnSportpaspoort.Store.Models.Stress;
using SQLiteNetExtensionsAsync.Extensions;

namespace MijnSportpaspoort.Store.Repositories
{
    public class WeekStressRepository : Repository, IWeekStressRepository
    {
        public WeekStressRepository(IStore store) : base(store)
        {
        }

        public Task<List<WeekStress>> All()
        {
            return Store.GetAllWithChildrenAsync<WeekStress>();
        }

        public async Task Rebuild(List<WeekStress> weeks)
        {
            // Day rows are deleted along with the weeks, since the recursive insert below writes
            // each week's days again.
            await Store.DeleteAllAsync<Day>();
            await Store.DeleteAllAsync<WeekStress>();
            await Store.InsertOrReplaceAllWithChildrenAsync(weeks, true);
        }

        public async Task<List<WeekStress>> GetWeeks()
        {
            // Sorting happens in memory after everything is loaded.
            return (await All()).OrderBy(w => w.Week).ToList();
        }
    }
}
