/*
 * Switches a panel's background between an active and an inactive color. The panel is active while
 * the mouse is over it or it has focus. Focus and mouse events on the panel, and on every child
 * added to it, set the locked IsActive flag. A real change of that flag calls UpdateBackColor,
 * which writes the matching color through the BackColor override. That override accepts only the
 * two configured colors, so callers cannot set any other background.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using Inkjet.Diagnostics.Logging;

namespace CommonControls.Panel
{
	public class TransparentPanel : System.Windows.Forms.Panel
	{
		private bool m_IsActive;
		private Color m_ActiveBackColor = Color.Transparent;
		private Color m_InactiveBackColor = Color.Transparent;
		private readonly object m_ObjectLock = new object();

        public TransparentPanel()
        {
            // Double buffering with all painting in WM_PAINT avoids flicker, and ResizeRedraw
            // repaints the panel whenever its size changes.
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

		[Category("Appearance")]
		[Description("The back color of this control when the mouse is over this control or this control is focused;")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color ActiveBackColor
		{
			get
			{
				return this.m_ActiveBackColor;
			}
			set
			{
				// The field is stored before UpdateBackColor runs, so the BackColor guard already
				// accepts the new color.
				this.m_ActiveBackColor = value;
				this.UpdateBackColor();
			}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// Any other value is silently dropped. While both colors are still at their
				// Transparent defaults, only Transparent gets through.
				if (value == this.ActiveBackColor || value == this.InactiveBackColor)
				{
					base.BackColor = value;
				}
			}
		}

		[Category("Appearance")]
		[Description("The back color of this control when the mouse is over this control or this control is focused;")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color InactiveBackColor
		{
			get
			{
				return this.m_InactiveBackColor;
			}
			set
			{
				this.m_InactiveBackColor = value;
				this.UpdateBackColor();
			}
		}

		protected bool IsActive
		{
			get
			{
				bool flag;
				Monitor.Enter(this.m_ObjectLock);
				try
				{
					flag = this.m_IsActive;
				}
				finally
				{
					Monitor.Exit(this.m_ObjectLock);
				}
				return flag;
			}
			set
			{
				Monitor.Enter(this.m_ObjectLock);
				try
				{
					// Repeated enter or leave events for the same state do no work.
					if (this.m_IsActive != value)
					{
						this.m_IsActive = value;
						// UpdateBackColor reads IsActive again while this lock is held. Monitor is
						// reentrant on the same thread, so this nested read does not block.
						this.UpdateBackColor();
					}
				}
				finally
				{
					Monitor.Exit(this.m_ObjectLock);
				}
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			this.IsActive = true;
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			this.IsActive = false;
			base.OnLostFocus(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			this.IsActive = true;
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.IsActive = false;
			base.OnMouseLeave(e);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			if (e != null && e.Control != null)
			{
				// A child's focus and mouse events drive the same flag as the panel's own, so
				// working inside a child keeps the panel highlighted.
				e.Control.Enter += new EventHandler(this.OnSubControlEnter);
				e.Control.MouseEnter += new EventHandler(this.OnSubControlEnter);
				e.Control.Leave += new EventHandler(this.OnSubControlLeave);
				e.Control.MouseLeave += new EventHandler(this.OnSubControlLeave);
			}
			base.OnControlAdded(e);
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			if (e != null && e.Control != null)
			{
				// These delegates are built from the same method and target as the ones added, so
				// they compare equal and the removal detaches the handlers.
				e.Control.Enter -= new EventHandler(this.OnSubControlEnter);
				e.Control.MouseEnter -= new EventHandler(this.OnSubControlEnter);
				e.Control.Leave -= new EventHandler(this.OnSubControlLeave);
				e.Control.MouseLeave -= new EventHandler(this.OnSubControlLeave);
			}
			base.OnControlRemoved(e);
		}

		private void UpdateBackColor()
		{
			this.BackColor = this.IsActive ? this.ActiveBackColor : this.InactiveBackColor;
		}

		private void OnSubControlEnter(object sender, EventArgs e)
		{
			this.IsActive = true;
		}

		private void OnSubControlLeave(object sender, EventArgs e)
		{
			this.IsActive = false;
		}
	}
}
