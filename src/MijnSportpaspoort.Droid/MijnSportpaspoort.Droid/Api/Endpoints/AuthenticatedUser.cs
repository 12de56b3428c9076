/*
 * Asks the server for a new token. RenewToken sends the user's current token to "refresh" and
 * returns the "token" field, or null when the call fails or the reply carries no token.
 */
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Api.Endpoints
{
    public class AuthenticatedUser : BaseEndpoint, IAuthenticatedUser
    {
        private IAuthenticatedApiClient Client; 
     
        public AuthenticatedUser(IAuthenticatedApiClient client)
        {
            this.Client = client;
        }
        
        /// <summary>
        /// Renew token
        /// </summary>
        public async Task<string> RenewToken(Store.Models.User user)
        {
            this.Client.SetToken(user.Token);

            var reponse = await Client.Post("refresh");

            return reponse.Success ? reponse.Payload["token"]?.ToString() : null;

        }
    }
}
