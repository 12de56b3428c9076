/*
 * Empty base class that endpoint classes such as AuthenticatedUser extend.
 */
namespace MijnSportpaspoort.Api.Endpoints
{
    public class BaseEndpoint
    {
    }
}
