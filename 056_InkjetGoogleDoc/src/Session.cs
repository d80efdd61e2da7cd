/*
 * Holds a non-empty authentication token and username together. The constructor throws
 * ArgumentException, naming the offending parameter, when either is null or empty. The setters are
 * private, so the values cannot change after construction.
 */
using System;

namespace Inkjet.GoogleDoc
{
    public class Session
    {
        public Session(string authenticationToken, string username)
        {
            if (string.IsNullOrEmpty(authenticationToken))
            {
                throw new ArgumentException("authenticationToken can not be null or empty.", "authenticationToken");
            }
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentException("username can not be null or empty.", "username");
            }
            AuthenticationToken = authenticationToken;
            Username = username;
        }

        public string Username { get; private set; }
        public string AuthenticationToken { get; private set; }
    }
}
