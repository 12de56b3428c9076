using System;
using System.Linq;
using System.Threading.Tasks;
using MijnSportpaspoort.Droid;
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
            Assert.Equal((DateTime.Today - begin).Days + 1, overview.Count);
            Assert.Equal(DateTime.Today, overview[0].Date);
            Assert.Equal(0, overview[0].ID);
            Assert.Contains(overview, s => s.ID != 0);
        }

        [Fact]
        public async Task AnExpiredTokenIsRefreshedAndTheCallRepeated()
        {
            var user = await Login("speler@example.nl");
            fixture.Data.Tokens[user.Token].Issued = DateTime.Now.AddDays(-1);
            await Get<IUserService>().RefreshData();
            var token = (await Get<IUserRepository>().CurrentUser()).Token;
            Assert.NotEqual(user.Token, token);
            Assert.True(fixture.Data.Tokens.ContainsKey(token));
        }

    }
}
