/*
 * Base for the API clients. It holds the base address and one cached HttpClient built on
 * AndroidClientHandler, and its ParseResponse turns a JSON body into an ApiResponse. Subclasses
 * send through GetClient with the timeout they need and pass the body text to ParseResponse.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using MijnSportpaspoort.Interfaces;
using Newtonsoft.Json.Linq;
using Xamarin.Android.Net;

namespace MijnSportpaspoort.Api
{
    public abstract class Client : IApiClient
    {
        /// <summary>
        /// Each instance reads this once from the MIJNSPORTPASPOORT_API environment variable and
        /// falls back to the built-in address when the variable is unset.
        /// </summary>
        private readonly string Host = Environment.GetEnvironmentVariable("MIJNSPORTPASPOORT_API") ?? "https://app-backend.example/api/"; 
        private HttpClient client; 
        public static string PrivacyURL = "https://app-website.example/privacy-policy/"; 
        
        public abstract Task<ApiResponse> Get(string resource);
        public abstract Task<ApiResponse> Post(string resource, FormUrlEncodedContent payload = null);
        public abstract Task<ApiResponse> Post(string resource, byte[] stream, string name, string filename = "file");
        public abstract Task<byte[]> GetData(string resource);
        
        /// <summary>
        /// Parse response 
        /// </summary>
        protected ApiResponse ParseResponse(string response)
        {
            try
            {
                var result = new ApiResponse
                    {Payload = JToken.Parse(response)};

                // Success needs a non-empty payload whose "success" field converts to true. A
                // missing field gives false.
                result.Success = result.Payload.HasValues &&
                                  result.Payload["success"] != null &&
                                  result.Payload["success"].ToObject<bool>();

                // An "error" field overrides success. For a JSON string its ToString is the bare
                // text, e.g. token_expired, which is the value ProtectedEndpointCaller matches.
                if (result.Payload["error"] != null)
                {
                    result.Success = false; 
                    result.ErrorMessage = result.Payload["error"].ToString(); 
                }

                return result; 
            }
            catch (Exception e)
            {
                // Invalid JSON, or indexing a payload that is not an object, ends up here as a
                // failed response holding the exception message.
                return new ApiResponse()
                {
                    Success = false,
                    ErrorMessage = e.Message
                };
            }
        }
        
        /// <summary>
        /// Get client 
        /// </summary>
        protected virtual HttpClient GetClient(float Timeout = 10f)
        {
            if (client == null)
            {
                var handler = new AndroidClientHandler();  

                client = new HttpClient(handler)
                {
                    Timeout = TimeSpan.FromSeconds(Timeout)
                };
            }

            // Only one HttpClient is cached, so a call with a different timeout (10 vs 60 seconds)
            // replaces it, and alternating timeouts build a new client each time.
            if (!client.Timeout.TotalSeconds.Equals(Timeout))
            {
                var handler = new AndroidClientHandler();  

                client = null;

                client = new HttpClient(handler)
                {
                    Timeout = TimeSpan.FromSeconds(Timeout)
                };
            }

            return client; 
        }

        public virtual string GetEndpoint(string resource)
        {
            // Plain concatenation: resource "refresh" gives Host + "refresh", so resources are
            // written without a leading slash when Host ends in one.
            return Host + resource;
        }
    }
}
