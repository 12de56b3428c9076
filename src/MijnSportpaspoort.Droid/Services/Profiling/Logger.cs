/*
 * Fetches the current user from the container and, if one exists, sets Sentry's scope user to its
 * ID and email; with no user the scope is left unchanged.
 */
using System.Threading.Tasks;
using MijnSportpaspoort.Droid;
using MijnSportpaspoort.Interfaces.Repositories;
using Sentry;

namespace MijnSportpaspoort.Services.Profiling
{
    public static class Logger
    {
        public static async Task UpdateSentryProps()
        {
            var user = await DI.Container.GetInstance<IUserRepository>().CurrentUser();
            if (user == null)
            {
                return;
            }
            SentrySdk.ConfigureScope(scope => scope.User = new SentryUser { Id = user.ID.ToString(), Email = user.Email });
        }
    }
}
