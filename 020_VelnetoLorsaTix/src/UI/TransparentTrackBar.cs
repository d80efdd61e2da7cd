/*
 * A TrackBar that accepts a transparent BackColor, because its constructor enables that style.
 */
namespace Velneto.LorsaTix.UI
{
    using System.Windows.Forms;

    public class TransparentTrackBar : TrackBar
    {
        public TransparentTrackBar()
        {
            // Without this style, Windows Forms rejects a transparent BackColor.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
