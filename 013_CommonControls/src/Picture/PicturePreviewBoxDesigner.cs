/*
 * Designer that paints a dashed outline around the picture preview control at design time, so its
 * bounds show on the designer surface.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Design;
using System.Drawing;

using System.Windows.Forms.Design;

namespace CommonControls.Picture
{
    public class PicturePreviewBoxDesigner : ControlDesigner
    {
        protected override void OnPaintAdornments(PaintEventArgs pea)
        {
            base.OnPaintAdornments(pea);

            // Draw a dotted line around our component
            using (Pen p = new Pen(System.Drawing.SystemColors.ControlDark, 1))
            {
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                // Subtracting one from width and height keeps the 1-pixel right and bottom edges
                // inside the control.
                pea.Graphics.DrawRectangle(p, 0, 0, Control.Width - 1, Control.Height - 1);
            }
        }
    }
}
