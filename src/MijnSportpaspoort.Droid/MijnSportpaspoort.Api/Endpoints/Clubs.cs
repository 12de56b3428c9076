/*
 * Fetches the club list from the "clubs" endpoint through the plain IApiClient rather than the
 * protected caller. A failed call or a missing clubs key becomes an exception.
 */
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Store.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MijnSportpaspoort.Api.Endpoints
{
    public class Clubs : BaseEndpoint, IClubs
    {
        protected IApiClient client;

        public Clubs(IApiClient client)
        {
            this.client = client;
        }

        public async Task<List<Club>> GetClubs()
        {
            var response = await client.Get("clubs");

            // A missing "clubs" key counts as failure even when Success is true; the exception
            // then carries whatever ErrorMessage the response holds.
            if (!response.Success || response.Payload["clubs"] == null)
            {
                throw new Exception(response.ErrorMessage);
            }

            return response.Payload["clubs"].ToObject<List<Club>>();
        }
    }
}
