/*
 * Draws each text box of a TextPanel that has a nonzero OperationRatio, restoring the Graphics
 * transform after each one. It stores every drawn box's presentation info on its container and
 * reports the selected box's rotate-button region, scaled back out of zoom.
 */
using System;
using CommonControls;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Inkjet.Core.Media;

namespace Inkjet.Editing.UI
{
    #region TextPanelDrawer
    /// <summary>
    /// TextPanel 
    /// </summary>
    internal class TextPanelDrawer :IControlDrawer
    {
        #region IControlDrawer
        /// <summary>
        /// Draws the specified control.
        /// </summary>
        /// <param name="control">The control to draw.</param>
        /// <param name="args">The presentation args.</param>
        /// <exception cref="System.ArgumentException"  >Is not a TextPanel</exception> 
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Throws ArgumentException for any other control, including null.
            TextPanel tbPanel = control as TextPanel;
            if (tbPanel == null)
                throw new ArgumentException("Is not a TextPanel", "control");
            //Initialize the returning controlInfo
            BoundsPresentationInfo controlInfoRefrence = new BoundsPresentationInfo();
            // Assigned before drawing, so args carries a result even when no box is selected; its
            // RotateButtonRegion then stays at its default.
            args.PresenatationInfo = controlInfoRefrence;
            
            float zoom = tbPanel.ZoomRatio;
            Graphics g = args.Graphics;
            TextBoxDrawer drawer = new TextBoxDrawer();
            
            //Draw the relative textbox
            BoundsPresentationInfo textinfo;
            foreach (TextBoxContainer tbContainer in tbPanel.TextBoxContainerList)
            {
                // Boxes with OperationRatio 0 are skipped, which also keeps the division below
                // from dividing by zero.
                if (tbContainer.TextBoxInfo.TextBounds.OperationRatio != 0)
                {
                    bool isSelectedTextBox = (tbContainer == tbPanel.CurrentTextBoxContainer);

                    // Saves the transform, which is put back after DrawTextBox so one box's
                    // drawing cannot shift the next.
                    Matrix matrix = g.Transform;
                    TextBoxInfo box = tbPanel.ZoomTextBox(zoom, tbContainer.TextBoxInfo);
                    // Scale passed is zoom / OperationRatio; for example, zoom 2 and ratio 4 give
                    // 0.5.
                    textinfo = drawer.DrawTextBox(box, g, (float)(zoom / tbContainer.TextBoxInfo.TextBounds.OperationRatio), isSelectedTextBox, tbContainer.RowList, tbContainer.CaretState, tbContainer.Focus);
                    g.Transform = matrix;

                    if (textinfo != null)
                    {
                        if (isSelectedTextBox)
                        {
                            // Divides by ZoomRatio to return to unzoomed coordinates; for example,
                            // X 200 at zoom 2 becomes 100.
                            textinfo.RotateButtonRegion = new RectangleF(
                                textinfo.RotateButtonRegion.X / tbPanel.ZoomRatio,
                                textinfo.RotateButtonRegion.Y / tbPanel.ZoomRatio,
                                textinfo.RotateButtonRegion.Width / tbPanel.ZoomRatio,
                                textinfo.RotateButtonRegion.Height / tbPanel.ZoomRatio);
                            controlInfoRefrence.RotateButtonRegion = textinfo.RotateButtonRegion;
                        }
                        // Stores the info for every drawn box; the selected box's copy carries the
                        // rescaled region.
                        tbContainer.BoundsPresentationInfo = textinfo;
                    }
                }
            }
        }

        #endregion
    }
    #endregion
}
