using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.UI
{
	/// <summary>
	/// This class is used to draw a frame (rectangular with optional rotation) in
	/// the provided control.  It is assumed that the control has the 
	/// BackGroundImageLayout set correctly so that background images such as
	/// ImagOCamX can scale correctly with the control if necessary.
	/// For example it can be left to "Center" if no background images will be
	/// coming in or it can be "Stretch" if background images such as ImagOCamX 
	/// will be used.  Please note that we 
	/// are not setting it in the code for this control.  It is left up to the 
	/// developer.
	/// </summary>
	/// <remarks>This class uses the standard .NET graphics functions to do all the work
	/// so that anti-aliasing can be used in addressing the image. The UpdateFromSelectionUser is what
	/// takes care of creating the needed graphics path </remarks>
	public class SelectionFrame : IDisposable
	{
		/// <summary>EventHandler for the SelectionChanged event</summary>
		private SelectionChangedEventHandler m_selectionchangedeventhandler;
		[System.ComponentModel.Description("This event will be raised when the selection has changed.")]
		public event SelectionChangedEventHandler SelectionChanged
		{
			add 
			{ 
				m_selectionchangedeventhandler += value;
			}
			remove
			{
				m_selectionchangedeventhandler -= value;
			}
		}

		#region Bounds Property
		/// <summary>
		/// The FrameBounds of the path.  The FrameBounds includes the entire
		/// shape with its rotation.  The returned Rectangle is the bounding 
		/// rectangle (Control coordinate system) that will include the entire 
		/// shape of the object.
		/// </summary>
		/// <seealso cref="Rectangle"/>
		[Browsable(false)]
		public Rectangle FrameBounds
		{
			get
			{
				if (m_graphicspath == null)
				{
					return Rectangle.Empty;
				}
				return GetBoundingRectangle(m_graphicspath.GetBounds());
			}
		}
		/// <summary>
		/// The Bounds of the frame.  The Bounds include the FrameBounds
		/// plus any additional area where related extensions are being
		/// drawn.  The returned Rectangle is the bounding rectangle 
		/// (Control coordinate system) that will include the entire
		/// frame and any additional features such as the rotational grip.
		/// </summary>
		/// <seealso cref="Rectangle"/>
		[Browsable(false)]
		public Rectangle Bounds
		{
			get
			{
				bool blRotateGripAtBottom = false;
				bool blRotateGripAtRight = false;

				Rectangle rectangle = FrameBounds;

				// Add the room for the Grips
				rectangle.X -= m_iGripSize / 2 + 1;
				rectangle.Y -= m_iGripSize / 2 + 1;
				rectangle.Width += m_iGripSize + 2;
				rectangle.Height += m_iGripSize + 2;

				// we're not going to worry about the top since the rotate will always
				// be at the top of the object
				while (rectangle.X > m_pointfGripRotate.X)
				{
					blRotateGripAtRight = true;
					rectangle.X -= 1;
					rectangle.Width += 1;
				}

				// we're not going to worry about the left since the rotate will always
				// be to the right of the object
				while (rectangle.Right < m_pointfGripRotate.X)
				{
					blRotateGripAtRight = false;
					rectangle.Width += 1;
				}

				while (rectangle.Bottom < m_pointfGripRotate.Y)
				{
					blRotateGripAtBottom = true;
					rectangle.Height += 1;
				}

				// Now we have to compensate all of the grips for the "bulging" grip
				if (blRotateGripAtBottom)
				{
					rectangle.Height += m_iGripSize / 2 + 1;
				}

				if (blRotateGripAtRight)
				{
					rectangle.X -= m_iGripSize / 2 + 1;
					rectangle.Width += m_iGripSize / 2 + 1;
				}
				else
				{
					rectangle.Width += m_iGripSize / 2 + 1;
				}

				return rectangle;
			}
		}
		#endregion

		#region IsUserChanging Property
		/// <summary>
		/// This property can be checked to see if the user is changing the rectangle
		/// during a MouseMove event.  This can be used to filter out the value of the
		/// selection changed value since the value is undependable until the user
		/// lets up on the mouse (MouseUp event).
		/// </summary>
		[Browsable(false)]		
		public bool IsUserChanging
		{
			get
			{
				return m_blUserChangingBox;
			}
		}
		#endregion

		#region Parent property
		/// <summary>
		/// This is the parent control of the selection frame.
		/// </summary>
		[Browsable(false)]
		public Control Parent
		{
			get
			{
				return m_controlParent;
			}
			set
			{
				if (m_controlParent != null)
				{
					m_controlParent.SizeChanged -= new EventHandler(Parent_SizeChanged);
				}

				m_controlParent = value;
				
				if (m_controlParent != null)
				{
					m_controlParent.SizeChanged += new EventHandler(Parent_SizeChanged);
				}

				CalcLimits();				
			}
		}
		#endregion

		#region AllowRotate property		
		/// <summary>
		/// This property defines whether the user can rotate the frame or not.
		/// </summary>
		public bool AllowRotate
		{
			get
			{
				return m_blAllowRotate;
			}
			set
			{
				// we there is no change, just don't do anything
				if (m_blAllowRotate != value)
				{
					m_blAllowRotate = value ;
                    Invalidate();
				}
			}
		}
		#endregion

		#region Cursor property
		/// <summary>
		/// This is the proper cursor to be used for the current mouse position.
		/// </summary>
		[Browsable(false)]		
		public Cursor Cursor
		{
			get
			{
				return m_cursor;
			}
		}
		#endregion

		#region IsFlipable property
		/// <summary>
		/// This is true when the selection frame can be flipped so that the width 
		/// and height are swapped.
		/// </summary>
		[Browsable(false)]		
		public bool IsFlipable
		{
			get
			{
				RectangleF rectf = new RectangleF(m_rectanglef.Location, new SizeF(m_rectanglef.Height, m_rectanglef.Width));

				GraphicsPath gp = GetRotatedPath(rectf, m_fAngle);

				Rectangle rect = Parent.ClientRectangle;
				bool blContains = rect.Contains(GetBoundingRectangle(gp.GetBounds()));

				return blContains;
			}
		}
		#endregion

		#region Rectangle Property
		/// <summary>
		/// The current rectangular dimensions of the selection.  This will not
		/// include the rotation value.
		/// </summary>
		[Browsable(false)]
		public Rectangle Rectangle
		{
			get
			{
				return m_rectangle;
			}
			set
			{
				if (m_rectangle == value)
				{
					return;
				}

				ChangeMode changemode = m_changemode;
				m_changemode = ChangeMode.All;
				m_rectangle = value;
				UpdateFromSelectionBase();
				m_changemode = changemode;
			}
		}
		#endregion

		#region Width Property
		/// <summary>
		/// The actual, current Width of the frame.
		/// </summary>
		[Browsable(false)]
		public int Width
		{
			get
			{
				return m_rectangle.Width;
			}
			set
			{
				if (m_rectangle.Width == value)
				{
					return;
				}

				ChangeMode changemode = m_changemode;
				m_changemode = ChangeMode.Right;
				m_rectangle.Width = value;
				UpdateFromSelectionBase();
				m_changemode = changemode;
			}
		}
		#endregion

		#region Height Property
		/// <summary>
		/// The actual, current Height of the frame.
		/// </summary>
		[Browsable(false)]
		public int Height
		{
			get
			{
				return m_rectangle.Height;
			}
			set
			{
				if (m_rectangle.Height == value)
				{
					return;
				}

				ChangeMode changemode = m_changemode;
				m_changemode = ChangeMode.Bottom;
				m_rectangle.Height = value;
				UpdateFromSelectionBase();
				m_changemode = changemode;
			}
		}
		#endregion

		#region X Property
		/// <summary>
		/// The X coordinate of the frame.
		/// </summary>
		[Browsable(false)]
		public int X
		{
			get
			{
				return m_rectangle.X;
			}
			set
			{
				if (m_rectangle.X == value)
				{
					return;
				}

				ChangeMode changemode = m_changemode;
				m_changemode = ChangeMode.Move;
				m_rectangle.X = value;
				UpdateFromSelectionBase();
				m_changemode = changemode;
			}
		}
		#endregion

		#region Y Property
		/// <summary>
		/// The Y coordinate of the frame.
		/// </summary>
		[Browsable(false)]
		public int Y
		{
			get
			{
				return m_rectangle.Y;
			}
			set
			{
				if (m_rectangle.Y == value)
				{
					return;
				}

				ChangeMode changemode = m_changemode;
				m_changemode = ChangeMode.Move;
				m_rectangle.Y = value;
				UpdateFromSelectionBase();
				m_changemode = changemode;
			}
		}
		#endregion

		#region Angle Property
		/// <summary>
		/// The current rotation angle in Degrees for the frame.  Use the RotateTo
		/// method in order to continue to react to relative borders.
		/// </summary>
		/// <seealso cref="RotateTo"/>
		[Browsable(false)]		
		public float Angle
		{
			get
			{
				return m_fAngle;
			}
			set
			{
				if (m_fAngle == value)
				{
					return;
				}

				ChangeMode changemode = m_changemode;
				m_changemode = ChangeMode.Rotate;
				m_fAngle = value;

				UpdateFromSelectionBase();
				m_changemode = changemode;
			}
		}
		#endregion

		#region ID Property
		/// <summary>
		/// The ID of the frame that will be raised to anyone listening when the
		/// Selection Changed event is fired.
		/// </summary>
		[Browsable(false)]		
		public string ID
		{
			get
			{
				return m_strID;
			}
			set
			{
				m_strID = value;
			}
		}
		#endregion

		#region MinWidth Property
		/// <summary>
		/// This integer indicates how small in width the frame can become when
		/// the user is resizing the frame from the edges or corners.
		/// </summary>
		[Browsable(false)]		
		public int MinWidth
		{
			set
			{
				m_fMinWidth = (float)(value * m_dScale);
			}
		}
		#endregion

		#region MinHeight Property
		/// <summary>
		/// This integer indicates how small in height the frame can become when
		/// the user is resizing the frame from the edges or corners.
		/// </summary>
		[Browsable(false)]		
		public int MinHeight
		{
			set
			{
				m_fMinHeight = (float)(value * m_dScale);
			}
		}
		#endregion

		#region GripSize Property
		/// <summary>
		/// The size of the grips in pixels.  This will affect all of the grips
		/// the same.
		/// </summary>
		[Category("Appearence")]
		[Description("The size of the grip handles")]
		public int GripSize
		{
			get
			{
				return m_iGripSize;
			}
			set
			{
				if (m_iGripSize != value)
				{
					m_iGripSize = value;
					CreateGripRects();
                    Invalidate();
				}
			}
		}
		#endregion

		#region DrawFrameAroundGrips Property
		/// <summary>
		/// This property defines whether to draw a frame around the rectangles
		/// that make up the grips (those squares larger than the vertexes)
		/// </summary>
		[Category("Appearence")]
		[Description("Whether or not to draw the frame around the grips")]
		public bool DrawFrameAroundGrips
		{
			get
			{
				return m_blDrawFrameAroundGrips;
			}
			set
			{
				if (m_blDrawFrameAroundGrips != value)
				{
					m_blDrawFrameAroundGrips = value;
                    Invalidate();
				}
			}
		}
		#endregion

		#region GripSizeColor Property
		/// <summary>
		/// The color for the grip rectangles that enable resizing.
		/// </summary>
		[Category("Appearence")]
		[Description("The color for the grips that size the box")]
		public Color GripSizeColor
		{
			get
			{
				return m_colorGripSize;
			}
			set
			{
				if (m_colorGripSize != value)
				{
					m_colorGripSize = value;
                    Invalidate();
				}
			}
		}
		#endregion

		#region GripRotateColor Property
		/// <summary>
		/// The color for the grip rectangle that enables rotation.
		/// </summary>
		[Category("Appearence")]
		[Description("The color for the grip that rotates the box")]
		public Color GripRotateColor
		{
			get
			{
				return m_colorGripRotate;
			}
			set
			{
				if (m_colorGripRotate != value)
				{
					m_colorGripRotate = value;
                    Invalidate();
				}
			}
		}
		#endregion

		#region GripRotateOutlineColor Property
		/// <summary>
		/// The outline is drawn inside the grip for the rotate grip.  Unless
		/// this color is different than the rotate grip color the color will
		/// not be discernable
		/// </summary>
		[Category("Appearence")]
		[Description("The color to highlight the rotate grip (between the grip center and the frame outline)")]
		public Color GripRotateOutlineColor
		{
			get
			{
				return m_colorGripRotateOutline;
			}
			set
			{
				if (m_colorGripRotateOutline != value)
				{
					m_colorGripRotateOutline = value;
                    Invalidate();
				}
			}
		}
		#endregion

		#region GripSizeOutlineColor Property
		/// <summary>
		/// The outline is drawn inside the grip for the resize grips.  Unless
		/// this color is different than the GripSizeColor the color will
		/// not be discernable.  
		/// </summary>
		[Category("Appearence")]
		[Description("The color to highlight the size grips (between the grip center and the frame outline)")]
		public Color GripSizeOutlineColor
		{
			get
			{
				return m_colorGripSizeOutline;
			}
			set
			{
				if (m_colorGripSizeOutline != value)
				{
					m_colorGripSizeOutline = value;
                    Invalidate();
				}
			}
		}
		#endregion

		#region BorderColor Property
		/// <summary>
		/// This is the color that is being used to draw the border of the frame.
		/// If the border is used around the grips then this color will also apply
		/// to that border.
		/// </summary>
		[Category("Appearence")]
		[Description("The color for the border")]
		public Color BorderColor
		{
			get
			{
				return m_colorBorder;
			}
			set
			{
				if (m_colorBorder != value)
				{
					m_colorBorder = value;
                    Invalidate();
				}
			}
		}
		#endregion

		#region Scale Property
		/// <summary>
		/// The value used to adjust for calculating distances and coordinates when the
		/// frame is drawing inside of a scaled control (such as a winforms control with
		/// a bitmap loaded).
		/// </summary>
		[Browsable(false)]		
		public double Scale
		{
			get
			{
				return m_dScale;
			}
			set
			{
				if (m_dScale != value)
				{
					// The minimum sizes are stored in scaled units, so they are rescaled by the
					// ratio of the new scale to the old.
					m_fMinHeight = (float)(m_fMinHeight * (value / m_dScale));
					m_fMinWidth = (float)(m_fMinWidth * (value / m_dScale));

					m_dScale = value;
					// A scale change only changes the display mapping, not the selection, so no
					// SelectionChanged event is raised for it.
					m_blNotifyChanged = false;
					UpdateFromSelectionBase();
					m_blNotifyChanged = true;
				}
			}
		}
		#endregion

		#region public Fields
		/// <summary>
		/// The default value for the size grip color.  White.
		/// </summary>
		public static readonly Color DEFAULT_COLOR_GRIPSIZE = Color.White;
		/// <summary>
		/// The default value for the rotate grip color.  LightGreen.
		/// </summary>
		public static readonly Color DEFAULT_COLOR_GRIPROTATE = Color.LightGreen;
		/// <summary>
		/// The default value for the size grip outline color.  Defaults to white.
		/// </summary>
		public static readonly Color DEFAULT_COLOR_GRIPSIZEOUTLINE = SelectionFrame.DEFAULT_COLOR_GRIPSIZE;
		/// <summary>
		/// The default value for the rotate grip outline color.  Defaults to LightGreen.
		/// </summary>
		public static readonly Color DEFAULT_COLOR_GRIPROTATEOUTLINE = SelectionFrame.DEFAULT_COLOR_GRIPROTATE;
		/// <summary>
		/// The default value for the frame border color.  Black.
		/// </summary>
		public static readonly Color DEFAULT_COLOR_BORDER = Color.Black;
		/// <summary>
		/// The default value for the size of the grips.  8 pixels
		/// </summary>
		public static readonly int DEFAULT_GRIP_SIZE = 8;
		#endregion

		#region private Fields
		/// <summary>
		/// This array is the current dash pattern being used to draw the frame while
		/// it is being moved/resized by the user.
		/// </summary>
		private float[] m_afDashPattern = new float[]{3, 6};
		/// <summary>
		/// The current integer rectangle that is the base for the frame bounds.
		/// </summary>
		private Rectangle m_rectangle = Rectangle.Empty;
		/// <summary>
		/// The current floating point rectangle that is the base for the FrameBounds.
		/// This is the rectangle that will actually be displayed in the selected
		/// control.  This information is ultimately stored in the graphics path
		/// as it is drawn to the selected control.
		/// </summary>
		private RectangleF m_rectanglef = Rectangle.Empty;
		/// <summary>
		/// This is the cursor that will be used in relation to any HitTest
		/// that occurs.  Since this same component operates on different shapes
		/// of frames we need to have this set during the hittest for any mouse
		/// operations such as mousedown and mousemove.
		/// </summary>
		private Cursor m_cursor;
		/// <summary>
		/// This control will define where the frame can max out during
		/// sizing.  Also, if the BackgroundImageLayout is not set to
		/// "None" this will control the "Size"
		/// </summary>
		private Control m_controlParent;
		/// <summary>
		/// The change mode will track which mouse operation is being 
		/// operated on.  (For instance the top left corner is being
		/// sized and is what the user is clicking on)
		/// </summary>
		private ChangeMode m_changemode;
		/// <summary>
		/// This is the last mouse point in screen coordinates to 
		/// help track relative mouse movement.  This can differ from the
		/// X and Y properties because the mouse is being tracked in screen
		/// coordinates and the X and Y properties are programmer defined.
		/// </summary>
		private PointF m_pointfLastMouse;
		/// <summary>
		/// Whether or not to draw a border around each grip.
		/// </summary>
		private bool m_blDrawFrameAroundGrips = true;
		/// <summary>
		/// Whether or not the user is allowed to rotate the frame.
		/// </summary>
		private bool m_blAllowRotate = true;
		/// <summary>
		/// Whether or not the SelectionChanged event is raised when the frame changes.
		/// </summary>
		private bool m_blNotifyChanged = true;
		/// <summary>
		/// This is the rotation of the frame in floating point representation.
		/// </summary>
		private float m_fAngle = 0.0f;
		/// <summary>
		/// This is the GraphicsPath that actually outlines the area where the frame
		/// resides.
		/// </summary>
		private GraphicsPath m_graphicspath;
		/// <summary>
		/// This is the 'pointf' location of the 'Top Left' grip rectangle on the frame
		/// </summary>
		private PointF m_pointfGripTopLeft;
		/// <summary>
		/// This is the 'pointf' location of the 'Top' grip rectangle on the frame
		/// </summary>
		private PointF m_pointfGripTop;
		/// <summary>
		/// This is the 'pointf' location of the 'Top Right' grip rectangle on the frame
		/// </summary>
		private PointF m_pointfGripTopRight;
		/// <summary>
		/// This is the 'pointf' location of the 'Right' grip rectangle on the frame
		/// </summary>
		private PointF m_pointfGripRight;
		/// <summary>
		/// This is the 'pointf' location of the 'Bottom Right' grip rectangle on the frame
		/// </summary>
		private PointF m_pointfGripBottomRight;
		/// <summary>
		/// This is the 'pointf' location of the 'Bottom' grip rectangle on the frame
		/// </summary>
		private PointF m_pointfGripBottom;
		/// <summary>
		/// This is the 'pointf' location of the 'Bottom Left' grip rectangle on the frame
		/// </summary>
		private PointF m_pointfGripBottomLeft;
		/// <summary>
		/// This is the 'pointf' location of the 'Left' grip rectangle on the frame
		/// </summary>
		private PointF	m_pointfGripLeft;
		/// <summary>
		/// This is the 'pointf' location of the 'Rotate' grip rectangle on the frame
		/// </summary>
		private PointF	m_pointfGripRotate;
		/// <summary>
		/// This is the 'pointf' location of the 'Pivot' point on the frame.  The
		/// pivot is currently the 'Top Left' of the frame.
		/// </summary>
		private PointF	m_pointfPivot;
		/// <summary>
		/// This is the actual rectangle designating the 'Top Left' grip on the frame
		/// </summary>
		private RectangleF m_rectanglefGripTopLeft;
		/// <summary>
		/// This is the actual rectangle designating the 'Top' grip on the frame
		/// </summary>
		private RectangleF m_rectanglefGripTop;
		/// <summary>
		/// This is the actual rectangle designating the 'Top Right' grip on the frame
		/// </summary>
		private RectangleF m_rectanglefGripTopRight;
		/// <summary>
		/// This is the actual rectangle designating the 'Right' grip on the frame
		/// </summary>
		private RectangleF m_rectanglefGripRight;
		/// <summary>
		/// This is the actual rectangle designating the 'Bottom Right' grip on the frame
		/// </summary>
		private RectangleF m_rectanglefGripBottomRight;
		/// <summary>
		/// This is the actual rectangle designating the 'Bottom' grip on the frame
		/// </summary>
		private RectangleF	m_rectanglefGripBottom;
		/// <summary>
		/// This is the actual rectangle designating the 'Bottom Left' grip on the frame
		/// </summary>
		private RectangleF m_rectanglefGripBottomLeft;
		/// <summary>
		/// This is the actual rectangle designating the 'Left' grip on the frame
		/// </summary>
		private RectangleF m_rectanglefGripLeft;
		/// <summary>
		/// This is the actual rectangle designating the 'Rotate' grip on the frame
		/// </summary>
		private RectangleF m_rectanglefGripRotate;
		/// <summary>
		/// This is the actual rectangle designating the 'Pivot' grip on the frame
		/// </summary>
		private RectangleF m_rectanglefPivot;
		/// <summary>
		/// This defines whether the user is interacting with the frame by way of the
		/// mouse (MouseMove).
		/// </summary>
		private bool	m_blUserChangingBox;
		/// <summary>
		/// This is the angle offset that allows us to track a relative angle to the 
		/// frame instead of a static number.
		/// </summary>
		private float	m_fRotateAngleOffset;
		/// <summary>
		/// If this is true then we are in the middle of setting the rectangle or angle
		/// properties and don't want to make a callback yet.
		/// </summary>
		private bool	m_blUpdatingFromSelectionBase;
		/// <summary>
		/// This is the scale that is used to keep track of the control that the frame is
		/// being drawn into.  Since not all controls show the bitmap at 100%.
		/// </summary>
		private double	m_dScale = 1;
		/// <summary>
		/// This is the x and y coordinate array of the points on the graphicspath
		/// </summary>
		private PointF[] m_pointfCorners;
		/// <summary>
		/// This is the set of pointtypes of the paths in the graphicspath pathpoints
		/// </summary>
		private byte[] m_pointTypes;
		/// <summary>
		/// This is the color for the border around the frame.
		/// </summary>
		private Color	m_colorBorder = SelectionFrame.DEFAULT_COLOR_BORDER;
		/// <summary>
		/// This is the color for the grip rectangles that resize the frame.
		/// </summary>
		private Color	m_colorGripSize = SelectionFrame.DEFAULT_COLOR_GRIPSIZE;
		/// <summary>
		/// This is the color for the grip rectangle that rotates the frame.
		/// </summary>
		private Color	m_colorGripRotate = SelectionFrame.DEFAULT_COLOR_GRIPROTATE;
		/// <summary>
		/// This is the color for the grip rectangle outlines that resize the frame.
		/// </summary>
		private Color	m_colorGripSizeOutline = SelectionFrame.DEFAULT_COLOR_GRIPSIZEOUTLINE;
		/// <summary>
		/// This is the color for the grip rectangle outlines that rotates the frame.
		/// </summary>
		private Color	m_colorGripRotateOutline = SelectionFrame.DEFAULT_COLOR_GRIPROTATEOUTLINE;
		/// <summary>
		/// This is the size in pixels of the grip rectangles for each grip on the frame.
		/// </summary>
		private int		m_iGripSize = SelectionFrame.DEFAULT_GRIP_SIZE;
		/// <summary>
		/// This is the maximum width for the frame when resizing the left border of the frame
		/// </summary>
		float	m_fMaxWidthResizeLeft;
		/// <summary>
		/// This is the maximum height for the frame when resizing the top border of the frame
		/// </summary>
		float	m_fMaxHeightResizeTop;
		/// <summary>
		/// This is the maximum width for the frame when resizing the right border of the frame
		/// </summary>
		float	m_fMaxWidthResizeRight;
		/// <summary>
		/// This is the maximum height for the frame when resizing the bottom border of the frame
		/// </summary>
		float	m_fMaxHeightResizeBottom;
		/// <summary>
		/// This is the minimum width allowed for the frame in Scaled coordinates
		/// </summary>
		float	m_fMinWidth;
		/// <summary>
		/// This is the minimum height allowed for the frame in Scaled coordinates
		/// </summary>
		float	m_fMinHeight;
		/// <summary>
		/// This is the minimum X value that the frame is allowed to go based on 
		/// the parent control bounds
		/// </summary>
		float	m_fMinX;
		/// <summary>
		/// This is the minimum y value that the frame is allowed to go based on 
		/// the parent control bounds
		/// </summary>
		float	m_fMinY;
		/// <summary>
		/// This is the maximum x value that the frame is allowed to hit based on
		/// parent control bounds
		/// </summary>
		float	m_fMaxX;
		/// <summary>
		/// This is the maximum y value that the frame is allowed to hit based on
		/// parent control bounds
		/// </summary>
		float	m_fMaxY;
		/// <summary>
		/// This is the ID set in the constructor that distinguishes a particular
		/// frame from other frames of the same or different shape/type
		/// </summary>
		private string m_strID;
				
		/// <summary>
		/// Header for rotated grip cursor
		/// </summary>
		private static readonly Cursor CursorRotate = new Cursor(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Velneto.LorsaTix.UI.rotate.cur"));
		#endregion

		/// <summary>
		/// This defines the type of change that is being requested to the frame via the
		/// mouse
		/// </summary>
		public enum ChangeMode
		{
			/// <summary>
			/// The change mode indicates that none of the frame is currently being modified.
			/// </summary>
			None,
			/// <summary>
			/// The change mode indicates that the top left corner grip is being resized
			/// </summary>
			TopLeft,
			/// <summary>
			/// The change mode indicates that the top grip is being resized
			/// </summary>
			Top,
			/// <summary>
			/// The change mode indicates that the top right corner grip is being resized
			/// </summary>
			TopRight,
			/// <summary>
			/// The change mode indicates that the right grip is being resized
			/// </summary>
			Right,
			/// <summary>
			/// The change mode indicates that the bottom right corner grip is being resized
			/// </summary>
			BottomRight,
			/// <summary>
			/// The change mode indicates that the bottom grip is being resized
			/// </summary>
			Bottom,
			/// <summary>
			/// The change mode indicates that the bottom left corner grip is being resized
			/// </summary>
			BottomLeft,
			/// <summary>
			/// The change mode indicates that the left grip is being resized
			/// </summary>
			Left,
			/// <summary>
			/// The change mode indicates that the frame is being moved
			/// </summary>
			Move,
			/// <summary>
			/// The change mode indicates that the frame is being rotated
			/// </summary>
			Rotate,
			/// <summary>
			/// The change mode indicates that all aspects of the frame should be
			/// updated such as when the Rectangle property is used.
			/// </summary>
			All
		} // end change mode

		public SelectionFrame()
		{
		}

		public SelectionFrame(Control a_controlParent, string a_strID, Rectangle a_rectangle, float a_fAngle)
		{
			Parent = a_controlParent;
			m_strID = a_strID;
			Select(a_rectangle, a_fAngle);
		}

		public void Dispose()
		{
			if (m_graphicspath != null)
			{
				m_graphicspath.Dispose();
				m_graphicspath = null;
			}
			if (Parent != null)
			{
				Parent.SizeChanged -= new EventHandler(Parent_SizeChanged);
			}
		}

		/// <summary>
		/// Flips the height and the width.  If the location and orientation of the 
		/// frame are such that the flip can't take place nothing is changed
		/// </summary>
		public void Rotate()
		{
			// Flipping is allowed only when the height and width, swapped at the current angle,
			// still fit inside the parent's client area.
			if (IsFlipable)
			{
				ChangeMode changemode = m_changemode;
				// The change is reported as BottomRight because the top-left corner stays in place
				// while the far corner moves.
				m_changemode = ChangeMode.BottomRight;
				m_rectangle = new Rectangle(m_rectangle.Location, new Size(m_rectangle.Height, m_rectangle.Width));
				UpdateFromSelectionBase();
				m_changemode = changemode;
			}
		}

		/// <summary>
		/// This method is provided for internal purposes
		/// </summary>
		public void BeginRotate()
		{
			m_changemode = ChangeMode.Rotate;
			m_blUserChangingBox = true;
		}

		/// <summary>
		/// This method is provided for internal purposes
		/// </summary>
		public void EndRotate()
		{
			m_blUserChangingBox = false;
			UpdateFromPath();
		}

		/// <summary>
		/// This method will rotate the frame such that no part of the frame will 
		/// be out of bounds with respect to the parent control until the angle
		/// reaches a position where any further rotation would cause the frame to be
		/// out of bounds.  If this is the case the RotateTo method will attempt to keep
		/// the surrounding rotation at the same angle as the argument, just set the angle
		/// property after a call to RotateTo to get a value of the actual angle that
		/// the frame was set to.
		/// </summary>
		/// <param name="a_fAngle">The angle in degrees to try and rotate the frame.</param>
		/// <returns>The actual angle at which the frame is currently set.</returns>
		public float RotateTo(float a_fAngle)
		{
			if (m_fAngle == a_fAngle)
			{
				return m_fAngle;
			}

			int iQuadrantTo = QuadrantFromAngle(a_fAngle);
			int iQuadrantFrom = QuadrantFromAngle(m_fAngle);

			bool blRotatingLeft;

			// this is moving from the 4th quadrant to the first quadrant
			if (iQuadrantTo == 0 && iQuadrantFrom == 3)
			{
				blRotatingLeft = true;
			}
				// this is moving from the first quadrant to the 4th quadrant
			else if (iQuadrantTo == 3 && iQuadrantFrom == 0)
			{
				blRotatingLeft = false;
			}
			else
			{
				// Across the 3-to-0 wrap, the quadrant numbers no longer show the direction, so
				// those two cases are set explicitly above.
				blRotatingLeft = iQuadrantTo > iQuadrantFrom || (iQuadrantTo == iQuadrantFrom && a_fAngle > m_fAngle);
			}

			float fSaveAngle = m_fAngle;
			m_fAngle = a_fAngle;
			int i = 0;
			do
			{
				UpdateFromSelectionUser();
				// Parent must not be null here. The angle is accepted only when the whole rotated
				// outline is inside the client area.
				if (Parent.ClientRectangle.Contains(this.FrameBounds))
				{
					return m_fAngle;
				}
				if (blRotatingLeft)
				{
					--i;
				}
				else
				{
					++i;
				}
				// Each step moves the trial angle by a tenth of a degree back toward the previous
				// angle. For example, a request of 30 from 20 tries 29.9, 29.8 and so on.
				m_fAngle = a_fAngle + (float)i / 10;
                // The loop stops after 3600 steps, which is 360 degrees, or once the trial passes
                // the starting angle. The frame then returns to the saved angle.
                if (i % 3600 == 0 || (blRotatingLeft && m_fAngle < fSaveAngle) || (!blRotatingLeft && m_fAngle > fSaveAngle))
                {
                    // looks like we can't find a good place for this to go
                    break;
                }
			} while (true);
			// No trial angle fitted inside the parent, so the frame is rebuilt at the angle it had
			// before the call.
			m_fAngle = fSaveAngle;
			UpdateFromSelectionUser();
			return m_fAngle;
		}

		/// <summary>
		/// This method can be used to select a rectangle and angle in the frame.
		/// </summary>
		/// <param name="a_rectangle">This is the rectangle used to update the frame to.</param>
		/// <param name="a_fAngle">The angle at which to rotate the frame at.</param>
		public void Select(Rectangle a_rectangle, float a_fAngle)
		{
			ChangeMode changemode = m_changemode;
			m_changemode = ChangeMode.All;
			m_rectangle = a_rectangle;
			m_fAngle = a_fAngle;
			UpdateFromSelectionBase();
			m_changemode = changemode;
		}

		/// <summary>
		/// This property defines what type of change is being done to the grip.
		/// This is provided as a public property for internal use only and not required
		/// for public use.
		/// </summary>
		/// <param name="a_point"></param>
		/// <returns></returns>
		public bool HitTest(Point a_point)
		{
			if (m_rectanglefGripTopLeft.Contains(a_point))
			{
				m_changemode = ChangeMode.TopLeft;
				m_cursor = Cursors.SizeNWSE;
			}
			else 
				if (m_rectanglefGripTop.Contains(a_point))
				{
					m_cursor = Cursors.SizeNS;
					m_changemode = ChangeMode.Top;
				}
			else 
				if (m_rectanglefGripTopRight.Contains(a_point))
			{
				m_cursor = Cursors.SizeNESW;
				m_changemode = ChangeMode.TopRight;
			}
			else
				if (m_rectanglefGripRight.Contains(a_point))
			{
				m_cursor = Cursors.SizeWE;
				m_changemode = ChangeMode.Right;
			}
			else
				if (m_rectanglefGripBottomRight.Contains(a_point))
			{
				m_cursor = Cursors.SizeNWSE;
				m_changemode = ChangeMode.BottomRight;
			}
			else
				if (m_rectanglefGripBottom.Contains(a_point))
			{
				m_cursor = Cursors.SizeNS;
				m_changemode = ChangeMode.Bottom;
			}
			else
				if (m_rectanglefGripBottomLeft.Contains(a_point))
			{
				m_cursor = Cursors.SizeNESW;
				m_changemode = ChangeMode.BottomLeft;
			}
			else
				if (m_rectanglefGripLeft.Contains(a_point))
			{
				m_cursor = Cursors.SizeWE;
				m_changemode = ChangeMode.Left;
			}
				else
					if (m_rectanglefGripRotate.Contains(a_point) && m_blAllowRotate)
				{
                    m_cursor = SelectionFrame.CursorRotate;
					m_changemode = ChangeMode.Rotate;
				}
				else
				{
					m_cursor = Cursors.Default;
					m_changemode = ChangeMode.None;
					using (GraphicsPath gp = new GraphicsPath())
					{
						using (GraphicsPathIterator iterator = new GraphicsPathIterator(m_graphicspath))
						{
							// The path is tested one subpath at a time, and any hit inside the
							// outline starts a move.
							iterator.Rewind();
							for (int i = 0; i < iterator.SubpathCount; i++)
							{
								iterator.NextMarker(gp);
								if (gp.IsVisible(a_point))
								{
									m_cursor = Cursors.SizeAll;
									m_changemode = ChangeMode.Move;
									break;
								}
							}
						}
					}
				}

			return m_changemode != ChangeMode.None;
		}

		/// <summary>
		/// This method will cause the control that contains the frame 
		/// to be invalidated so that er gets a redraw of the frame.
		/// Generally this should only be used internally but it is
		/// provided if there is a need to update the frame without
		/// moving it.
		/// </summary>
		public void Invalidate()
		{
			if (Parent != null)
			{
				Parent.Invalidate(Bounds);
			}
		}

		/// <summary>
		/// This method will cause the control that contains the frame 
		/// to be forced to refresh the existing content immediately
		/// such that there are redraws of the image as well as the frame.
		/// Generally this should only be used internally but it is
		/// provided if there is a need
		/// to update the frame without
		/// moving it.
		/// </summary>
		public void Refresh()
		{
			if (Parent != null)
			{
				Parent.Invalidate(Bounds);
				Parent.Update();
			}
		}

		/// <summary>
		/// This method must be called from the parent controls OnPaint event in order
		/// to draw the frame into the parent control.
		/// </summary>
		/// <param name="a_painteventargs">The arguments that the parent control sent to the
		/// parent's OnPaint event.  (Simply pass it along).</param>
		public void OnPaint(PaintEventArgs a_painteventargs)
		{
			if (m_graphicspath != null)
			{
				if (m_blUserChangingBox)
				{
					using (Pen pen = new Pen(BorderColor, 1))
					{
						pen.DashPattern = m_afDashPattern;
						a_painteventargs.Graphics.DrawPath(pen, m_graphicspath);
					}
				}
				else
				{
					a_painteventargs.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

					using (Pen pen = new Pen(BorderColor, 1))
					{
						a_painteventargs.Graphics.DrawPath(pen, m_graphicspath);

						if (m_blAllowRotate)
						{
							// Now draw the extended rotate grip
							a_painteventargs.Graphics.DrawLine(pen, m_pointfGripBottomRight, m_pointfGripRotate);
						}
					}

					using (SolidBrush brush = new SolidBrush(GripSizeColor))
					{
						a_painteventargs.Graphics.FillEllipse(brush, m_rectanglefGripTopLeft);
						a_painteventargs.Graphics.FillEllipse(brush, m_rectanglefGripTop);
						a_painteventargs.Graphics.FillEllipse(brush, m_rectanglefGripTopRight);
						a_painteventargs.Graphics.FillEllipse(brush, m_rectanglefGripRight);
						a_painteventargs.Graphics.FillEllipse(brush, m_rectanglefGripBottomRight);
						a_painteventargs.Graphics.FillEllipse(brush, m_rectanglefGripBottom);
						a_painteventargs.Graphics.FillEllipse(brush, m_rectanglefGripBottomLeft);
						a_painteventargs.Graphics.FillEllipse(brush, m_rectanglefGripLeft);
					}
					if (m_blAllowRotate)
					{
						using(SolidBrush brush = new SolidBrush(GripRotateColor))
						{
							a_painteventargs.Graphics.FillEllipse(brush, m_rectanglefGripRotate);
						}
					}
					// This is to allow frames to be drawn around the grip squares

					if (m_blDrawFrameAroundGrips)
					{
						using (Pen pen = new Pen(BorderColor, 1))
						{
							a_painteventargs.Graphics.DrawEllipse(pen, m_rectanglefGripTopLeft);
							a_painteventargs.Graphics.DrawEllipse(pen, m_rectanglefGripTop);
							a_painteventargs.Graphics.DrawEllipse(pen, m_rectanglefGripTopRight);
							a_painteventargs.Graphics.DrawEllipse(pen, m_rectanglefGripRight);
							a_painteventargs.Graphics.DrawEllipse(pen, m_rectanglefGripBottomRight);
							a_painteventargs.Graphics.DrawEllipse(pen, m_rectanglefGripBottom);
							a_painteventargs.Graphics.DrawEllipse(pen, m_rectanglefGripBottomLeft);
							a_painteventargs.Graphics.DrawEllipse(pen, m_rectanglefGripLeft);

							if (m_blAllowRotate)
							{
								a_painteventargs.Graphics.DrawEllipse(pen, m_rectanglefGripRotate);
							}
						}
					}

					using (Pen pen = new Pen(GripSizeOutlineColor, 1))
					{
						a_painteventargs.Graphics.DrawEllipse(	pen, 
							m_rectanglefGripTopLeft.X - 1 + 2, 
							m_rectanglefGripTopLeft.Y - 1 + 2, 
							m_rectanglefGripTopLeft.Width - 2, 
							m_rectanglefGripTopLeft.Height - 2);

						a_painteventargs.Graphics.DrawEllipse(	pen,
							m_rectanglefGripTop.X - 1 + 2, 
							m_rectanglefGripTop.Y - 1 + 2, 
							m_rectanglefGripTop.Width - 2, 
							m_rectanglefGripTop.Height - 2);

						a_painteventargs.Graphics.DrawEllipse(	pen,
							m_rectanglefGripTopRight.X - 1 + 2, 
							m_rectanglefGripTopRight.Y - 1 + 2, 
							m_rectanglefGripTopRight.Width - 2, 
							m_rectanglefGripTopRight.Height - 2);

						a_painteventargs.Graphics.DrawEllipse(	pen,
							m_rectanglefGripRight.X - 1 + 2, 
							m_rectanglefGripRight.Y - 1 + 2, 
							m_rectanglefGripRight.Width - 2, 
							m_rectanglefGripRight.Height - 2);

						a_painteventargs.Graphics.DrawEllipse(	pen,
							m_rectanglefGripBottomRight.X - 1 + 2, 
							m_rectanglefGripBottomRight.Y - 1 + 2, 
							m_rectanglefGripBottomRight.Width - 2, 
							m_rectanglefGripBottomRight.Height - 2);

						a_painteventargs.Graphics.DrawEllipse(	pen,
							m_rectanglefGripBottom.X - 1 + 2, 
							m_rectanglefGripBottom.Y - 1 + 2, 
							m_rectanglefGripBottom.Width - 2, 
							m_rectanglefGripBottom.Height - 2);

						a_painteventargs.Graphics.DrawEllipse(	pen,
							m_rectanglefGripBottomLeft.X - 1 + 2, 
							m_rectanglefGripBottomLeft.Y - 1 + 2, 
							m_rectanglefGripBottomLeft.Width - 2, 
							m_rectanglefGripBottomLeft.Height - 2);

						a_painteventargs.Graphics.DrawEllipse(	pen,
							m_rectanglefGripLeft.X - 1 + 2, 
							m_rectanglefGripLeft.Y - 1 + 2, 
							m_rectanglefGripLeft.Width - 2, 
							m_rectanglefGripLeft.Height - 2);
					}

					if (m_blAllowRotate)
					{
						using (Pen pen = new Pen(GripRotateOutlineColor, 1))
						{
							a_painteventargs.Graphics.DrawEllipse(	pen, 
								m_rectanglefGripRotate.X - 1 + 2, 
								m_rectanglefGripRotate.Y - 1 + 2, 
								m_rectanglefGripRotate.Width - 2, 
								m_rectanglefGripRotate.Height - 2);
						}
					}

				} // end if not user changing.
			}
		}

		/// <summary>
		/// This method must be called from the parent controls OnMouseUp event in order
		/// to allow the frame to respond properly.
		/// </summary>
		/// <param name="a_mouseeventargs">This mouseeventargs structure passed to the
		/// parent control when it receives the event.  (Simply pass it along).</param>
		public void OnMouseUp(MouseEventArgs a_mouseeventargs)
		{
			if (m_blUserChangingBox)
			{
				m_blUserChangingBox = false;
				UpdateFromPath();
			}
		}

		/// <summary>
		/// This method must be called from the parent controls OnMouseDown event in order
		/// to allow the frame to respond properly.
		/// </summary>
		/// <param name="a_mouseeventargs">This mouseeventargs structure passed to the
		/// parent control when it receives the event.  (Simply pass it along).</param>
		public void OnMouseDown(MouseEventArgs a_mouseeventargs)
		{
			if ((a_mouseeventargs.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				switch (m_changemode)
				{
					case ChangeMode.Rotate:
						m_pointfLastMouse = a_mouseeventargs.Location;
						break;
					case ChangeMode.None:
						break;
					default:
						m_pointfLastMouse = a_mouseeventargs.Location;
						break;
				}
			}
		}

		/// <summary>
		/// This method should be called from the parent control OnMouseMove method
		/// in order to allow the frame to respond properly.
		/// </summary>
		/// <param name="a_mouseeventargs">This mouseeventargs structure passed to the
		/// parent control when it receives the event.  (Simply pass it along).</param>
		[SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails")]
		public void OnMouseMove(MouseEventArgs a_mouseeventargs)
		{
			// No idea why this is showing up as a loitering object since it is being
			// cleaned up in the destructor.  Until this issue can be resolved manually
			// set the m_betestingemf flag to true in order to disable all of the 
			// GDI+ code.
			bool m_betestingemf = false;
				
			if (m_graphicspath == null)
			{
				return;
			}

			// The current outline points and types are saved before any change. The catch block
			// below uses them to rebuild the path if a resize or move throws.
			m_pointfCorners = m_graphicspath.PathPoints;
			m_pointTypes = m_graphicspath.PathTypes;

			if (m_betestingemf)
			{
				return;
			}
			
			if ((a_mouseeventargs.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				if (m_changemode == ChangeMode.None)
				{
					return;
				}

				// This is frame is being user changed so signal the outside world to stop counting on the size to be valid until
				// we are done.
				m_blUserChangingBox = true;

				///////////////////////////////////
				//
				// NOW SET CORRECT MOUSE/MOUSE-POINTER-LOCATION
				//
				//
				// For instance if the rectangle is hugging the edge of the screen one way and then the user
				// changes the rotation to go in the other direction then the pointer that used to be on the
				// edge of the screen will now point 'off' of the edge.
				//
				//
				// Another scenario is that if the user is sizing down (making the frame smaller by grabbing 
				// a grip) then the frame will size as expected until the edge or corner matches the beginning
				// point of the mouse pointer (since you can't have anything smaller than that the box will
				// not get any smaller).  Then if the user continues to move the mouse towards the outcropping
				// mouse point the box will start going back along with the mouse (stretching).  To prevent
				// this we just flag it out as we know by then it will have locked and we just don't
				// move the mouse any further.  The pointer stays at the edge of the box where the box was
				// initially shrunken.
				//

				PointF pointfMouse = a_mouseeventargs.Location;
				if (this.Parent != null)
				{
					// The last point was pinned to a parent edge and the pointer is still outside.
					// Keeping the pinned point gives a zero delta, so the frame stays against the
					// edge instead of stretching back.
					if (m_pointfLastMouse.X == Parent.Width || m_pointfLastMouse.X == 0 || m_pointfLastMouse.Y == Parent.Height || m_pointfLastMouse.Y == 0)
					{
						Rectangle rect = Parent.ClientRectangle;
						if (!rect.Contains(a_mouseeventargs.Location))
						{
							pointfMouse = m_pointfLastMouse;
							goto SkipOver;
						}
					}
					// Pointer positions outside the parent are clamped to its edges. The untouched
					// axis keeps the last value, so dragging past one side does not also shift
					// along the other axis.
					if (pointfMouse.X > Parent.Width || pointfMouse.X < 0)
					{
						if (pointfMouse.X > Parent.Width)
						{
							pointfMouse.X = Parent.Width;
						}
						else
						{
							pointfMouse.X = 0;
						}
						if (pointfMouse.Y > Parent.Height || pointfMouse.Y < 0)
						{
							if (pointfMouse.Y > Parent.Height)
							{
								pointfMouse.Y = Parent.Height;
							}
							else
							{
								pointfMouse.Y = 0;
							}
						}
						else
						{
							pointfMouse.Y = m_pointfLastMouse.Y;
						}
					}
					else if (pointfMouse.Y > Parent.Height || pointfMouse.Y < 0)
					{
						pointfMouse.X = m_pointfLastMouse.X;
						if (pointfMouse.Y > Parent.Height)
						{
							pointfMouse.Y = Parent.Height;
						}
						else
						{
							pointfMouse.Y = 0;
						}
					}
				}
				
				SkipOver:
				PointF pointfMouseUnrotated;
				PointF pointfLastMouseUnrotated;

				// Move and Rotate use screen deltas. Edge resizes first turn both points back into
				// the frame's unrotated axes, so the delta runs along the frame's own width and
				// height.
				if (m_changemode == ChangeMode.Rotate || m_changemode == ChangeMode.Move)
				{
					pointfMouseUnrotated = pointfMouse;
					pointfLastMouseUnrotated = m_pointfLastMouse;
				}
				else
				{
					pointfMouseUnrotated = GetPointUnrotated(pointfMouse);
					pointfLastMouseUnrotated = GetPointUnrotated(m_pointfLastMouse);
				}
				

				float fDeltaX = pointfMouseUnrotated.X - pointfLastMouseUnrotated.X;
				float fDeltaY = pointfMouseUnrotated.Y - pointfLastMouseUnrotated.Y;

				Log.WriteDebugMessage("SAM DELTA: " + fDeltaX + "," + fDeltaY);

				try
				{
					switch (m_changemode)
					{
						case ChangeMode.Move:
							Move(fDeltaX, fDeltaY);
							Log.WriteDebugMessage("SAM CHANGE MOVE");
							UpdateFromSelectionUser();
							break;
						case ChangeMode.TopLeft:
							ResizeByTopEdge(fDeltaY);
							ResizeByLeftEdge(fDeltaX);
							UpdateFromSelectionUser();
							break;
						case ChangeMode.Top:
							ResizeByTopEdge(fDeltaY);
							UpdateFromSelectionUser();
							break;
						case ChangeMode.TopRight:
							ResizeByTopEdge(fDeltaY);
							ResizeByRightEdge(fDeltaX);
							UpdateFromSelectionUser();
							break;
						case ChangeMode.Right:
							ResizeByRightEdge(fDeltaX);
							UpdateFromSelectionUser();
							break;
						case ChangeMode.BottomRight:
							ResizeByBottomEdge(fDeltaY);
							ResizeByRightEdge(fDeltaX);
							UpdateFromSelectionUser();
							break;
						case ChangeMode.Bottom:
							ResizeByBottomEdge(fDeltaY);
							UpdateFromSelectionUser();
							break;
						case ChangeMode.BottomLeft:
							ResizeByBottomEdge(fDeltaY);
							ResizeByLeftEdge(fDeltaX);
							UpdateFromSelectionUser();
							break;
						case ChangeMode.Left:
							ResizeByLeftEdge(fDeltaX);
							UpdateFromSelectionUser();
							break;
						case ChangeMode.Rotate:
							Rotate(a_mouseeventargs.X, a_mouseeventargs.Y);
							break;
					}
				}
				catch(Exception e)
				{
					Log.WriteDebugMessage(e.Message);
					m_blUserChangingBox = false;
					pointfMouse = m_pointfLastMouse;
					// The path snapshot taken at the top of this method is restored, and the frame
					// is then rebuilt from m_rectangle. Dragging ends without m_pointfLastMouse
					// being updated.
					m_graphicspath = new GraphicsPath(m_pointfCorners, m_pointTypes);
					this.UpdateFromSelectionBase();
					return;
				}
				// The pointer is remembered only after a successful change, so the next move
				// measures its delta from the clamped position.
				m_pointfLastMouse = pointfMouse;
			}
		}

		/// <summary>Calls the delegates that are listening to the event</summary>
		/// <param name="a_selectionchangedeventargs">The event arguments to pass to the listener</param>
		protected virtual void OnSelectionChanged(SelectionChangedEventArgs a_selectionchangedeventargs)
		{
			if (a_selectionchangedeventargs == null)
			{
				Log.WriteMessage("Null argument: a_selectionchangedeventargs");
				throw new ArgumentNullException();
			}

			if (m_selectionchangedeventhandler != null) 
			{
				m_selectionchangedeventhandler(this, a_selectionchangedeventargs);
			} // end if			
		} // end method on selection changed

		private void CreateGripRects()
		{
			// This is the rectangle that will create the actual hit test region
			// for the Top Left gripper
			m_rectanglefGripTopLeft = GripRectFromGripPoint(m_pointfGripTopLeft);
			m_rectanglefGripTop = GripRectFromGripPoint(m_pointfGripTop);
			m_rectanglefGripTopRight = GripRectFromGripPoint(m_pointfGripTopRight);
			m_rectanglefGripRight = GripRectFromGripPoint(m_pointfGripRight);
			m_rectanglefGripBottomRight = GripRectFromGripPoint(m_pointfGripBottomRight);
			m_rectanglefGripBottom = GripRectFromGripPoint(m_pointfGripBottom);
			m_rectanglefGripBottomLeft = GripRectFromGripPoint(m_pointfGripBottomLeft);
			m_rectanglefGripLeft = GripRectFromGripPoint(m_pointfGripLeft);
			m_rectanglefGripRotate = GripRectFromGripPoint(m_pointfGripRotate);
			m_rectanglefPivot = GripRectFromGripPoint(m_pointfPivot);
		}

		private PointF GetPointUnrotated(PointF a_pointF)
		{
			float fX = a_pointF.X - m_pointfPivot.X;
			float fY = a_pointF.Y - m_pointfPivot.Y;

			double angle = -m_fAngle * Math.PI / 180;
			
			PointF pointfUnrotated = new PointF(
				(float)(fX * Math.Cos(angle) - fY * Math.Sin(angle)), 
				(float)(fX * Math.Sin(angle) + fY * Math.Cos(angle)));

			return pointfUnrotated;
		}

		private void Parent_SizeChanged(object a_objectSender, EventArgs a_eventargs)
		{
			CalcLimits();
		}

		private void ResizeByLeftEdge(float a_fDeltaX)
		{
			float fDeltaX = - a_fDeltaX;

			if (fDeltaX == 0)
			{
				return;
			}
			
			// Width is clamped to at least m_fMinWidth and at most m_fMaxWidthResizeLeft, in that
			// order. If the two limits conflict, the maximum wins.
			if (m_rectanglef.Width + fDeltaX < m_fMinWidth)
			{
				fDeltaX = m_fMinWidth - m_rectanglef.Width;
			}
			if (m_rectanglef.Width + fDeltaX > m_fMaxWidthResizeLeft)
			{
				fDeltaX = m_fMaxWidthResizeLeft - m_rectanglef.Width;
			}

			// we do this because x and y could be different
			// cause we are dealing with floats
			if (m_rectanglef.X + - fDeltaX < 0)
			{
				fDeltaX = m_rectanglef.X;
			}

			// Width grows by the same amount X moves left, so the right edge stays fixed.
			m_rectanglef.Width += fDeltaX;
			m_rectanglef.X += -fDeltaX;
		}

		private void ResizeByRightEdge(float a_fDeltaX)
		{
			float fDeltaX = a_fDeltaX;

			if (fDeltaX == 0)
			{
				return;
			}
			
			if (m_rectanglef.Width + fDeltaX < m_fMinWidth)
			{
				fDeltaX = m_fMinWidth - m_rectanglef.Width;
			}
			if (m_rectanglef.Width + fDeltaX > m_fMaxWidthResizeRight)
			{
				fDeltaX = m_fMaxWidthResizeRight - m_rectanglef.Width;
			}
			m_rectanglef.Width += fDeltaX;
		}

		private void ResizeByTopEdge(float a_fDeltaY)
		{
			float fDeltaY = - a_fDeltaY;

			if (fDeltaY == 0)
			{
				return;
			}
		
			if (m_rectanglef.Height + fDeltaY < m_fMinHeight)
			{
				fDeltaY = m_fMinHeight - m_rectanglef.Height;
			}
			if (m_rectanglef.Height + fDeltaY > m_fMaxHeightResizeTop)
			{
				fDeltaY = m_fMaxHeightResizeTop - m_rectanglef.Height;
			}

			// we do this because x and y could be different
			// cause we are dealing with floats
			if (m_rectanglef.Y + - fDeltaY < 0)
			{
				fDeltaY = m_rectanglef.Y;
			}

			// Height grows by the same amount Y moves up, so the bottom edge stays fixed.
			m_rectanglef.Height += fDeltaY;
			m_rectanglef.Y += -fDeltaY;
		}

		private void ResizeByBottomEdge(float a_fDeltaY)
		{
			float fDeltaY = a_fDeltaY;

			if (fDeltaY == 0)
			{
				return;
			}
		
			if (m_rectanglef.Height + fDeltaY < m_fMinHeight)
			{
				fDeltaY = m_fMinHeight - m_rectanglef.Height;
			}
			if (m_rectanglef.Height + fDeltaY > m_fMaxHeightResizeBottom)
			{
				fDeltaY = m_fMaxHeightResizeBottom - m_rectanglef.Height;
			}
			m_rectanglef.Height += fDeltaY;
		}

		private void Move(float a_fDeltaX, float a_fDeltaY)
		{
			m_rectanglef.X += a_fDeltaX;
			m_rectanglef.Y += a_fDeltaY;
			if (m_rectanglef.X < m_fMinX)
			{
				m_rectanglef.X = m_fMinX;
			}
			if (m_rectanglef.X > m_fMaxX)
			{
				m_rectanglef.X = m_fMaxX;
			}
			if (m_rectanglef.Y < m_fMinY)
			{
				m_rectanglef.Y = m_fMinY;
			}
			if (m_rectanglef.Y > m_fMaxY)
			{
				m_rectanglef.Y = m_fMaxY;
			}
			// The pivot follows the top-left corner, and the path is rotated about the pivot.
			m_pointfPivot = new PointF(m_rectanglef.X, m_rectanglef.Y);
		}
		
		private void Rotate(int a_iMouseX, int a_iMouseY)
		{
			float fAngle;

			if (a_iMouseX == m_pointfPivot.X)
			{
				if (a_iMouseY > m_pointfPivot.Y)
				{
					fAngle = 90.0f;
				}
				else
				{
					fAngle = 270.0f;
				}
			}
			else
			{
				// Integer mouse coordinates minus float pivot give a float quotient, so Atan sees
				// the real slope. Atan only covers -90..90, so the next step adds 180 when the
				// mouse is left of the pivot.
				fAngle = (float)(180/Math.PI*Math.Atan((double)((a_iMouseY - m_pointfPivot.Y) / (a_iMouseX - m_pointfPivot.X))));

				if ((a_iMouseX - m_pointfPivot.X) < 0)
				{
					fAngle += 180;
				}
			}

			// m_fRotateAngleOffset is the angle of the diagonal from the pivot to the bottom-right
			// corner. Subtracting it makes the result the frame angle that puts the rotate grip,
			// which sits on that diagonal, under the mouse.
			float fRotateAngle = fAngle - m_fRotateAngleOffset;
			// The requested angle is clamped to ±45 degrees before RotateTo searches for an angle
			// that fits inside the parent.
			float fRotateFactor = 45f;
			if (fRotateAngle > fRotateFactor)
			{
				fRotateAngle = fRotateFactor;
			}
			else if (fRotateAngle < -fRotateFactor)
			{
				fRotateAngle = -fRotateFactor;
			}

			RotateTo(fRotateAngle);
		}

		private void CalcLimits()
		{
			double dAngleCos = 0.0;
			double dAngleSin = 0.0;

			if (Parent == null)
			{
				return;
			}

			// For a rotated frame, the corners can lie left of or above the top-left point. The
			// minimum X and Y keep room for those corners, and the floor is 0.
			m_fMinX = m_pointfGripTopLeft.X - m_pointfGripBottomLeft.X;
			if (m_fMinX < 0)
			{
				m_fMinX = 0;
			}
			m_fMinY = m_pointfGripTopLeft.Y - m_pointfGripTopRight.Y;
			if (m_fMinY < 0)
			{
				m_fMinY = 0;
			}
			// The maximum X and Y keep the corners to the right of and below the top-left point
			// inside the parent's width and height.
			m_fMaxX = Math.Min(	Parent.Width - (m_pointfGripTopRight.X - m_pointfGripTopLeft.X),
				Parent.Width - (m_pointfGripBottomRight.X - m_pointfGripTopLeft.X));
			m_fMaxY = Math.Min(	Parent.Height - (m_pointfGripBottomLeft.Y - m_pointfGripTopLeft.Y),
				Parent.Height - (m_pointfGripBottomRight.Y - m_pointfGripTopLeft.Y));

			// If the angle is 0 we can avoid doing any translations
			if (m_fAngle == 0)
			{
				// At angle 0, each opposite edge is the fixed anchor. For example, resizing the
				// left edge can grow the width only until it reaches X 0 at the current right
				// edge.
				m_fMaxWidthResizeLeft = m_pointfGripRight.X;
				m_fMaxHeightResizeTop = m_pointfGripBottom.Y;
				m_fMaxWidthResizeRight = Parent.Width - m_pointfGripLeft.X;
				m_fMaxHeightResizeBottom = Parent.Height - m_pointfGripTop.Y;
			}
			else
			{
				// Absolute cos and sin are used for both signs of the angle. At an angle where sin
				// or cos is 0, the divisions below give infinity and Math.Min uses the other term.
				dAngleCos = Math.Abs(Math.Cos(m_fAngle * Math.PI / 180));
				dAngleSin = Math.Abs(Math.Sin(m_fAngle * Math.PI / 180));
				// the height max for the bottom is bottomright.y / cos(angle)
				// Actually with floating point algebra in y = r * sin(angle) y
				// can be zero.  We don't want to divide by zero

				if (m_fAngle < 0)
				{
					// height max top calculations
					m_fMaxHeightResizeTop = (float)(m_pointfGripBottomRight.Y / dAngleCos);
					m_fMaxHeightResizeTop = (float)(Math.Min(m_fMaxHeightResizeTop, m_pointfGripBottomLeft.X / dAngleSin));

					// height max bottom calculations
					m_fMaxHeightResizeBottom = (float)((Parent.Width - m_pointfGripTopRight.X) / dAngleSin);
					m_fMaxHeightResizeBottom = (float)(Math.Min(m_fMaxHeightResizeBottom, (Parent.Height - m_pointfGripTopLeft.Y) / dAngleCos));

					// width max left calculations				
					m_fMaxWidthResizeRight = (float)(m_pointfGripTopLeft.Y / dAngleSin);
					m_fMaxWidthResizeRight = (float)(Math.Min(m_fMaxWidthResizeRight, (Parent.Width - m_pointfGripBottomLeft.X) / dAngleCos));

					// width max right				
					m_fMaxWidthResizeLeft = (float)(m_pointfGripTopRight.X / dAngleCos);
					m_fMaxWidthResizeLeft = (float)(Math.Min(m_fMaxWidthResizeLeft, (Parent.Height - m_pointfGripBottomRight.Y) / dAngleSin));

				}
				else
				{
					// height max top calculations
					m_fMaxHeightResizeTop = (float)((Parent.Width - m_pointfGripBottomRight.X) / dAngleSin);
					m_fMaxHeightResizeTop = (float)(Math.Min(m_fMaxHeightResizeTop, m_pointfGripBottomLeft.Y / dAngleCos));

					// height bottom max
					m_fMaxHeightResizeBottom = (float)((Parent.Height - m_pointfGripTopRight.Y) / dAngleCos);
					m_fMaxHeightResizeBottom = (float)(Math.Min(m_fMaxHeightResizeBottom, m_pointfGripTopLeft.X / dAngleSin));

					// width max right calculation
					m_fMaxWidthResizeRight = (float)((Parent.Width - m_pointfGripTopLeft.X) / dAngleCos);
					m_fMaxWidthResizeRight = (float)(Math.Min(m_fMaxWidthResizeRight, (Parent.Height - m_pointfGripBottomLeft.Y) / dAngleSin));

					// width max left calculation
					m_fMaxWidthResizeLeft = (float)(m_pointfGripTopRight.Y / dAngleSin);
					m_fMaxWidthResizeLeft = (float)(Math.Min(m_fMaxWidthResizeLeft, m_pointfGripBottomRight.X / dAngleCos));
				}
			}
			Log.WriteDebugMessage("SAM ANGLE: " + m_fAngle);
			Log.WriteDebugMessage("SAM ANGLE COS: " + dAngleCos);
			Log.WriteDebugMessage("SAM ANGLE SIN: " + dAngleSin);
			Log.WriteDebugMessage("Parent.Width: " + this.Parent.Width);
			Log.WriteDebugMessage("Parent.Height: " + this.Parent.Height);
			Log.WriteDebugMessage("m_pointfGripTopLeft: " + m_pointfGripTopLeft);
			Log.WriteDebugMessage("m_pointfGripTop: " + m_pointfGripTop);
			Log.WriteDebugMessage("m_pointfGripTopRight: " + m_pointfGripTopRight);
			Log.WriteDebugMessage("m_pointfGripRight: " + m_pointfGripRight);
			Log.WriteDebugMessage("m_pointfGripBottomRight: " + m_pointfGripBottomRight);
			Log.WriteDebugMessage("m_pointfGripBottom: " + m_pointfGripBottom);
			Log.WriteDebugMessage("m_pointfGripBottomLeft: " + m_pointfGripBottomLeft);
			Log.WriteDebugMessage("m_pointfGripLeft: " + m_pointfGripLeft);
			Log.WriteDebugMessage("m_pointfGripRotate: " + m_pointfGripRotate);
			Log.WriteDebugMessage("m_pointfPivot: " + m_pointfPivot);
			Log.WriteDebugMessage("m_fMinX: " + m_fMinX);
			Log.WriteDebugMessage("m_fMinY: " + m_fMinY);
			Log.WriteDebugMessage("m_fMaxX: " + m_fMaxX);
			Log.WriteDebugMessage("m_dScale: " + m_dScale);
			Log.WriteDebugMessage("m_fMaxY: " + m_fMaxY);
			Log.WriteDebugMessage("m_fMinWidth: " + m_fMinWidth);
			Log.WriteDebugMessage("m_fMinHeight: " + m_fMinHeight);
			Log.WriteDebugMessage("m_fMaxHeightResizeTop: " + m_fMaxHeightResizeTop);
			Log.WriteDebugMessage("m_fMaxHeightResizeBottom: " + m_fMaxHeightResizeBottom);
			Log.WriteDebugMessage("m_fMaxWidthResizeLeft: " + m_fMaxWidthResizeLeft);
			Log.WriteDebugMessage("m_fMaxWidthResizeRight: " + m_fMaxWidthResizeRight);
		}

		private int QuadrantFromAngle(float a_fAngle)
		{
			int iQuadrant = 0;
			float fAngle = a_fAngle;
			if (fAngle < 0)
			{
				fAngle += 360;
			}
			if (0 <= fAngle && fAngle < 90)
			{
				iQuadrant = 0;
			}
			else
				if (90 <= fAngle && fAngle < 180)
			{
				iQuadrant = 1;
			}
				else
				if (180 <= fAngle && fAngle < 270)
			{
				iQuadrant = 2;
			}
				else
				if (270 <= fAngle && fAngle < 360)
			{
				iQuadrant = 3;
			}
			return iQuadrant;
		}

		private GraphicsPath GetRotatedPath(RectangleF a_rectanglef, float a_fAngle)
		{
			// This Matrix is not disposed here.
			Matrix matrix = new Matrix() as Matrix;

			GraphicsPath gp = new GraphicsPath();
			gp.AddRectangle(a_rectanglef);
			matrix.RotateAt(a_fAngle, m_pointfPivot);
			gp.Transform(matrix);
			GraphicsPath gpReturned;
			// When the rectangle starts at the pivot, the first point is set to the pivot exactly.
			// This keeps float rounding in the rotation from moving the corner the other points
			// are measured from.
			if (a_rectanglef.Location == m_pointfPivot)
			{
				PointF[] apointfPath = new PointF[4];
				apointfPath[0] = m_pointfPivot;
				apointfPath[1] = (PointF)gp.PathPoints[1];
				apointfPath[2] = (PointF)gp.PathPoints[2];
				apointfPath[3] = (PointF)gp.PathPoints[3];
				gpReturned = new GraphicsPath(apointfPath, gp.PathTypes);
			} 
			else
			{
				gpReturned = new GraphicsPath(gp.PathPoints, gp.PathTypes);
			}

			return gpReturned as GraphicsPath;
		}

		/// <summary>
		/// This will cause the frame to be recalculated as the result of a change in a private
		/// value.  For instance if the Left property is changed then we need to
		/// recalculate everything else 'off' of that left value.  Call this method after
		/// changing any of the exposed properties such as Left, Top, Width, Height, Angle,
		/// Rectangle, Points, etc, etc, etc.
		/// </summary>
		private void UpdateFromSelectionBase()
		{
			// An empty rectangle means nothing has been selected yet, so no path is built and no
			// event is raised.
			if (m_rectangle == Rectangle.Empty)
			{
				return;
			}

			// While this flag is set, UpdateFromPath does not overwrite m_rectangle from the float
			// rectangle. This keeps the integer value the caller set from picking up rounding.
			m_blUpdatingFromSelectionBase = true;

			// m_rectangle is in unscaled coordinates and m_rectanglef is in control coordinates.
			// For example, X 100 with scale 0.5 is drawn at 50.
			m_rectanglef = new RectangleF(	(float)(m_rectangle.X * m_dScale), 
				(float)(m_rectangle.Y * m_dScale), 
				(float)(m_rectangle.Width * m_dScale), 
				(float)(m_rectangle.Height * m_dScale));

			m_pointfPivot = m_rectanglef.Location;
			UpdateFromSelectionUser();

			m_blUpdatingFromSelectionBase = false;
		}

		/// <summary>
		/// This will cause the frame to be recalculated as the result of a change in
		/// a user value.  It is up to the programmer to use this correctly by
		/// alerting the frame whenever a user action with the mouse will cause 
		/// a cascading change of the frame display.  For instance if the Pivot has been
		/// changed then we need to redraw the frame to fit the new center of rotation.  Call
		/// this function after any operation done with the mouse (eg. MouseMove) in order to keep
		/// things like the FrameBounds and RectF's for the grips up to date.
		/// </summary>
		private void UpdateFromSelectionUser()
		{
			if (m_graphicspath != null)
			{
				// The old bounds are read before the path is disposed so that the area the frame
				// used to cover gets repainted.
				Rectangle rect = Bounds;
				PointF[] apointF = m_graphicspath.PathPoints;
				m_graphicspath.Dispose();
				m_graphicspath = null;
				if (Parent != null)
				{
					Parent.Invalidate(rect);
				}
			}
			m_graphicspath = GetRotatedPath(m_rectanglef, m_fAngle);
			// During a live rotate drag, the grips and limits are not recalculated. Listeners are
			// notified, and EndRotate or MouseUp later calls UpdateFromPath.
			if (m_blUserChangingBox && m_changemode == ChangeMode.Rotate)
			{
				Invalidate();
				NotifyChanged();
				
			}
			else
			{
				UpdateFromPath();
			}
		}
		
		private void UpdateFromPath()
		{
			if (m_graphicspath.PointCount == 0)
			{
				return;
			}
			PointF[] apointfPath = m_graphicspath.PathPoints;

			int i = 0;
			// The points are in AddRectangle order: top-left, top-right, bottom-right,
			// bottom-left. The edge grips are the midpoints between them.
			m_pointfGripTopLeft = (PointF)apointfPath[i];
			m_pointfGripTopRight = (PointF)apointfPath[++i % 4];
			m_pointfGripBottomRight = (PointF)apointfPath[++i % 4];
			m_pointfGripBottomLeft = (PointF)apointfPath[++i % 4];

			m_pointfGripTop = new PointF(m_pointfGripTopLeft.X + ((m_pointfGripTopRight.X - m_pointfGripTopLeft.X) / 2), m_pointfGripTopLeft.Y + ((m_pointfGripTopRight.Y - m_pointfGripTopLeft.Y) / 2));
			m_pointfGripRight = new PointF(m_pointfGripBottomRight.X + ((m_pointfGripTopRight.X - m_pointfGripBottomRight.X) / 2), m_pointfGripBottomRight.Y + ((m_pointfGripTopRight.Y - m_pointfGripBottomRight.Y) / 2));
			m_pointfGripBottom = new PointF(m_pointfGripBottomLeft.X + ((m_pointfGripBottomRight.X - m_pointfGripBottomLeft.X) / 2), m_pointfGripBottomLeft.Y + ((m_pointfGripBottomRight.Y - m_pointfGripBottomLeft.Y) / 2));
			m_pointfGripLeft = new PointF(m_pointfGripBottomLeft.X + ((m_pointfGripTopLeft.X - m_pointfGripBottomLeft.X) / 2), m_pointfGripBottomLeft.Y + ((m_pointfGripTopLeft.Y - m_pointfGripBottomLeft.Y) / 2));

			// we update the pivot so that we can handle the case
			// where if someone does a resize by moving the top left corner
			// we won't have the pivot in a bad location
			m_pointfPivot = m_pointfGripTopLeft;

			// this is the angle offset that will be applied during rotation
			// as a relative rotation value
			m_fRotateAngleOffset = (float)(180/Math.PI*(Math.Atan(m_rectanglef.Height / m_rectanglef.Width)));
			double fRotateAngle = (m_fAngle + m_fRotateAngleOffset)*Math.PI/180;
			double fHyp = Math.Sqrt(Math.Pow((m_pointfGripBottomRight.X - m_pointfPivot.X),2) + Math.Pow((m_pointfGripBottomRight.Y - m_pointfPivot.Y),2));
			// this extra offset (2*m_iGripSize) defines how far the rotate grip will hang out
			// As of right now we will move it the grip size away out from the frame
			fHyp += 2*m_iGripSize;

			m_pointfGripRotate = new PointF(m_pointfPivot.X + (float)(fHyp * Math.Cos(fRotateAngle)), m_pointfPivot.Y + (float)(fHyp * Math.Sin(fRotateAngle)));

			CreateGripRects();
			Refresh();

			// This will make certain that the gripping and rotating points stay within bounds
			CalcLimits();

			if (!m_blUpdatingFromSelectionBase)
			{
				// Floor on the position and ceiling on the size round the selection outward, so
				// the integer rectangle is never smaller than the drawn one.
				m_rectangle = GetBoundingRectangle(new RectangleF((float)(m_rectanglef.X / m_dScale), 
					(float)(m_rectanglef.Y / m_dScale), 
					(float)(m_rectanglef.Width / m_dScale), 
					(float)(m_rectanglef.Height / m_dScale)));

				// this is just for use with the printing technology
				if (m_rectangle.X < (m_fMinX / m_dScale))
				{
					m_rectangle.X = (int)Math.Ceiling(m_fMinX / m_dScale);
				}
				// this is just for use with the printing technology
				if (m_rectangle.Y < (m_fMinY / m_dScale))
				{
					m_rectangle.Y = (int)Math.Ceiling(m_fMinY / m_dScale);
				}
			}

			NotifyChanged();
		}

		/// <summary>
		/// This method is called internally to cause the SelectionChanged event to be raised.
		/// </summary>
		private void NotifyChanged()
		{
			if (m_blNotifyChanged) 
			{
				// A rotate is reported to listeners as All, since a new angle changes every edge
				// of the region.
				OnSelectionChanged(new SelectionChangedEventArgs(m_strID, m_rectangle, m_fAngle, (m_changemode == ChangeMode.Rotate)?ChangeMode.All:m_changemode));
			}
		}

		private RectangleF GripRectFromGripPoint(PointF a_pointF)
		{
			// The (int) is applied after an integer division, so an odd grip size puts the point
			// just right of and below the grip's center. For example, size 9 gives an offset of 4.
			return new RectangleF(a_pointF.X - (int)(m_iGripSize / 2), a_pointF.Y - (int)(m_iGripSize / 2), m_iGripSize, m_iGripSize);
		}

		private Rectangle GetBoundingRectangle(RectangleF  rectf)
		{
			Rectangle rect = new Rectangle();
			rect.X = (int)Math.Floor(rectf.X);
			rect.Y = (int)Math.Floor(rectf.Y);
			rect.Height = (int)Math.Ceiling(rectf.Height);
			rect.Width = (int)Math.Ceiling(rectf.Width);
			return rect;
		}
	}
}
