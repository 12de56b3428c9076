/*
 * Holds the user, carrying its token, and the optional club returned by login.
 */
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Api.Endpoints.CustomResponses
{
    public class LoginResponse
    {
        public Store.Models.User User { get; set; }

        public Club Club { get; set; }
    }
}
