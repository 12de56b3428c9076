/*
 * Stores clubs together with their related rows and loads a team's club from the shared Store,
 * filling in the club's child relations after the lookup.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Store.Models;
using SQLiteNetExtensionsAsync.Extensions;

namespace MijnSportpaspoort.Store.Repositories
{
    public class ClubRepository : Repository, IClubRepository
    {
        public ClubRepository(IStore store) : base(store)
        {
        }

        public Task InsertOrReplaceWithChildren(IEnumerable<Club> clubs)
        {
            return Store.InsertOrReplaceAllWithChildrenAsync(clubs, true);
        }

        public async Task<Club> GetClubFromTeam(Team team)
        {
            // FindAsync gives null when no club has the team's ClubID, so children are loaded only
            // when a club was found.
            var club = await Store.FindAsync<Club>(team.ClubID);
            if (club != null)
            {
                await Store.GetChildrenAsync(club);
            }
            return club;
        }
    }
}
