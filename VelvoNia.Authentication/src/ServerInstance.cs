/*
 * Describes one server instance as read from JSON. The mapped properties have private setters that
 * the serializer fills, while Configuration has no mapping and is assigned afterwards by code
 * inside this assembly.
 */
using Newtonsoft.Json;

namespace VelvoNia.Authentication
{
    public sealed class ServerInstance
    {
        [JsonProperty("nice_name")] 
        public string Nicename { get; private set; }

        [JsonProperty("apiendpoint")]
        public string ApiUrl { get; private set; }

        [JsonProperty("apikey")] 
        public string ApiKey { get; private set; }

        [JsonProperty("instance")]
        public string Instance { get; private set; }

        public ServerConfigurationFlag Configuration { get; internal set; }
    }
}
