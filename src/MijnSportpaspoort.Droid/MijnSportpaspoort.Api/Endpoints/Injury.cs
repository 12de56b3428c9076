/*
 * Reports and ends a user's injury through the protected endpoint caller, which hands each request
 * lambda an authenticated client. Both calls post to an injury route and deserialize the "injury"
 * object from the payload. A failed call or a missing injury key throws. Reporting maps the
 * server's open-injury message to its own exception type, so callers can tell that case apart from
 * other failures.
 */
using MijnSportpaspoort.Exceptions;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Store.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace MijnSportpaspoort.Api.Endpoints
{
    public class Injury : BaseEndpoint, IInjury
    {
        private IProtectedEndpointCaller ProtectedCaller;

        /// <summary>
        /// Matched as a substring of the server's error message, so extra text around it still
        /// triggers UserAlreadyHasInjury.
        /// </summary>
        private readonly string ContainsInjury = "This user already has an open injury";

        public Injury(IProtectedEndpointCaller caller)
        {
            ProtectedCaller = caller;
        }

        public async Task<Store.Models.Injury> ReportInjury(bool canPlay, string description)
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                // canPlay is sent as "1" or "0", not as true or false.
                var content = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("can_play", canPlay ? "1" : "0"),
                    new KeyValuePair<string, string>("description", description),
                });

                return Client.Post("user/injury/report", content);
            }));

            if (!response.Success || response.Payload["injury"] == null)
            {
                if (response.ErrorMessage.Contains(ContainsInjury))
                {
                    throw new UserAlreadyHasInjury();
                }
                throw new Exception(response.ErrorMessage);
            }

            return response.Payload["injury"].ToObject<Store.Models.Injury>();
        }

        public async Task<Store.Models.Injury> EndInjury()
        {
            var response = await ProtectedCaller.PerformCall(new CallerEvent((IAuthenticatedApiClient Client) =>
            {
                // Ending an injury sends no body; the null is typed so that the form-content Post
                // overload is chosen.
                return Client.Post("user/injury/end", (FormUrlEncodedContent)null);
            }));

            if (!response.Success || response.Payload["injury"] == null)
            {
                throw new Exception(response.ErrorMessage);
            }

            return response.Payload["injury"].ToObject<Store.Models.Injury>();
        }
    }
}
