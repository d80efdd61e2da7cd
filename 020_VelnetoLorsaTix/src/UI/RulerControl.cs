using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Velneto.LorsaTix.OS;

namespace Velneto.LorsaTix.UI
{
	/// <summary>
	/// A ruler drawn beside the preview: a numbered mark every MajorInterval units, split into
	/// Divisions, with a longer mark half way when Divisions is even. ZoomFactor scales the unit:
	/// for inches and centimeters one inch takes ZoomFactor times the screen DPI; for pixels one
	/// unit takes ZoomFactor screen pixels. With MouseTrackingOn a line follows the mouse while
	/// it is over TrackRegion (screen coordinates).
	/// </summary>
	public class RulerControl : Control, IMessageFilter
	{
		#region Enums
		public enum RulerOrientation
		{
			Horizontal,
			Vertical
		}

		public enum RulerAlignment
		{
			TopOrLeft,
			Middle,
			BottomOrRight
		}
		#endregion Enums

		#region Private Data Members
		private RulerOrientation m_rulerorientation = RulerOrientation.Horizontal;
		private RulerAlignment m_ruleralignment = RulerAlignment.BottomOrRight;
		private Border3DStyle m_border3dstyle = Border3DStyle.Etched;
		private Units.Unit m_unit = Units.Unit.Inches;
		private double m_dZoomFactor = 1;
		private double m_dStartValue = 0;
		private int m_iMajorInterval = 1;
		private int m_iDivisions = 10;
		private int m_iMiddleMarkFactor = 3;
		private int m_iDivisionMarkFactor = 5;
		private bool m_blVerticalNumbers = true;
		private bool m_blMouseTrackingOn = false;
		private Rectangle m_rectangleTrackRegion = Rectangle.Empty;
		private Color m_colorForeDisabled = SystemColors.GrayText;
		private Color m_colorBackDisabled = SystemColors.Control;
		private int m_iMousePosition = -1;
		#endregion Private Data Members

