using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Velneto.LorsaTix.OS.Logging;
using Velneto.LorsaTix.OS;
using Unit = Velneto.LorsaTix.OS.Units.Unit;

namespace Velneto.LorsaTix.UI
{
	/// <summary>
	/// PreviewControl - UserControl that performs the following:
	///		- Displays an image
	///		- Zooms to different values
	///		- Selects multiple regions (that have a selection frame around them)
	///		- Takes care of ruler display and scrollbars
	/// </summary>
	public class PreviewControl : System.Windows.Forms.UserControl
	{
		#region Public constants
		/// <summary>
		/// Minimum level of zoom (by default)
		/// </summary>
		public const double MIN_ZOOM_LEVEL = 1;
			
		/// <summary>
		/// Maximum level of zoom (by default)
		/// </summary>
		public const double MAX_ZOOM_LEVEL = 32;
		#endregion Constants
		#region Private data members

		/// <summary>
		/// Fired when any selection changes
		/// </summary>
		[Description("This event will be raised when a selection frame has changed.")]
		public event SelectionChangedEventHandler SelectionChanged;

		/// <summary>
		/// Unit that we display in
		/// </summary>
		private Unit m_unit = Unit.Inches;

		/// <summary>
		/// Container
		/// </summary>
		private System.ComponentModel.Container m_containerComponents = null;

		/// <summary>
		/// Size of the rulers
		/// </summary>
		private int m_iRulerSize = 16;

		/// <summary>
		/// List of selection frames
		/// </summary>
		private ArrayList m_arraylistSelectionFrames;

		/// <summary>
		/// Currently selected selection frame
		/// </summary>
		private SelectionFrame m_selectionframeCurrent;

		/// <summary>
		/// Current zoom
		/// </summary>
		private double m_dCurrentZoom = MIN_ZOOM_LEVEL;

		/// <summary>
		/// Whether the next resize is the first one (the designer's size is stored then)
		/// </summary>
		private bool m_blFirstResize = true;

		/// <summary>
		/// Size of the control at design time
		/// </summary>
		private Size m_sizeDesigner;

		/// <summary>
		/// Last resolution set
		/// </summary>
		private int m_iResolution = 200;

		/// <summary>
		/// Minimum size of a selection frame
		/// </summary>
		private int m_iSelectionMinWidth = 0;
		
		/// <summary>
		/// Minimum size of a selection frame
		/// </summary>
		private int m_iSelectionMinHeight = 0;
		#endregion // Private fields
		#region Constructors and Destructor

		/// <summary>
		/// Constructor
		/// </summary>
		public PreviewControl()
		{
			// The list is created before InitializeComponent because layout during initialization
			// runs RescaleControls, which iterates the frames.
			this.m_arraylistSelectionFrames = new ArrayList();

			// This call is required by the Windows.Forms Designer
			InitializeComponent();
			
			// some defaults
			m_blFirstResize = true;
			m_vscrollbar.Maximum = m_vscrollbar.Minimum = m_vscrollbar.Value = 0;
			m_hscrollbar.Maximum = m_hscrollbar.Minimum = m_hscrollbar.Value = 0;
			// The zoom field already holds 1, but the setter does not compare old and new values,
			// so this still runs RescaleControls once to size the picture, rulers and scroll bars.
			ZoomLevel = 1;
		} // PreviewControl
		#endregion // Constructors and Destructor
		#region Methods public

		/// <summary>
		/// Zooms in to the next available level
		/// </summary>
		public void ZoomIn()
		{
			if (CanZoomIn)
			{
				ZoomLevel+=1;
			}
		} // ZoomIn

		/// <summary>
		/// Zooms out to the next available level
		/// </summary>
		public void ZoomOut()
		{
			if (CanZoomOut)
			{
				ZoomLevel-=1;
			}
		} // ZoomOut

		/// <summary>
		/// Calculate a zoom that will fit a given-sized item by its width and height
		/// </summary>
		/// <param name="a_dWidth">width to fit to</param>
		/// <param name="a_dHeight">height to fit to</param>
		public virtual void ZoomToFit(double a_dWidth, double a_dHeight)
		{
			// Both scales are taken from the size saved on the first resize, not the current size,
			// so the fit ignores later resizing of the control. With a 432x432 control and
			// 16-pixel rulers the usable area is 400x400.
			double dScaleX = (m_sizeDesigner.Width - 2 * m_iRulerSize) / a_dWidth;
			double dScaleY = (m_sizeDesigner.Height - 2 * m_iRulerSize) / a_dHeight;
			
			// The fit is stored relative to the base scale, min(m_dScaleX, m_dScaleY), because
			// RescaleControls multiplies the zoom back onto that base. For example, an 800x400
			// item in a 400x400 area gives 0.5 and 1.0; the smaller is 0.5, and with a base of 1
			// the zoom is 0.5.
			m_dCurrentZoom = Math.Min(dScaleX, dScaleY) / Math.Min(m_dScaleX, m_dScaleY);
			// The result is clamped, so a fit that needs to shrink below MIN_ZOOM_LEVEL stays at
			// 1, and the item can then be larger than the view.
			if (m_dCurrentZoom < MIN_ZOOM_LEVEL) 
			{
				m_dCurrentZoom = MIN_ZOOM_LEVEL; 
			}
			if (m_dCurrentZoom > MAX_ZOOM_LEVEL) 
			{
				m_dCurrentZoom = MAX_ZOOM_LEVEL; 
			}
			RescaleControls();
		} // ZoomToFit

		/// <summary>
		/// Calculate a zoom that will fit the image 
		/// </summary>
		public void ZoomToFit()
		{
			if (m_picturebox.Image != null)
			{
				double nWidth;
				double nHeight;
				using (Graphics g = m_picturebox.CreateGraphics())
				{
					// Converts the image's own DPI to screen pixels so the fit is made in the same
					// units RescaleControls uses. A 1700-pixel-wide image at 200 DPI on a 96 DPI
					// screen gives 816.
					nWidth = m_picturebox.Image.Width / m_picturebox.Image.HorizontalResolution * g.DpiX;
					nHeight = m_picturebox.Image.Height / m_picturebox.Image.VerticalResolution * g.DpiY;
				}
				ZoomToFit(nWidth, nHeight);
			}
		} // ZoomToFit

		/// <summary>
		/// Adds a new selection.
		/// </summary>
		/// <param name="a_strId">id of the selection</param>
		/// <param name="a_rectangleSelection">selection bounds</param>
		/// <param name="a_fAngle">angle of the selection</param>
		public virtual void AddSelection(string a_strId, Rectangle a_rectangleSelection, float a_fAngle)
		{
			SelectionFrame selectionframeNew = new SelectionFrame();
			InitFrame(selectionframeNew);
			// The frame's own change events go through this control, so the host sees the changes
			// of every frame through the one SelectionChanged event.
			selectionframeNew.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);
			selectionframeNew.ID = a_strId;
			selectionframeNew.Select(a_rectangleSelection, a_fAngle);
			// Adding a frame does not select it; the current selection is left as it was.
			m_arraylistSelectionFrames.Add(selectionframeNew);
			selectionframeNew.Refresh();
		} // AddSelection

		/// <summary>
		/// Clear the image
		/// </summary>
		public void ClearImage()
		{
			// The image is detached from the picture box before it is disposed, so the box never
			// holds a disposed image. Setting Image to null also rescales the control to the
			// physical size.
			Image image = Image;
			Image = null;
			if (image != null)
			{
				image.Dispose();
				image = null;
			}
		} // ClearImage

