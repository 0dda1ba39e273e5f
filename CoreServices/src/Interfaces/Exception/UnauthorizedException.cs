/*
 * Defines two exception types that differ only by type; each takes a message and adds nothing
 * else.
 */
using System;

namespace CoreServices.Interfaces.Exception
{
    public class SSOAuthorizationException : System.Exception
    {
        public SSOAuthorizationException(string message) : base(message)
        {
            
        }
    }

    public class UnauthorizedException : System.Exception
    {
        public UnauthorizedException(string message) : base(message)
        {
        
        }
    }
}
