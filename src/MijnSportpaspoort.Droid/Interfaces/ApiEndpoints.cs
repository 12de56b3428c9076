/*
 * Async contracts for the remote endpoints; DI binds each to a singleton class in Api.Endpoints.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MijnSportpaspoort.Api.Endpoints.CustomResponses;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Store.Models.Stress;

namespace MijnSportpaspoort.Interfaces.ApiEndpoints
{
    public interface IUser
    {
        Task<LoginResponse> Login(string username, string password);
        Task<bool> ForgotPassword(string username);
        /// <summary>
        /// The two Register overloads differ in their last argument: a trainer User in one, a list
        /// of training days in the other.
        /// </summary>
        Task<RegisterResponse> Register(User user, string password, Team team, User trainer);
        Task<RegisterResponse> Register(User user, string password, Team team, List<TrainingDay> trainingDays);
    }

    public interface IUserData
    {
        Task<bool> UploadAvatar(byte[] data);
        Task<byte[]> GetAvatar();
        /// <summary>
        /// Overload that takes an id; the parameterless GetAvatar passes none.
        /// </summary>
        Task<byte[]> GetAvatar(int id);
        Task<UserUpdateResponse> GetUserData();
        Task<UserUpdateResponse> Update(User user, string password, Team team, User trainer);
        Task<UserUpdateResponse> Update(User user, string password, Team team, List<TrainingDay> trainingDays);
        Task<bool> UpdateConditions(bool condition);
    }

    public interface IClubs
    {
        Task<List<Club>> GetClubs();
    }

    public interface IInjury
    {
        Task<Injury> ReportInjury(bool canPlay, string description);
        Task<Injury> EndInjury();
    }

    public interface IRpe
    {
        Task<List<WeekStress>> GetPlayerStress();
        Task<List<WeekStress>> GetTeamStress();
        Task<List<RpeScore>> All();
        /// <summary>
        /// ID is nullable; RpeScore submits with null.
        /// </summary>
        Task<RPEResponse> Submit(DateTime date, int score, int duration, string description, int? ID);
        Task<List<RpeScore>> Scores(int userId);
        /// <summary>
        /// Returns User objects rather than scores; PlayersRpeAdapter reads LastTraining from each
        /// one.
        /// </summary>
        Task<List<User>> TeamScores();
        Task<List<User>> GetLastMatchScores();
    }

    public interface IAuthenticatedUser
    {
        Task<string> RenewToken(User user);
    }
}
