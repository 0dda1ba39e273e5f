/*
 * Builds the JSON body for a Lua script run. It holds the "that" name/value pairs, an optional
 * "timeout" and the script text under "lua_code". Empty parts are left out.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelvoNia.Common.Extensions;

namespace VelvoNia.API.Client
{
    internal static class LuaRequestParser
    {
        private const string _defaultTimeout = "180";
        internal static string ParseToJson(ILuaRequest request)
        {
            var writer = new JTokenWriter();
            writer.WriteStartObject();
            // The "that" object is written only when there is at least one pair, each pair
            // becoming one string property.
            if (request.That.IsNotNullOrEmpty())
            {
                writer.WritePropertyName("that");
                writer.WriteStartObject();
                foreach (var that in request.That)
                {
                    writer.WritePropertyName(that.Item1);
                    writer.WriteValue(that.Item2);
                }
                writer.WriteEndObject();
            }

            // A timeout that is empty or equals _defaultTimeout is left out of the body; any other
            // value is sent as a string.
            if (request.Timeout.IsNot(_defaultTimeout) && request.Timeout.IsNotNullOrEmpty())
            {
                writer.WritePropertyName("timeout");
                writer.WriteValue(request.Timeout);
            }

            writer.WritePropertyName("lua_code");
            // Newlines are kept, so a "--" line comment in the script ends at the end
            // of its own line.
            writer.WriteValue(request.LuaCode.Replace("\r", string.Empty));
            writer.WriteEndObject();

            // Turns the token built by the writer into JSON text for ApiClient to send as the
            // request body.
            return writer.Token.ToString();
        }
    }
}
