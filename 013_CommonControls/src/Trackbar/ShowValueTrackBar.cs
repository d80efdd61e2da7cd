using System;
using System.ComponentModel;
using System.Drawing;

namespace CommonControls.Trackbar
{
    /// <summary>
    /// A horizontal track bar that shows its value in a bubble above the knob (the drawer shows
    /// <c>Text</c>, which follows the value).
    /// </summary>
    [ToolboxItem(true)]
    public class ShowValueTrackBar : HTrackbar
    {
        public ShowValueTrackBar()
        {
            Size = new Size(200, 45);
            Text = Value.ToString();
        }

        protected override int GetValueFromLocation(Point location)
        {
            // The drawer centres the knob on the track's left edge + 2 at Minimum.
            Rectangle track = m_PresentationInfo.ScrollTrackRectangle;
            double offset = location.X - (track.Left + 2);
            return Minimum + (int)Math.Round(offset / m_PresentationInfo.ValueDisplayUnit);
        }

        protected override void OnValueChanged(EventArgs e)
        {
            Text = Value.ToString();
            base.OnValueChanged(e);
        }
    }
}
