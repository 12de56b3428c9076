/*
 * Unauthenticated client that sends GET and form POST requests to Host plus a resource path and
 * turns each JSON reply into an ApiResponse through the shared ParseResponse. Any exception,
 * whether from the network or a timeout, becomes a failed ApiResponse carrying the exception
 * message.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;


namespace MijnSportpaspoort.Api
{
    public class ApiClient : MijnSportpaspoort.Api.Client
    {
        public override async Task<ApiResponse> Get(string resource)
        {
            try
            {
                // GetStringAsync throws on a non-success status code, so an error body from the
                // server is never parsed here and the catch returns the exception message instead.
                var result = await GetClient().GetStringAsync(GetEndpoint(resource));

                return ParseResponse(result);
            }
            catch (Exception e)
            {
                return new ApiResponse()
                {
                    Success = false,
                    ErrorMessage = e.Message
                };
            }
        }

        public override async Task<ApiResponse> Post(string resource, FormUrlEncodedContent payload = null)
        {
            try
            {
                // Unlike Get, the body is read and parsed whatever the status code, so error JSON
                // from the server reaches ParseResponse.
                var response = await GetClient().PostAsync(GetEndpoint(resource), payload);

                var content = await response.Content.ReadAsStringAsync();

                return ParseResponse(content);
            }
            catch (Exception e)
            {
                return new ApiResponse()
                {
                    Success = false,
                    ErrorMessage = e.Message
                };
            }
        }
        
        public override Task<ApiResponse> Post(string resource, byte[] stream, string name, string filename = "file")
        {
            throw new Exception("Do not use this one!");
        }

        public override Task<byte[]> GetData(string resource)
        {
            throw new Exception("Do not use this one!");
        }
    }
}
