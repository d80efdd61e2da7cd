/*
 * Design-time behaviour for a scrollable content panel: the designer can neither move nor resize
 * it, and a dashed outline marks its bounds on the design surface.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace CommonControls.Panel
{
	/// <summary>
	/// Summary description for CollapsibleContentPanelDesigner.
	/// </summary>
	public class CollapsibleContentPanelDesigner : ScrollableControlDesigner
	{
		#region designer overrides

		public override SelectionRules SelectionRules
		{
			get 
			{
				// Clears the move flag and all sizing flags, while keeping the other base rules.
				return base.SelectionRules & ~(SelectionRules.Moveable | SelectionRules.AllSizeable);
			}
		}

		protected override void OnPaintAdornments(PaintEventArgs pea)
		{
			base.OnPaintAdornments (pea);
			// draw a dotted boundry around the control
			using (Pen border = new Pen(SystemColors.ControlDark, 1f))
			{
				border.DashStyle = DashStyle.Dash;
				// The minus one keeps the one-pixel pen inside the control: at 50x20, the outline
				// runs from (0,0) to (49,19).
				pea.Graphics.DrawRectangle(border, 0, 0, Control.Width - 1, Control.Height - 1);
			}
		}
		#endregion
	}
}
