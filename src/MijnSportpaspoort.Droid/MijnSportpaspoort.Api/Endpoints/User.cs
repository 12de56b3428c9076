/*
 * Handles login, password reset and registration by posting form data through the plain IApiClient
 * rather than the protected caller. Login and both registration forms read a user and its token
 * from the payload and attach an optional club. Registration shares that parsing in
 * ProcessRegisteredUser. The player form sends a trainer ID, the trainer form sends training days
 * as JSON, and the "type" field tells the two apart.
 */
using MijnSportpaspoort.Api.Endpoints.CustomResponses;
using MijnSportpaspoort.Exceptions;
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
    public class User : BaseEndpoint, IUser
    {
        protected IApiClient client;

        public User(IApiClient client)
        {
            this.client = client;
        }

        public async Task<LoginResponse> Login(string username, string password)
        {
            var response = await client.Post("login", new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("email", username),
                new KeyValuePair<string, string>("password", password)
            }));
            
            // Any failure, including a missing "user" key, surfaces as
            // InvalidCredentialsException, and the server's message is discarded.
            if (!response.Success || response.Payload["user"] == null)
            {
                throw new InvalidCredentialsException();
            }

            LoginResponse loginResponse = new LoginResponse()
            {
                User = response.Payload["user"].ToObject<Store.Models.User>(),
            };
            // The token sits beside "user" in the payload, not inside it, so it is copied onto the
            // deserialized user.
            loginResponse.User.Token = response.Payload["token"].ToString();
            // A missing "club" key leaves Club null, so callers must handle a user without a club.
            if (response.Payload["club"] != null) loginResponse.Club = response.Payload["club"].ToObject<Club>();
            return loginResponse;
        }
        
        /// <summary>
        /// Reports only the Success flag; a failed request gives false rather than an exception.
        /// </summary>
        public async Task<bool> ForgotPassword(string username)
        {
            var response = await client.Post("forgot-password", new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("email", username)
            }));

            return response.Success;
        }

        /// <summary>
        /// Player registration sends type "player" and booleans as "1" or "0". A null Birthday
        /// gives a null birthday value; a set one is formatted as zero-padded year-month-day. team
        /// and trainer must be non-null, because their IDs are read while building the form.
        /// </summary>
        public async Task<RegisterResponse> Register(Store.Models.User user, string password, Team team, Store.Models.User trainer)
        {
            var response = await client.Post("register", new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("type", "player"),
                new KeyValuePair<string, string>("conditions", user.Conditions ? "1" : "0"),
                new KeyValuePair<string, string>("email", user.Email),
                new KeyValuePair<string, string>("password", password),
                new KeyValuePair<string, string>("firstname", user.Firstname),
                new KeyValuePair<string, string>("lastname", user.Lastname),
                new KeyValuePair<string, string>("notify_physio", user.NotifyPhysio ? "1" : "0"),
                new KeyValuePair<string, string>("birthday", user.Birthday?.ToString("yyyy-MM-dd")),
                new KeyValuePair<string, string>("telephone", user.Telephone),
                new KeyValuePair<string, string>("team_id", team.ID.ToString()),
                new KeyValuePair<string, string>("trainer_id", trainer.ID.ToString()),
            }));

            return ProcessRegisteredUser(response);
        }

        /// <summary>
        /// Trainer registration sends type "trainer" with no phone, birthday or physio flag; the
        /// training days are serialized with Json.NET into one form field.
        /// </summary>
        public async Task<RegisterResponse> Register(Store.Models.User user, string password, Team team, List<TrainingDay> trainingDays)
        {
            var response = await client.Post("register", new FormUrlEncodedContent(new[]
            {
                new KeyValuePair<string, string>("type", "trainer"),
                new KeyValuePair<string, string>("conditions", user.Conditions ? "1" : "0"),
                new KeyValuePair<string, string>("email", user.Email),
                new KeyValuePair<string, string>("password", password),
                new KeyValuePair<string, string>("firstname", user.Firstname),
                new KeyValuePair<string, string>("lastname", user.Lastname),
                new KeyValuePair<string, string>("team_id", team.ID.ToString()),
                new KeyValuePair<string, string>("trainingdays", JsonConvert.SerializeObject(trainingDays)),
            }));

            return ProcessRegisteredUser(response);
        }

        /// <summary>
        /// Only the exact message "User already exists" maps to UserAlreadyExists. Any other
        /// failure, or success without a "user" key, throws a plain exception with the server's
        /// message. On success, the token and optional club are attached as in Login.
        /// </summary>
        private RegisterResponse ProcessRegisteredUser(ApiResponse response)
        {
            if (!response.Success || response.Payload["user"] == null)
            {
                if (response.ErrorMessage == "User already exists")
                {
                    throw new UserAlreadyExists();
                }
                throw new Exception(response.ErrorMessage);
            }

            RegisterResponse registerResponse = new RegisterResponse()
            {
                User = response.Payload["user"].ToObject<Store.Models.User>(),
            };
            registerResponse.User.Token = response.Payload["token"].ToString();
            if (response.Payload["club"] != null) registerResponse.Club = response.Payload["club"].ToObject<Club>();
            return registerResponse;
        }
    }
}
