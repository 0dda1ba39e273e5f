/*
 * Exception for a response that carries no content, with a public field where the response headers
 * can be attached.
 */
using System;
using System.Net.Http.Headers;

namespace CoreServices.RestServices
{
    public class NoContentException : Exception
    {
        public HttpHeaders Headers;

        public NoContentException(string message) : base(message)
        {
        }
    }
}
