/*
 * Holds the authentication token and user id of a Flickr login; the parameterless constructor sets
 * both to empty strings.
 */
namespace Inkjet.Flickr
{
    public class FlickrSession
    {
        public FlickrSession()
            : this(string.Empty, string.Empty)
        { }

        public FlickrSession(string authenticationToken, string userId)
        {
            AuthenticationToken = authenticationToken;
            UserId = userId;
        }

        public string AuthenticationToken { get; set; }

        public string UserId { get; set; }
    }
}
