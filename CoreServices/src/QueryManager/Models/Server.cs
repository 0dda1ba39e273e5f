/*
 * JSON model for a server entry: display name, API endpoint, key and instance.
 */
using Newtonsoft.Json;

namespace CoreServices.QueryManager.Models
{
    public class Server
    {
        [JsonProperty("nice_name")]
        public string niceName { get; set; }

        public string apiendpoint { get; set; }
        public string apikey { get; set; }
        public string instance { get; set; }
    }
}
