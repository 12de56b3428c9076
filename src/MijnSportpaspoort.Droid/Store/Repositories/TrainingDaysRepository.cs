/*
 * Reads a team's training days ordered by DayOfWeek, deletes stored days that a team's current
 * TrainingDays list no longer holds, and finds the day matching a date's weekday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MijnSportpaspoort.Helpers;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Store.Repositories
{
    public class TrainingDaysRepository : Repository, ITrainingDaysRepository
    {
        public TrainingDaysRepository(IStore store) : base(store)
        {
        }

        public async Task<List<TrainingDay>> GetDaysFromTeam(Team team)
        {
            // A null team gives an empty list rather than running a query.
            if (team == null)
            {
                return new List<TrainingDay>();
            }
            return await Store.Table<TrainingDay>().Where(d => d.TeamID == team.ID).OrderBy(d => d.DayOfWeek).ToListAsync();
        }

        /// <summary>
        /// Delete the stored training days of these teams that the teams no longer list
        /// </summary>
        public async Task DeleteFromTeams(List<Team> teams)
        {
            foreach (var team in teams)
            {
                // A null TrainingDays list counts as empty, so every stored day of that team is
                // deleted; e.g. stored IDs 1, 2, 3 against a listed ID 2 delete 1 and 3.
                var current = (team.TrainingDays ?? new List<TrainingDay>()).Select(d => d.ID).ToList();
                foreach (var day in await GetDaysFromTeam(team))
                {
                    if (!current.Contains(day.ID))
                    {
                        await Store.DeleteAsync(day);
                    }
                }
            }
        }

        public Task<TrainingDay> FindTrainingForDate(Team team, DateTime date)
        {
            // GetDayOfWeek must number weekdays the same way the stored DayOfWeek values do, or no
            // day matches.
            var dayOfWeek = DateHelper.GetDayOfWeek(date);
            return Store.Table<TrainingDay>().Where(d => d.TeamID == team.ID && d.DayOfWeek == dayOfWeek).FirstOrDefaultAsync();
        }
    }
}
