/*
 * Login-shaped result for user info and updates, plus a players list.
 */
using MijnSportpaspoort.Store.Models;
using System.Collections.Generic;

namespace MijnSportpaspoort.Api.Endpoints.CustomResponses
{
    public class UserUpdateResponse : LoginResponse
    {
        public List<User> Players { get; set; }

    }
}