		/// <summary>
		/// Clears all requested selections.
		/// </summary>
		public void ClearSelections()
		{
			// Each frame is disposed as well as removed, and the current selection is cleared so
			// it does not point at a disposed frame.
			foreach (SelectionFrame selectionframe in m_arraylistSelectionFrames)
			{
				if (selectionframe != null)
				{
					selectionframe.Dispose();
				}
			}
			m_arraylistSelectionFrames.Clear();
			m_selectionframeCurrent = null;
			m_picturebox.Invalidate();
		} // ClearSelections

		/// <summary>
		/// Rotate selection clockwise
		/// </summary>
		/// <remarks>
		/// Should preserve aspect ratio
		/// </remarks>
		public void RotateSelection()
		{
			if (m_selectionframeCurrent != null)
			{
				m_selectionframeCurrent.Rotate();
			}
		} // RotateSelection
		#endregion // Methods public
		#region Methods protected

		/// <summary>
		/// Updates the current selection frame
		/// </summary>
		/// <param name="a_selectionFrame">new current selection frame</param>
		protected virtual void SelectFrame(SelectionFrame a_selectionFrame)
		{
			// The frame is stored before UpdateFrames so the active colours go to the new frame.
			// Passing null makes every frame inactive and raises no event.
			m_selectionframeCurrent = a_selectionFrame;
			UpdateFrames();
			if (m_selectionframeCurrent != null)
			{
				// On selection the host is sent the whole frame state (ChangeMode.All), not just a
				// delta.
				OnSelectionChanged(new SelectionChangedEventArgs(m_selectionframeCurrent.ID, m_selectionframeCurrent.Rectangle, m_selectionframeCurrent.Angle, SelectionFrame.ChangeMode.All));
			}
		} // SelectFrame

		#region Events
		/// <summary>
		/// Called by a selection frame upon changes
		/// </summary>
		/// <param name="a_selectionchangedeventargs">information about the change</param>
		protected virtual void OnSelectionChanged(SelectionChangedEventArgs a_selectionchangedeventargs)
		{
			// A null argument is logged and rejected before any handler is called.
			if (a_selectionchangedeventargs == null) 
			{
				Log.WriteMessage("Null argument: a_selectionchangedeventargs");
				throw new ArgumentNullException();
			}

			if (SelectionChanged != null) 
			{
				SelectionChanged(this, a_selectionchangedeventargs); 
			}
		} // OnSelectionChanged

		/// <summary>
		/// Called when this control is disposed
		/// </summary>
		protected override void Dispose(bool a_blDisposing)
		{
			// Only the container is disposed here; the child controls are disposed by the base
			// class as part of the Controls collection.
			if( a_blDisposing )
			{
				if(m_containerComponents != null)
				{
					m_containerComponents.Dispose();
					m_containerComponents = null;
				}
			}
			base.Dispose( a_blDisposing );
		} // Dispose

		/// <summary>
		/// Called when this control is resized
		/// </summary>
		protected override void OnResize(EventArgs a_eventargs)
		{
			base.OnResize (a_eventargs);
			
			// First resize, store designer's size
			if (m_blFirstResize)
			{
				// Only the first size is kept. ZoomToFit and the PhysicalWidth and PhysicalHeight
				// scales are based on it, so those properties should be set after the control has
				// been sized once.
				m_sizeDesigner = this.Size;
				m_blFirstResize = false;
			}
		} // OnResize

		/// <summary>
		/// Called when this control is laid out
		/// </summary>
		protected override void OnLayout(LayoutEventArgs a_layouteventargs)
		{
			base.OnLayout(a_layouteventargs);
			
			// The image panel, ruler panels and scroll bars each lose two ruler widths: one for
			// the ruler itself and one for the scroll bar on the opposite side.
			m_panelImage.Width = this.Width - 2 * m_iRulerSize;
			m_panelImage.Height = this.Height - 2 * m_iRulerSize;
			
			m_panelRulerLeft.Height = this.Height - 2 * m_iRulerSize;
			m_panelRulerTop.Width = this.Width - 2 * m_iRulerSize;

			m_hscrollbar.Width = this.Width - 2 * m_iRulerSize;
			m_vscrollbar.Height = this.Height - 2 * m_iRulerSize;

			// The track region is given in screen coordinates so the rulers can follow the mouse
			// over the image panel.
			Rectangle rectangle = new Rectangle(
				this.PointToScreen(m_panelImage.Location),
				m_panelImage.Size);

			m_rulercontrolLeft.TrackRegion = rectangle;
			m_rulercontrolTop.TrackRegion = rectangle;

			RescaleControls();
		} // OnLayout
		#endregion // Events

		#endregion

		#region Event Handlers

		/// <summary>
		/// Paint occurred
		/// </summary>
		private void m_picturebox_Paint(object a_objectSender, PaintEventArgs a_painteventargs)
		{
			// The outline covers the whole picture box, so it shows the physical area even when
			// there is no image.
			if (m_blOutlinePhysicalArea)
				a_painteventargs.Graphics.DrawRectangle(Pens.Black, 0, 0, m_picturebox.Width - 1, m_picturebox.Height - 1);

			if (!m_blShowSelections)
			{
				return;
			}

			// The current frame is skipped here and painted afterwards, so it is always drawn on
			// top of overlapping frames.
			foreach(SelectionFrame selectionframe in m_arraylistSelectionFrames) 
			{
				// Current selection displayed last
				if (selectionframe != m_selectionframeCurrent) 
				{ 
					selectionframe.OnPaint(a_painteventargs);
				}
			}
			if (m_selectionframeCurrent != null) 
			{ 
				m_selectionframeCurrent.OnPaint(a_painteventargs); 
			}
		} // m_picturebox_Paint

		/// <summary>
		/// Mouse up occurred
		/// </summary>
		private void m_picturebox_MouseUp(object a_objectSender, MouseEventArgs a_mouseeventargs)
		{
			if (!m_blAllowUserInput)
			{
				return;
			}

			if (!m_blShowSelections)
			{
				return;
			}

			if (m_selectionframeCurrent != null) 
			{ 
				m_selectionframeCurrent.OnMouseUp(a_mouseeventargs); 
			}
		} //m_picturebox_MouseUp

		/// <summary>
		/// Mouse move occurred
		/// </summary>
		private void m_picturebox_MouseMove(object a_objectSender, MouseEventArgs a_mouseeventargs)
		{
			if (!m_blAllowUserInput)
			{
				return;
			}

			if (!m_blShowSelections)
			{
				return;
			}

			Point point = new Point(a_mouseeventargs.X, a_mouseeventargs.Y);
			
			// Left button
			if ((a_mouseeventargs.Button & MouseButtons.Left) == MouseButtons.Left)
			{ 	
				// see if the selection frame accepts it
				if (m_selectionframeCurrent != null) 
				{
					m_selectionframeCurrent.OnMouseMove(a_mouseeventargs);
				}
			} 
			else // no mouse button down
			{
				// The cursor is reset first so it reverts to the default when the mouse is over no
				// frame.
				m_picturebox.Cursor = Cursors.Default;
				// The current frame takes priority over others for the cursor, the same way it
				// does for mouse-down.
				if (m_selectionframeCurrent != null && m_selectionframeCurrent.HitTest(point))
				{
					m_picturebox.Cursor = m_selectionframeCurrent.Cursor;
				}
				else
				{
					foreach (SelectionFrame selectionframe in m_arraylistSelectionFrames)
					{
						// See if we're over one of the selection frames
						if (selectionframe.HitTest(point))
						{
							m_picturebox.Cursor = selectionframe.Cursor;
							break;
						}
					} // foreach
				} // else
			} // else
		} // m_picturebox_MouseMove

