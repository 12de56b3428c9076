/*
 * Exposes the base class's current-user lookup, saves users singly or with related models, and
 * lists a team's users whose Type is exactly "trainer".
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Store.Models;
using SQLiteNetExtensionsAsync.Extensions;

namespace MijnSportpaspoort.Store.Repositories
{
    public class UserRepository : Repository, IUserRepository
    {
        public UserRepository(IStore store) : base(store)
        {
        }

        public Task<User> CurrentUser()
        {
            return FindCurrentUser();
        }

        public Task Insert(User user)
        {
            return Store.InsertOrReplaceAsync(user);
        }

        public Task InsertOrReplaceWithChildren(IEnumerable<IModel> models)
        {
            // The true flag makes the insert recursive, so the related child objects of each model
            // are written as well.
            return Store.InsertOrReplaceAllWithChildrenAsync(models, true);
        }

        public Task<List<User>> GetTrainersFromTeam(Team team)
        {
            return Store.Table<User>().Where(u => u.TeamID == team.ID && u.Type == "trainer").ToListAsync();
        }
    }
}
