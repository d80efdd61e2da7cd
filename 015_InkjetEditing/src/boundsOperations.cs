/*
 * Hit-tests, moves, rotates and resizes a rectangle held in a Bounds object that is drawn turned
 * by RotateAngle about its centre, while keeping all four turned corners inside the area MaxBounds
 * divided by OperationRatio. GetPointRelation classifies a zoomed screen point as inside, outside,
 * on an edge or on a corner of that rectangle. Move, Rotate and Resize each try the full change on
 * a clone first. When the full change would push a corner out, they binary-search whole-unit steps
 * between no change and the requested change for the largest one that still fits, then write the
 * result into the caller's Bounds and return whether anything changed. CheckBoundary is the shared
 * test and also leaves the corners it computed in the instance's corner fields, which the public
 * methods copy into the Bounds, so the corners written back come from whichever rectangle
 * CheckBoundary tested last.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Inkjet.Core.Media;
using CommonControls.Utility;
using Inkjet.Diagnostics.Logging;


namespace Inkjet.Editing
{
    /// <summary>
    /// Each public operation takes the Bounds to change as an argument; the only state the instance
    /// keeps is the corner set left by the last CheckBoundary call.
    /// </summary>
    public class BoundsOperations
    {
        /// <summary>
        /// The edges a resize moves (the direction bits Resize tests); a corner combines two.
        /// </summary>
        [Flags]
        public enum ResizeDirection
        {
            /// <summary>
            /// Bit 1 as DoResize reads it: the bottom edge moves and the height grows by
            /// verticalChange (the change is negated there), e.g. verticalChange 5 on height 20
            /// gives 25.
            /// </summary>
            VerticalDown = 1,
            /// <summary>
            /// Bit 2: the right edge moves and the width grows by horizontalChange; Resize and
            /// DoResize also test bits 4 and 8 as plain numbers, which move the top and left edges
            /// and shrink the box for a positive change.
            /// </summary>
            HorizonRight = 2,
        }

        /// <summary>
        /// Turned corners computed by the latest CheckBoundary call, stored even when that check
        /// fails; Move, Rotate and Resize copy m_LeftTop and m_LeftBottom into the render corners,
        /// and GetCornerPoints copies all four into the Bounds.
        /// </summary>
        private PointF m_LeftTop = new PointF();
        private PointF m_LeftBottom = new PointF();
        private PointF m_RightTop = new PointF();
        private PointF m_RightBottom = new PointF();
        /// <summary>
        /// Hit-test margin in screen pixels; GetPointRelation divides it by the zoom ratio, so at
        /// zoom 2 a point must lie within 1.5 units of an edge line. Doubled and unscaled (6) it is
        /// also the side length below which corner hits fall back to edges.
        /// </summary>
        private const int m_EdgeMargin = 3;

        #region Calculation of bounds node relation

        /// <summary>
        /// Compares the unzoomed point, after AxisUtility.DoPointTransform with the bounds' origin
        /// and angle, against bounds.Rectangle. A band edgeMargin wide on each side of the border
        /// counts as the border, anything further in is Inside and anything further out is OutSide.
        /// Corners are reported only when neither side of CurrentBounds is below 6 units.
        /// </summary>
        public BoundsPointRelation GetPointRelation(PointF point, float zoomRatio,Bounds bounds)
        {
            // Dividing by zoomRatio turns a screen position into rectangle units, e.g. screen
            // (200,100) at zoom 2 becomes (100,50).
            point.X /= zoomRatio;
            point.Y /= zoomRatio;
            PointF rotatePoint = AxisUtility.DoPointTransform(point, bounds.OriginalPosition, (float)bounds.RotateAngle);

            float edgeMargin = (float)m_EdgeMargin / zoomRatio;
            // A point contained in the rectangle resized by -edgeMargin is reported as Inside
            // before any edge test runs.
            RectangleF tempRect = RectangleUtilities.ResizeRectangle(bounds.Rectangle, -edgeMargin);
            if (tempRect.Contains(rotatePoint)) { return BoundsPointRelation.Inside; }
            tempRect = RectangleUtilities.ResizeRectangle(bounds.Rectangle, edgeMargin);
            // A point outside the rectangle resized by +edgeMargin is OutSide; what remains lies
            // between the two resized rectangles.
            if (!tempRect.Contains(rotatePoint)) { return BoundsPointRelation.OutSide; }

            // It is a special case design for this case
            if ((bounds.CurrentBounds.Width <= m_EdgeMargin*2) 
                && (bounds.CurrentBounds.Height <= m_EdgeMargin*2))
            {
                // When both sides of CurrentBounds are 6 units or less, every border hit is
                // reported as LeftEdge; the 6 is compared with CurrentBounds directly, not scaled
                // by zoom, so a 5x5 box behaves this way at any zoom.
                return BoundsPointRelation.LeftEdge;
            }

            // Each flag means the point lies within edgeMargin of that side's line. Top and bottom
            // can both be true on a short box; in that case top is tested first and wins, and left
            // likewise wins over right.
            bool top = (Math.Abs(rotatePoint.Y - bounds.Rectangle.Top) <= edgeMargin);
            bool bottom = (Math.Abs(rotatePoint.Y - bounds.Rectangle.Bottom) <= edgeMargin);
            bool left = (Math.Abs(rotatePoint.X - bounds.Rectangle.Left) <= edgeMargin);
            bool right = (Math.Abs(rotatePoint.X - bounds.Rectangle.Right) <= edgeMargin);

            #region "TopEdge"
            // Top band: a corner is returned only when neither side is below 6. A width below 6
            // falls back to TopEdge, otherwise a height below 6 falls back to LeftEdge; e.g. width
            // 4, height 50, point near the top-left gives TopEdge.
            if (top)
            {
                if (left)
                {
                    if (bounds.CurrentBounds.Width < m_EdgeMargin*2)
                    {
                        return BoundsPointRelation.TopEdge;
                    }
                    else if (bounds.CurrentBounds.Height < m_EdgeMargin*2)
                    {
                        return BoundsPointRelation.LeftEdge;
                    }
                    else
                    { 
                        return BoundsPointRelation.TopLeft; 
                    }
                }

                else if (right)
                {
                    // Same rule at the top-right: a narrow width gives TopEdge, a short height
                    // gives RightEdge.
                    if (bounds.CurrentBounds.Width < m_EdgeMargin*2)
                    {
                        return BoundsPointRelation.TopEdge;
                    }
                    if (bounds.CurrentBounds.Height < m_EdgeMargin*2)
                    {
                        return BoundsPointRelation.RightEdge;
                    }
                    else
                    { 
                        return BoundsPointRelation.TopRight; 
                    }
                }

                else { return BoundsPointRelation.TopEdge; }
            }
            #endregion
            #region "BottomEdge"
            else if (bottom)
            {
                // The bottom band mirrors the top: a narrow width falls back to BottomEdge, a
                // short height to LeftEdge or RightEdge.
                if (left)
                {
                    if (bounds.CurrentBounds.Width < m_EdgeMargin*2)
                    {
                        return BoundsPointRelation.BottomEdge;
                    }
                    if (bounds.CurrentBounds.Height < m_EdgeMargin*2)
                    {
                        return BoundsPointRelation.LeftEdge;
                    }
                    else
                    { 
                        return BoundsPointRelation.BottomLeft; 
                    }
                }

                else if (right)
                {
                    if (bounds.CurrentBounds.Width < m_EdgeMargin*2)
                    {
                        return BoundsPointRelation.BottomEdge;
                    } 
                    if (bounds.CurrentBounds.Height < m_EdgeMargin*2)
                    {
                        return BoundsPointRelation.RightEdge;
                    }
                    else
                    { 
                        return BoundsPointRelation.BottomRight; 
                    }
                }

                else { return BoundsPointRelation.BottomEdge; }
            }
            #endregion
            #region "LeftEdge and RightEdge"
            else
            {
                // Only the side bands remain; Undefined covers a band point that none of the four
                // flags matched.
                if (left) { return BoundsPointRelation.LeftEdge; }
                else if (right) { return BoundsPointRelation.RightEdge; }
                else { return BoundsPointRelation.Undefined; }
            }

            #endregion
        }

        #endregion
        #region Move, Rotate and Resize

        /// <summary>
        /// Moves bounds by xDelta, then by yDelta, each axis on its own. If the full step on an
        /// axis would push a turned corner outside the limit, a binary search over whole-unit
        /// offsets between 0 and the delta keeps the largest offset that still passes
        /// CheckBoundary. Returns false when bounds already fails the check or when neither Left
        /// nor Top ends up changed.
        /// </summary>
        public bool Move(Bounds bounds, double xDelta, double yDelta)
        {
            // A bounds that already fails cannot be moved at all; the searches below rely on
            // offset 0 passing.
            if (!CheckBoundary(bounds)) { return false; }
            Bounds tempBounds=new Bounds();
            // All trial positions are made on the clone; the caller's bounds is written only at
            // the end.
            tempBounds = bounds.Clone();
            tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + xDelta), tempBounds.CurrentBounds.Top, tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);

            int leftChange, rightChange, tempChange;
            int direction = 0;

            // Search for the X offset. For a positive delta, leftChange is the last offset known
            // to pass and rightChange one known to fail; for a negative delta the roles swap.
            // Example: xDelta 10 where at most 6 fits: mid 5 passes (left 5), mid 7 fails (right
            // 7), mid 6 passes (left 6), then mid 6 equals leftChange and the search stops with
            // Left+6.
            if (!CheckBoundary(tempBounds)) 
            {
                leftChange = 0;
                rightChange = 0;
                tempChange = 0;
                direction = 0;
                // direction is the unit step back toward zero: -1 for a positive delta, +1 for a
                // negative one. The (int) casts drop any fraction, so a searched result is always
                // a whole offset.
                if (xDelta >= 0) { leftChange = 0; rightChange = (int)xDelta; direction = -1; }
                else { leftChange = (int)xDelta; rightChange = 0; direction = 1; }
                while (leftChange < rightChange)
                {
                    // C# integer division truncates toward zero, so in a negative range the
                    // midpoint rounds toward rightChange; e.g. left -7, right -6 gives mid -6.
                    // This is why the end tests check mid==leftChange for positive deltas and
                    // mid==rightChange for negative ones.
                    tempChange = (leftChange + rightChange) / 2;
                    tempBounds.CurrentBounds = new RectangleF((float)(bounds.CurrentBounds.Left + tempChange), bounds.CurrentBounds.Top, tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);

                    // The range has closed to neighbours. The trial offset is moved one unit
                    // toward zero and re-tested until it passes or leaves the range. With a
                    // positive delta the first step already leaves the range, so the trial stays
                    // at leftChange, the last passing offset. The break after the inner loop ends
                    // the whole search.
                    if (((tempChange == leftChange) && (direction == -1)) || ((tempChange == rightChange) && (direction == 1) && (!CheckBoundary(tempBounds)))) 
                    {
                        tempChange += direction;
                        if ((tempChange < leftChange) ||(tempChange > rightChange))
                            break;
                        tempBounds.CurrentBounds = new RectangleF((float)(bounds.CurrentBounds.Left + tempChange), bounds.CurrentBounds.Top, tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);
                        while (!CheckBoundary(tempBounds))
                        {
                            tempChange += direction;
                            if ((tempChange < leftChange) || (tempChange > rightChange))
                                break;
                            tempBounds.CurrentBounds = new RectangleF((float)(bounds.CurrentBounds.Left + tempChange), bounds.CurrentBounds.Top, tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);
                        }
                        break;
                    }

                    // For a negative delta, a passing midpoint equal to rightChange is the answer.
                    if ((tempChange == rightChange) && (direction == 1) && (CheckBoundary(tempBounds))) { break; }

                    // i is 1 when the trial fails. For a positive delta a failure lowers
                    // rightChange and a pass raises leftChange; for a negative delta a failure
                    // raises leftChange and a pass lowers rightChange.
                    int i = Convert.ToInt32(!CheckBoundary(tempBounds));
                    if (i == Convert.ToInt32(direction == -1)) { rightChange = tempChange; }
                    else if (i == Convert.ToInt32(direction == 1)) { leftChange = tempChange; }
                    else if (i == Convert.ToInt32(direction == -1)) { leftChange = tempChange; }
                    else if (i == Convert.ToInt32(direction == 1)) { rightChange = tempChange; }
                }
            }

            // Y is applied only after the X result is fixed, so the Y search keeps the chosen Left
            // and tests only Top offsets from the original Top.
            tempBounds.CurrentBounds = new RectangleF(tempBounds.CurrentBounds.Left, (float)(tempBounds.CurrentBounds.Top + yDelta), tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);

            // Same bracketing search as for X, run on Top with yDelta.
            if (!CheckBoundary(tempBounds)) 
            {
                leftChange = 0;
                rightChange = 0;
                tempChange = 0;
                direction = 0;
                if (yDelta >= 0) { leftChange = 0; rightChange = (int)yDelta; direction = -1; }
                else { leftChange = (int)yDelta; rightChange = 0; direction = 1; }
                while (leftChange < rightChange)
                {
                    tempChange = (leftChange + rightChange) / 2;
                    tempBounds.CurrentBounds = new RectangleF(tempBounds.CurrentBounds.Left, (float)(bounds.CurrentBounds.Top + tempChange), tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);

                    if (((tempChange == leftChange) && (direction == -1)) || ((tempChange == rightChange) && (direction == 1) && (!CheckBoundary(tempBounds)))) 
                    { 
                        tempChange += direction; 
                        if ((tempChange < leftChange) || (tempChange > rightChange))
                            break;
                        tempBounds.CurrentBounds = new RectangleF(tempBounds.CurrentBounds.Left, (float)(bounds.CurrentBounds.Top + tempChange), tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);
                        while (!CheckBoundary(tempBounds))
                        {
                            tempChange += direction;
                            if ((tempChange < leftChange) || (tempChange > rightChange))
                                break;
                            tempBounds.CurrentBounds = new RectangleF(tempBounds.CurrentBounds.Left, (float)(bounds.CurrentBounds.Top + tempChange), tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);
                        }
                        break;
                    }
                    if ((tempChange == rightChange) && (direction == 1) && (CheckBoundary(tempBounds))) { break; }

                    int i = Convert.ToInt32(!CheckBoundary(tempBounds));
                    if (i == Convert.ToInt32(direction == -1)) { rightChange = tempChange; }
                    else if (i == Convert.ToInt32(direction == 1)) { leftChange = tempChange; }
                    else if (i == Convert.ToInt32(direction == -1)) { leftChange = tempChange; }
                    else if (i == Convert.ToInt32(direction == 1)) { rightChange = tempChange; }
                }
            }

            // No change on either axis counts as a failed move; the unchanged rectangle is still
            // written back.
            if (bounds.CurrentBounds.Left == tempBounds.CurrentBounds.Left && bounds.CurrentBounds.Top == tempBounds.CurrentBounds.Top)
            {
                bounds.CurrentBounds = new RectangleF(tempBounds.CurrentBounds.Left, tempBounds.CurrentBounds.Top, tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);
                return false;
            }
          
            bounds.CurrentBounds = new RectangleF(tempBounds.CurrentBounds.Left, tempBounds.CurrentBounds.Top, tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);
            // Render corners come from the corner fields, which hold the last rectangle
            // CheckBoundary tested.
            bounds.RenderLeftTop = new PointF(m_LeftTop.X, m_LeftTop.Y);
            bounds.RenderLeftBottom = new PointF(m_LeftBottom.X, m_LeftBottom.Y);
            GetCornerPoints(bounds);
            return true;
            
        }

        /// <summary>
        /// Turns bounds by the signed angle swept from startPoint to endPoint about centerPoint,
        /// rounded to two decimals and added to RotateAngle, which CheckBoundary reads in degrees.
        /// If the new angle puts a corner outside the limit, the search runs over whole degrees
        /// between 0 and the change, so a clamped result is the old angle plus an integer. Returns
        /// false when the angle ends up unchanged.
        /// </summary>
        public bool Rotate(Bounds bounds, PointF startPoint, PointF endPoint, PointF centerPoint)
        {
            if (!CheckBoundary(bounds)) 
                return false;
            Bounds tempBounds=new Bounds();
            tempBounds = bounds.Clone();

            // Both vectors are taken relative to centerPoint, so the angle between them is the
            // sweep of the pointer about that centre.
            Vector startVector = new Vector();
            Vector endVector = new Vector();
            startVector.X = startPoint.X - centerPoint.X;
            startVector.Y = startPoint.Y - centerPoint.Y;
            endVector.X = endPoint.X - centerPoint.X;
            endVector.Y = endPoint.Y - centerPoint.Y;

            double changeAngle = Vector.AngleBetween(startVector, endVector);
            // e.g. RotateAngle 30 and a sweep of 12.3456 give a trial angle of 42.35.
            tempBounds.RotateAngle = bounds.RotateAngle + Math.Round(changeAngle, 2);
            double roundedAngle = Math.Round(changeAngle, 2);

            // Same bracketing as Move: for a positive change leftChange passes and rightChange
            // fails, for a negative one the reverse. The loop runs while leftChange <=
            // rightChange, so a range of a single value still reaches the end-of-search branch.
            // Example: old angle 30, change 12.35 fails, at most 7 fits: the result is 37.
            if (!CheckBoundary(tempBounds))
            {
                int leftChange, rightChange, tempChange, direction;
                leftChange = 0;
                rightChange = 0;
                tempChange = 0;
                direction = 0;
                if (Math.Round(changeAngle, 2) >= 0) { direction = -1; leftChange = 0; rightChange = (int)Math.Round(changeAngle, 2); }
                else { direction = 1; leftChange = (int)Math.Round(changeAngle, 2); rightChange = 0; }
                while (leftChange <= rightChange)
                {
                    tempChange = (leftChange + rightChange) / 2;
                    tempBounds.RotateAngle = bounds.RotateAngle + tempChange;

                    if (((tempChange == leftChange) && (direction == -1)) || ((tempChange == rightChange) && (direction == 1) && (!CheckBoundary(tempBounds)))) 
                    { 
                        // The sign guard stops a step from crossing zero to the other side of the
                        // start angle and instead resets the trial to the old angle. For a
                        // positive change under one degree the range is just 0, so a failing turn
                        // of 0.6 degrees leaves the angle as it was.
                        if ((roundedAngle < 0 && tempChange + direction > 0) || (roundedAngle > 0 && tempChange + direction < 0))
                        {
                            tempChange = 0;
                            tempBounds.RotateAngle = bounds.RotateAngle + tempChange;
                            break;
                        }
                        tempChange += direction; 
                        if (tempChange < leftChange || tempChange > rightChange)
                            break;
                        tempBounds.RotateAngle = bounds.RotateAngle + tempChange;
                        while (!CheckBoundary(tempBounds))
                        {
                            if ((roundedAngle < 0 && tempChange + direction > 0) || (roundedAngle > 0 && tempChange + direction < 0))
                            {
                                tempChange = 0;
                                tempBounds.RotateAngle = bounds.RotateAngle + tempChange;
                                break;
                            }
                            tempChange += direction;
                            if ((tempChange < leftChange) || (tempChange > rightChange))
                                break;
                            tempBounds.RotateAngle = bounds.RotateAngle + tempChange;
                        }
                        break;
                    }
                    // For a negative change, a passing midpoint equal to rightChange is the
                    // answer.
                    if ((tempChange == rightChange) && (direction == 1) && (CheckBoundary(tempBounds))) { break; }

                    int i = Convert.ToInt32(!CheckBoundary(tempBounds));
                    if (i == Convert.ToInt32(direction == -1)) { rightChange = tempChange; }
                    else if (i == Convert.ToInt32(direction == 1)) { leftChange = tempChange; }
                    else if (i == Convert.ToInt32(direction == -1)) { leftChange = tempChange; }
                    else if (i == Convert.ToInt32(direction == 1)) { rightChange = tempChange; }
                }
            }

            // Angle unchanged: the corners are still copied into bounds, but false tells the
            // caller nothing turned.
            if (bounds.RotateAngle == tempBounds.RotateAngle)
            {
                bounds.RotateAngle = tempBounds.RotateAngle;
                bounds.RenderLeftTop = new PointF(m_LeftTop.X, m_LeftTop.Y);
                bounds.RenderLeftBottom = new PointF(m_LeftBottom.X, m_LeftBottom.Y);
                GetCornerPoints(bounds);
                return false;
            }

            bounds.RotateAngle = tempBounds.RotateAngle;
            bounds.RenderLeftTop = new PointF(m_LeftTop.X, m_LeftTop.Y);
            bounds.RenderLeftBottom = new PointF(m_LeftBottom.X, m_LeftBottom.Y);
            GetCornerPoints(bounds);
            return true;
        }

        /// <summary>
        /// Moves one edge or corner of bounds by the given changes (direction bits 8 left, 4 top, 2
        /// right, 1 bottom) through DoResize on a copy. If the result passes CheckBoundary it is
        /// written back. If it fails and execute is true, a binary search over whole units of one
        /// axis looks for the largest change that fits; if execute is false the resize is rejected.
        /// Returns true only on a write-back that changed the size or came from the search.
        /// </summary>
        public bool Resize(Bounds bounds, double horizontalChange, double verticalChange, int direction, bool execute)
        {
            if (!CheckBoundary(bounds)) { return false; }
            // DoResize works on a clone, so bounds stays as it was until one of the write-backs
            // below.
            Bounds tempBounds = DoResize(bounds, horizontalChange, verticalChange, direction);

            // When anamorphic resizing makes the boundary too small, the node would disappear, so the
            // minimum size of the bound is enforced here.
            if (tempBounds.Width - bounds.Width < 0 || tempBounds.Height - bounds.Height < 0)//if we are trying to shrink
            {
                // The minimum size is enforced when either the width or the height shrinks.
                if (tempBounds.Width < bounds.ActualMinSize.Width || tempBounds.Height < bounds.ActualMinSize.Height)
                {
                    // The refusal leaves bounds as it was and tries no smaller shrink; e.g. with
                    // ActualMinSize.Width 10, a Width of 12 shrunk by 5 to 7 is refused outright.
                    return false;
                }
            }
            // Shrink the bounds until all elements fall into the bounds
            bool checkBoundFlag = CheckBoundary(tempBounds);
            // Proceeds when the full resize fits, or when it does not fit but execute asks for the
            // nearest fit; otherwise false with no change.
            if ((checkBoundFlag == false && execute != false)||checkBoundFlag){
                if (!checkBoundFlag)
                {
                    // shrinkSmall and shrinkBig bracket the searched change, hOrV is the unit step
                    // back toward zero (-1 for a positive change, +1 for a negative one), and
                    // IsminOrMaxDirection says whether horizontalChange (true) or verticalChange
                    // (false) is searched.
                    int shrinkSmall, shrinkBig, tempChange, hOrV;
                    bool IsminOrMaxDirection;
                    shrinkSmall = 0;
                    shrinkBig = 0;
                    tempChange = 0;
                    hOrV = 0;
                    IsminOrMaxDirection = true;
                    //the eight directions,change into four directions 
                    if ((((direction & 8) == 8)) || (((direction & 2) == 2)))
                    {
                        // A horizontal bit is tested first, so for a corner such as 12 only the
                        // horizontal change is searched and the vertical change is kept in every
                        // trial; with none of the four bits set the range stays empty and the
                        // method returns false.
                        if ((horizontalChange >= 0))
                        {
                            shrinkSmall = 0;
                            shrinkBig = (int)horizontalChange;
                            hOrV = -1;
                        }
                        else
                        {
                            shrinkSmall = (int)horizontalChange;
                            shrinkBig = 0;
                            hOrV = 1;
                        }
                        IsminOrMaxDirection = true;
                    }
                    else if ((((direction & 4) == 4)) || (((direction & 1) == 1)))
                    {
                        if ((verticalChange >= 0))
                        {
                            shrinkSmall = 0;
                            shrinkBig = (int)verticalChange;
                            hOrV = -1;
                        }
                        else
                        {
                            shrinkSmall = (int)verticalChange;
                            shrinkBig = 0;
                            hOrV = 1;
                        }
                        IsminOrMaxDirection = false;
                    }
                    // For a positive change shrinkSmall should pass and shrinkBig fail; for a
                    // negative change the reverse. Example: direction 2, horizontalChange 10, room
                    // for 6: mid 5 passes (small 5), mid 7 fails (big 7), mid 6 passes (small 6),
                    // then mid 6 equals shrinkSmall and passes, so the width grows by 6 and true
                    // is returned.
                    while (shrinkSmall < shrinkBig)
                    {
                        tempChange = (shrinkSmall + shrinkBig) / 2;
                        if ((IsminOrMaxDirection))
                        {
                            horizontalChange = tempChange;
                        }
                        else
                        {
                            verticalChange = tempChange;
                        }
                        // Every trial resizes the original bounds afresh, so changes never add up
                        // across iterations.
                        tempBounds = DoResize(bounds, horizontalChange, verticalChange, direction);
                        // End of search with a failing trial: step one unit toward zero and
                        // re-test until a trial passes or the step leaves the range. Any break out
                        // of the loop skips the commit and ends at return false, e.g. when even
                        // change 0 on the searched axis fails because the unsearched change is out
                        // of range.
                        if ((tempChange == shrinkSmall && hOrV == -1 && !CheckBoundary(tempBounds)) || (tempChange == shrinkBig && hOrV == 1 && !CheckBoundary(tempBounds)))
                        {
                            tempChange += hOrV;
                            if (tempChange < shrinkSmall || tempChange > shrinkBig)
                                break;
                            if ((IsminOrMaxDirection))
                            {
                                horizontalChange = tempChange;
                            }
                            else
                            {
                                verticalChange = tempChange;
                            }
                            tempBounds = DoResize(bounds, horizontalChange, verticalChange, direction);
                            while (!CheckBoundary(tempBounds))
                            {
                                tempChange += hOrV;
                                if ((tempChange < shrinkSmall) || (tempChange > shrinkBig))
                                    break;
                                if ((IsminOrMaxDirection))
                                {
                                    horizontalChange = tempChange;
                                }
                                else
                                {
                                    verticalChange = tempChange;
                                }
                                tempBounds = DoResize(bounds, horizontalChange, verticalChange, direction);
                            }
                            break;
                        }
                        // End of search with a passing trial: this is the only place a searched
                        // resize is written back, and the corner fields were just set by
                        // CheckBoundary on this same trial.
                        if ((tempChange == shrinkSmall && hOrV == -1) || (tempChange == shrinkBig && hOrV == 1 && CheckBoundary(tempBounds)))
                        {
                            bounds.CurrentBounds = new RectangleF(tempBounds.CurrentBounds.Left, tempBounds.CurrentBounds.Top, tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);
                            bounds.RenderLeftTop = new PointF(m_LeftTop.X, m_LeftTop.Y);
                            bounds.RenderLeftBottom = new PointF(m_LeftBottom.X, m_LeftBottom.Y);
                            GetCornerPoints(bounds);
                            return true;
                        }
                        // Narrowing: a failing trial becomes the bound on the failing side and a
                        // passing trial the bound on the passing side, for either sign.
                        bool IsboundFalg = CheckBoundary(tempBounds);
                        if (!IsboundFalg && hOrV == -1)
                        {
                            shrinkBig = tempChange;
                        }
                        else if (!IsboundFalg && hOrV == 1)
                        {
                            shrinkSmall = tempChange;
                        }
                        else if (IsboundFalg && hOrV == -1)
                        {
                            shrinkSmall = tempChange;
                        }
                        else if (IsboundFalg && hOrV == 1)
                        {
                            shrinkBig = tempChange;
                        }
                    }
                }
                else { 
                    // The full resize fitted; if it left width and height as they were, bounds is
                    // rewritten but false is returned.
                    if (bounds.CurrentBounds.Width == tempBounds.CurrentBounds.Width 
                        && bounds.CurrentBounds.Height == tempBounds.CurrentBounds.Height) {
                        bounds.CurrentBounds = new RectangleF(tempBounds.CurrentBounds.Left, tempBounds.CurrentBounds.Top, tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height);
                        return false;
                    }
                    bounds.CurrentBounds = new RectangleF(tempBounds.CurrentBounds.Left, tempBounds.CurrentBounds.Top, tempBounds.CurrentBounds.Width, tempBounds.CurrentBounds.Height); 
                    bounds.RenderLeftTop = new PointF(m_LeftTop.X, m_LeftTop.Y); 
                    bounds.RenderLeftBottom = new PointF(m_LeftBottom.X, m_LeftBottom.Y);

                    GetCornerPoints(bounds);
                    return true;
                }
            }
            // Reached when the full resize fails and execute is false, or when the search ends
            // without a passing end point.
            return false;
            
        }

        #region private DoResize
        /// <summary>
        /// Returns a resized clone of bounds and leaves bounds itself unchanged. Each edge formula
        /// shifts Left and Top so that the opposite edge stays where it was on screen, using the
        /// same model as CheckBoundary: the box drawn turned by RotateAngle about its centre.
        /// Example: angle 0, direction 8, horizontalChange 10 on (0,0,100,50) gives Left 10 and
        /// Width 90, and the right edge stays at 100.
        /// </summary>
        private Bounds DoResize(Bounds bounds, double horizontalChange, double verticalChange, int direction)
        {
            Bounds tempBounds=new Bounds();
            tempBounds = bounds.Clone();

            // RotateAngle is in degrees; the trigonometry below needs radians.
            double angle = tempBounds.RotateAngle * Math.PI / 180;
            double changeX, changeY;
            // zero is the floor in the clamps below: Math.Min(change, side - zero) stops an edge
            // from passing the opposite one, so a side can reach 0 but not go negative.
            double zero = 0;
            // Free aspect: the bits are applied in the order 8, 4, 2, 1 to the same clone, so a
            // combined value such as 9 (left and bottom) changes both sides.
            if (!tempBounds.IsAspectRatioFixed)
            {
                if ((direction & 8) == 8)
                {
                    changeX = Math.Min(horizontalChange, tempBounds.CurrentBounds.Width - zero);
                    tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * Math.Cos(angle) + 0.5 * changeX * (1 - Math.Cos(angle))),
                        (float)(tempBounds.CurrentBounds.Top + changeX * Math.Sin(angle) - 0.5 * changeX * Math.Sin(angle)),
                        (float)(tempBounds.CurrentBounds.Width - changeX),
                        tempBounds.CurrentBounds.Height);
                }
                // Bit 4 moves the top edge: a positive verticalChange lowers it and shrinks the
                // height, and the bottom edge stays fixed.
                if ((direction & 4) == 4)
                {
                    changeY = Math.Min(verticalChange, tempBounds.CurrentBounds.Height - zero);
                    tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeY * Math.Sin(-angle) - 0.5 * changeY * Math.Sin(-angle)),
                        (float)(tempBounds.CurrentBounds.Top + changeY * Math.Cos(-angle) + 0.5 * changeY * (1 - Math.Cos(-angle))),
                        tempBounds.CurrentBounds.Width,
                        (float)(tempBounds.CurrentBounds.Height - changeY));
                }
                // Bit 2 moves the right edge; changeX is the negated horizontalChange, so a
                // positive change widens the box. At angle 0, horizontalChange 10 leaves Left and
                // Top as they are and adds 10 to Width.
                if ((direction & 2) == 2)
                {
                    changeX = Math.Min(-horizontalChange, tempBounds.CurrentBounds.Width - zero);
                    tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * 0.5 * (1 - Math.Cos(angle))),
                        (float)(tempBounds.CurrentBounds.Top - 0.5 * changeX * Math.Sin(angle)),
                        (float)(tempBounds.CurrentBounds.Width - changeX),
                        tempBounds.CurrentBounds.Height);
                }
                // Bit 1 moves the bottom edge the same way, and a positive verticalChange adds
                // height.
                if ((direction & 1) == 1)
                {
                    changeY = Math.Min(-verticalChange, tempBounds.CurrentBounds.Height - zero);
                    tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left - changeY * 0.5 * Math.Sin(-angle)),
                        (float)(tempBounds.CurrentBounds.Top + 0.5 * changeY * (1 - Math.Cos(-angle))),
                        tempBounds.CurrentBounds.Width,
                        (float)(tempBounds.CurrentBounds.Height - changeY));
                }
            }

            else
            {
                // Fixed aspect: direction must be one exact value, and any other value returns the
                // clone unchanged. AspectRatio acts as width over height; the matching change of
                // the other dimension is always applied at the bottom or right edge.
                switch (direction)
                {
                    case 8:
                        changeX = Math.Min(horizontalChange, tempBounds.CurrentBounds.Width - zero);
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * Math.Cos(angle) + 0.5 * changeX * (1 - Math.Cos(angle))),
                            (float)(tempBounds.CurrentBounds.Top + changeX * Math.Sin(angle) - 0.5 * changeX * Math.Sin(angle)),
                            (float)(tempBounds.CurrentBounds.Width - changeX),
                            tempBounds.CurrentBounds.Height);
                        // e.g. AspectRatio 2 and changeX 10 give changeY 5: the width loses 10 at
                        // the left and the height loses 5 at the bottom.
                        changeY = changeX / tempBounds.AspectRatio;
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left - changeY * 0.5 * Math.Sin(-angle)),
                            (float)(tempBounds.CurrentBounds.Top + 0.5 * changeY * (1 - Math.Cos(-angle))),
                            tempBounds.CurrentBounds.Width,
                            (float)(tempBounds.CurrentBounds.Height - changeY));
                        break;
                    case 4:
                        changeY = Math.Min(verticalChange, tempBounds.CurrentBounds.Height - zero);
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeY * Math.Sin(-angle) - 0.5 * changeY * Math.Sin(-angle)),
                            (float)(tempBounds.CurrentBounds.Top + changeY * Math.Cos(-angle) + 0.5 * changeY * (1 - Math.Cos(-angle))),
                            tempBounds.CurrentBounds.Width,
                            (float)(tempBounds.CurrentBounds.Height - changeY));
                        // changeY times AspectRatio is taken off the width at the right edge.
                        changeX = changeY * tempBounds.AspectRatio;
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * 0.5 * (1 - Math.Cos(angle))),
                            (float)(tempBounds.CurrentBounds.Top - 0.5 * changeX * Math.Sin(angle)),
                            (float)(tempBounds.CurrentBounds.Width - changeX),
                            tempBounds.CurrentBounds.Height);
                        break;
                    case 2:
                        changeX = Math.Min(-horizontalChange, tempBounds.CurrentBounds.Width - zero);
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * 0.5 * (1 - Math.Cos(angle))),
                            (float)(tempBounds.CurrentBounds.Top - 0.5 * changeX * Math.Sin(angle)),
                            (float)(tempBounds.CurrentBounds.Width - changeX),
                            tempBounds.CurrentBounds.Height);
                        changeY = changeX / tempBounds.AspectRatio;
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left - changeY * 0.5 * Math.Sin(-angle)),
                            (float)(tempBounds.CurrentBounds.Top + 0.5 * changeY * (1 - Math.Cos(-angle))),
                            tempBounds.CurrentBounds.Width,
                            (float)(tempBounds.CurrentBounds.Height - changeY));
                        break;
                    case 1:
                        changeY = Math.Min(-verticalChange, tempBounds.CurrentBounds.Height - zero);
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left - changeY * 0.5 * Math.Sin(-angle)),
                            (float)(tempBounds.CurrentBounds.Top + 0.5 * changeY * (1 - Math.Cos(-angle))),
                            tempBounds.CurrentBounds.Width,
                            (float)(tempBounds.CurrentBounds.Height - changeY));
                        changeX = changeY * tempBounds.AspectRatio;
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * 0.5 * (1 - Math.Cos(angle))),
                            (float)(tempBounds.CurrentBounds.Top - 0.5 * changeX * Math.Sin(angle)),
                            (float)(tempBounds.CurrentBounds.Width - changeX),
                            tempBounds.CurrentBounds.Height);
                        break;
                    // Corner drag: the larger request measured in width units (changeX against
                    // changeY * AspectRatio) decides, and the other change is derived from it.
                    // Example: ratio 2, horizontalChange 10, verticalChange 3: 10 > 6, so changeY
                    // becomes 5.
                    case 12:
                        changeX = Math.Min(horizontalChange, tempBounds.CurrentBounds.Width - zero);
                        changeY = Math.Min(verticalChange, tempBounds.CurrentBounds.Height - zero);
                        if (changeX > changeY * tempBounds.AspectRatio)
                        {
                            changeY = changeX / tempBounds.AspectRatio;
                        }
                        else
                        {
                            changeX = changeY * tempBounds.AspectRatio;
                        }
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeY * Math.Sin(-angle) - 0.5 * changeY * Math.Sin(-angle)),
                            (float)(tempBounds.CurrentBounds.Top + changeY * Math.Cos(-angle) + 0.5 * changeY * (1 - Math.Cos(-angle))),
                            tempBounds.CurrentBounds.Width,
                            (float)(tempBounds.CurrentBounds.Height - changeY));
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * Math.Cos(angle) + 0.5 * changeX * (1 - Math.Cos(angle))),
                            (float)(tempBounds.CurrentBounds.Top + changeX * Math.Sin(angle) - 0.5 * changeX * Math.Sin(angle)),
                            (float)(tempBounds.CurrentBounds.Width - changeX),
                            tempBounds.CurrentBounds.Height);
                        // If the derived change drives either side below zero, the original
                        // rectangle is restored.
                        if (tempBounds.CurrentBounds.Width < zero || tempBounds.CurrentBounds.Height < zero)
                        {
                            tempBounds.CurrentBounds = new RectangleF(bounds.CurrentBounds.Left, bounds.CurrentBounds.Top, bounds.CurrentBounds.Width, bounds.CurrentBounds.Height);
                        }
                        break;
                    // Top-right corner: the vertical change is used as for the top edge, and the
                    // horizontal change is negated as for the right edge.
                    case 6:
                        changeY = Math.Min(verticalChange, tempBounds.CurrentBounds.Height - zero);
                        changeX = Math.Min(-horizontalChange, tempBounds.CurrentBounds.Width - zero);
                        if (changeX > changeY * tempBounds.AspectRatio)
                        {
                            changeY = changeX / tempBounds.AspectRatio;
                        }
                        else
                        {
                            changeX = changeY * tempBounds.AspectRatio;
                        }
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeY * Math.Sin(-angle) - 0.5 * changeY * Math.Sin(-angle)),
                            (float)(tempBounds.CurrentBounds.Top + changeY * Math.Cos(-angle) + 0.5 * changeY * (1 - Math.Cos(-angle))),
                            tempBounds.CurrentBounds.Width,
                            (float)(tempBounds.CurrentBounds.Height - changeY));
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * 0.5 * (1 - Math.Cos(angle))),
                            (float)(tempBounds.CurrentBounds.Top - 0.5 * changeX * Math.Sin(angle)),
                            (float)(tempBounds.CurrentBounds.Width - changeX),
                            tempBounds.CurrentBounds.Height);
                        if (tempBounds.CurrentBounds.Width < zero || tempBounds.CurrentBounds.Height < zero)
                        {
                            tempBounds.CurrentBounds = new RectangleF(bounds.CurrentBounds.Left, bounds.CurrentBounds.Top, bounds.CurrentBounds.Width, bounds.CurrentBounds.Height);
                        }
                        break;
                    // Bottom-left corner: the vertical change is negated as for the bottom edge,
                    // and the horizontal change is used as for the left edge.
                    case 9:
                        changeY = Math.Min(-verticalChange, tempBounds.CurrentBounds.Height - zero);
                        changeX = Math.Min(horizontalChange, tempBounds.CurrentBounds.Width - zero);
                        if (changeX > changeY * tempBounds.AspectRatio)
                        {
                            changeY = changeX / tempBounds.AspectRatio;
                        }
                        else
                        {
                            changeX = changeY * tempBounds.AspectRatio;
                        }
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left - changeY * 0.5 * Math.Sin(-angle)),
                            (float)(tempBounds.CurrentBounds.Top + 0.5 * changeY * (1 - Math.Cos(-angle))),
                            tempBounds.CurrentBounds.Width,
                            (float)(tempBounds.CurrentBounds.Height - changeY));
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * Math.Cos(angle) + 0.5 * changeX * (1 - Math.Cos(angle))),
                            (float)(tempBounds.CurrentBounds.Top + changeX * Math.Sin(angle) - 0.5 * changeX * Math.Sin(angle)),
                            (float)(tempBounds.CurrentBounds.Width - changeX),
                            tempBounds.CurrentBounds.Height);
                        break;
                    // Bottom-right corner: both changes are negated, as for the right and bottom
                    // edges.
                    case 3:
                        changeY = Math.Min(-verticalChange, tempBounds.CurrentBounds.Height - zero);
                        changeX = Math.Min(-horizontalChange, tempBounds.CurrentBounds.Width - zero);
                        if (changeX > changeY * tempBounds.AspectRatio)
                        {
                            changeY = changeX / tempBounds.AspectRatio;
                        }
                        else
                        {
                            changeX = changeY * tempBounds.AspectRatio;
                        }
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left - changeY * 0.5 * Math.Sin(-angle)),
                            (float)(tempBounds.CurrentBounds.Top + 0.5 * changeY * (1 - Math.Cos(-angle))),
                            tempBounds.CurrentBounds.Width,
                            (float)(tempBounds.CurrentBounds.Height - changeY));
                        tempBounds.CurrentBounds = new RectangleF((float)(tempBounds.CurrentBounds.Left + changeX * 0.5 * (1 - Math.Cos(angle))),
                            (float)(tempBounds.CurrentBounds.Top - 0.5 * changeX * Math.Sin(angle)),
                            (float)(tempBounds.CurrentBounds.Width - changeX),
                            tempBounds.CurrentBounds.Height);
                        break;
                }
            }
            return tempBounds;
        }
        #endregion

        /// <summary>
        /// Resize that always searches for the nearest fitting change when the full change does not
        /// fit.
        /// </summary>
        public bool Resize(Bounds bounds, double horizontalChange, double verticalChange, int direction)
        {
            return Resize(bounds, horizontalChange, verticalChange, direction, true);
        }

        /// <summary>
        /// Rotates pt about center by rotateAngle degrees with the standard rotation matrix; e.g.
        /// center (0,0), pt (10,0) and 90 degrees give about (0,10).
        /// </summary>
        public static PointF RotatePoint(PointF center, Point pt, double rotateAngle)
        {
            float x = (float)(center.X + (pt.X - center.X) * Math.Cos(rotateAngle * Math.PI / 180) - (pt.Y - center.Y) * Math.Sin(rotateAngle * Math.PI / 180));
            float y = (float)(center.Y + (pt.X - center.X) * Math.Sin(rotateAngle * Math.PI / 180) + (pt.Y - center.Y) * Math.Cos(rotateAngle * Math.PI / 180));
            return new PointF(x, y);
        }

        /// <summary>
        /// Turns a screen-space drag into the box's own axes before resizing: the changes are cut
        /// to whole units and rotated by -RotateAngle about the origin. Example: RotateAngle 90 and
        /// a drag of (0,10) become horizontalChange 10 and verticalChange about 0.
        /// </summary>
        public bool ResizeDrag(Bounds bounds, double horizontalChange, double verticalChange, int direction)
        {
            Point tempPoint = new Point((int)horizontalChange, (int)verticalChange);
            PointF originalPoint = RotatePoint(new PointF(0, 0), tempPoint, -bounds.RotateAngle);
            return Resize(bounds, originalPoint.X, originalPoint.Y, direction, true);
        }

        #endregion
        #region private CheckBoundary方法
        /// <summary>
        /// Computes the four corners of CurrentBounds turned by RotateAngle degrees about its
        /// centre and tests each one against 0..MaxBounds/OperationRatio on both axes, with the
        /// limits included. The corners are stored in the fields before the test, so they describe
        /// this rectangle even when it fails; only on success are they also copied into bounds.
        /// </summary>
        private bool CheckBoundary(Bounds bounds)
        {
            double angle = bounds.RotateAngle * Math.PI / 180;
            PointF center = new PointF(bounds.CurrentBounds.Left + bounds.CurrentBounds.Width / 2, bounds.CurrentBounds.Top + bounds.CurrentBounds.Height / 2);
            double alpha = 0;
            // alpha is the angle of the half-diagonal from the centre to the bottom-right of the
            // unturned box; a zero height gives 0, and a zero width with non-zero height gives a
            // right angle.
            if (bounds.CurrentBounds.Height == 0)
            {
                alpha = 0;
            }
            else if (bounds.CurrentBounds.Width == 0 && bounds.CurrentBounds.Height != 0)
            {
                alpha = Math.PI / 2;
            }
            else
            {
                alpha = Math.Atan((double)(bounds.CurrentBounds.Height / bounds.CurrentBounds.Width));
            }
            // beta is that half-diagonal after turning; stepping back from the centre by L along
            // it lands on the turned top-left corner.
            double beta = alpha + angle;
            double L = Math.Sqrt((double)(bounds.CurrentBounds.Width / 2 * (bounds.CurrentBounds.Width / 2) + bounds.CurrentBounds.Height / 2 * (bounds.CurrentBounds.Height / 2)));
            PointF originalPoint = new PointF((float)(center.X - L * Math.Cos(beta)), (float)(center.Y - L * Math.Sin(beta)));   // Left-Top point of rectangle in the original position
            // Offsets along the turned width (cos, sin) and the turned height (-sin, cos), scaled
            // by the side lengths; adding them to the top-left gives the other corners. Example:
            // (10,10,40,20) at angle 0 gives (10,10), (50,10), (10,30) and (50,30).
            PointF offsetVerticalP = new PointF((float)(bounds.CurrentBounds.Height * Math.Sin(angle)), (float)(bounds.CurrentBounds.Height * Math.Cos(angle)));
            PointF offsetHorizontalP = new PointF((float)(bounds.CurrentBounds.Width * Math.Cos(angle)), (float)(bounds.CurrentBounds.Width * Math.Sin(angle)));
            PointF rightTop = new PointF(originalPoint.X + offsetHorizontalP.X, originalPoint.Y + offsetHorizontalP.Y);   // Corner point of rectangle at rotation status
            PointF leftBottom = new PointF(originalPoint.X - offsetVerticalP.X, originalPoint.Y + offsetVerticalP.Y);  // Corner point of rectangle at rotation status
            PointF rightBottom = new PointF(originalPoint.X - offsetVerticalP.X + offsetHorizontalP.X, originalPoint.Y + offsetVerticalP.Y + offsetHorizontalP.Y);  // Corner point of rectangle at rotation status

            float tempWidth = 0;
            float tempHeight = 0;
            try
            {
                // With MaxBounds 100x100 and OperationRatio 2 the limits are 50, and the example
                // corners above fit because the limits are inclusive.
                tempWidth = (float)(bounds.MaxBounds.Width / bounds.OperationRatio);
                tempHeight = (float)(bounds.MaxBounds.Height / bounds.OperationRatio);
            }
            catch (DivideByZeroException ex)
            {
                // On a DivideByZeroException the exception is logged and both limits stay 0.
                LoggerManager.Write(ex, LogCategory.Exception, this);
            }
            // Stored before the tests so that Move, Rotate and Resize read the corners of the last
            // checked rectangle, whatever the outcome.
            m_LeftTop = new PointF(originalPoint.X, originalPoint.Y);
            m_LeftBottom = new PointF(leftBottom.X, leftBottom.Y);
            m_RightTop = new PointF(rightTop.X, rightTop.Y);
            m_RightBottom = new PointF(rightBottom.X, rightBottom.Y);
            // Any coordinate below 0 or above its limit fails the whole rectangle.
            if ((originalPoint.X < 0 || originalPoint.X > tempWidth || originalPoint.Y < 0 || originalPoint.Y > tempHeight))
            {
                return false;
            }
            else if ((rightTop.X < 0 || rightTop.X > tempWidth || rightTop.Y < 0 || rightTop.Y > tempHeight))
            {
                return false;
            }
            else if ((leftBottom.X < 0 || leftBottom.X > tempWidth || leftBottom.Y < 0 || leftBottom.Y > tempHeight))
            {
                return false;
            }
            else if ((rightBottom.X < 0 || rightBottom.X > tempWidth || rightBottom.Y < 0 || rightBottom.Y > tempHeight))
            {
                return false;
            }
            // Success copies the corners into the checked Bounds, which during a search may be the
            // trial clone rather than the caller's object.
            GetCornerPoints(bounds);
            return true;
        }

        /// <summary>
        /// Copies the four corner fields into bounds; callers run it after CheckBoundary, so the
        /// fields describe the most recent check.
        /// </summary>
        private void GetCornerPoints(Bounds bounds)
        {
            bounds.LeftTop = this.m_LeftTop;
            bounds.LeftBottom = this.m_LeftBottom;
            bounds.RightTop = this.m_RightTop;
            bounds.RightBottom = this.m_RightBottom;
        }
        #endregion
    }
}
