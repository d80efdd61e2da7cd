/*
 * Declares an empty class with no members, state or behavior.
 */
namespace Inkjet.VideoPrinting
{
    public class PlaybackUtils
    {
               
    }
}
