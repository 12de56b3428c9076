/*
 * Builds one static SimpleInjector container that the Android views resolve their dependencies
 * from. All registrations run in the static constructor, so they are complete before any caller
 * can reach Container; this matters because SimpleInjector rejects new registrations once the
 * container has resolved an instance. The store, repositories, API clients, endpoints and services
 * are singletons, so every consumer shares one instance of each. Fragments are transient instead,
 * so each resolve gives a new fragment whose constructor arguments come from the singletons above.
 */
using MijnSportpaspoort.Api;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Repositories.WeekStress;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Services;
using MijnSportpaspoort.Store.Repositories;
using MijnSportpaspoort.Droid.Interfaces;
using MijnSportpaspoort.Droid.Services;
using MijnSportpaspoort.Droid.Views.Fragments;
using SimpleInjector;
using SimpleInjector.Diagnostics;

namespace MijnSportpaspoort.Droid
{
    public static class DI
    {
        /// <summary>
        /// The shared container. Callers such as MainActivity and PlayersRpeAdapter resolve from it
        /// directly, rather than through constructor injection.
        /// </summary>
        public static Container Container { get; } = new Container();

        /// <summary>
        /// The runtime runs this once, before the first use of any DI member, so no resolve can
        /// come ahead of the registrations.
        /// </summary>
        static DI()
        {
            // Store and repositories
            Container.RegisterSingleton<IStore, MijnSportpaspoort.Store.Store>();
            Container.RegisterSingleton<IUserRepository, UserRepository>();
            Container.RegisterSingleton<IClubRepository, ClubRepository>();
            Container.RegisterSingleton<ITeamRepository, TeamRepository>();
            Container.RegisterSingleton<ITrainingDaysRepository, TrainingDaysRepository>();
            Container.RegisterSingleton<IInjuryRepository, InjuryRepository>();
            Container.RegisterSingleton<IRpeRepository, RpeRepository>();
            Container.RegisterSingleton<INotificationRepository, NotificationRepository>();
            Container.RegisterSingleton<IWeekStressRepository, WeekStressRepository>();

            // Api clients and endpoints
            Container.RegisterSingleton<IApiClient, ApiClient>();
            // Registered as a singleton, so SetToken changes the one client instance that every
            // consumer of this interface receives.
            Container.RegisterSingleton<IAuthenticatedApiClient, AuthenticatedApiClient>();
            Container.RegisterSingleton<IProtectedEndpointCaller, ProtectedEndpointCaller>();
            Container.RegisterSingleton<IUser, Api.Endpoints.User>();
            Container.RegisterSingleton<IUserData, Api.Endpoints.UserData>();
            Container.RegisterSingleton<IClubs, Api.Endpoints.Clubs>();
            Container.RegisterSingleton<IInjury, Api.Endpoints.Injury>();
            Container.RegisterSingleton<IRpe, Api.Endpoints.Rpe>();
            Container.RegisterSingleton<IAuthenticatedUser, Api.Endpoints.AuthenticatedUser>();

            // Services
            Container.RegisterSingleton<IStoreService, StoreService>();
            Container.RegisterSingleton<IUserService, UserService>();
            Container.RegisterSingleton<IClubService, ClubService>();
            Container.RegisterSingleton<IInjuryService, InjuryService>();
            Container.RegisterSingleton<IRpeService, RpeService>();

            // Android side (notification service, shared application, fragments)
            Container.RegisterSingleton<INotificationService, NotificationService>();
            Container.RegisterSingleton<ISharedAndroidApplication, SharedAndroidApplication>();
            // Each GetInstance of a fragment type returns a new instance, for example every time
            // MainActivity reloads PlayerProfile.
            RegisterFragment<PlayerProfile>();
            RegisterFragment<RpeScore>();
            RegisterFragment<RpeLog>();
            RegisterFragment<AddInjury>();
            RegisterFragment<AboutRpe>();
        }

        /// <summary>
        /// Registers T as itself with a transient lifestyle, then silences the disposable-transient
        /// diagnostic for that registration only.
        /// </summary>
        private static void RegisterFragment<T>() where T : class
        {
            var registration = Lifestyle.Transient.CreateRegistration<T>(Container);
            // SimpleInjector's diagnostics flag transient IDisposable types because the container
            // never disposes transients. The justification string records that Android owns the
            // fragment's lifetime.
            registration.SuppressDiagnosticWarning(DiagnosticType.DisposableTransientComponent, "Android disposes its fragments");
            // Binds the concrete type to itself, so callers resolve the fragment class and not an
            // interface.
            Container.AddRegistration(typeof(T), registration);
        }
    }
}
