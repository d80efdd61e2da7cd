/*
 * Moves a retical by a mouse drag and then pushes it back so each of its four corners lies inside
 * the picture bound. The mouse overload turns the screen delta into picture units by dividing by
 * the zoom ratio, then delegates to the offset overload. That overload handles the corners one at
 * a time: it assigns the candidate origin, tests one corner, and shifts the origin with
 * AdjustOriginalPosition until that corner is inside. Both overloads return true when they finish.
 */
using System.Drawing;
using CommonControls.Utility;

namespace CommonControls.Reticals
{
    public class MoveReticalOperation : ReticalOperation
    {
        public override bool Run(PointF srcMousePosition, PointF destMousePosition, float zoomRatio, Retical retical,
                                 ReticalOperationArguments arguments)
        {
            // Example: a 20-pixel drag at zoomRatio 2 moves the retical 10 units.
            float xOffset = (destMousePosition.X - srcMousePosition.X)/zoomRatio;
            float yOffset = (destMousePosition.Y - srcMousePosition.Y)/zoomRatio;
            return Run(retical, xOffset, yOffset, arguments.PictureBound);
        }

        public bool Run(Retical retical, float xOffset, float yOffset,RectangleF pictureBound)
        {
            PointF newOriginalPosition = new PointF(retical.OriginalPosition.X + xOffset,
                                                         retical.OriginalPosition.Y + yOffset);

            bool isValidOperation;
            // Each pass assigns the origin again and re-reads the corner, so the test always sees
            // the latest shift.
            while (true)
            {
                retical.OriginalPosition = newOriginalPosition;
                isValidOperation = RectangleUtilities.Contains(pictureBound,retical.LeftTopPoint);
                if (isValidOperation)
                {
                    break;
                }
                AdjustOriginalPosition(retical.LeftTopPoint, pictureBound, ref newOriginalPosition);
            }

            // The remaining corners are checked in order, each starting from the origin left by
            // the previous loop.
            while (true)
            {
                retical.OriginalPosition = newOriginalPosition;
                isValidOperation = RectangleUtilities.Contains(pictureBound,retical.LeftBottomPoint);
                if (isValidOperation)
                {
                    break;
                }
                AdjustOriginalPosition(retical.LeftBottomPoint, pictureBound, ref newOriginalPosition);
            }

            while (true)
            {
                retical.OriginalPosition = newOriginalPosition;
                isValidOperation = RectangleUtilities.Contains(pictureBound,retical.RightTopPoint);
                if (isValidOperation)
                {
                    break;
                }
                AdjustOriginalPosition(retical.RightTopPoint, pictureBound, ref newOriginalPosition);
            }

            while (true)
            {
                retical.OriginalPosition = newOriginalPosition;
                isValidOperation = RectangleUtilities.Contains(pictureBound, retical.RightBottomPoint);
                if (isValidOperation)
                {
                    break;
                }
                AdjustOriginalPosition(retical.RightBottomPoint, pictureBound, ref newOriginalPosition);
            }

            return true;
        }

        /// <summary>
        /// Shifts the origin by the distance the corner lies outside on each axis, plus 0.0001 so
        /// it lands just inside rather than on the edge. Example: corner X -5 with Left 0 adds
        /// 5.0001 to X.
        /// </summary>
        static void AdjustOriginalPosition(PointF cornerPoint, RectangleF pictureBound, ref PointF newOriginalPosition)
        {
            if (cornerPoint.X < pictureBound.Left)
            {
                newOriginalPosition.X += pictureBound.Left - cornerPoint.X + 0.0001f;
            }
            if (cornerPoint.X > pictureBound.Right)
            {
                newOriginalPosition.X += pictureBound.Right - cornerPoint.X - 0.0001f;
            }
            if (cornerPoint.Y < pictureBound.Top)
            {
                newOriginalPosition.Y += pictureBound.Top - cornerPoint.Y + 0.0001f;
            }
            if (cornerPoint.Y > pictureBound.Bottom)
            {
                newOriginalPosition.Y += pictureBound.Bottom - cornerPoint.Y - 0.0001f;
            }
        }
    }
}
