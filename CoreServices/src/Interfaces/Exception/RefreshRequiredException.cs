/*
 * Defines an exception type with no members of its own. Its three constructors pass the message
 * and inner exception straight on to System.Exception.
 */
using System;

namespace CoreServices.Interfaces.Exception
{
    public class RefreshRequiredException : System.Exception
    {
        public RefreshRequiredException() : base()
        {
        }

        public RefreshRequiredException(string message) : base(message)
        {
        }

        public RefreshRequiredException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
