/*
 * Classifies where a point lies against a rectangle. Undefined (-2) and OutSide (-1) are negative
 * and Inside is 0. The edges are single bits, left 8, top 4, right 2 and bottom 1, and the corners
 * join two of them: TopLeft is 4 | 8 = 12.
 */
namespace Inkjet.Editing
{
    public enum BoundsPointRelation
    {
        Undefined = -2,
        OutSide,
        Inside,
        LeftEdge = 1 << 3,
        TopEdge = 1 << 2,
        RightEdge = 1 << 1,
        BottomEdge = 1 << 0,
        TopLeft = Inkjet.Editing.BoundsPointRelation.TopEdge | Inkjet.Editing.BoundsPointRelation.LeftEdge,
        BottomLeft = Inkjet.Editing.BoundsPointRelation.BottomEdge | Inkjet.Editing.BoundsPointRelation.LeftEdge,
        TopRight = Inkjet.Editing.BoundsPointRelation.TopEdge | Inkjet.Editing.BoundsPointRelation.RightEdge,
        BottomRight = Inkjet.Editing.BoundsPointRelation.BottomEdge | Inkjet.Editing.BoundsPointRelation.RightEdge
    }
}
