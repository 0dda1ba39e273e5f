/*
 * Records the username that could not be found; the base message stays default.
 */
using System;

namespace CoreServices.Interfaces.Exception
{
    public class UserNotFoundException : System.Exception
    {
        public string Username { get; }

        public UserNotFoundException(string username)
        {
            Username = username;
        }
    }
}
