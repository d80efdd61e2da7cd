using System;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace CommonControls.Scroll
{
    /// <summary>
    /// an scroll bar to scroll vertically.
    /// </summary>
    [ToolboxItem(true)]
    public class VScrollBar : ScrollBar
    {
        #region ctor
        /// <summary>
        /// create a vscrollbar.
        /// </summary>
        public VScrollBar() : base(ScrollOrientation.VerticalScroll)
        {
            // Default size is 7 pixels wide and 200 high.
            this.Size = new Size(7, 200);
        }
        #endregion


        #region overrides


        /// <summary>
        /// convert mouse offset to scroll value.
        /// </summary>
        /// <param name="mouseMoveOffset">physical mouse offset.</param>
        /// <returns>distance in value.</returns>
        protected override int GetMouseMoveScrollValue(Size mouseMoveOffset)
        {
            // ValueDisplayUnit is pixels per scroll value; for example a 30 pixel drag at 3 pixels
            // per unit moves the value by 10.
            double displayRatio = m_PresentationInfo.ValueDisplayUnit;
            int valueChanged = (int)Math.Round(mouseMoveOffset.Height / displayRatio);

            // The result is the new absolute value, clamped to the limits, not the change.
            int value = FitValueWithinLimitation(this.Value + valueChanged);

            return value;
        }


        /// <summary>
        /// whether the area is the lower area.
        /// </summary>
        /// <param name="mouseLocation">mouse location.</param>
        /// <returns>whether the area is the lower area.</returns>
        protected override bool HitLowerArea(Point mouseLocation)
        {
            // The lower area is the track above the scroll box, since lower values sit at the top
            // of a vertical bar.
            return mouseLocation.Y < this.m_PresentationInfo.ScrollBoxRectangle.Top;
        }

        /// <summary>
        /// whether the area is the higher area.
        /// </summary>
        /// <param name="mouseLocation">mouse location.</param>
        /// <returns>whether the area is the higher area.</returns>
        protected override bool HitHigherArea(Point mouseLocation)
        {
            // The higher area is the track below the scroll box.
            return mouseLocation.Y > this.m_PresentationInfo.ScrollBoxRectangle.Bottom;
        }

        /// <summary>
        /// whether scroll value of scroll box can be changed to lower if it is moved from mouseDownScrollBoxRelatedPoint to mouseScrollBoxRelatedPoint.
        /// </summary>
        /// <param name="mouseDownScrollBoxRelatedPoint">source mouse location.</param>
        /// <param name="mouseScrollBoxRelatedPoint">destination mouse location.</param>
        /// <returns>true if scroll value can be changed to lower.</returns>
        protected override bool CanScrollToLower(Point mouseDownScrollBoxRelatedPoint, Point mouseScrollBoxRelatedPoint)
        {
            // Moving the mouse up, or not at all, allows scrolling toward lower values.
            return mouseDownScrollBoxRelatedPoint.Y >= mouseScrollBoxRelatedPoint.Y;
        }

        /// <summary>
        /// whether scroll value of scroll box can be changed to higher if it is moved from mouseDownScrollBoxRelatedPoint to mouseScrollBoxRelatedPoint.
        /// </summary>
        /// <param name="mouseDownScrollBoxRelatedPoint">source mouse location.</param>
        /// <param name="mouseScrollBoxRelatedPoint">destination mouse location.</param>
        /// <returns>true if scroll value can be changed to higher.</returns>
        protected override bool CanScrollToHigher(Point mouseDownScrollBoxRelatedPoint, Point mouseScrollBoxRelatedPoint)
        {
            // Equal positions pass both this check and CanScrollToLower.
            return mouseDownScrollBoxRelatedPoint.Y <= mouseScrollBoxRelatedPoint.Y;
        }

        #endregion
    }
}
