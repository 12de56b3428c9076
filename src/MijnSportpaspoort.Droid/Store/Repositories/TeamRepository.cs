/*
 * Loads a user's team by its TeamID and lists the teams whose ClubID matches a club's ID.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Store.Repositories
{
    public class TeamRepository : Repository, ITeamRepository
    {
        public TeamRepository(IStore store) : base(store)
        {
        }

        public async Task<Team> GetTeamFromUser(User user)
        {
            // A null user yields null without a query; FindAsync also gives null when no team has
            // the user's TeamID.
            if (user == null)
            {
                return null;
            }
            return await Store.FindAsync<Team>(user.TeamID);
        }

        public Task<List<Team>> GetTeamsFromClub(Club club)
        {
            return Store.Table<Team>().Where(t => t.ClubID == club.ID).ToListAsync();
        }
    }
}
