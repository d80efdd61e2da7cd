/*
 * Two print modes, one for pictures and one for documents.
 */
namespace Inkjet.Printing
{
    public enum PrintMode
    {
        Picture,
        Document,        
    }
}
