/*
 * Draws a rectangular border of configurable width and color around a panel and keeps at most one
 * child control filling the area inside that border. The panel swaps in a nested control
 * collection that refuses a second child and fits the first into the inset area. The collection
 * re-fits that child whenever it moves or resizes, or the panel's size changes. Changing the
 * border width or color re-fits the child and repaints at once, on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.Border
{
    using Panel = System.Windows.Forms.Panel;
	public class BorderPanel : Panel
	{
		private Color m_BorderColor = Color.Black;
		private int m_BorderWidth = 1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// AutoSize always reports true, and any assignment stores true, so callers cannot turn it
		/// off.
		/// </summary>
		public override bool AutoSize
		{
			get { return true; }
			set { base.AutoSize = true; }
		}

		[System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("Gets or sets border width of this control.")]
		public int BorderWidth
		{
			get { return m_BorderWidth; }
			set
			{
				// Negative widths are silently ignored; zero is accepted and turns off border
				// drawing in OnPaint.
				if (value >= 0)
				{
					m_BorderWidth = value;
					RefreshUI();
				}
			}
		}

		[System.ComponentModel.Category("Appearance"), System.ComponentModel.Description("Gets or sets border color of this control..")]
		public Color BorderColor
		{
			get { return m_BorderColor; }
			set
			{
				m_BorderColor = value;
				RefreshUI();
			}
		}

		public BorderPanel()
		{
			this.InitializeComponent();
			DoubleBuffered = true;
		}

		/// <summary>
		/// Supplying the nested collection here is what enforces the single-child rule and the
		/// automatic fitting of that child.
		/// </summary>
		protected override ControlCollection CreateControlsInstance()
		{
			return new BorderPanelControlCollection(this);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			if (BorderWidth != 0)
			{
				// The pen stroke is centred on the rectangle outline, so offsetting by half the
				// width and shrinking by the full width keeps it inside the client area: with
				// width 4 on a 100-pixel-wide panel the rectangle spans x = 2 to 98 and the stroke
				// covers pixels 0 to 4 and 96 to 100.
				Pen pen = new Pen(BorderColor, BorderWidth);
				Rectangle rect = ClientRectangle;
				g.DrawRectangle(pen, BorderWidth / 2, BorderWidth / 2, rect.Width - BorderWidth, rect.Height - BorderWidth);
			}
		}

		private void RefreshUI()
		{
			// Property setters may run on another thread, so the call is re-run synchronously on
			// the control's UI thread before touching layout or painting.
			if (InvokeRequired)
			{
				Invoke(new System.Windows.Forms.MethodInvoker(RefreshUI));
				return;
			}
			SuspendLayout();
			this.RelocateInnerControl();
			// Invalidate marks the panel dirty and Update forces the repaint now rather than
			// waiting for the message queue.
			Invalidate();
			Update();
			ResumeLayout(true);
		}

		private void RelocateInnerControl()
		{
			if (this.Controls.Count == 0)
			{
				return;
			}
			Control ctrl = this.Controls[0];
			ctrl.Location = new Point(BorderWidth, BorderWidth);
			// The child fills the area inside the border: a 100 x 50 panel with border 3 puts it
			// at (3, 3) with size 94 x 44, and a width or height that would go negative is clamped
			// to 0.
			Size size = new Size(this.Width - 2 * BorderWidth, this.Height - 2 * BorderWidth);
			size.Width = Math.Max(size.Width, 0);
			size.Height = Math.Max(size.Height, 0);
			ctrl.Size = size;
			ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}

		/// <summary>
		/// Holds at most one child and snaps it back into the owner's inset area after the child's
		/// own moves and resizes and after the owner's size changes.
		/// </summary>
		private class BorderPanelControlCollection : Control.ControlCollection
		{
			private BorderPanel m_Owner;
			private AnchorStyles m_OriginAnchor;
			private Point m_OriginLocation;
			private Control m_OriginParent;
			private Size m_OriginSize;

			public BorderPanelControlCollection(Control owner)
				: base(owner)
			{
				// The collection reads border width and size from its owner, so any owner that is
				// not a BorderPanel is rejected.
				this.m_Owner = (owner as BorderPanel);
				if (this.m_Owner == null)
				{
					throw new ArgumentException("Is not a BorderPanel.", "owner");
				}
				this.m_Owner.SizeChanged += new EventHandler(m_Owner_SizeChanged);
			}

			public override void Add(Control value)
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// Adding the already-present child again does nothing; any different control is
				// refused with InvalidOperationException.
				if (this.Count != 0)
				{
					if (this[0] != value)
					{
						throw new InvalidOperationException("");
					}
					return;
				}
				base.Add(value);
				SetControlProperty(value);
				// Any later move or resize of the child, including one made by outside code,
				// re-fits it into the inset area.
				value.Move += new EventHandler(InnerControl_ResizeMove);
				value.Resize += new EventHandler(InnerControl_ResizeMove);
			}

			public override void Remove(Control value)
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				if (!this.Contains(value))
				{
					return;
				}
				// Delegates compare by target and method, so these new instances detach the
				// handlers attached in Add.
				value.Move -= new EventHandler(InnerControl_ResizeMove);
				value.Resize -= new EventHandler(InnerControl_ResizeMove);
				base.Remove(value);
			}

			private void SetControlProperty(Control control)
			{
				if (control == null)
				{
					throw new ArgumentNullException("control");
				}
				m_OriginSize = control.Size;
				m_OriginLocation = control.Location;
				m_OriginAnchor = control.Anchor;
				Size size = new Size(m_Owner.Width - 2 * m_Owner.BorderWidth, m_Owner.Height - 2 * m_Owner.BorderWidth);
				size.Width = Math.Max(size.Width, 0);
				size.Height = Math.Max(size.Height, 0);
				control.Size = size;
				control.Location = new Point(m_Owner.BorderWidth, m_Owner.BorderWidth);
				control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			}

			private void InnerControl_ResizeMove(object sender, EventArgs e)
			{
				if (this.Count == 0)
				{
					return;
				}
				SetControlProperty(this[0]);
			}

			private void m_Owner_SizeChanged(object sender, EventArgs e)
			{
				if (this.Count == 0)
				{
					return;
				}
				Size size = new Size(m_Owner.Width - 2 * m_Owner.BorderWidth, m_Owner.Height - 2 * m_Owner.BorderWidth);
				size.Width = Math.Max(size.Width, 0);
				size.Height = Math.Max(size.Height, 0);
				this[0].Size = size;
				this[0].Location = new Point(m_Owner.BorderWidth, m_Owner.BorderWidth);
				this[0].Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BorderPanel
			// 
			this.ResumeLayout(false);
		}

		#endregion
	}
}
