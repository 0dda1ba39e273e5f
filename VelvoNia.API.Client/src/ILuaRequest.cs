/*
 * Describes a Lua script request: its name, code, timeout and That pairs.
 */
using System.Collections.Generic;

namespace VelvoNia.API.Client
{
    public interface ILuaRequest
    {
        string Name { get; }
        IReadOnlyList<(string, string)> That { get; }
        string LuaCode { get; }
        string Timeout { get; }
    }
}
