/*
 * Local-storage repositories, one interface for each store model. DI registers each implementation
 * as a singleton.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Store.Repositories;

namespace MijnSportpaspoort.Interfaces.Repositories
{
    public interface IUserRepository
    {
        Task<User> CurrentUser();
        Task Insert(User user);
        /// <summary>
        /// Accepts any IModel, not just users.
        /// </summary>
        Task InsertOrReplaceWithChildren(IEnumerable<IModel> models);
        Task<List<User>> GetTrainersFromTeam(Team team);
    }

    public interface IClubRepository
    {
        Task InsertOrReplaceWithChildren(IEnumerable<Club> clubs);
        Task<Club> GetClubFromTeam(Team team);
    }

    public interface ITeamRepository
    {
        Task<Team> GetTeamFromUser(User user);
        Task<List<Team>> GetTeamsFromClub(Club club);
    }

    public interface ITrainingDaysRepository
    {
        Task<List<TrainingDay>> GetDaysFromTeam(Team team);
        Task DeleteFromTeams(List<Team> teams);
        /// <summary>
        /// Looks up a team's training for a given date; callers may strip the time with WithoutTime
        /// first.
        /// </summary>
        Task<TrainingDay> FindTrainingForDate(Team team, DateTime date);
    }

    public interface IInjuryRepository
    {
        Task Insert(Injury injury);
        Task<bool> HasInjury();
        Task<Injury> GetCurrentInjury();
        Task<int> Count();
    }

    public interface IRpeRepository
    {
        Task Insert(RpeScore score);
        Task<List<RpeScore>> All();
        Task Rebuild(List<RpeScore> scores);
        Task<RpeRange> GetDateRange();
        Task<RpeScore> GetScore(DateTime date);
    }

    public interface INotificationRepository
    {
        Task Insert(Notification notification);
        /// <summary>
        /// Keys shown notifications by day of year plus year, since a day of year alone repeats
        /// every year.
        /// </summary>
        Task<bool> AlreadyShown(int dayOfYear, int year);
    }
}

namespace MijnSportpaspoort.Interfaces.Repositories.WeekStress
{
    public interface IWeekStressRepository
    {
        /// <summary>
        /// The type is written as Store.Models.Stress.WeekStress because, inside this namespace,
        /// the simple name WeekStress would resolve to the namespace itself.
        /// </summary>
        Task<List<Store.Models.Stress.WeekStress>> All();
        Task Rebuild(List<Store.Models.Stress.WeekStress> weeks);
        Task<List<Store.Models.Stress.WeekStress>> GetWeeks();
    }
}
