/*
 * Draws one of four images for the radio button's state instead of the standard glyph. Mouse,
 * check and enable events update two flags and then call SetImage. SetImage picks the image by
 * priority: disabled, then checked or pressed, then hover, then unchecked. Setting any image
 * property also calls SetImage, so the change shows at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.LorsaTix.UI
{
	public class ImageRadioButton : RadioButton
	{
		public ImageRadioButton()
		{
			// Double buffering keeps the image swaps on hover and press from flickering.
			DoubleBuffered = true;
		}

		#region events

		protected override void OnPaint(PaintEventArgs a_painteventargs)
		{
			// The background is painted first, so transparent parts of the image have a background
			// under them.
			base.OnPaintBackground(a_painteventargs);
			if (Image != null)
				a_painteventargs.Graphics.DrawImage(Image, new Rectangle(0, 0, Image.Width, Image.Height));
			else
				base.OnPaint(a_painteventargs);
		}

		protected override void OnMouseEnter(EventArgs a_eventargs)
		{
			base.OnMouseEnter(a_eventargs);
			m_blMouseOver = true;
			SetImage();
		}

		protected override void OnMouseLeave(EventArgs a_eventargs)
		{
			base.OnMouseLeave(a_eventargs);
			m_blMouseOver = false;
			SetImage();
		}

		protected override void OnMouseDown(MouseEventArgs a_mouseeventargs)
		{
			base.OnMouseDown(a_mouseeventargs);
			// A left-button press shows the checked image before the click completes.
			if (a_mouseeventargs.Button == (a_mouseeventargs.Button & MouseButtons.Left))
			{
				m_blDown = true;
				SetImage();
			}
		}

		protected override void OnMouseUp(MouseEventArgs a_mouseeventargs)
		{
			base.OnMouseUp(a_mouseeventargs);
			// Any button release clears the pressed flag.
			m_blDown = false;
			SetImage();
		}

		protected override void OnCheckedChanged(EventArgs a_eventargs)
		{
			base.OnCheckedChanged(a_eventargs);
			SetImage();
		}

		protected override void OnEnabledChanged(EventArgs a_eventargs)
		{
			base.OnEnabledChanged(a_eventargs);
			SetImage();
		}

		private void SetImage()
		{
			// Disabled wins over every other state, and hover applies only when the button is
			// neither checked nor pressed. Example: enabled, unchecked, mouse over and left button
			// down gives ImageChecked.
			if (!Enabled)
				Image = ImageDisabled;
			else if (Checked || m_blDown)
				Image = ImageChecked;
			else if (m_blMouseOver)
				Image = ImageOver;
			else
				Image = ImageUnchecked;
		}
		#endregion

		#region properties

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The image to display when the RadioButton is unchecked")]
		public Image ImageUnchecked
		{
			get {return m_imageUnchecked;}
			set
			{
				// Reassigning the same image skips the refresh.
				if (m_imageUnchecked != value)
				{
					m_imageUnchecked = value;
					SetImage();
				}
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The image to display when the RadioButton is checked")]
		public Image ImageChecked
		{
			get {return m_imageChecked;}
			set
			{
				if (m_imageChecked != value)
				{
					m_imageChecked = value;
					SetImage();
				}
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The image to display when the mouse is over the RadioButton")]
		public Image ImageOver
		{
			get {return m_imageOver;}
			set
			{
				if (m_imageOver != value)
				{
					m_imageOver = value;
					SetImage();
				}
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The image to display when the button is disabled")]
		public Image ImageDisabled
		{
			get {return m_imageDisabled;}
			set
			{
				if (m_imageDisabled != value)
				{
					m_imageDisabled = value;
					SetImage();
				}
			}
		}
		#endregion

		#region private members

		private Image m_imageChecked;
		private Image m_imageUnchecked;
		private Image m_imageOver;
		private Image m_imageDisabled;

		/// <summary>
		/// True between MouseEnter and MouseLeave.
		/// </summary>
		private bool m_blMouseOver;
		/// <summary>
		/// True from a left press until the next mouse up.
		/// </summary>
		private bool m_blDown;
		#endregion
	}
}
