/*
 * Reads and writes RpeScore rows in the Store: single inserts, a full rebuild inside one
 * transaction, the first day holding a score, and the score that falls within a given day.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MijnSportpaspoort.Extensions;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Store.Repositories
{
    public class RpeRange
    {
        public DateTime Begin { get; set; }
    }

    public class RpeRepository : Repository, IRpeRepository
    {
        public RpeRepository(IStore store) : base(store)
        {
        }

        public Task Insert(RpeScore score)
        {
            return Store.InsertOrReplaceAsync(score);
        }

        public Task<List<RpeScore>> All()
        {
            return Store.Table<RpeScore>().ToListAsync();
        }

        public Task Rebuild(List<RpeScore> scores)
        {
            // Delete and reinsert run in one transaction, so a failure in InsertAll leaves the old
            // scores in place instead of an empty table.
            return Store.RunInTransactionAsync(connection =>
            {
                connection.DeleteAll<RpeScore>();
                connection.InsertAll(scores, "OR REPLACE", false);
            });
        }

        public async Task<RpeRange> GetDateRange()
        {
            var first = await Store.Table<RpeScore>().OrderBy(s => s.Date).FirstOrDefaultAsync();
            // With no scores Begin is default(DateTime), which is DateTime.MinValue, so callers
            // see that value as the empty case.
            return new RpeRange { Begin = first?.Date.WithoutTime() ?? default(DateTime) };
        }

        public Task<RpeScore> GetScore(DateTime date)
        {
            // The match is a half-open window: from WithoutTime(date) up to, but not including,
            // one day later, so a score at exactly the next day's start is excluded.
            var day = date.WithoutTime();
            var next = day.AddDays(1);
            return Store.Table<RpeScore>().Where(s => s.Date >= day && s.Date < next).FirstOrDefaultAsync();
        }
    }
}
