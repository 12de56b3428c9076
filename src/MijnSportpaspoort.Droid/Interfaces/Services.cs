/*
 * Service contracts that the Android views call, sitting above the repositories and endpoints.
 * IUserService covers login, profile and avatar files. IRpeService covers EMI advice, stress data,
 * score lists and submission.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MijnSportpaspoort.Helpers;
using MijnSportpaspoort.Services;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Store.Models.Stress;

namespace MijnSportpaspoort.Interfaces.Services
{
    public interface IUserService
    {
        string AvatarFilename { get; }
        Task Logout();
        Task RefreshData();
        /// <summary>
        /// Update and Register come in the same two forms as the endpoints: with a trainer, or with
        /// training days.
        /// </summary>
        Task<User> UpdateUser(User user, string password, Team team, User trainer);
        Task<User> UpdateUser(User user, string password, Team team, List<TrainingDay> trainingDays);
        Task<User> Login(string username, string password);
        Task<User> CurrentUser();
        Task<bool> ForgotPassword(string username);
        Task<User> Register(User user, string password, Team team, User trainer);
        Task<User> Register(User user, string password, Team team, List<TrainingDay> trainingDays);
        bool HasAvatar();
        Task<bool> UploadAvatar();
        Task<bool> DownloadAvatar();
        Task<string> GetAvatarFromUser(int userID);
        string GetAvatarStorageFolder();
        string GetAvatarFilenameForUser(int userID);
        void RemoveAvatarFromDisk();
        Task<bool> UpdateConditions(bool condition);
    }

    public interface IClubService
    {
        Task<List<Club>> FetchClubs();
    }

    public interface IInjuryService
    {
        /// <summary>
        /// Overload without a description; AddInjury calls the overload that takes one.
        /// </summary>
        Task<Injury> ReportInjury(bool canPlay);
        Task<Injury> ReportInjury(bool canPlay, string description);
        Task<bool> EndInjury();
    }

    public interface IStoreService
    {
        Task LoadChildren<T>(T Model);
        Task Clear();
    }

    public interface IRpeService
    {
        /// <summary>
        /// Compares the advice for two scores. RpeScore uses it on ChangedRPEScore.OldScore and
        /// NewScore to decide whether to show the new advice.
        /// </summary>
        bool AdviceChanged(float oldScore, float newScore);
        string GetAdvice(float score);
        RpeState GetAdviceColor(float score);
        Color GetAdviceTextColor(float score);
        Task<List<WeekStress>> GetWeekStress();
        /// <summary>
        /// MainActivity calls this refresh for trainers, and RefreshData plus
        /// RefreshPlayerStressData for every other user type.
        /// </summary>
        Task<bool> RefreshTeamStressData();
        Task<bool> RefreshPlayerStressData();
        Task<List<RpeScore>> GetScoreOverview(Team team);
        Task<List<RpeScore>> GetScoresTrainer(int userId);
        Task<List<User>> GetTeamScoresTrainer();
        Task<List<User>> GetLastMatchScores();
        Task<bool> RefreshData();
        /// <summary>
        /// RpeScore treats a null insertedModel as a failed save. A non-null changeModel is checked
        /// with AdviceChanged.
        /// </summary>
        Task<(RpeScore insertedModel, ChangedRPEScore changeModel)> Submit(DateTime date, int score, int duration, string description, int? ID);
        /// <summary>
        /// RpeScore uses each entry's list index as the score value, so the order of this list
        /// fixes which number a title submits.
        /// </summary>
        List<RpeState> GetRange();
    }
}