		#region Constructor
		public RulerControl()
		{
			// Double buffering with all painting in WM_PAINT avoids flicker. ResizeRedraw repaints
			// everything on resize because the marks depend on the length.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}
		#endregion Constructor

		#region Properties
		private void Set<T>(ref T a_tField, T a_tValue)
		{
			a_tField = a_tValue;
			Invalidate();
		}

		[Category("Ruler")] public RulerOrientation Orientation { get { return m_rulerorientation; } set { Set(ref m_rulerorientation, value); } }
		[Category("Ruler")] public RulerAlignment Alignment { get { return m_ruleralignment; } set { Set(ref m_ruleralignment, value); } }
		[Category("Ruler")] public Border3DStyle BorderStyle { get { return m_border3dstyle; } set { Set(ref m_border3dstyle, value); } }
		[Category("Ruler")] public Units.Unit Unit { get { return m_unit; } set { Set(ref m_unit, value); } }
		[Category("Ruler")] public double ZoomFactor { get { return m_dZoomFactor; } set { Set(ref m_dZoomFactor, value); } }
		[Category("Ruler")] public double StartValue { get { return m_dStartValue; } set { Set(ref m_dStartValue, value); } }
		/// <summary>
		/// Clamped to at least 1: Divisions and both mark factors are divisors in OnPaint, and
		/// integer division by zero throws.
		/// </summary>
		[Category("Ruler")] public int MajorInterval { get { return m_iMajorInterval; } set { Set(ref m_iMajorInterval, Math.Max(1, value)); } }
		[Category("Ruler")] public int Divisions { get { return m_iDivisions; } set { Set(ref m_iDivisions, Math.Max(1, value)); } }
		[Category("Ruler")] public int MiddleMarkFactor { get { return m_iMiddleMarkFactor; } set { Set(ref m_iMiddleMarkFactor, Math.Max(1, value)); } }
		[Category("Ruler")] public int DivisionMarkFactor { get { return m_iDivisionMarkFactor; } set { Set(ref m_iDivisionMarkFactor, Math.Max(1, value)); } }
		[Category("Ruler")] public bool VerticalNumbers { get { return m_blVerticalNumbers; } set { Set(ref m_blVerticalNumbers, value); } }
		/// <summary>
		/// Setting this does not repaint. It takes effect on the next mouse move.
		/// </summary>
		[Category("Ruler")] public Rectangle TrackRegion { get { return m_rectangleTrackRegion; } set { m_rectangleTrackRegion = value; } }
		[Category("Ruler")] public Color ForeColorDisabled { get { return m_colorForeDisabled; } set { Set(ref m_colorForeDisabled, value); } }
		[Category("Ruler")] public Color BackColorDisabled { get { return m_colorBackDisabled; } set { Set(ref m_colorBackDisabled, value); } }

		[Category("Ruler")]
		public bool MouseTrackingOn
		{
			get { return m_blMouseTrackingOn; }
			set
			{
				// The filter is registered at most once, so a single RemoveMessageFilter undoes
				// it.
				if (m_blMouseTrackingOn == value)
				{
					return;
				}
				m_blMouseTrackingOn = value;
				if (value)
				{
					Application.AddMessageFilter(this);
				}
				else
				{
					Application.RemoveMessageFilter(this);
					// -1 means no tracking line.
					m_iMousePosition = -1;
					Invalidate();
				}
			}
		}
		#endregion Properties

		#region Drawing
		/// <summary>
		/// Screen pixels per unit along the ruler.
		/// </summary>
		private double PixelsPerUnit(Graphics a_graphics)
		{
			// Uses the DPI along the ruler's own axis.
			double dDpi = (m_rulerorientation == RulerOrientation.Horizontal) ? a_graphics.DpiX : a_graphics.DpiY;
			switch (m_unit)
			{
				case Units.Unit.Pixels: return m_dZoomFactor;
				case Units.Unit.Centimeters: return m_dZoomFactor * dDpi / Units.CENTIMETERS_PER_INCH;
				case Units.Unit.Points: return m_dZoomFactor * dDpi / Units.POINTS_PER_INCH;
				// Example: 96 DPI at zoom 2 gives 0.16 pixels per unit. The default, inches, gives
				// 192.
				case Units.Unit.TwelveHundredthsOfAnInch: return m_dZoomFactor * dDpi / 1200;
				default: return m_dZoomFactor * dDpi;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			bool blHorizontal = (m_rulerorientation == RulerOrientation.Horizontal);
			int iLength = blHorizontal ? Width : Height;
			int iDepth = blHorizontal ? Height : Width;
			Color colorFore = Enabled ? ForeColor : m_colorForeDisabled;

			using (Brush brushBack = new SolidBrush(Enabled ? BackColor : m_colorBackDisabled))
			{
				g.FillRectangle(brushBack, ClientRectangle);
			}

			double dMajor = PixelsPerUnit(g) * m_iMajorInterval;
			// Below 2 pixels per major interval the marks would run together. This also stops the
			// loop, which would never end with a dMajor of zero from a zero ZoomFactor.
			if (dMajor >= 2)
			{
				using (Pen pen = new Pen(colorFore))
				using (Brush brushText = new SolidBrush(colorFore))
				using (StringFormat stringformat = new StringFormat())
				{
					if (!blHorizontal && m_blVerticalNumbers)
					{
						stringformat.FormatFlags = StringFormatFlags.DirectionVertical;
					}
					double dDivision = dMajor / m_iDivisions;
					// Example: 96 DPI, inches, zoom 1, MajorInterval 1, Divisions 10, width 300.
					// Majors fall at 0, 96, 192 and 288, with division marks 9.6 pixels apart.
					for (int iMajor = 0; iMajor * dMajor < iLength; iMajor++)
					{
						for (int iDivision = 0; iDivision < m_iDivisions; iDivision++)
						{
							// Each position is rounded from the exact double, so rounding error
							// does not build up along the ruler.
							int iPos = (int)Math.Round(iMajor * dMajor + iDivision * dDivision);
							if (iPos >= iLength)
							{
								break;
							}
							int iMark;
							if (iDivision == 0)
							{
								iMark = iDepth;
							}
							else if ((m_iDivisions % 2 == 0) && (iDivision == m_iDivisions / 2))
							{
								iMark = iDepth / m_iMiddleMarkFactor;
							}
							else
							{
								iMark = iDepth / m_iDivisionMarkFactor;
							}
							DrawMark(g, pen, iPos, iMark, iDepth);
						}
						// Example: StartValue 2 and MajorInterval 5 label the majors 2, 7, 12.
						string strValue = (m_dStartValue + iMajor * m_iMajorInterval).ToString();
						if (blHorizontal)
						{
							g.DrawString(strValue, Font, brushText, (float)(iMajor * dMajor) + 1, 0, stringformat);
						}
						else
						{
							g.DrawString(strValue, Font, brushText, 0, (float)(iMajor * dMajor) + 1, stringformat);
						}
					}
					// Drawn after the scale at full depth, so it shows on top of the marks.
					if (m_iMousePosition >= 0)
					{
						DrawMark(g, pen, m_iMousePosition, iDepth, iDepth);
					}
				}
			}
			// Drawn last so the border covers mark ends at the edges.
			ControlPaint.DrawBorder3D(g, ClientRectangle, m_border3dstyle);
		}

		private void DrawMark(Graphics a_graphics, Pen a_pen, int a_iPos, int a_iMark, int a_iDepth)
		{
			int iStart;
			switch (m_ruleralignment)
			{
				case RulerAlignment.TopOrLeft: iStart = 0; break;
				// Example: depth 30, mark 10 gives a start of 10, centring the mark.
				case RulerAlignment.Middle: iStart = (a_iDepth - a_iMark) / 2; break;
				default: iStart = a_iDepth - a_iMark; break;
			}
			if (m_rulerorientation == RulerOrientation.Horizontal)
			{
				a_graphics.DrawLine(a_pen, a_iPos, iStart, a_iPos, iStart + a_iMark);
			}
			else
			{
				a_graphics.DrawLine(a_pen, iStart, a_iPos, iStart + a_iMark, a_iPos);
			}
		}
		#endregion Drawing

		#region Mouse tracking
		/// <summary>
		/// Follows every mouse move of the application; the line is shown while the mouse is over
		/// TrackRegion.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			const int WM_MOUSEMOVE = 0x0200;
			// PointToClient needs this control's window handle, so moves before it exists are
			// ignored.
			if ((m.Msg == WM_MOUSEMOVE) && IsHandleCreated)
			{
				// The message may belong to any window of the application. Cursor.Position gives
				// screen coordinates, matching TrackRegion.
				Point point = Cursor.Position;
				int iPosition = -1;
				if (m_rectangleTrackRegion.Contains(point))
				{
					Point pointClient = PointToClient(point);
					iPosition = (m_rulerorientation == RulerOrientation.Horizontal) ? pointClient.X : pointClient.Y;
				}
				// Repaints only when the position changes.
				if (iPosition != m_iMousePosition)
				{
					m_iMousePosition = iPosition;
					Invalidate();
				}
			}
			// Returning false lets the message still reach its own window.
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			// Without removal the application keeps calling a disposed control.
			if (m_blMouseTrackingOn)
			{
				Application.RemoveMessageFilter(this);
			}
			base.Dispose(disposing);
		}
		#endregion Mouse tracking
	}
}
