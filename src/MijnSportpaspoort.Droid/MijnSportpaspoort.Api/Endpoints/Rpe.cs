/*
 * Wraps the RPE and training-stress endpoints. Each method passes a request lambda to the
 * protected endpoint caller, which supplies an authenticated client, then checks Success and one
 * payload key before deserializing that key. Player-side calls read the user's own stress and
 * scores and submit new or edited scores; the trainer routes read one player's scores, the team's
 * scores and the last match. Failures throw plain exceptions with fixed messages, so the server's
 * error text is kept only by Submit.
 */
using MijnSportpaspoort.Api.Endpoints.CustomResponses;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Store.Models.Stress;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MijnSportpaspoort.Api.Endpoints
{
    public class Rpe : BaseEndpoint, IRpe
    {
        private IProtectedEndpointCaller ProtectedCaller;

        public Rpe(IProtectedEndpointCaller caller)
        {
            this.ProtectedCaller = caller;
        }

        /// <summary>
        /// Returns the current user's stress as WeekStress entries from the "stress" key;
        /// GetTeamStress reads the same key from the team route.
        /// </summary>
        public async Task<List<WeekStress>> GetPlayerStress()
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                return Client.Get("user/rpe/player-stress");
            }));

            if (!response.Success || response.Payload["stress"] == null)
            {
                throw new Exception("Unable to fetch player stress");
            }

            return response.Payload["stress"].ToObject<List<WeekStress>>();
        }

        public async Task<List<WeekStress>> GetTeamStress()
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                return Client.Get("user/rpe/team-stress");
            }));

            if (!response.Success || response.Payload["stress"] == null)
            {
                throw new Exception("Unable to fetch all team stress");
            }

            return response.Payload["stress"].ToObject<List<WeekStress>>();
        }

        public async Task<List<RpeScore>> All()
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                return Client.Get("user/rpe/all");
            }));

            if (!response.Success || response.Payload["scores"] == null)
            {
                throw new Exception($"Unable to fetch all rpe score");
            }

            return response.Payload["scores"].ToObject<List<RpeScore>>();
        }

        /// <summary>
        /// Explicit interface implementation, so Submit can be called only through an IRpe
        /// reference, not through an Rpe variable. It posts to user/rpe/edit whether or not an ID
        /// is given.
        /// </summary>
        async Task<RPEResponse> IRpe.Submit(DateTime date, int score, int duration, string description, int? ID)
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                // The date is sent as zero-padded year-month-day with no time part. A null ID is
                // sent as an empty id field, while ID 42 is sent as "42".
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("day", date.ToString("yyyy-MM-dd")),
                    new KeyValuePair<string, string>("score", score.ToString()),
                    new KeyValuePair<string, string>("duration", duration.ToString()),
                    new KeyValuePair<string, string>("description", description),
                    new KeyValuePair<string, string>("id", ID.HasValue ? ID.Value.ToString() : string.Empty),
                });

                return Client.Post("user/rpe/edit", content);
            }
            ));

            // Only the "score" key decides success here; "give-advice" and "rpe" are read
            // afterwards.
            if (!response.Success || response.Payload["score"] == null)
            {
                throw new Exception($"Unable to submit rpe score: {response.ErrorMessage}");
            }

            RPEResponse rpeResponse = new RPEResponse()
            {
                GiveAdvice = response.Payload["give-advice"].ToObject<bool>(),
                Score = response.Payload["score"].ToObject<RpeScore>(),
            };

            // RPE stays null when the payload has no "rpe" key; a value such as 6.5 becomes 6.5f.
            rpeResponse.RPE = (response.Payload["rpe"] == null) ? (float?)null : response.Payload["rpe"].ToObject<float>();

            return rpeResponse;
        }

        /// <summary>
        /// Trainer view of one player's scores. userId goes into the path, so userId 12 requests
        /// user/rpe/trainer/all/12.
        /// </summary>
        public async Task<List<RpeScore>> Scores(int userId)
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                return Client.Get($"user/rpe/trainer/all/{userId}");
            }));

            if (!response.Success || response.Payload["scores"] == null)
            {
                throw new Exception("Unable to fetch all rpe score");
            }

            return response.Payload["scores"].ToObject<List<RpeScore>>();
        }

        /// <summary>
        /// Unlike Scores, this reads the "scores" key as a list of User objects rather than
        /// RpeScore items.
        /// </summary>
        public async Task<List<Store.Models.User>> TeamScores()
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                return Client.Get("user/rpe/trainer/all");
            }));

            if (!response.Success || response.Payload["scores"] == null)
            {
                throw new Exception("Unable to fetch all rpe score");
            }

            return response.Payload["scores"].ToObject<List<Store.Models.User>>();
        }

        /// <summary>
        /// Reads the same "scores" key as TeamScores, also as a list of User, but from the
        /// last-match route.
        /// </summary>
        public async Task<List<Store.Models.User>> GetLastMatchScores()
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                return Client.Get($"user/rpe/trainer/last-match");
            }));

            if (!response.Success || response.Payload["scores"] == null)
            {
                throw new Exception("Unable to fetch the last match scores");
            }

            return response.Payload["scores"].ToObject<List<Store.Models.User>>();
        }
    }
}
