// Stand-in for the backend's script service (instance/script_run): runs the posted Lua code with its
// "that" values in LuaCSharp, a Lua 5.2 interpreter in managed code, and answers what the script returns as JSON.
using System.Text.Json.Nodes;
using Lua;
using Lua.Standard;

namespace Quality.StandInServer
{
    public static partial class StandInServer
    {
        private const int DefaultScriptSeconds = 180;

        private static void MapScripts(RouteGroupBuilder api)
        {
            api.MapPost("/instance/script_run", async (HttpContext c) =>
            {
                var body = await ReadJson(c.Request);
                var code = body?["lua_code"]?.ToString();
                if (code == null)
                {
                    return Error(400, "The body holds no lua_code");
                }

                var seconds = int.TryParse(body["timeout"]?.ToString(), out var s) && s > 0 ? s : DefaultScriptSeconds;
                using var state = LuaState.Create();
                state.OpenBasicLibrary();
                state.OpenStringLibrary();
                state.OpenTableLibrary();
                state.OpenMathLibrary();
                var that = new LuaTable();
                foreach (var value in (body["that"] as JsonObject ?? new JsonObject()).Where(v => v.Value != null))
                {
                    that[value.Key] = value.Value.ToString();
                }

                state.Environment["that"] = that;
                using var timeout = CancellationTokenSource.CreateLinkedTokenSource(c.RequestAborted);
                timeout.CancelAfter(TimeSpan.FromSeconds(seconds));
                try
                {
                    var results = await state.DoStringAsync(code, "script_run", timeout.Token);
                    var result = results.Length == 0 ? null : ToJson(results[0]);
                    return result == null ? Results.Content("null", "application/json; charset=utf-8") : Json(result);
                }
                catch (OperationCanceledException)
                {
                    return Error(400, $"The script ran longer than {seconds} s");
                }
                catch (Exception e)
                {
                    return Error(400, e.Message);
                }
            });
        }

        /// <summary>A table whose keys are 1..n becomes an array, any other table an object.</summary>
        private static JsonNode ToJson(LuaValue value)
        {
            switch (value.Type)
            {
                case LuaValueType.Nil:
                    return null;
                case LuaValueType.Boolean:
                    return value.Read<bool>();
                case LuaValueType.Number:
                    return value.Read<double>();
                case LuaValueType.String:
                    return value.Read<string>();
                case LuaValueType.Table:
                    var table = value.Read<LuaTable>();
                    var pairs = table.ToList();
                    return pairs.Count > 0 && table.HashMapCount == 0
                        ? new JsonArray(pairs.Select(p => ToJson(p.Value)).ToArray())
                        : new JsonObject(pairs.Select(p => KeyValuePair.Create(p.Key.ToString(), ToJson(p.Value))));
                default:
                    return value.ToString();
            }
        }
    }
}
