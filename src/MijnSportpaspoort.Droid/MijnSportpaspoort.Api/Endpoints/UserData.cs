/*
 * Reads and changes the user's profile through the protected endpoint caller, whose request
 * lambdas receive an authenticated client. Avatar upload posts raw bytes, and avatar downloads
 * pass the caller's byte array straight back. Profile reads and updates all go through
 * ParseUpdateResponse, which builds a UserUpdateResponse with the user and an optional club.
 * Update has two forms, both posting to user/update: a player form with trainer, phone and
 * birthday, and a trainer form with training days as JSON.
 */
using MijnSportpaspoort.Api.Endpoints.CustomResponses;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Store.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MijnSportpaspoort.Api.Endpoints
{
    public class UserData : BaseEndpoint, IUserData
    {

        private IProtectedEndpointCaller ProtectedCaller;

        public UserData(IProtectedEndpointCaller caller)
        {
            this.ProtectedCaller = caller;
        }

        /// <summary>
        /// The lambda is async because the byte-array Post is awaited inside it. A failed upload
        /// throws, so a returned value is always true.
        /// </summary>
        public async Task<bool> UploadAvatar(byte[] data)
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent(async (IAuthenticatedApiClient Client) =>
            {
                return await Client.Post("user/avatar", data, "avatar", "file");
            }));

            if (!response.Success)
            {
                throw new Exception("Avatar did not upload successfully");
            }

            return response.Success;
        }

        /// <summary>
        /// Returns whatever byte array PerformDataCall yields; this method makes no success check
        /// of its own.
        /// </summary>
        public async Task<byte[]> GetAvatar()
        {
            return await ProtectedCaller.PerformDataCall(new DataCallerEvent(async (IAuthenticatedApiClient Client) =>
            {
                return await Client.GetData("user/avatar");
            }));
        }

        /// <summary>
        /// Fetches another user's avatar by ID in the path; id 7 requests user/7/avatar.
        /// </summary>
        public async Task<byte[]> GetAvatar(int id)
        {
            return await ProtectedCaller.PerformDataCall(new DataCallerEvent(async (IAuthenticatedApiClient Client) =>
            {
                return await Client.GetData($"user/{id}/avatar");
            }));
        }

        public async Task<UserUpdateResponse> GetUserData()
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                return Client.Get("user/info");
            }));

            return ParseUpdateResponse(response);
        }

        /// <summary>
        /// Every unsuccessful response becomes the same log-out message, whatever the cause. On
        /// success, the "user" key is deserialized and a "club" key is attached when present.
        /// </summary>
        private UserUpdateResponse ParseUpdateResponse(ApiResponse response)
        {
            if (!response.Success)
            {
                throw new Exception("User not found. Please log out");
            }

            try
            {
                UserUpdateResponse userResponse = new UserUpdateResponse()
                {
                    User = response.Payload["user"].ToObject<Store.Models.User>(),
                };
                if (response.Payload["club"] != null) userResponse.Club = response.Payload["club"].ToObject<Club>();
                return userResponse;
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Player update sends the same fields as player registration, minus type. team and trainer
        /// must be non-null for their IDs. The password field is always included, and a null
        /// Birthday sends a null birthday value.
        /// </summary>
        public async Task<UserUpdateResponse> Update(Store.Models.User user, string password, Team team, Store.Models.User trainer)
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("email", user.Email),
                    new KeyValuePair<string, string>("conditions", user.Conditions ? "1" : "0"),
                    new KeyValuePair<string, string>("password", password),
                    new KeyValuePair<string, string>("firstname", user.Firstname),
                    new KeyValuePair<string, string>("lastname", user.Lastname),
                    new KeyValuePair<string, string>("notify_physio", user.NotifyPhysio ? "1" : "0"),
                    new KeyValuePair<string, string>("birthday", user.Birthday?.ToString("yyyy-MM-dd")),
                    new KeyValuePair<string, string>("team_id", team.ID.ToString()),
                    new KeyValuePair<string, string>("trainer_id", trainer.ID.ToString()),
                    new KeyValuePair<string, string>("telephone", user.Telephone),
                });

                return Client.Post("user/update", content);
            }));


            return ParseUpdateResponse(response);
        }

        /// <summary>
        /// Trainer update builds conditions from an int, which gives the same "1" or "0" as the
        /// player form; training days go out as a Json.NET string.
        /// </summary>
        public async Task<UserUpdateResponse> Update(Store.Models.User user, string password, Team team, List<TrainingDay> trainingDays)
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("email", user.Email),
                    new KeyValuePair<string, string>("conditions", (user.Conditions ? 1 : 0).ToString()),
                    new KeyValuePair<string, string>("password", password),
                    new KeyValuePair<string, string>("firstname", user.Firstname),
                    new KeyValuePair<string, string>("lastname", user.Lastname),
                    new KeyValuePair<string, string>("team_id", team.ID.ToString()),
                    new KeyValuePair<string, string>("trainingdays", JsonConvert.SerializeObject(trainingDays)),
                });

                return Client.Post("user/update", content);
            }));


            return ParseUpdateResponse(response);
        }

        /// <summary>
        /// Unlike the other update calls, this returns the Success flag without throwing and
        /// ignores the payload.
        /// </summary>
        public async Task<bool> UpdateConditions(bool condition)
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("conditions", (condition ? 1 : 0).ToString()),
                });
                return Client.Post("user/update/conditions", content);
            }));

            return response.Success;
        }
    }
}
