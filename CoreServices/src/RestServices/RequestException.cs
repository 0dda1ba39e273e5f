/*
 * Exception for a failed request that always holds an HttpResponseMessage, so
 * ResposnsMessage.StatusCode can be read without a null check.
 */
using System;
using System.Net;
using System.Net.Http;

namespace CoreServices.RestServices
{
    public class RequestException : Exception
    {
        public HttpResponseMessage ResposnsMessage;

        public RequestException(string message)
            :base(message)
        {
            // A new HttpResponseMessage defaults to status 200 OK, so that is what this
            // constructor reports.
            ResposnsMessage = new HttpResponseMessage();
        }

        public RequestException(string message, HttpStatusCode statusCode)
            : base(message)
        {
            ResposnsMessage = new HttpResponseMessage() { StatusCode = statusCode };
        }
    }
}
