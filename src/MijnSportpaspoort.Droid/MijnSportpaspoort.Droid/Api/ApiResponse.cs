/*
 * Result of an API call: success flag, parsed JSON payload, error text.
 */
using Newtonsoft.Json.Linq;

namespace MijnSportpaspoort.Api
{
    public class ApiResponse
    {
        public bool Success { get; set; } = false;
        public JToken Payload { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