		/// <summary>
		/// Mouse down occurred
		/// </summary>
		private void m_picturebox_MouseDown(object a_objectSender, MouseEventArgs a_mouseeventargs)
		{
			if (!m_blAllowUserInput)
			{
				return;
			}

			if (!m_blShowSelections)
			{
				return;
			}

			Point point = new Point(a_mouseeventargs.X, a_mouseeventargs.Y);

			// first see if we're currently selected and mousedown on us
			if (m_selectionframeCurrent != null	&& m_selectionframeCurrent.HitTest(point))
			{ 
				m_selectionframeCurrent.OnMouseDown(a_mouseeventargs);
			} 
			else // see if a selection frame was clicked
			{
				// When no frame is selected by the click, the first frame in list order that
				// passes the hit test is chosen; a click on empty space leaves the selection
				// unchanged.
				foreach (SelectionFrame selectionframe in m_arraylistSelectionFrames)
				{
					// See if we're over one of the selection frames
					if (selectionframe.HitTest(point))
					{
						// The frame receives the mouse-down before SelectFrame recolours it and
						// raises SelectionChanged.
						selectionframe.OnMouseDown(a_mouseeventargs);
						SelectFrame(selectionframe);
						break;
					}
				} // foreach
			} // else
		} // m_picturebox_MouseDown

		/// <summary>
		/// Selects a selection frame by its id
		/// </summary>
		/// <param name="a_strSelectionID">id of selection frame to select</param>
		private void Select(string a_strSelectionID)
		{
			if (a_strSelectionID == null)
			{
				SelectFrame(null);
				return;
			}
			
			// Only the first frame with a matching ID is selected; an unknown ID leaves the
			// current selection unchanged.
			foreach (SelectionFrame selectionframe in m_arraylistSelectionFrames)
			{
				if (selectionframe.ID == a_strSelectionID)
				{
					SelectFrame(selectionframe);
					break;
				}
			}
		}

		/// <summary>
		/// Scroll handler for our vertical scroll bar
		/// </summary>
		private void m_vscrollbar_Scroll(object a_objectSender, ScrollEventArgs a_scrolleventargs)
		{
			// The picture and ruler move by the same amount, so the ruler stays aligned with the
			// image, keeping the one-pixel ruler offset.
			m_picturebox.Top = -m_vscrollbar.Value;
			m_rulercontrolLeft.Top = -m_vscrollbar.Value - 1;
		}
	
		/// <summary>
		/// Scroll handler for our horizontal scroll bar
		/// </summary>
		private void m_hscrollbar_Scroll(object a_objectSender, ScrollEventArgs a_scrolleventargs)
		{
			m_picturebox.Left = -m_hscrollbar.Value;
			m_rulercontrolTop.Left = -m_hscrollbar.Value - 1;
		}
		#endregion // End Event Handlers
		#region Methods private

		/// <summary>
		/// Initialize the frame
		/// </summary>
		private void InitFrame(SelectionFrame a_selectionframe)
		{
			if (a_selectionframe == null) 
			{
				Log.WriteMessage("Null argument: a_selectionframe");
				throw new ArgumentNullException();
			}

			// Inactive 
			a_selectionframe.BorderColor = m_colorInactiveSelectionBorder;
			a_selectionframe.GripSizeColor = m_colorInactiveSelectionGripSize;
			a_selectionframe.GripRotateColor = m_colorInactiveSelectionGripRotate;
			a_selectionframe.GripSizeOutlineColor = m_colorInactiveSelectionGripSizeOutline;
			a_selectionframe.GripRotateOutlineColor = m_colorInactiveSelectionGripRotateOutline;
			a_selectionframe.DrawFrameAroundGrips = false;
			a_selectionframe.AllowRotate = m_blAllowUserRotate;
			// Inactive grips are drawn one pixel smaller than the active frame's grips.
			a_selectionframe.GripSize = SelectionGripSize - 1;
			a_selectionframe.MinHeight = m_iSelectionMinHeight;
			a_selectionframe.MinWidth = m_iSelectionMinWidth;
			a_selectionframe.Scale = m_dScale;
			// The frame is parented to the picture box, so its coordinates are picture-box pixels
			// at the current scale.
			a_selectionframe.Parent = m_picturebox;
		} // InitFrame

		/// <summary>
		/// Update the selection frames' properties
		/// </summary>
		private void UpdateFrames()
		{
			// First make sure all of them get initted
			foreach (SelectionFrame selectionframe in m_arraylistSelectionFrames)
			{
				// Every frame is first reset to the inactive look; the current frame is then
				// overridden below, so a frame that loses selection goes back to grey.
				InitFrame(selectionframe);
			}

			// Then specify anything special for the current selection
			if (m_selectionframeCurrent != null)
			{
				m_selectionframeCurrent.BorderColor = m_colorActiveSelectionBorder;
				m_selectionframeCurrent.GripSizeColor = m_colorActiveSelectionGripSize;
				m_selectionframeCurrent.GripRotateColor = m_colorActiveSelectionGripRotate;
				m_selectionframeCurrent.GripSizeOutlineColor = m_colorActiveSelectionGripSizeOutline;
				m_selectionframeCurrent.GripRotateOutlineColor = m_colorActiveSelectionGripRotateOutline;
				m_selectionframeCurrent.DrawFrameAroundGrips = true;
				m_selectionframeCurrent.GripSize = SelectionGripSize;
			}
		}
		
		private void OnSelectionChanged(object a_objectSender, SelectionChangedEventArgs a_selectionchangedeventargs)
		{
			if (a_selectionchangedeventargs == null) 
			{
				Log.WriteMessage("Null argument: a_selectionchangedeventargs");
				throw new ArgumentNullException();
			}

			// Forwards to the protected overload so subclasses overriding it also see the changes
			// that come from frames.
			OnSelectionChanged(a_selectionchangedeventargs);
		}  // OnSelectionChanged

