/*
 * Base repository holding the IStore cast to the concrete Store, which must be its actual type;
 * the current user is the first user with a non-empty Token.
 */
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Store.Repositories
{
    public abstract class Repository
    {
        protected readonly Store Store;

        protected Repository(IStore store)
        {
            Store = (Store)store;
        }

        protected Task<User> FindCurrentUser()
        {
            return Store.Table<User>().Where(u => u.Token != null && u.Token != "").FirstOrDefaultAsync();
        }
    }
}
