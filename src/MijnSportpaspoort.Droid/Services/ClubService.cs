/*
 * Downloads the club list and mirrors it into the local store, returning what was fetched.
 * FetchClubs removes each team's stored training days, replaces the clubs with their children,
 * then writes back the current user it read beforehand. Any failure or null reply yields an empty
 * list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Store.Models;
using SQLiteNetExtensionsAsync.Extensions;

namespace MijnSportpaspoort.Services
{
    public class ClubService : IClubService
    {
        IClubs ClubsEndpoint;
        IClubRepository ClubRepository;
        ITrainingDaysRepository TrainingDaysRepository;
        IUserRepository UserRepository;

        public ClubService(IClubs clubs, IClubRepository clubRepository, ITrainingDaysRepository trainingDaysRepository, IUserRepository userRepository)
        {
            ClubsEndpoint = clubs;
            ClubRepository = clubRepository;
            TrainingDaysRepository = trainingDaysRepository;
            UserRepository = userRepository;
        }

        public async Task<List<MijnSportpaspoort.Store.Models.Club>> FetchClubs()
        {
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the repository calls
                // below continue there.
                var Clubs = await ClubsEndpoint.GetClubs().ConfigureAwait(true);
                if (Clubs != null)
                {
                    foreach (Club club in Clubs)
                    {
                        // Training days are removed before the insert, so days the server no
                        // longer lists do not linger in the store; teams without a list are
                        // skipped.
                        if (club.Teams != null)
                            await TrainingDaysRepository.DeleteFromTeams(club.Teams);
                    }
                    // Read before the replace because club children include User objects (physio
                    // practice, trainers) that the cascade writes into the same table; writing
                    // this saved user back afterwards restores its stored row, token included.
                    var CurrentUser = await UserRepository.CurrentUser();
                    await ClubRepository.InsertOrReplaceWithChildren(Clubs);

                    if (CurrentUser != null)
                    {
                        await UserRepository.Insert(CurrentUser);
                    }

                    return Clubs;
                }
                else
                {
                    return new List<Club>();
                }
            }
            catch (System.Exception)
            {
                // Failures look the same to callers as an empty server reply.
                return new List<Club>();
            }
        }
    }
}