		/// <summary>
		/// Performs the work required for the new scale to take affect
		/// </summary>
		private void RescaleControls()
		{
			// Set the new scale
			m_dScale = Math.Min(m_dScaleX, m_dScaleY);
			m_dScale *= m_dCurrentZoom;
			
			// Adjust rulers
			if (m_unit == Unit.Pixels)
			{
				using (Graphics g = m_rulercontrolLeft.CreateGraphics())
				{
					// In pixel mode the ruler counts image pixels, not screen inches, so the scale
					// is divided by the image resolution. At scale 1, 96 DPI and resolution 200,
					// the zoom factor is 0.48.
					m_rulercontrolLeft.ZoomFactor = m_dScale * (g.DpiY / m_iResolution);
				}
				using (Graphics g = m_rulercontrolTop.CreateGraphics())
				{
					m_rulercontrolTop.ZoomFactor = m_dScale * (g.DpiX / m_iResolution);	
				}
			}
			else
			{
				m_rulercontrolTop.ZoomFactor = m_dScale;
				m_rulercontrolLeft.ZoomFactor = m_dScale;
			}
			SetRulerDivisions();

			// Adjust scale of image
			if (m_picturebox.Image != null)
			{
				using (Graphics g = m_picturebox.CreateGraphics())
				{
					// The smaller of the two DPI ratios is used for both axes, so the aspect ratio
					// is kept when the horizontal and vertical image resolutions differ.
					double dImageScale = m_dScale * Math.Min(
						g.DpiX / m_picturebox.Image.HorizontalResolution,
						g.DpiY / m_picturebox.Image.VerticalResolution);
				
					m_picturebox.Size = new Size(
						(int)(m_picturebox.Image.Width*dImageScale),
						(int)(m_picturebox.Image.Height*dImageScale));
				}
			}
			else
			{
				// Without an image, the picture box takes its size from the physical size times
				// the scale, so the rulers and frames still have an area to work in.
				m_picturebox.Size = new Size(
					(int)(m_dPhysicalWidth*m_dScale),
					(int)(m_dPhysicalHeight*m_dScale));
			}

			// Make sure the rulers are as large as possible (for visuals)
			m_rulercontrolLeft.Height = Math.Max(m_panelRulerLeft.Height, m_picturebox.Height);
			m_rulercontrolTop.Width = Math.Max(m_panelRulerTop.Width, m_picturebox.Width);

			// Adjust selection frames
			foreach (SelectionFrame selectionframe in m_arraylistSelectionFrames)
			{
				// Frames keep their own copy of the scale and must be updated here, otherwise they
				// would be drawn at the old zoom.
				selectionframe.Scale = m_dScale;
			}
			
			// Adjust scroll bars
			if (m_picturebox.Width <= m_panelImage.Width)
			{
				// When the picture fits, the bar is emptied and the picture pinned at the origin,
				// so no earlier scroll offset remains.
				m_hscrollbar.Enabled = false;
				m_hscrollbar.Maximum = 0;
				m_hscrollbar.Minimum = 0;
				m_hscrollbar.LargeChange = 0;
				m_hscrollbar.SmallChange = 0;
				m_hscrollbar.Value = 0;
				m_picturebox.Left = 0;
				m_rulercontrolTop.Left = -1;
			}
			else
			{
				m_hscrollbar.Enabled = true;
				int nValue = m_picturebox.Width - m_panelImage.Width;
				int largeChange = nValue / 10;
				// A WinForms scroll bar can only reach Maximum - LargeChange + 1 by user
				// scrolling, so adding largeChange - 1 makes the reachable end exactly nValue. For
				// example, a 1000-pixel picture in a 400-pixel panel gives nValue 600, largeChange
				// 60 and Maximum 659, so the scroll range is 0..600.
				m_hscrollbar.Maximum = nValue + largeChange - 1;
				m_hscrollbar.Minimum = 0;
				m_hscrollbar.LargeChange = largeChange;
				m_hscrollbar.SmallChange = 1;
				// The old Value may lie outside the new range after a zoom change, so it is
				// clamped into 0..nValue before the picture is moved.
				if (m_hscrollbar.Value < m_hscrollbar.Minimum)
				{
					m_hscrollbar.Value = m_hscrollbar.Minimum;
				}
				if (m_hscrollbar.Value > nValue)
				{
					m_hscrollbar.Value = nValue;
				}
				m_picturebox.Left = -m_hscrollbar.Value;
				// The ruler is shifted one pixel further than the picture so its marks line up
				// with the image inside the bordered ruler panel. The same -1 is used for the
				// unscrolled position and in the scroll handlers.
				m_rulercontrolTop.Left = -m_hscrollbar.Value - 1;
			}

			if (m_picturebox.Height <= m_panelImage.Height)
			{
				m_vscrollbar.Enabled = false;
				m_vscrollbar.Maximum = 0;
				m_vscrollbar.Minimum = 0;
				m_vscrollbar.LargeChange = 0;
				m_vscrollbar.SmallChange = 0;
				m_vscrollbar.Value = 0;
				m_picturebox.Top = 0;
				m_rulercontrolLeft.Top = -1;
			}
			else
			{
				m_vscrollbar.Enabled = true;
				int nValue = m_picturebox.Height - m_panelImage.Height;
				int largeChange = nValue / 10;
				// Same range rule as the horizontal bar: with this Maximum, the furthest value the
				// user can scroll to is nValue.
				m_vscrollbar.Maximum = nValue + largeChange - 1;
				m_vscrollbar.Minimum = 0;
				m_vscrollbar.LargeChange = largeChange;
				m_vscrollbar.SmallChange = 1;
				if (m_vscrollbar.Value < m_vscrollbar.Minimum)
				{
					m_vscrollbar.Value = m_vscrollbar.Minimum;
				}
				if (m_vscrollbar.Value > nValue)
				{
					m_vscrollbar.Value = nValue;
				}
				m_picturebox.Top = -m_vscrollbar.Value;
				m_rulercontrolLeft.Top = -m_vscrollbar.Value - 1;
			}

			Invalidate(true);
		} // RescaleControls

		/// <summary>
		/// Updates the string representation of the ruler 
		/// </summary>
		private void SetRulerDivisions()
		{
			// Only the left ruler's zoom is read. In pixel mode the left and top factors differ
			// when the horizontal and vertical DPI differ, and both rulers get the divisions
			// chosen from the vertical one.
			double dZoom = m_rulercontrolLeft.ZoomFactor;
			int nDivisions;
			switch (m_unit)
			{
				case Unit.Centimeters:
					// Below a third of full scale, major ticks fall every 2 cm so labels do not
					// crowd.
					if (dZoom < .3333333333333333333333) 
					{ 
						// < .33
						m_rulercontrolLeft.MajorInterval = 2;
						m_rulercontrolTop.MajorInterval = 2;
					}
					else
					{
						m_rulercontrolLeft.MajorInterval = 1;
						m_rulercontrolTop.MajorInterval = 1;
					}
					if (dZoom < .3333333333333333333333) 
					{ 
						// < .33
						nDivisions = 5;
					} 
					else if (dZoom < .6666666666666666666666) 
					{ 
						// < .66
						nDivisions = 5;
					} 
					else
					{
						nDivisions = 10;
					}
					break;
				case Unit.Inches:
					m_rulercontrolLeft.MajorInterval = 1;
					m_rulercontrolTop.MajorInterval = 1;
					// Inches keep a major tick every inch; only the number of subdivisions drops
					// as the zoom shrinks: 16, then 8, then 4.
					if (dZoom < .3333333333333333333333) 
					{ 
						// < .33
						nDivisions = 4;
					} 
					else if (dZoom < .6666666666666666666666) 
					{ 
						// < .66
						nDivisions = 8;
					} 
					else
					{
						nDivisions = 16;
					}
					break;
				case Unit.Pixels:
					// In pixel mode labels are in image pixels, so the intervals are counts of 100
					// or 200 pixels.
					if (dZoom < .3333333333333333333333)
					{
						m_rulercontrolLeft.MajorInterval = 200;
						m_rulercontrolTop.MajorInterval = 200;
						nDivisions = 1;
					}
					else if (dZoom < .6666666666666666666666)
					{ 
						m_rulercontrolLeft.MajorInterval = 200;
						m_rulercontrolTop.MajorInterval = 200;
						nDivisions = 2;
					} 
					else
					{
						m_rulercontrolLeft.MajorInterval = 100;
						m_rulercontrolTop.MajorInterval = 100;
						nDivisions = 5;
					}
					break;
				// Any other unit is logged and drawn with a single division rather than failing.
				default:
					Log.WriteMessage("Unexpected Unit: " + m_unit);
					nDivisions = 1;
					break;
			}
			m_rulercontrolLeft.Divisions = nDivisions;
			m_rulercontrolTop.Divisions = nDivisions;
		} // SetRulerDivisions
		#endregion // Methods private
		#region Properties public

