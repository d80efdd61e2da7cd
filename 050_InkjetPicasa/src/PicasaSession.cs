/*
 * Immutable pair of a Picasa authentication token and username that PicasaApplication creates
 * after a successful Login or ResumeSession; the constructor throws ArgumentException when either
 * value is null or empty.
 */
using System;

namespace Inkjet.Picasa
{
    public class PicasaSession
    {
        public PicasaSession(string authenticationToken, string username)
        {
            if( string.IsNullOrEmpty(authenticationToken ))
            {
                throw new ArgumentException("authenticationToken can not be null or empty.", "authenticationToken");
            }

            if( string.IsNullOrEmpty(username))
            {
                throw new ArgumentException("username can not be null or empty.", "username");
            }

            AuthenticationToken = authenticationToken;
            Username = username;
        }

        public string Username
        {
            get; private set;
        }

        public string AuthenticationToken
        {
            get; private set;
        }
    }
}
