/*
 * IModel, ICurrentUser and IStore are member-less marker interfaces. IApiClient wraps
 * resource-based HTTP calls. The two delegates let IProtectedEndpointCaller run a caller-supplied
 * request against an authenticated client.
 */
using System.Net.Http;
using System.Threading.Tasks;
using MijnSportpaspoort.Api;

namespace MijnSportpaspoort.Interfaces
{
    public interface IModel
    {
    }

    public interface ICurrentUser
    {
    }

    public interface IStore
    {
    }

    public interface IApiClient
    {
        Task<ApiResponse> Get(string resource);
        Task<ApiResponse> Post(string resource, FormUrlEncodedContent payload = null);
        Task<ApiResponse> Post(string resource, byte[] stream, string name, string filename = "file");
        Task<byte[]> GetData(string resource);
        string GetEndpoint(string resource);
    }

    public interface IAuthenticatedApiClient : IApiClient
    {
        /// <summary>
        /// Returns the client itself so a token can be set and a call made in one chain.
        /// </summary>
        IAuthenticatedApiClient SetToken(string token);
    }

    public delegate Task<ApiResponse> CallerEvent(IAuthenticatedApiClient client);

    public delegate Task<byte[]> DataCallerEvent(IAuthenticatedApiClient client);

    public interface IProtectedEndpointCaller
    {
        Task<ApiResponse> PerformCall(CallerEvent caller);
        Task<byte[]> PerformDataCall(DataCallerEvent caller);
    }
}
