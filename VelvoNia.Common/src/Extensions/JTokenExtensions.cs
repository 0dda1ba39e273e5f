/*
 * Throws the caller-built exception when a JSON token lacks a property; a property holding JSON
 * null is still a JValue and counts as present.
 */
using Newtonsoft.Json.Linq;
using System;


namespace VelvoNia.Common.Extensions
{
    public static class JTokenExtensions
    {
        public static void ThrowIfNotContinas(this JToken token, string property, Func<string, Exception> createException)
        {
            if (token[property] is null)
            {
                throw createException(property);
            }
        }
    }
}
