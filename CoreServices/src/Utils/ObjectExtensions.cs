/*
 * Deep-copies objects by round-tripping them through Json.NET serialization, so only the members
 * the serializer writes survive.
 */
using Newtonsoft.Json;

namespace CoreServices.Utils
{
    public static class ObjectExtensions
    {
        public static object Clone(this object original)
        {
            var cloned = JsonConvert.SerializeObject(original);
            // With no target type, Json.NET returns a JObject, JArray or primitive rather than an
            // instance of the first type.
            return JsonConvert.DeserializeObject(cloned);
        }

        public static T Clone<T>(this object original)
        {
            var cloned = JsonConvert.SerializeObject(original);
            return JsonConvert.DeserializeObject<T>(cloned);
        }
    }
}
