/*
 * Lists the color effects; Editor drops a last filter set to None.
 */
namespace Inkjet.Editing
{
    public enum ColorEffect
    {
        None,
        BlackAndWhite,
        Sepia
    }
}
