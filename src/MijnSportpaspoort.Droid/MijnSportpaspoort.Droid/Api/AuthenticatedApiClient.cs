/*
 * Sends requests that carry a bearer token in the Authorization header, which BuildRequest adds on
 * each call from the token last stored with SetToken. The token lives on the instance, so every
 * later request uses whatever was set most recently. SetToken returns the client, so a caller can
 * set the token and hand the client on in one expression. JSON replies go through the shared
 * ParseResponse, while GetData returns raw bytes and uses null for any failure.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using Newtonsoft.Json;

namespace MijnSportpaspoort.Api
{
    public class AuthenticatedApiClient : Client, IAuthenticatedApiClient
    {
        /// <summary>
        /// Starts empty, so a request sent before SetToken carries just "Bearer " with no token.
        /// </summary>
        private string Token = "";

        public override async Task<ApiResponse> Get(string resource)
        {
            try
            {
                var response = await GetClient().SendAsync(BuildRequest(resource, HttpMethod.Get));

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

        public override async Task<ApiResponse> Post(string resource, FormUrlEncodedContent payload = null)
        {
            try
            {
                var request = BuildRequest(resource, HttpMethod.Post);

                if (payload != null)
                {
                    request.Content = payload;
                }

                // Form posts use a 60 second timeout. GetClient replaces the cached HttpClient
                // whenever this differs from the timeout of the previous call.
                var response = await GetClient(60).SendAsync(request);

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

        public IAuthenticatedApiClient SetToken(string token)
        {
            Token = token;

            return this;
        }

        private HttpRequestMessage BuildRequest(string resource, HttpMethod method)
        {
            var request = new HttpRequestMessage()
            {
                RequestUri = new Uri(GetEndpoint(resource)),
                Method = method,
            };

            // Set on each request, so the header follows the current Token even after GetClient
            // swaps the HttpClient.
            request.Headers.Add("Authorization", "Bearer " + Token);

            return request;
        }

        public override async Task<byte[]> GetData(string resource)
        {
            try
            {
                var respone = await GetClient(60).SendAsync(BuildRequest(resource, HttpMethod.Get));
                // A non-success status and any exception both give null, so a caller cannot tell
                // an expired token from a network error. ProtectedEndpointCaller treats null or
                // empty as a reason to refresh the token.
                if (!respone.IsSuccessStatusCode)
                {
                    return null;
                }

                using (System.IO.Stream Stream = await respone.Content.ReadAsStreamAsync())
                using (var MemoryStream = new MemoryStream())
                {
                    await Stream.CopyToAsync(MemoryStream);
                    return MemoryStream.ToArray();
                }
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public override async Task<ApiResponse> Post(string resource, byte[] stream, string name, string filename = "file")
        {
            try
            {
                var request = BuildRequest(resource, HttpMethod.Post);
                // The bytes go in as a single multipart part under the given field name and file
                // name, for example the default file name "file". The request is sent with the
                // default 10 second timeout.
                request.Content = new MultipartFormDataContent();
                ((MultipartFormDataContent)request.Content).Add(new ByteArrayContent(stream), name, filename);

                var response = await GetClient().SendAsync(request);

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
    }
}
