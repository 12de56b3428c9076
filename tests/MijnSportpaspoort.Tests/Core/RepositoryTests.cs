/*
 * Exercises the repositories against the app's local store, fetched from the DI container, with
 * the fixture wiping the store before each test. Each test writes models through Insert, Rebuild
 * or InsertOrReplaceWithChildren and reads them back through the query methods, pinning down
 * replace-on-same-ID behaviour, ordering, the current-user filter and lookups that join clubs,
 * teams, trainers and training days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MijnSportpaspoort.Droid;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Repositories.WeekStress;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Store.Models.Stress;
using Xunit;

namespace MijnSportpaspoort.Tests.Core
{
    [Collection("App")]
    public class RepositoryTests : IAsyncLifetime
    {
        private readonly AppFixture fixture;

        public RepositoryTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Runs before every test, so no test sees rows left by another.
        /// </summary>
        public Task InitializeAsync() => fixture.Reset();

        public Task DisposeAsync() => Task.CompletedTask;

        private static T Get<T>() where T : class => DI.Container.GetInstance<T>();

        [Fact]
        public async Task CurrentUserIsTheUserWithATokenAndInsertReplaces()
        {
            var users = Get<IUserRepository>();
            await users.Insert(new User { ID = 1, Firstname = "Trainer" });
            // Only ID 2 has a token, making it the current user; the second insert with ID 2
            // replaces the first instead of adding a row.
            await users.Insert(new User { ID = 2, Firstname = "Oud", Token = "t" });
            await users.Insert(new User { ID = 2, Firstname = "Nieuw", Token = "t" });
            Assert.Equal("Nieuw", (await users.CurrentUser()).Firstname);
        }

        [Fact]
        public async Task RebuildReplacesAllScores()
        {
            var scores = Get<IRpeRepository>();
            await scores.Insert(new RpeScore { ID = 1, Date = new DateTime(2024, 1, 1) });
            // Rebuild drops the earlier score with ID 1 and keeps only the new list.
            await scores.Rebuild(new List<RpeScore> { new RpeScore { ID = 5, Date = new DateTime(2024, 2, 1) } });
            Assert.Equal(5, Assert.Single(await scores.All()).ID);
        }

        [Fact]
        public async Task DateRangeBeginsAtTheEarliestScore()
        {
            var scores = Get<IRpeRepository>();
            // With no scores stored, the range begins at default(DateTime).
            Assert.Equal(default(DateTime), (await scores.GetDateRange()).Begin);
            await scores.Rebuild(new List<RpeScore> { new RpeScore { ID = 1, Date = new DateTime(2024, 3, 5) }, new RpeScore { ID = 2, Date = new DateTime(2024, 3, 1) } });
            Assert.Equal(new DateTime(2024, 3, 1), (await scores.GetDateRange()).Begin);
            // A lookup by a date with a time of day still finds the score dated 5 March, so
            // matching ignores the time.
            Assert.Equal(1, (await scores.GetScore(new DateTime(2024, 3, 5, 18, 30, 0))).ID);
        }

        [Fact]
        public async Task CurrentInjuryIsTheOpenInjuryOfTheCurrentUser()
        {
            await Get<IUserRepository>().Insert(new User { ID = 7, Token = "t" });
            var injuries = Get<IInjuryRepository>();
            await injuries.Insert(new Injury { ID = 1, Player = 8 });
            await injuries.Insert(new Injury { ID = 2, Player = 7, End = DateTime.Today });
            // Player 8's injury belongs to someone else and injury 2 has an End date, so the
            // current user has no open injury yet.
            Assert.False(await injuries.HasInjury());
            await injuries.Insert(new Injury { ID = 3, Player = 7 });
            Assert.Equal(3, (await injuries.GetCurrentInjury()).ID);
            // Count gives 2, the current user's two injuries, not all three rows.
            Assert.Equal(2, await injuries.Count());
        }

        [Fact]
        public async Task ClubIsStoredWithTeamsTrainersDaysAndPhysio()
        {
            var team = new Team
            {
                ID = 3,
                Name = "JO9",
                ClubID = 1,
                Trainers = new List<User> { new User { ID = 10, TeamID = 3, Type = "trainer" } },
                TrainingDays = new List<TrainingDay> { new TrainingDay { ID = 4, TeamID = 3, Day = "DI" } },
            };
            var physio = new User { ID = 20, Firstname = "Fysio", Type = "physio" };
            await Get<IClubRepository>().InsertOrReplaceWithChildren(new List<Club> { new Club { ID = 1, Teams = new List<Team> { team }, PhysioPractice = physio } });
            // A player in the same team checks that GetTrainersFromTeam returns only ID 10, the
            // trainer.
            await Get<IUserRepository>().Insert(new User { ID = 11, TeamID = 3, Type = "player" });

            var club = await Get<IClubRepository>().GetClubFromTeam(team);
            Assert.Equal("Fysio", club.PhysioPractice.Firstname);
            Assert.Equal("JO9", Assert.Single(await Get<ITeamRepository>().GetTeamsFromClub(club)).Name);
            Assert.Equal(10, Assert.Single(await Get<IUserRepository>().GetTrainersFromTeam(team)).ID);
            var days = Get<ITrainingDaysRepository>();
            Assert.Equal(4, Assert.Single(await days.GetDaysFromTeam(team)).ID);
            // 7 May 2024 is a Tuesday, matching the "DI" training day; the 8th is a Wednesday with
            // no training.
            Assert.Equal(4, (await days.FindTrainingForDate(team, new DateTime(2024, 5, 7))).ID);
            Assert.Null(await days.FindTrainingForDate(team, new DateTime(2024, 5, 8)));
        }

        [Fact]
        public async Task WeeksAreRebuiltWithTheirDays()
        {
            var weeks = Get<IWeekStressRepository>();
            await weeks.Rebuild(new List<WeekStress> { new WeekStress { Week = 9, Days = new List<Day> { new Day { Date = new DateTime(2024, 2, 26) } } } });
            // The second rebuild removes week 9 and passes its weeks out of order.
            await weeks.Rebuild(new List<WeekStress>
            {
                new WeekStress { Week = 11, Days = new List<Day> { new Day { Date = new DateTime(2024, 3, 11) } } },
                new WeekStress { Week = 10, Days = new List<Day> { new Day { Date = new DateTime(2024, 3, 4) }, new Day { Date = new DateTime(2024, 3, 5) } } },
            });
            var result = await weeks.GetWeeks();
            // Weeks come back sorted by number, and week 10 keeps both of its days.
            Assert.Equal(new[] { 10, 11 }, result.Select(w => w.Week));
            Assert.Equal(2, result[0].Days.Count);
        }
    }
}
