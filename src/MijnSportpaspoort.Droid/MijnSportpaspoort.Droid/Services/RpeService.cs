/*
 * Gathers the RPE features. It maps a float score to advice text and colours, refreshes the local
 * score and week-stress stores from the RPE endpoint, builds the player's score overview and
 * submits new scores. In Submit these meet: the endpoint result is added to the stored scores and,
 * when the server asks for advice, also updates the user's saved RPE. Submit returns the old and
 * new values so a caller can compare them with AdviceChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MijnSportpaspoort.Api.Endpoints.CustomResponses;
using MijnSportpaspoort.Exceptions;
using MijnSportpaspoort.Extensions;
using MijnSportpaspoort.Helpers;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Repositories.WeekStress;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Services.Rpe;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Store.Models.Stress;
using Newtonsoft.Json.Linq;
using Sentry;
using Color = MijnSportpaspoort.Helpers.Color;

namespace MijnSportpaspoort.Services
{
    public class RpeService : IRpeService
    {
        private IRpe RpeEndpoint;
        private IRpeRepository RpeRepository;
        private ITrainingDaysRepository TrainingDaysRepository;
        private IWeekStressRepository WeekStressRepository;
        private IUserRepository UserRepository;

        public RpeService(IRpe rpeEndpoint, IRpeRepository rpeRepository, ITrainingDaysRepository trainingDaysRepository, IWeekStressRepository weekStressRepository, IUserRepository userRepository)
        {
            RpeEndpoint = rpeEndpoint;
            RpeRepository = rpeRepository;
            TrainingDaysRepository = trainingDaysRepository;
            WeekStressRepository = weekStressRepository;
            UserRepository = userRepository;
        }

        /// <summary>
        /// Compares GetAdvice's five bands, not GetAdviceColor's three. Scores of 1.8 and 2.0 fall
        /// in different advice bands and count as changed, even though both get the orange colour.
        /// </summary>
        public bool AdviceChanged(float oldScore, float newScore)
        {
            return GetAdvice(oldScore) != GetAdvice(newScore);
        }

        public string GetAdvice(float score)
        {
            // The bands are below 1.7, 1.7 to 1.9, 1.9 to 2.1, 2.1 to 2.2, and 2.2 or more (NaN
            // included) in the default. The float is widened to double, so a score of 1.9f (about
            // 1.8999999762) still falls in the 1.7 to 1.9 band.
            switch (score)
            {
                case float x when (x < 1.7):
                    return "Heel mooi! Je ervaren mate van inspanning bevindt zich in de ideale zone.";
                case float x when (x >= 1.7 && x < 1.9):
                    return "De score geeft aan dat je een licht verhoogt risico loopt op overbelasting. Geen noodzaak tot zorgen, maar wees alert.";
                case float x when (x >= 1.9 && x < 2.1):
                    return "De EMI-score is dusdanig verhoogt dat je een gematigd verhoogt risico loopt op een overbelastingblessure.";
                case float x when (x >= 2.1 && x < 2.2):
                    return "De EMI-score laat een sterk verhoogt risico zien voor overbelasting. Ga in gesprek wanneer je pijntjes of vermoeidheid ervaart na of tijdens de inspanning.";
                default:
                    return "Zeer sterk verhoogt risico. Communiceer met de staf als er lichamelijke klachten zijn.";
            }
        }

        public RpeState GetAdviceColor(float score)
        {
            // Three states from the same thresholds: green below 1.7, orange from 1.7 to below
            // 2.1, red otherwise. For example, 2.15 is "Klachten" here but the fourth advice band
            // in GetAdvice.
            switch (score)
            {
                case float x when (x < 1.7):
                    return new RpeState(new Color(0, 187, 0), "Goed");
                case float x when(x >= 1.7 && x < 2.1):
                    return new RpeState(new Color(217, 130, 0), "Minder");
                default:
                    return new RpeState(new Color(199, 0, 0), "Klachten"); 
            }
        }

        public Color GetAdviceTextColor(float score)
        {
            switch (score)
            {
                case float x when (x < 1.7):
                    return new Color(255, 255, 255);
                case float x when (x >= 1.7 && x < 2.1):
                    return new Color(255, 255, 255);
                default:
                    return new Color(255, 255, 255);
            }
        }

        public async Task<List<WeekStress>> GetWeekStress()
        {
            return await WeekStressRepository.All();
        }

        public async Task<bool> RefreshTeamStressData()
        {
            var stress = await RpeEndpoint.GetTeamStress();

            // A null or empty reply leaves the stored week stress untouched and returns false.
            if (stress == null || stress.Count == 0)
            {
                return false;
            }

            await WeekStressRepository.Rebuild(stress);
            
            return true;
        }
        
        public async Task<bool> RefreshPlayerStressData()
        {
            var stress = await RpeEndpoint.GetPlayerStress();

            if (stress == null || stress.Count == 0)
            {
                return false;
            }

            // Writes into the same WeekStressRepository as RefreshTeamStressData, so what
            // GetWeekStress returns depends on the last Rebuild.
            await WeekStressRepository.Rebuild(stress);
            
            return true;
        }

        /// <summary>
        /// Get a list with all RPE scores. 
        /// </summary>
        public async Task<List<RpeScore>> GetScoreOverview(Team team)
        {
            var range = await RpeRepository.GetDateRange();
            var rpeScores = await RpeRepository.All();
            var days = await TrainingDaysRepository.GetDaysFromTeam(team);

            // The builder removes matched entries from rpeScores while it runs and yields dates in
            // ascending order. The sort then puts the newest first.
            var listBuilder = new ContinuesRpeScoreListBuilder(range, rpeScores, days);
            var result = listBuilder.Build();
            var sortedList = result.OrderByDescending(m => m.Date);

            return sortedList.ToList();
        }
        
        /// <summary>
        /// Get a list with all RPE scores. 
        /// </summary>
        public async Task<List<RpeScore>> GetScoresTrainer(int userId)
        {
            return await RpeEndpoint.Scores(userId);
        }
        
        /// <summary>
        /// Get a list with all RPE scores. 
        /// </summary>
        public async Task<List<User>> GetTeamScoresTrainer()
        {
            return await RpeEndpoint.TeamScores();
        }
        
        public async Task<List<User>> GetLastMatchScores()
        {
            return await RpeEndpoint.GetLastMatchScores();
        }

        public async Task<bool> RefreshData()
        {
            try
            {
                var rpeScores = await RpeEndpoint.All();

                // A null list becomes an exception so the catch reports false, while an empty list
                // still goes to Rebuild.
                if (rpeScores == null)
                    throw new Exception("List with scores is empty");

                await RpeRepository.Rebuild(rpeScores);
                
                return true; 
            }
            catch (Exception e)
            {
                // Any failure from the endpoint or the repository is swallowed and reported only
                // as false.
                return false; 
            }
        }

        /// <summary>
        /// Submit method
        /// </summary>
        public async Task<(RpeScore insertedModel, ChangedRPEScore changeModel)> Submit(DateTime date, int score,
            int duration, string description, int? ID)
        {
            try
            {
                var rpe =  await RpeEndpoint.Submit(date, score, duration, description, ID);

                // A null result is turned into an exception, so it goes through the same Sentry
                // reporting and (null, null) return as other failures.
                if (rpe == null)
                    throw new Exception("Rpe Model is empty");

                ChangedRPEScore Change = null;
                
                // The user's stored RPE is touched and a ChangedRPEScore built only when the
                // server sets GiveAdvice. Otherwise the second tuple item is null.
                if (rpe.GiveAdvice)
                {
                    var user = await UserRepository.CurrentUser();
                    // Missing values count as 0. With user.Rpe 1.8 and rpe.RPE 2.0 the change is
                    // (1.8, 2.0). With rpe.RPE null it is (1.8, 0), while user.Rpe stays 1.8.
                    Change = new ChangedRPEScore()
                    {
                        NewScore = rpe.RPE ?? 0, 
                        OldScore = user.Rpe ?? 0
                    };

                    user.Rpe = rpe.RPE ?? user.Rpe ?? 0;
                    
                    await UserRepository.Insert(user);
                }
                
            
                // Runs after the user is saved, so if this insert throws, the new user RPE is kept
                // but the call still returns (null, null).
                await RpeRepository.Insert(rpe.Score);

                return (rpe.Score, Change);
            }
            catch (Exception e)
            {
                SentrySdk.CaptureException(e);

                // The message carries date, score and duration, and leaves out the description.
                SentrySdk.CaptureMessage("SERVICE submit: " + date + " " + score + " " + duration);
                
                return (null, null); 
            }
        }

        /// <summary>
        /// Get RPE ranges
        /// </summary>
        public List<RpeState> GetRange()
        {
            // Eleven states in a fixed order, from "Rust / Niet gespeeld" at position 0 to
            // "Maximaal" at position 10. Several titles repeat with different colours, so only the
            // position tells them apart.
            return new List<RpeState>()
            {
                new RpeState(new Color(255, 255, 255), "Rust / Niet gespeeld"),
                new RpeState(new Color(255, 255, 255), "Zeer rustig"),
                new RpeState(new Color(204, 255, 154), "Zeer rustig"),
                new RpeState(new Color(146, 208, 79), "Redelijk"),
                new RpeState(new Color(1, 176, 81), "Redelijk"),
                new RpeState(new Color(255, 255, 1), "Zwaar"),
                new RpeState(new Color(255, 204, 0), "Zwaar"),
                new RpeState(new Color(252, 155, 52), "Zeer zwaar"),
                new RpeState(new Color(255, 101, 1), "Zeer zwaar"),
                new RpeState(new Color(254, 51, 0), "Zeer zwaar"),
                new RpeState(new Color(251, 1, 3), "Maximaal"),
            };
        }
    }

    /// <summary>
    /// Old and new user RPE that Submit returns when advice applies, with missing values stored as
    /// 0.
    /// </summary>
    public class ChangedRPEScore
    {
        public float OldScore { get; set; }
        public float NewScore { get; set; }
    }

    /// <summary>
    /// A colour and label pair. Both are set only through the constructor.
    /// </summary>
    public class RpeState
    {
        public Color Color { get; private set; }
        public string Title { get; private set; }

        public RpeState(Color color, string title)
        {
            Color = color; 
            Title = title;
        }
    }
}