		/// <summary>
		/// Image to display
		/// </summary>
		[Category("Appearance")]
		[Description("The image displayed")]
		public Image Image
		{
			get
			{
				return m_picturebox.Image;			
			}
			set
			{
				if (m_picturebox.Image != value)
				{
					m_picturebox.Image = value;
					// A new image changes the picture box size, so the rulers and scroll bars are
					// recomputed.
					RescaleControls();
				}
			}
		} // Image

		/// <summary>
		/// Unit to display in
		/// </summary>
		[Category("Appearance")]
		[Description("The unit of measure to display in")]
		public Unit Unit
		{
			get
			{
				return m_unit;
			}
			set
			{
				if (m_unit != value)
				{
					m_unit = value;
					// Both rulers must change unit with the control, and the pixel mode uses a
					// different zoom factor, so a rescale follows.
					m_rulercontrolLeft.Unit = m_unit;
					m_rulercontrolTop.Unit = m_unit;
					RescaleControls();
				}
			}
		} // Unit

		[Category("Appearance")]
		[Description("The text color of the rulers when they're disabled")]
		public Color RulerTextColorDisabled
		{
			get
			{
				return m_rulercontrolLeft.ForeColorDisabled;
			}
			set
			{
				if (m_rulercontrolLeft.ForeColorDisabled != value)
				{
					m_rulercontrolLeft.ForeColorDisabled = value;
					m_rulercontrolTop.ForeColorDisabled = value;
				}
			}
		} // RulerTextColorDisabled

		[Category("Appearance")]
		[Description("The background color of the rulers when they're disabled")]
		public Color RulerBackColorDisabled
		{
			get
			{
				return m_rulercontrolLeft.BackColorDisabled;
			}
			set
			{
				if (m_rulercontrolLeft.BackColorDisabled != value)
				{
					m_rulercontrolLeft.BackColorDisabled = value;
					m_rulercontrolTop.BackColorDisabled = value;
				}
			}
		} // RulerBackColorDisabled

		[Category("Appearance")]
		[Description("The text color of the rulers")]
		public Color RulerTextColor
		{
			get
			{
				return m_rulercontrolLeft.ForeColor;
			}
			set
			{
				if (m_rulercontrolLeft.ForeColor != value)
				{
					m_rulercontrolLeft.ForeColor = value;
					m_rulercontrolTop.ForeColor = value;
				}
			}
		} // RulerTextColor

		/// <summary>
		/// Resolution of the image
		/// </summary>
		[Category("Appearance")]
		[Description("The resolution of the image.")]
		public int Resolution
		{
			get
			{
				return m_iResolution;
			}
			set
			{
				if (m_iResolution != value)
				{
					m_iResolution = value;
					// The resolution is only used for the pixel ruler, but the rescale is done
					// whatever the unit is.
					RescaleControls();
				}
			}
		} // Resolution

		/// <summary>
		/// Ruler back color
		/// </summary>
		[Category("Appearance")]
		[Description("The background color of the rulers")]
		public Color RulerBackColor
		{
			get
			{
				return m_rulercontrolLeft.BackColor;
			}
			set
			{
				if (m_rulercontrolLeft.BackColor != value)
				{
					m_rulercontrolLeft.BackColor = value;
					m_rulercontrolTop.BackColor = value;
				}
			}
		} // RulerBackColor

		/// <summary>
		/// Ruler font
		/// </summary>
		[Category("Appearance")]
		[Description("The font of the rulers")]
		public Font RulerFont
		{
			get
			{
				return m_rulercontrolLeft.Font;
			}
			set
			{
				if (m_rulercontrolLeft.Font != value)
				{
					m_rulercontrolLeft.Font = value;
					m_rulercontrolTop.Font = value;
				}
			}
		} // RulerFont

		/// <summary>
		/// Grip size of selections
		/// </summary>
		[Category("Appearance")]
		[Description("The size of the selection frames' grip handles")]
		public int SelectionGripSize
		{
			get
			{
				return m_iSelectionGripSize;
			}
			set
			{
				if (m_iSelectionGripSize != value)
				{
					m_iSelectionGripSize = value;
					// Grip sizes are applied through UpdateFrames, so every existing frame is
					// updated immediately.
					UpdateFrames();
				}
			}
		} // SelectionGripSize

		/// <summary>
		/// GripColor of the current selection
		/// </summary>
		[Category("Appearance")]
		[Description("The color for the grips that size the active selection")]
		public Color ActiveSelectionGripSizeColor
		{
			get
			{
				return m_colorActiveSelectionGripSize;
			}
			set
			{
				if (m_colorActiveSelectionGripSize != value)
				{
					m_colorActiveSelectionGripSize = value;
					UpdateFrames();
				}
			}
		} // ActiveSelectionGripSizeColor

		/// <summary>
		/// GripColor of the current selection
		/// </summary>
		[Category("Appearance")]
		[Description("The color for the grip that rotate the active selection")]
		public Color ActiveSelectionGripRotateColor
		{
			get
			{
				return m_colorActiveSelectionGripRotate;
			}
			set
			{
				if (m_colorActiveSelectionGripRotate != value)
				{
					m_colorActiveSelectionGripRotate = value;
					UpdateFrames();
				}
			}
		} // ActiveSelectionGripRotateColor

		/// <summary>
		/// ActiveSelectionGripRotateOutlineColor of the current selection
		/// </summary>
		[Category("Appearance")]
		[Description("The color to highlight the rotate grip of the "
			 + "active selection (between the grip center "
			 + "and the frame outline)")]
		public Color ActiveSelectionGripRotateOutlineColor
		{
			get
			{
				return m_colorActiveSelectionGripRotateOutline;
			}
			set
			{
				if (m_colorActiveSelectionGripRotateOutline != value)
				{
					m_colorActiveSelectionGripRotateOutline = value;
					UpdateFrames();
				}
			}
		}

		[Category("Appearance")]
		[Description("The color to highlight the size grips of the "
			 + "active selection (between the grip center "
			 + "and the frame outline)")]
		public Color ActiveSelectionGripSizeOutlineColor
		{
			get
			{
				return m_colorActiveSelectionGripSizeOutline;
			}
			set
			{
				if (m_colorActiveSelectionGripSizeOutline != value)
				{
					m_colorActiveSelectionGripSizeOutline = value;
					UpdateFrames();
				}
			}
		} // ActiveSelectionGripSizeOutlineColor

		/// <summary>
		/// BorderColor of the current selection
		/// </summary>
		[Category("Appearance")]
		[Description("The color for the border of the active selection")]
		public Color ActiveSelectionBorderColor
		{
			get
			{
				return m_colorActiveSelectionBorder;
			}
			set
			{
				if (m_colorActiveSelectionBorder != value)
				{
					m_colorActiveSelectionBorder = value;
					UpdateFrames();
				}
			}
		} // ActiveSelectionBorderColor

