/*
 * Runs the app services end to end against the in-process backend and its seeded accounts, after
 * the fixture has reset both sides. Most tests log in first so the service has a current user and
 * token, then check a service result or the repository state it leaves behind. Two tests reach
 * into backend data or a private field to observe what the service did.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using MijnSportpaspoort.Droid;
using MijnSportpaspoort.Droid.Services;
using MijnSportpaspoort.Exceptions;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Store.Models;
using Xunit;

namespace MijnSportpaspoort.Tests.Core
{
    [Collection("App")]
    public class ServiceTests : IAsyncLifetime
    {
        private readonly AppFixture fixture;

        public ServiceTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        public Task InitializeAsync() => fixture.Reset();

        public Task DisposeAsync() => Task.CompletedTask;

        private static T Get<T>() where T : class => DI.Container.GetInstance<T>();

        /// <summary>
        /// Every seeded account used here shares this password.
        /// </summary>
        private static Task<User> Login(string email) => Get<IUserService>().Login(email, "welkom123");

        [Fact]
        public async Task RegisterWithAnExistingEmailFails()
        {
            var team = (await Get<IClubService>().FetchClubs()).SelectMany(c => c.Teams).First(t => t.Name == "JO19-1");
            var user = new User { Email = "speler@example.nl", Firstname = "Piet", Lastname = "Jansen", Conditions = true };
            await Assert.ThrowsAsync<UserAlreadyExists>(() => Get<IUserService>().Register(user, "welkom123", team, team.Trainers[0]));
        }

        [Fact]
        public async Task ASecondInjuryReportFails()
        {
            await Login("speler@example.nl");
            await Get<IInjuryService>().ReportInjury(true, "enkel");
            Assert.True(await Get<IInjuryRepository>().HasInjury());
            await Assert.ThrowsAsync<UserAlreadyHasInjury>(() => Get<IInjuryService>().ReportInjury(false, "knie"));
        }

        [Fact]
        public async Task ScoreOverviewListsMissedTrainingDays()
        {
            var user = await Login("speler@example.nl");
            await Get<IUserService>().RefreshData();
            var overview = await Get<IRpeService>().GetScoreOverview(await Get<ITeamRepository>().GetTeamFromUser(user));
            var begin = (await Get<IRpeRepository>().GetDateRange()).Begin;
            // There is one entry per day from the earliest score to today inclusive: a begin three
            // days ago gives four entries.
            Assert.Equal((DateTime.Today - begin).Days + 1, overview.Count);
            Assert.Equal(DateTime.Today, overview[0].Date);
            // Today's entry comes first with ID 0, and at least one other entry carries a real ID.
            Assert.Equal(0, overview[0].ID);
            Assert.Contains(overview, s => s.ID != 0);
        }

        [Fact]
        public async Task UpdateUserReturnsTheUpdatedUser()
        {
            var user = await Login("speler@example.nl");
            var team = (await Get<IClubService>().FetchClubs()).SelectMany(c => c.Teams).First(t => t.ID == user.TeamID);
            user.Firstname = "Anna";
            Assert.Equal("Anna", (await Get<IUserService>().UpdateUser(user, "", team, team.Trainers[0])).Firstname);
        }

        [Fact]
        public async Task RemindersAreRegisteredForTrainingsInTheNewYear()
        {
            await Login("speler@example.nl");
            var service = new NotificationService();
            await service.RegisterUpcomingTrainingNotifications(Application.Context, 1, new DateTime(2026, 12, 31));
            // RegisteredDates is private, so it is read through reflection; starting from 31
            // December 2026, the reminder for the training on 1 January 2027 at 20:45 must be
            // included.
            var registered = (List<DateTime>)typeof(NotificationService).GetField("RegisteredDates", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
            Assert.Contains(new DateTime(2027, 1, 1, 20, 45, 0), registered);
        }

        [Fact]
        public async Task AnExpiredTokenIsRefreshedAndTheCallRepeated()
        {
            var user = await Login("speler@example.nl");
            // Backdating the token's issue time by a day makes it expired for the next call;
            // RefreshData must still succeed, and the stored user ends up with a new token that
            // the backend knows.
            fixture.Data.Tokens[user.Token].Issued = DateTime.Now.AddDays(-1);
            await Get<IUserService>().RefreshData();
            var token = (await Get<IUserRepository>().CurrentUser()).Token;
            Assert.NotEqual(user.Token, token);
            Assert.True(fixture.Data.Tokens.ContainsKey(token));
        }

    }
}
