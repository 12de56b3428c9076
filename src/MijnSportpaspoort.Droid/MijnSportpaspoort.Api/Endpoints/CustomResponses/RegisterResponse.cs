/*
 * Registration result, with the same user and club shape as login.
 */
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Api.Endpoints.CustomResponses
{
    public class RegisterResponse : LoginResponse
    {
    }
}