		/// <summary>
		/// GripColor of the inactive selections
		/// </summary>
		[Category("Appearance")]
		[Description("The color for the grips that size the inactive selections")]
		public Color InactiveSelectionGripSizeColor
		{
			get
			{
				return m_colorInactiveSelectionGripSize;
			}
			set
			{
				if (m_colorInactiveSelectionGripSize != value)
				{
					m_colorInactiveSelectionGripSize = value;
					UpdateFrames();
				}
			}
		} // InactiveSelectionGripSizeColor

		/// <summary>
		/// GripColor of the inactive selections
		/// </summary>
		[Category("Appearance")]
		[Description("The color for the grips that rotate the inactive selections")]
		public Color InactiveSelectionGripRotateColor
		{
			get
			{
				return m_colorInactiveSelectionGripRotate;
			}
			set
			{
				if (m_colorInactiveSelectionGripRotate != value)
				{
					m_colorInactiveSelectionGripRotate = value;
					UpdateFrames();
				}
			}
		} // InactiveSelectionGripRotateColor

		/// <summary>
		/// InactiveSelectionGripRotateOutlineColor of the inactive selections
		/// </summary>
		[Category("Appearance")]
		[Description("The color to highlight the rotate grips of the "
			+ "inactive selections (between the grip center "
			+ "and the frame outline)")]
		public Color InactiveSelectionGripRotateOutlineColor
		{
			get
			{
				return m_colorInactiveSelectionGripRotateOutline;
			}
			set
			{
				if (m_colorInactiveSelectionGripRotateOutline != value)
				{
					m_colorInactiveSelectionGripRotateOutline = value;
					UpdateFrames();
				}
			}
		}

		[Category("Appearance")]
		[Description("The color to highlight the size grips of the "
			 + "inactive selections (between the grip center "
			 + "and the frame outline)")]
		public Color InactiveSelectionGripSizeOutlineColor
		{
			get
			{
				return m_colorInactiveSelectionGripSizeOutline;
			}
			set
			{
				if (m_colorInactiveSelectionGripSizeOutline != value)
				{
					m_colorInactiveSelectionGripSizeOutline = value;
					UpdateFrames();
				}
			}
		} // InactiveSelectionGripSizeOutlineColor

		/// <summary>
		/// BorderColor of the inactive selections
		/// </summary>
		[Category("Appearance")]
		[Description("The color for the border of the inactive selections")]
		public Color InactiveSelectionBorderColor
		{
			get
			{
				return m_colorInactiveSelectionBorder;
			}
			set
			{
				if (m_colorInactiveSelectionBorder != value)
				{
					m_colorInactiveSelectionBorder = value;
					UpdateFrames();
				}
			}
		} // InactiveSelectionBorderColor

		/// <summary>
		/// Minimum width a selection can be
		/// </summary>
		[Category("Behavior")]
		[Description("The minimum allowed width for a selection")]
		public virtual int SelectionMinWidth
		{
			get
			{
				return m_iSelectionMinWidth;
			}
			set
			{
				// Unlike the other setters there is no equality check, so every assignment updates
				// all frames.
				m_iSelectionMinWidth = value;
				UpdateFrames();
			}
		} // SelectionMinWidth

		/// <summary>
		/// Minimum height a selection can be
		/// </summary>
		[Category("Behavior")]
		[Description("The minimum allowed height for a selection")]
		public virtual int SelectionMinHeight
		{
			get
			{
				return m_iSelectionMinHeight;
			}
			set
			{
				m_iSelectionMinHeight = value;
				UpdateFrames();
			}
		} // SelectionMinHeight


		/// <summary>
		/// Current zoom level - updating sets the zoom
		/// </summary>
		[Category("Behavior")]
		[Description("The level to zoom at")]
		public double ZoomLevel
		{
			get
			{
				return m_dCurrentZoom;
			}
			set
			{
				// Values outside 1..MAX_ZOOM_LEVEL are ignored silently, and the zoom stays as it
				// was.
				if (value <= MAX_ZOOM_LEVEL && value >= 1)
				{
					m_dCurrentZoom = value;
					RescaleControls();
				}
			}
		} // ZoomLevel

		/// <summary>
		/// Whether or not to allow user input
		/// </summary>
		[Browsable(false)]
		public bool AllowUserInput
		{
			get
			{
				return m_blAllowUserInput;
			}
			set
			{
				// Read by the mouse handlers on every event, so a change takes effect at once
				// without a refresh.
				m_blAllowUserInput = value;
			}
		} // AllowUserInput

		/// <summary>
		/// Whether or not to allow user to rotate the selections.
		/// </summary>
		[Browsable(false)]
		public bool AllowUserRotate
		{
			get
			{
				return m_blAllowUserRotate;
			}
			set
			{
				if (m_blAllowUserRotate != value) 
				{
					m_blAllowUserRotate = value;
					UpdateFrames();
				}
			}
		} // get/set AllowUserRotate

		/// <summary>
		/// Whether or not to show any selections.
		/// </summary>
		[Browsable(false)]
		public bool ShowSelections
		{
			get
			{
				return m_blShowSelections;
			}
			set
			{
				if (m_blShowSelections != value) 
				{
					m_blShowSelections = value;
					// Hiding selections also stops the mouse handlers from passing input to
					// frames.
					m_picturebox.Invalidate();
				}
			}
		} // ShowSelections

		/// <summary>
		/// Whether or not we can zoom in
		/// </summary>
		[Browsable(false)]
		public bool CanZoomIn
		{
			get
			{
				// Zoom steps are whole units, so from 32 zoom in is refused and from 1.5 zoom out
				// is refused.
				return ZoomLevel + 1 <= MAX_ZOOM_LEVEL;
			}
		} // CanZoomIn

		/// <summary>
		/// Whether or not we can zoom out
		/// </summary>
		[Browsable(false)]
		public bool CanZoomOut
		{
			get
			{
				return ZoomLevel - 1 >= MIN_ZOOM_LEVEL;
			}
		} // CanZoomOut

		/// <summary>
		/// Current list of selections
		/// </summary>
		[Browsable(false)]
		public ArrayList SelectionFrames
		{
			get
			{
				// The live list is returned, not a copy. Frames added to it directly skip
				// InitFrame and the event hook-up.
				return this.m_arraylistSelectionFrames;
			}
		} // SelectionFrames

		/// <summary>
		/// Get the current selection frame
		/// </summary>
		[Browsable(false)]
		public SelectionFrame CurrentSelectionFrame
		{
			get
			{
				return m_selectionframeCurrent;
			}
			set
			{
				// Assigning the current frame again does nothing, so no SelectionChanged event is
				// raised.
				if (m_selectionframeCurrent != value)
				{
					SelectFrame(value);
				}
			}
		} // CurrentSelectionFrame

		/// <summary>
		/// Gets or sets the current selection id
		/// </summary>
		[Browsable(false)]
		public string CurrentSelection
		{
			get
			{
				if (m_selectionframeCurrent != null) 
				{ 
					return m_selectionframeCurrent.ID; 
				}
				return null;
			}
			set
			{
				Select(value);
			}
		} // CurrentSelection

		/// <summary>
		/// Get Height of current selection
		/// </summary>
		[Browsable(false)]
		public double CurrentSelectionHeight
		{
			get
			{
				if (m_selectionframeCurrent == null) 
				{
					return 0;
				}
				using (Graphics g = this.CreateGraphics())
				{
					// The frame's height is in screen pixels and is converted to the display unit
					// using the vertical DPI of this control's surface.
					return Units.Convert(Unit.Pixels, m_unit, m_selectionframeCurrent.Height, g.DpiY);
				}
			}
		} // CurrentSelectionHeight

