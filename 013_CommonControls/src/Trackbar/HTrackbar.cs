using System;
using System.ComponentModel;
using System.Drawing;

namespace CommonControls.Trackbar
{
    /// <summary>
    /// A horizontal track bar; the value grows to the right.
    /// </summary>
    [ToolboxItem(true)]
    public class HTrackbar : TrackbarBase
    {
        public HTrackbar()
        {
            Size = new Size(104, 24);
        }

        protected override int GetValueFromLocation(Point location)
        {
            Rectangle track = m_PresentationInfo.ScrollTrackRectangle;
            // The knob centre runs from the centre of the left track end to the right one.
            double offset = location.X - (track.Left + track.Height / 2);
            return Minimum + (int)Math.Round(offset / m_PresentationInfo.ValueDisplayUnit);
        }

        protected override bool IsOnHigherSide(Point location)
        {
            return location.X > m_PresentationInfo.ScrollBoxRectangle.Right;
        }
    }
}
