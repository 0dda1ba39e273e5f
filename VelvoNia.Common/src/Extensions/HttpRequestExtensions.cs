/*
 * Stores and reads a per-request timeout in HttpRequestMessage.Properties under a fixed key, so
 * code that later handles the request can read it back.
 */
using System;
using System.Net.Http;

namespace VelvoNia.Common.Extensions
{
    public static class HttpRequestExtensions
    {
        private static string TimeoutPropertyKey = "RequestTimeout";

        public static void SetTimeout(this HttpRequestMessage request, TimeSpan? timeout)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Storing null records the key with a null value, and GetTimeout then returns null.
            request.Properties[TimeoutPropertyKey] = timeout;
        }

        public static TimeSpan? GetTimeout(this HttpRequestMessage request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // A missing key, a null value or a value of any other type all yield null.
            if (request.Properties.TryGetValue(TimeoutPropertyKey, out var result) && result is TimeSpan time)
                return time;

            return null;
        }
    }
}