		/// <summary>
		/// Get Width of current selection
		/// </summary>
		[Browsable(false)]
		public double CurrentSelectionWidth
		{
			get
			{
				if (m_selectionframeCurrent == null) 
				{
					return 0;
				}
				using (Graphics g = this.CreateGraphics())
				{
					// Same as the height, using the horizontal DPI.
					return Units.Convert(Unit.Pixels, m_unit, m_selectionframeCurrent.Width, g.DpiX);
				}
			}
		} // CurrentSelectionWidth
		
		/// <summary>
		/// Get whether or not current selection can flip
		/// </summary>
		[Browsable(false)]
		public bool CurrentSelectionCanFlip
		{
			get
			{
				if (m_selectionframeCurrent == null) 
				{
					return false;
				}
				return m_selectionframeCurrent.IsFlipable;
			}
		}  // CurrentSelectionCanFlip

		/// <summary>
		/// Represents the physical width of the preview control.  This will be 
		/// used when the control doesn't actually have (or need) an image.
		/// We will pretend the control width is actually this number after
		/// adjusting for the Zoom percent as well.
		/// </summary>
		[Category("Appearance")]
		[Description("The Width to be represented by the control.  This may be different than the actual width of the control.")]
		public virtual double PhysicalWidth
		{
			get
			{
				return m_dPhysicalWidth;
			}
			set
			{
				if ( m_dPhysicalWidth != value )
				{
					m_dPhysicalWidth = value;

					// A width of zero or below falls back to a base scale of 1 instead of dividing
					// by it. Otherwise the base scale is usable width / physical width, e.g. 400 /
					// 8.5 is about 47.06 pixels per unit.
					if ( m_dPhysicalWidth <= 0 )
						m_dScaleX = 1;
					else
						m_dScaleX = ( m_sizeDesigner.Width - 2 * m_iRulerSize) / m_dPhysicalWidth;

					RescaleControls (  );
				}
			}
		}
		
		/// <summary>
		/// Represents the physical height of the preview control.  This will be 
		/// used when the control doesn't actually have (or need) an image.
		/// We will pretend the control height is actually this number after
		/// adjusting for the Zoom percent as well.
		/// </summary>
		[Category("Appearance")]
		[Description("The Height to be represented by the control.  This may be different than the actual height of the control.")]
		public virtual double PhysicalHeight
		{
			get
			{
				return m_dPhysicalHeight;
			}
			set
			{
				if ( m_dPhysicalHeight != value )
				{
					m_dPhysicalHeight = value;

					// Same fallback as the width: zero or below gives a base scale of 1.
					if ( m_dPhysicalHeight <= 0 )
						m_dScaleY = 1;
					else
						m_dScaleY = ( m_sizeDesigner.Height - 2 * m_iRulerSize ) / m_dPhysicalHeight;

					RescaleControls (  );
				}
				
			}
		}

		[Category("Whether or not to outline the Physical area")]
		[Description("The image displayed")]
		public bool OutlinePhysicalArea
		{
			get
			{
				return m_blOutlinePhysicalArea;
			}
			set
			{
				if ( m_blOutlinePhysicalArea != value )
				{
					m_blOutlinePhysicalArea = value;
					// Only a repaint is needed, because the outline is drawn in the paint handler
					// at the picture box's edge.
					m_picturebox.Invalidate();
				}
			}
		}
		#endregion // Properties
		#region Private fields
		private double m_dScaleX = 1;
		private double m_dScaleY = 1;
		/// <summary>
		/// The final scale is min(m_dScaleX, m_dScaleY) times the zoom; it is recomputed in
		/// RescaleControls and shared with the frames.
		/// </summary>
		private double m_dScale = 1;
		
		private bool m_blAllowUserInput = true;
		private bool m_blShowSelections = true;
		private bool m_blAllowUserRotate = true;
		
		// Default selection colors (defined by SelectionFrame)
		private int m_iSelectionGripSize = SelectionFrame.DEFAULT_GRIP_SIZE;
		private Color m_colorActiveSelectionBorder = SelectionFrame.DEFAULT_COLOR_BORDER;
		private Color m_colorActiveSelectionGripSize = SelectionFrame.DEFAULT_COLOR_GRIPSIZE;
		private Color m_colorActiveSelectionGripRotate = SelectionFrame.DEFAULT_COLOR_GRIPROTATE;
		private Color m_colorActiveSelectionGripRotateOutline = SelectionFrame.DEFAULT_COLOR_GRIPROTATEOUTLINE;
		private Color m_colorActiveSelectionGripSizeOutline = SelectionFrame.DEFAULT_COLOR_GRIPSIZEOUTLINE;
		/// <summary>
		/// Every inactive-frame colour defaults to the system grey text colour, while the active
		/// colours come from SelectionFrame defaults.
		/// </summary>
		private Color m_colorInactiveSelectionBorder = Color.FromKnownColor(KnownColor.GrayText);
		private Color m_colorInactiveSelectionGripSize = Color.FromKnownColor(KnownColor.GrayText);
		private Color m_colorInactiveSelectionGripRotate = Color.FromKnownColor(KnownColor.GrayText);
		private Color m_colorInactiveSelectionGripRotateOutline = Color.FromKnownColor(KnownColor.GrayText);
		private Color m_colorInactiveSelectionGripSizeOutline = Color.FromKnownColor(KnownColor.GrayText);

		/// <summary>
		/// The width to represent for the control (and how it should scale)
		/// </summary>
		private double m_dPhysicalWidth;

		/// <summary>
		/// The height to represent for the control (and how it should scale)
		/// </summary>
		private double m_dPhysicalHeight;

		private bool m_blOutlinePhysicalArea;

