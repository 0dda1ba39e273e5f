/*
 * Exception thrown by ApiClient for failed requests. It carries the HTTP method, the URI, the
 * status code and the response body, or the URI formatting error.
 */
using System;
using System.Net.Http;

namespace VelvoNia.API.Client
{
    public sealed class ApiException : Exception
    {
        private const int ServiceTemporaryUnavailable = 503;
        private const int ServiceTimeout = 504;

        public HttpMethod RequestMethod { get; }
        public Uri Uri { get; }
        public int StatusCode { get; }
        public string Content { get; }
        public string AdditionalMessage { get; }

        /// <summary>
        /// True only for 503 and 504, so callers can tell a temporary outage apart from a rejected
        /// request.
        /// </summary>
        public bool IsServerUnavailable => StatusCode == ServiceTimeout || StatusCode == ServiceTemporaryUnavailable;

        public ApiException(HttpMethod method, Uri apiPath, int responseCode, string message)
            : base(message)
        {
            RequestMethod = method;
            Uri = apiPath;
            StatusCode = responseCode;
            // The response body goes into the base message as well as both Content and
            // AdditionalMessage.
            Content = AdditionalMessage = message;
        }

        /// <summary>
        /// Used when the URI could not be built, so no request was sent and StatusCode stays 0.
        /// </summary>
        public ApiException(HttpMethod method, Uri apiPath, string message, UriFormatException uriFormatException)
            : base(message, uriFormatException)
        {
            RequestMethod = method;
            Uri = apiPath;
            Content = AdditionalMessage = message;
        }
    }
}
