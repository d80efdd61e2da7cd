using System;
using System.ComponentModel;
using System.Drawing;

namespace CommonControls.Trackbar
{
    /// <summary>
    /// A vertical track bar; the value grows upwards.
    /// </summary>
    [ToolboxItem(true)]
    public class VTrackbar : TrackbarBase
    {
        public VTrackbar()
        {
            Size = new Size(24, 104);
        }

        protected override int GetValueFromLocation(Point location)
        {
            Rectangle track = m_PresentationInfo.ScrollTrackRectangle;
            // Minimum sits at the centre of the bottom track end.
            double offset = (track.Bottom - track.Width / 2) - location.Y;
            return Minimum + (int)Math.Round(offset / m_PresentationInfo.ValueDisplayUnit);
        }

        protected override bool IsOnHigherSide(Point location)
        {
            return location.Y < m_PresentationInfo.ScrollBoxRectangle.Top;
        }
    }
}
