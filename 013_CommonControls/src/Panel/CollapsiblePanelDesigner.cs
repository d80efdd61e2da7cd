/*
 * Design-time support for CollapsiblePanel. Initialize captures the panel and opens its
 * ContentPanel to child design. Vertical sizing is removed while the panel is collapsed, and the
 * Expand and Collapse verbs and the default action drive Expanded. Members other than the verb
 * handlers read owner without a null check, so they rely on Initialize having received a
 * CollapsiblePanel.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace CommonControls.Panel
{
	/// <summary>
	/// Summary description for CollapsiblePanelDesigner.
	/// </summary>
	public class CollapsiblePanelDesigner : ControlDesigner
	{
		private DesignerVerbCollection designerVerbCollection = null;
		private CollapsiblePanel owner = null;

		public CollapsiblePanelDesigner()
		{
            this.AutoResizeHandles = true;
		}

		#region ControlDesigner methods

		public override SelectionRules SelectionRules
		{
			get 
			{
				SelectionRules sr = base.SelectionRules;

                // A collapsed panel cannot be resized vertically
				if (this.owner.Expanded == false)
					sr &= ~(SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
				return sr;
			}
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// The verbs are built on the first request and cached, so later reads return the
				// same collection.
				if (designerVerbCollection == null)
				{
					designerVerbCollection = new DesignerVerbCollection();
					designerVerbCollection.Add( new DesignerVerb("Expand", new EventHandler(ExpandPanel)) );
					designerVerbCollection.Add( new DesignerVerb("Collapse", new EventHandler(CollapsePanel)) );
				}
				return designerVerbCollection;
			}
		}
		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			owner = component as CollapsiblePanel;
			if (owner != null)
			{
				// Registering ContentPanel for design mode lets controls be dropped into and
				// edited inside the inner panel.
				EnableDesignMode(owner.ContentPanel, "ContentPanel");
			}
		}
		protected override void OnPaintAdornments(PaintEventArgs pea)
		{
			base.OnPaintAdornments (pea);
			// draw a dotted boundry around the control
			using (Pen border = new Pen(SystemColors.ControlDark, 1f))
			{
				border.DashStyle = DashStyle.Dash;
				pea.Graphics.DrawRectangle(border, 0, 0, owner.Width - 1, owner.Height - 1);
			}
		}
		public override void DoDefaultAction()
		{
			// A double-click in the designer invokes this action, flipping the panel between
			// expanded and collapsed.
			owner.Expanded = !owner.Expanded;
		}
		#endregion

		#region verb handlers
		private void CollapsePanel(object sender, EventArgs e)
		{
			// The verb handlers do nothing when Initialize received a component that is not a
			// CollapsiblePanel.
			if (owner == null)
				return;
			owner.Expanded = false;
		}
		private void ExpandPanel(object sender, EventArgs e)
		{
			if (owner == null)
				return;
			owner.Expanded = true;
		}

		#endregion
	}
}