		private System.Windows.Forms.PictureBox m_picturebox;
		private System.Windows.Forms.Panel m_panelRulerTop;
		private Velneto.LorsaTix.UI.RulerControl m_rulercontrolTop;
		private System.Windows.Forms.Panel m_panelRulerLeft;
		private Velneto.LorsaTix.UI.RulerControl m_rulercontrolLeft;
		private System.Windows.Forms.HScrollBar m_hscrollbar;
		private System.Windows.Forms.Panel m_panelImage;
		private System.Windows.Forms.VScrollBar m_vscrollbar;
		#endregion // End Fields

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_picturebox = new System.Windows.Forms.PictureBox();
			this.m_panelRulerTop = new System.Windows.Forms.Panel();
			this.m_rulercontrolTop = new Velneto.LorsaTix.UI.RulerControl();
			this.m_panelRulerLeft = new System.Windows.Forms.Panel();
			this.m_rulercontrolLeft = new Velneto.LorsaTix.UI.RulerControl();
			this.m_hscrollbar = new System.Windows.Forms.HScrollBar();
			this.m_panelImage = new System.Windows.Forms.Panel();
			this.m_vscrollbar = new System.Windows.Forms.VScrollBar();
			((System.ComponentModel.ISupportInitialize)(this.m_picturebox)).BeginInit();
			this.m_panelRulerTop.SuspendLayout();
			this.m_panelRulerLeft.SuspendLayout();
			this.m_panelImage.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_picturebox
			// 
			this.m_picturebox.BackColor = System.Drawing.Color.Transparent;
			this.m_picturebox.ErrorImage = null;
			this.m_picturebox.InitialImage = null;
			this.m_picturebox.Location = new System.Drawing.Point(0, 0);
			this.m_picturebox.Name = "m_picturebox";
			this.m_picturebox.Size = new System.Drawing.Size(397, 397);
			this.m_picturebox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.m_picturebox.TabIndex = 0;
			this.m_picturebox.TabStop = false;
			this.m_picturebox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_picturebox_MouseDown);
			this.m_picturebox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_picturebox_MouseMove);
			this.m_picturebox.Paint += new System.Windows.Forms.PaintEventHandler(this.m_picturebox_Paint);
			this.m_picturebox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_picturebox_MouseUp);
			// 
			// m_panelRulerTop
			// 
			this.m_panelRulerTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_panelRulerTop.Controls.Add(this.m_rulercontrolTop);
			this.m_panelRulerTop.Location = new System.Drawing.Point(16, 0);
			this.m_panelRulerTop.Name = "m_panelRulerTop";
			this.m_panelRulerTop.Size = new System.Drawing.Size(400, 16);
			this.m_panelRulerTop.TabIndex = 1;
			// 
			// m_rulercontrolTop
			// 
			this.m_rulercontrolTop.Alignment = Velneto.LorsaTix.UI.RulerControl.RulerAlignment.BottomOrRight;
			this.m_rulercontrolTop.BackColor = System.Drawing.Color.White;
			this.m_rulercontrolTop.BackColorDisabled = System.Drawing.SystemColors.Control;
			this.m_rulercontrolTop.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
			this.m_rulercontrolTop.DivisionMarkFactor = 3;
			this.m_rulercontrolTop.Divisions = 16;
			this.m_rulercontrolTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_rulercontrolTop.ForeColor = System.Drawing.Color.Black;
			this.m_rulercontrolTop.ForeColorDisabled = System.Drawing.SystemColors.GrayText;
			this.m_rulercontrolTop.Location = new System.Drawing.Point(0, 0);
			this.m_rulercontrolTop.MajorInterval = 1;
			this.m_rulercontrolTop.MiddleMarkFactor = 2;
			this.m_rulercontrolTop.MouseTrackingOn = true;
			this.m_rulercontrolTop.Name = "m_rulercontrolTop";
			this.m_rulercontrolTop.Orientation = Velneto.LorsaTix.UI.RulerControl.RulerOrientation.Horizontal;
			this.m_rulercontrolTop.Size = new System.Drawing.Size(400, 14);
			this.m_rulercontrolTop.StartValue = 0;
			this.m_rulercontrolTop.TabIndex = 0;
			this.m_rulercontrolTop.TrackRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.m_rulercontrolTop.Unit = Velneto.LorsaTix.OS.Units.Unit.Inches;
			this.m_rulercontrolTop.VerticalNumbers = false;
			this.m_rulercontrolTop.ZoomFactor = 0.4166666666666667;
			// 
			// m_panelRulerLeft
			// 
			this.m_panelRulerLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_panelRulerLeft.Controls.Add(this.m_rulercontrolLeft);
			this.m_panelRulerLeft.Location = new System.Drawing.Point(0, 16);
			this.m_panelRulerLeft.Name = "m_panelRulerLeft";
			this.m_panelRulerLeft.Padding = new System.Windows.Forms.Padding(1);
			this.m_panelRulerLeft.Size = new System.Drawing.Size(16, 400);
			this.m_panelRulerLeft.TabIndex = 1;
			// 
			// m_rulercontrolLeft
			// 
			this.m_rulercontrolLeft.Alignment = Velneto.LorsaTix.UI.RulerControl.RulerAlignment.BottomOrRight;
			this.m_rulercontrolLeft.BackColor = System.Drawing.Color.White;
			this.m_rulercontrolLeft.BackColorDisabled = System.Drawing.SystemColors.Control;
			this.m_rulercontrolLeft.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
			this.m_rulercontrolLeft.DivisionMarkFactor = 3;
			this.m_rulercontrolLeft.Divisions = 16;
			this.m_rulercontrolLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.m_rulercontrolLeft.ForeColor = System.Drawing.Color.Black;
			this.m_rulercontrolLeft.ForeColorDisabled = System.Drawing.SystemColors.GrayText;
			this.m_rulercontrolLeft.Location = new System.Drawing.Point(0, 0);
			this.m_rulercontrolLeft.MajorInterval = 1;
			this.m_rulercontrolLeft.MiddleMarkFactor = 2;
			this.m_rulercontrolLeft.MouseTrackingOn = true;
			this.m_rulercontrolLeft.Name = "m_rulercontrolLeft";
			this.m_rulercontrolLeft.Orientation = Velneto.LorsaTix.UI.RulerControl.RulerOrientation.Vertical;
			this.m_rulercontrolLeft.Size = new System.Drawing.Size(14, 400);
			this.m_rulercontrolLeft.StartValue = 0;
			this.m_rulercontrolLeft.TabIndex = 0;
			this.m_rulercontrolLeft.TrackRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.m_rulercontrolLeft.Unit = Velneto.LorsaTix.OS.Units.Unit.Inches;
			this.m_rulercontrolLeft.VerticalNumbers = true;
			this.m_rulercontrolLeft.ZoomFactor = 0.32051282051282054;
			// 
			// m_hscrollbar
			// 
			this.m_hscrollbar.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_hscrollbar.Location = new System.Drawing.Point(16, 416);
			this.m_hscrollbar.Maximum = 400;
			this.m_hscrollbar.Name = "m_hscrollbar";
			this.m_hscrollbar.Size = new System.Drawing.Size(400, 16);
			this.m_hscrollbar.TabIndex = 2;
			this.m_hscrollbar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.m_hscrollbar_Scroll);
			// 
			// m_panelImage
			// 
			this.m_panelImage.Controls.Add(this.m_picturebox);
			this.m_panelImage.Location = new System.Drawing.Point(16, 16);
			this.m_panelImage.Name = "m_panelImage";
			this.m_panelImage.Size = new System.Drawing.Size(400, 400);
			this.m_panelImage.TabIndex = 3;
			// 
			// m_vscrollbar
			// 
			this.m_vscrollbar.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_vscrollbar.Location = new System.Drawing.Point(416, 16);
			this.m_vscrollbar.Maximum = 400;
			this.m_vscrollbar.Name = "m_vscrollbar";
			this.m_vscrollbar.Size = new System.Drawing.Size(16, 400);
			this.m_vscrollbar.TabIndex = 5;
			this.m_vscrollbar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.m_vscrollbar_Scroll);
			// 
			// PreviewControl
			// 
			this.Controls.Add(this.m_vscrollbar);
			this.Controls.Add(this.m_panelImage);
			this.Controls.Add(this.m_hscrollbar);
			this.Controls.Add(this.m_panelRulerTop);
			this.Controls.Add(this.m_panelRulerLeft);
			this.Name = "PreviewControl";
			this.Size = new System.Drawing.Size(432, 432);
			((System.ComponentModel.ISupportInitialize)(this.m_picturebox)).EndInit();
			this.m_panelRulerTop.ResumeLayout(false);
			this.m_panelRulerLeft.ResumeLayout(false);
			this.m_panelImage.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion // End Method Generated Code
	} // PreviewControl
} // Velneto.LorsaTix.UI
