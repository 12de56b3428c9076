/*
 * Runs an API call for the current user. When the reply shows an expired token, it renews the
 * token once, saves it with the user and repeats the call. The caller delegate receives the
 * authenticated client already set to the user's token, so the same delegate serves both attempts.
 * If renewal fails, UnableToRefreshToken is thrown, and a second failed attempt is returned as it
 * is.
 */
using System;
using System.Threading.Tasks;
using MijnSportpaspoort.Exceptions;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Api
{
    public class ProtectedEndpointCaller : IProtectedEndpointCaller
    {
        private IAuthenticatedApiClient Client;
        private IUserRepository UserRepository;
        private IAuthenticatedUser AuthenticatedUser;
        private readonly string TokenExpiredError = "token_expired";
        
        public ProtectedEndpointCaller(IAuthenticatedApiClient client, IUserRepository userRepository, IAuthenticatedUser authenticatedUser)
        {
            Client = client;
            UserRepository = userRepository;
            AuthenticatedUser = authenticatedUser;
        }

        public async Task<byte[]> PerformDataCall(DataCallerEvent caller)
        {
            var user = await UserRepository.CurrentUser();

            var response = await caller(Client.SetToken(user.Token));

            // GetData reports every failure as null, so any missing or empty result triggers a
            // refresh here, not only an expired token.
            if (response == null || response.Length == 0)
            {
                var suc = await DoTokenRefresh(user);

                if (!suc)
                {
                    throw new UnableToRefreshToken("Unable to refresh token for user " + user.Email);
                }

                // DoTokenRefresh replaced user.Token in place, so this retry sends the new token.
                response = await caller(Client.SetToken(user.Token));
            }

            return response;
        }
        
        public async Task<ApiResponse> PerformCall(CallerEvent caller)
        {
            var user = await UserRepository.CurrentUser();

            var response = await caller(Client.SetToken(user.Token));

            // Only the exact token_expired error text triggers a refresh. Other failures go
            // straight back to the caller.
            if (!response.Success && response.ErrorMessage == TokenExpiredError)
            {
                var suc = await DoTokenRefresh(user);

                if (!suc)
                {
                    throw new UnableToRefreshToken("Unable to refresh token for user " + user.Email);
                }

                response = await caller(Client.SetToken(user.Token));
            }

            return response;
        }

        private async Task<bool> DoTokenRefresh(User user)
        {
            var token = await AuthenticatedUser.RenewToken(user); 
                    
            if (string.IsNullOrEmpty(token))
            {
                return false; 
            }

            // Updating the user object and storing it keeps the new token for later calls as well
            // as for this retry.
            user.Token = token;

            await UserRepository.Insert(user);

            return true;
        }
    }
}
