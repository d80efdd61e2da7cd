/*
 * Hosts an interactive crop frame over a zoomed picture. Mouse events are converted from control
 * pixels to picture pixels by subtracting ImageLeftTop and dividing by ZoomRatio, then sent by hit
 * testing into create, move, edge-resize or rotate operations that BoundsOperations carries out on
 * the shared Bounds object. OnMouseDown chooses the operation and saves the bounds, OnMouseMove
 * applies per-event offsets and raises size, position and angle events, and OnMouseUp restores the
 * saved bounds when a new frame was clicked but never dragged. CropPanelDrawer paints the frame
 * and reports the rotate button region that later hit tests use, and SetAspectRatio fits and
 * centres a frame of a requested ratio.
 */
namespace Inkjet.Editing.UI
{
	#region Using Directives

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.IO;
	using System.Reflection;

	using CommonControls;
	using CommonControls.Utility;
	using Inkjet.Core.Media;

	#endregion

	/// <summary>
	/// It is used for cropping and moving the image
	/// </summary>
	[ToolboxItem(false)]
	public class CropPanel : UserControl, IPresentationSeparated
	{
		#region Class Members
		private IContainer components = null;

		/// <summary>
		/// Crop frame in picture coordinates; it is replaced by a clone when a new frame starts, so
		/// a reference obtained earlier through CropBounds stops tracking the live frame.
		/// </summary>
		private Bounds m_CropBounds = new Bounds();
		private BoundsOperations m_BoundsOperations = new BoundsOperations();
		/// <summary>
		/// Chosen on mouse down and cleared to None on mouse up; OnMouseMove edits the frame only
		/// while it is not None.
		/// </summary>
		private Operations m_Operation = Operations.None;

		private Size m_CurrentControlSize = new Size(-1, -1);
		/// <summary>
		/// Picture-space press point; it stays fixed during the drag and is compared on release to
		/// detect a click with no movement.
		/// </summary>
		private PointF m_MouseDownLocation;
		/// <summary>
		/// Picture-space point of the previous mouse event; OnMouseMove measures each offset from
		/// it and then overwrites it, so operations receive per-event deltas, not totals since the
		/// press.
		/// </summary>
		private PointF m_OriginMouseLocation;
		private SizeF m_MinimumCropSize = new SizeF(float.PositiveInfinity, float.PositiveInfinity);

		/// <summary>
		/// Ratio terms set by SetAspectRatio and, while the ratio is unlocked, overwritten with the
		/// frame's own size after each resize.
		/// </summary>
		private float m_CurrentAspectRatioWidth;
		private float m_CurrentAspectRatioHeight;

			private CropPanelDrawer m_CropPanelDrawer = new CropPanelDrawer();

			/// <summary>
			/// Part of the frame the press hit; Resize reuses it as the dragged edge, and a new
			/// frame overwrites it with the quadrant of the drag.
			/// </summary>
			private BoundsPointRelation m_BoundsPointRelation = BoundsPointRelation.Undefined;
			private float m_ZoomRatio = 1.0f;

			/// <summary>
			/// NewOperation and Create share the value 0; CheckBoundary has an empty case in
			/// OnMouseMove, so it never changes the frame.
			/// </summary>
			public enum Operations
			{
				None = -1,
				NewOperation,
				Create = NewOperation,
				Move,
				Rotate,
				Resize,
				CheckBoundary,
			}
		#endregion

		#region Design UI Created methods
	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
	    protected override void Dispose(bool disposing)
	    {
	        if (disposing && components != null)
	        {
	            components.Dispose();
	        }
	        base.Dispose(disposing);
	    }

	    /// <summary>
	    /// Attaches the VisibleChanged handler that recentres a frame lying outside the picture.
	    /// </summary>
	    private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CropPanel));
			// 
			// CropPanel
			// 
			this.SuspendLayout();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this, "$this");

			this.Name = "CropPanel";
			
			this.VisibleChanged += new System.EventHandler(this.CropPanel_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Property

		protected Operations CropOperation
		{
			get{ return this.m_Operation; }
			set{ this.m_Operation = value; }
		}

		public Bounds CropBounds
		{
			get{ return this.m_CropBounds; }
			internal set{ this.m_CropBounds = value; }
		}

		public float RotateAngle
		{
			get
			{
				return (float)this.m_CropBounds.RotateAngle;
			}
			set
			{
				// These setters raise their change event only when the stored value differs, so
				// assigning the same value is silent.
				if (value == this.m_CropBounds.RotateAngle)
				{
					return;
				}
				this.m_CropBounds.RotateAngle = value;
				this.FireRotateAngleChangedEvent();
			}
		}

		public PointF BoundsLocation
		{
			get
			{
				return this.m_CropBounds.Location;
			}
		}

		public bool LockAspectRatio
		{
			get{return this.m_CropBounds.IsAspectRatioFixed;}
			set
			{
				if (this.m_CropBounds.IsAspectRatioFixed != value)
				{
					this.m_CropBounds.IsAspectRatioFixed = value;
				}
			}
		}

		public float CurrentAspectRatioWidth
		{
			get{ return this.m_CurrentAspectRatioWidth; }
		}

		public float CurrentAspectRatioHeight
		{
			get{ return this.m_CurrentAspectRatioHeight; }
		}

		public Size PictureSize
		{
			get{ return this.m_PictureSize; }
			set
			{
				this.m_PictureSize = value;
				// Also resets ActualMaxBounds to the picture rectangle at the origin, which limits
				// every clamp and drag in OnMouseMove.
				this.m_CropBounds.ActualMaxBounds = new RectangleF(Point.Empty, value);
			}
		}

		internal float InitialZoomRatio { get; set; }


		/// <summary>
		/// Handlers are kept in private delegate fields joined and removed by hand; each Fire
		/// method below checks its field for null before invoking it.
		/// </summary>
		public event EventHandler CropSizeChanged
		{
			add
			{
				this.m_CropSizeChanged = (EventHandler)Delegate.Combine(this.m_CropSizeChanged, value);
			}
			remove
			{
				this.m_CropSizeChanged = (EventHandler)Delegate.Remove(this.m_CropSizeChanged, value);
			}
		}

		private event EventHandler m_CropSizeChanged;

		public event EventHandler OriginalPositionChanged
		{
			add
			{
				this.m_OriginalPositionChanged = (EventHandler)Delegate.Combine(this.m_OriginalPositionChanged, value);
			}
			remove
			{
				this.m_OriginalPositionChanged = (EventHandler)Delegate.Remove(this.m_OriginalPositionChanged, value);
			}
		}

		private event EventHandler m_OriginalPositionChanged;

		public event EventHandler RotateAngleChanged
		{
			add
			{
				this.m_RotateAngleChanged = (EventHandler)Delegate.Combine(this.m_RotateAngleChanged, value);
			}
			remove
			{
				this.m_RotateAngleChanged = (EventHandler)Delegate.Remove(this.m_RotateAngleChanged, value);
			}
		}

		private event EventHandler m_RotateAngleChanged;

		public event EventHandler NewBoundsStartCreating
		{
			add
			{
				this.m_NewBoundsStartCreating = (EventHandler)Delegate.Combine(this.m_NewBoundsStartCreating, value);
			}
			remove
			{
				this.m_NewBoundsStartCreating = (EventHandler)Delegate.Remove(this.m_NewBoundsStartCreating, value);
			}
		}

		private event EventHandler m_NewBoundsStartCreating;

		private event EventHandler m_RatioChanged;

		protected RectangleF RotateButtonRegion
		{
			get { return this.m_RotateButtonRegion; }
			set { this.m_RotateButtonRegion = value; }
		}

		protected Bounds PreviousBounds
		{
			get { return this.m_PreviousBounds; }
			set { this.m_PreviousBounds = value; }
		}

		/// <summary>
		/// Control-pixel offset of the picture's top-left corner; every control-to-picture
		/// conversion subtracts it before dividing by ZoomRatio.
		/// </summary>
		public Point ImageLeftTop
		{
			get { return this.m_ImageLeftTop; }
			set { this.m_ImageLeftTop = value; }
		}

		public PointF OriginalPosition
		{
			get { return this.m_CropBounds.OriginalPosition; }
			set
			{
				if(this.m_CropBounds.OriginalPosition == value)
				{
					return;
				}
				this.m_CropBounds.OriginalPosition = value;
				this.FireOriginalPositionChangedEvent();
			}
		}

		public SizeF CropSize
		{
			get 
			{
				return new SizeF(this.m_CropBounds.Width,this.m_CropBounds.Height);
			}
			set 
			{
				if(this.m_CropBounds.Width == value.Width && this.m_CropBounds.Height == value.Height)
				{
					return;
				}
				this.m_CropBounds.Size = value;
				this.FireCropSizeChangedEvent();
			}
		}

		#region Real Size of the picture
		/// <summary>
		/// The actual size of the pictures
		/// </summary>
		/// <remarks>
		/// The CropBounds's XY coordinates are all corresponding to the X and Y coordinates of the picture size this time.
		/// </remarks>
		public RectangleF ActualPanelRectangle
		{
			get{ return new RectangleF( Point.Empty, this.PictureSize); }
		}
		#endregion

		#region private

		private RectangleF PanelRectangle
		{
			get{return new RectangleF(Point.Empty, this.Size);}
		}
		#endregion

		/// <summary>
		/// Property: The region of the rotate button
		/// </summary>
		private RectangleF m_RotateButtonRegion;
		public SizeF MinimumCropSize
		{
			get { return this.m_MinimumCropSize; }
			set { this.m_MinimumCropSize = value; }
		}
		#endregion
		private Size m_PictureSize;
		private Point m_NewCropPoint;
		private Point m_ImageLeftTop;
		private Bounds m_PreviousBounds;

		/// <summary>
		/// Control pixels per picture pixel; it is a divisor in GetActualPoint, SetCursor and
		/// SetOperation, so it must not be zero.
		/// </summary>
		public float ZoomRatio
		{
			get { return this.m_ZoomRatio; }
			set { this.m_ZoomRatio = value; }
		}

		#region Constructor, Event Handlers
		/// <summary>
		/// Constructor
		/// </summary>
		public CropPanel()
		{
			this.InitializeComponent();

			this.InitialZoomRatio = 1.0f;
			// An empty picture size leaves ActualMaxBounds empty until the host assigns
			// PictureSize.
			this.PictureSize = new Size();

			//Initializes the crop bounds
			m_CropBounds.CurrentBounds = new RectangleF(new Point(100, 100), new SizeF(100, 100));
			// Reads the angle back from the same Bounds, so this keeps the angle the Bounds
			// already holds.
			m_CropBounds.RotateAngle = this.RotateAngle;
			m_CropBounds.IsAspectRatioFixed = true;
			// OperationRatio starts at the initial zoom of 1; OnMouseMove sets it to 1 during an
			// operation and restores it afterwards.
			m_CropBounds.OperationRatio = this.InitialZoomRatio;
			m_CropBounds.ActualMaxBounds = this.ActualPanelRectangle;
			m_CropBounds.AspectRatio = 1.0;

			this.m_CurrentAspectRatioWidth = 1.0f;
			this.m_CurrentAspectRatioHeight = 1.0f;

			this.Visible = true;

			this.DoubleBuffered = true;

			// Throws IOException if the cursor resource is missing, so construction fails in that
			// case.
			LoadRotateCursor();
		}

		/// <summary>
		/// Sets the ratio between 
		/// </summary>
		/// <remarks>
		/// When set ratio, need keep the the crop bounds at the center.
		/// </remarks>
		public void SetAspectRatio(float width, float height)
		{
			// Non-positive terms are ignored, leaving the frame and the stored ratio unchanged.
			if (width <= 0 || height <= 0)
			{
				return;
			}

			// Space for the frame in control pixels: the control size minus the picture margin on
			// both sides.
			int controlWidth = this.Width - this.ImageLeftTop.X * 2;
			int controlHeight = this.Height - this.ImageLeftTop.Y * 2;

			// Snapshot used at the end to decide which change events to raise.
			Bounds oldCropBounds = m_CropBounds.Clone();
			this.m_CropBounds.AspectRatio = width / height;
			this.m_CurrentAspectRatioWidth = width;
			this.m_CurrentAspectRatioHeight = height;

			// Takes the smaller scale so a width:height box fits both dimensions; e.g. a 300x200
			// area with ratio 3:2 gives 200/2 = 100 and 300/3 = 100, so the frame becomes 299x199
			// after the 1-pixel trim.
			float ratioFromWidth = (float)controlHeight / (float)CurrentAspectRatioHeight;
			float ratioFromHeight = (float)controlWidth / (float)CurrentAspectRatioWidth;
			float zoomRatio = ratioFromWidth < ratioFromHeight ? ratioFromWidth : ratioFromHeight;

			this.m_CropBounds.Width = (float)(this.CurrentAspectRatioWidth * zoomRatio - 1);
			this.m_CropBounds.Height = (float)(this.CurrentAspectRatioHeight * zoomRatio - 1);
			// The frame is centred on the control while still in control pixels, and its rotation
			// is reset to 0.
			this.m_CropBounds.OriginalPosition = new PointF(this.Width / 2.0f, this.Height / 2.0f);
			this.m_CropBounds.RotateAngle = 0.0;

			//if fit the largest height box, too little width remain. adjust the value

			float surplusHeight = (controlHeight - m_CropBounds.Height) / 2;
			// If less than 50 pixels would remain above and below, both sides shrink by the same
			// multiple of the requested terms so the ratio holds; continuing the 300x200 example,
			// the margin is 0.5, the multiple is min(49.5/3, 49.5/2) = 16.5, and the frame shrinks
			// by 49.5x33 to 249.5x166.
			float SURPLUSHEIGHT_THRESHOLD = 50.0f;
			if (surplusHeight < SURPLUSHEIGHT_THRESHOLD)
			{
				float zoomRatioForThreshold = (float)Math.Min((SURPLUSHEIGHT_THRESHOLD - surplusHeight) / width, (SURPLUSHEIGHT_THRESHOLD - surplusHeight) / height);
				float extraWidth = width * zoomRatioForThreshold;
				float extraHeight = height * zoomRatioForThreshold;

				// Math.Max keeps a small frame from going negative.
				m_CropBounds.Width = (float)Math.Max(0, m_CropBounds.Width - extraWidth);
				m_CropBounds.Height = (float)Math.Max(0, m_CropBounds.Height - extraHeight);
				m_CropBounds.OriginalPosition = new PointF(this.Width / 2.0f, this.Height / 2.0f);
			}
		   
			//if remain too less, adjust
			float surplusWidth = (controlWidth - m_CropBounds.Width) / 2;
			float REMAINNINGWIDTH = 1.0f;

			// If under 1 pixel remains at each side, the width loses 2 pixels and the height loses
			// 2 pixels scaled by the area's height-to-width proportion.
			if (surplusWidth < REMAINNINGWIDTH)
			{
				m_CropBounds.Width = m_CropBounds.Width - 2 * REMAINNINGWIDTH;
				m_CropBounds.Height = m_CropBounds.Height - 2 * REMAINNINGWIDTH * controlHeight / controlWidth;
				m_CropBounds.OriginalPosition = new PointF(this.Width / 2.0f, this.Height / 2.0f);
			}

			// Converts the control-space frame into picture coordinates with the current zoom and
			// ImageLeftTop; AdjustVertex then recomputes the corners from the converted size and
			// centre.
			m_CropBounds = GetActualBounds(this.ZoomRatio, this.m_CropBounds);

			this.AdjustVertex();

			// Render corners come from the unrotated location, which matches the frame because the
			// angle was reset to 0 above.
			m_CropBounds.RenderLeftTop = m_CropBounds.Location;
			m_CropBounds.RenderLeftBottom = new PointF(m_CropBounds.RenderLeftTop.X, m_CropBounds.RenderLeftTop.Y + m_CropBounds.Height);

			//Fire the property changed events
			if (((int)Math.Round(oldCropBounds.OriginalPosition.X) != (int)Math.Round(this.m_CropBounds.OriginalPosition.X)) ||
				((int)Math.Round(oldCropBounds.OriginalPosition.Y) != (int)Math.Round(this.m_CropBounds.OriginalPosition.Y)))
			{
				// Comparisons use values rounded to whole pixels or degrees, so changes under half
				// a unit raise no event.
				this.FireOriginalPositionChangedEvent();
			}
			if ((int)Math.Round(oldCropBounds.RotateAngle) != (int)Math.Round(m_CropBounds.RotateAngle))
			{
				this.FireRotateAngleChangedEvent();
			}
			if ((int)Math.Round(oldCropBounds.Height) != (int)Math.Round(this.m_CropBounds.Height) ||
				(int)Math.Round(oldCropBounds.Width) != (int)Math.Round(this.m_CropBounds.Width))
			{
				this.FireCropSizeChangedEvent();
			}

			this.RefreshUi();
		}

		/// <summary>
		/// Maps a control point to picture pixels, rounded to the nearest integer; e.g. (150, 90)
		/// with ImageLeftTop (50, 10) and zoom 2 gives (50, 40).
		/// </summary>
		public Point GetActualPoint(Point controlPoint)
		{
			Point leftTop = this.ImageLeftTop;
			return new Point(
                (int)Math.Round(((controlPoint.X - leftTop.X) / this.m_ZoomRatio)), 
                (int)Math.Round(((controlPoint.Y - leftTop.Y) / this.m_ZoomRatio)));
		}

		/// <summary>
		/// Picture-to-control counterpart of GetActualBounds: it scales the cloned bounds' size and
		/// location by ratio, then adds ImageLeftTop.
		/// </summary>
		public Bounds ZoomBounds(float ratio, Bounds bounds)
		{
			Bounds bound = bounds.Clone();
			bound.Width = (float)(bound.Width * ratio);
			bound.Height = (float)(bound.Height * ratio);

			double x, y;
			x = bound.Location.X * ratio;
			y = bound.Location.Y * ratio;

			x = x + this.ImageLeftTop.X;
			y = y + this.ImageLeftTop.Y;
			bound.Location = new PointF((float)x, (float)y);

			return bound;
		}

		/// <summary>
		/// Control-to-picture conversion: subtracts ImageLeftTop from the location, then divides
		/// location and size by ratio; e.g. location (250, 110), size 200x100, ratio 2 and
		/// ImageLeftTop (50, 10) give location (100, 50) and size 100x50.
		/// </summary>
		public Bounds GetActualBounds(float ratio, Bounds bounds)
		{
			Bounds bound = bounds.Clone();
			bound.Width = (float)(bound.Width / ratio);
			bound.Height = (float)(bound.Height / ratio);

			double x, y;
			x = (bound.Location.X - this.ImageLeftTop.X) / ratio;
			y = (bound.Location.Y - this.ImageLeftTop.Y) / ratio;
			bound.Location = new PointF((float)x, (float)y);

			return bound;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			try
			{
				// The drawer fills PresenatationInfo; the rotate button region it reports is
				// cached for the hit tests in SetCursor and SetOperation.
				PresentationArgs args = new PresentationArgs(e.Graphics, e.ClipRectangle);
				this.m_CropPanelDrawer.Draw(this, args);
				BoundsPresentationInfo boundsPresentationInfo = args.PresenatationInfo as BoundsPresentationInfo;
				if (boundsPresentationInfo != null)
				{
					this.RotateButtonRegion = boundsPresentationInfo.RotateButtonRegion;
				}
			}
			catch (Exception exception)
			{
				// Drawing errors are logged, not rethrown, and the cached rotate region keeps its
				// previous value.
				Inkjet.Diagnostics.Logging.LoggerManager.Write(exception, 2, this);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Capture = true;

			PointF actualPoint = this.GetActualPoint(e.Location);

			// Presses outside the picture return here, so no operation starts.
			if (!this.ActualPanelRectangle.Contains(actualPoint))
			{
				return;
			}

			this.m_MouseDownLocation = actualPoint;
			this.m_OriginMouseLocation = actualPoint;
			this.SetOperation(e);
			// Stores the same reference, not a copy; OnMouseMove compares by reference with it to
			// tell whether a new frame has already started in this drag.
			this.PreviousBounds = this.m_CropBounds;

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			var actualLocation = (PointF)GetActualPoint(e.Location);

			// A new-frame press released at the press point restores a clone of the frame saved at
			// press time and repaints.
			if (m_Operation == Operations.NewOperation && m_MouseDownLocation == actualLocation)
			{
				m_CropBounds = PreviousBounds.Clone();
				RefreshUi();
			}

			Capture = false;

			m_MouseDownLocation = PointF.Empty;
			m_OriginMouseLocation = PointF.Empty;
			// Resetting to None stops further mouse moves from editing the frame until the next
			// press.
			this.m_Operation = Operations.None;
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			//Get the current mouse position.
			Point mouseLocation = this.GetActualPoint(e.Location);
			// Clamps the picture-space point to the range 0 to PictureSize on both axes, so a drag
			// past the edge acts as if at the edge.
			mouseLocation.X = Math.Max(0, mouseLocation.X);
			mouseLocation.X = Math.Min(this.PictureSize.Width, mouseLocation.X);
			mouseLocation.Y = Math.Max(0, mouseLocation.Y);
			mouseLocation.Y = Math.Min(this.PictureSize.Height, mouseLocation.Y);

			//Current Operations
			if (((e.Button & MouseButtons.Left) != 0) && this.m_Operation != Operations.None)
			{
				bool needRefresh = true;
				// While the frame is still the object saved at press time, a new frame starts only
				// once the drag reaches the system drag size; smaller movement changes nothing and
				// skips the refresh.
				if (m_Operation == Operations.NewOperation && 
					object.ReferenceEquals(this.m_PreviousBounds, this.m_CropBounds))
				{
					Size dragSize = System.Windows.Forms.SystemInformation.DragSize;
					float width = mouseLocation.X - this.m_MouseDownLocation.X;
					float height = mouseLocation.Y - this.m_MouseDownLocation.Y;
					if (Math.Abs(width) >= dragSize.Width || Math.Abs(height) >= dragSize.Height)
					{
						// Once the field holds the clone, not the object saved as PreviousBounds,
						// the check above fails, so this block runs once per drag; the new frame
						// starts at size 0 on the press point, unrotated and with the ratio
						// unlocked.
						this.m_CropBounds = m_CropBounds.Clone();
						this.m_CropBounds.Size = new SizeF(0, 0);
						this.m_CropBounds.OriginalPosition = this.m_MouseDownLocation;
						this.m_CropBounds.ActualMaxBounds = this.ActualPanelRectangle;
						this.m_CropBounds.RotateAngle = 0.0f;
						this.LockAspectRatio = false;
						this.m_CropBounds.OperationRatio = this.InitialZoomRatio;

						// Records where the drag threshold was crossed; the quadrant chosen below
						// is measured from this point.
						m_NewCropPoint = mouseLocation;
						this.FireNewBoundsStartCreatingEvent();
					}
					else
					{
						needRefresh = false;
					}
				}

				if(needRefresh)
				{
					//Get the original properties
					SizeF originalSize = this.CropSize;
					PointF originalPoint = this.m_CropBounds.OriginalPosition;
					float originalAngle = (float)this.m_CropBounds.RotateAngle;

					bool isSucceed = false;

					PointF offSet = new PointF();					
					//Because there are two different positions:the mouse position and the cropping panel position,
					//therefore, offsets are used to indicted the moevment of the mouse
					offSet.X = mouseLocation.X - this.m_OriginMouseLocation.X;
					offSet.Y = mouseLocation.Y - this.m_OriginMouseLocation.Y;

					// MaxBounds is reset to the picture limits, and OperationRatio is forced to 1
					// because the offsets are already in picture pixels; the old ratio is restored
					// after the switch.
					m_CropBounds.MaxBounds = m_CropBounds.ActualMaxBounds;
					double oldRatio = this.m_CropBounds.OperationRatio;
					this.m_CropBounds.OperationRatio = 1;

					PointF locationPoint = new PointF();

					// For an angle from 0 up to 0.000001 the location is first clamped into the
					// picture; e.g. a 100-wide frame at X 950 in a 1000-wide picture moves back to
					// X 900.
					if (m_CropBounds.RotateAngle >= 0 && m_CropBounds.RotateAngle < 0.000001)
					{
						locationPoint.X = Math.Max(0, m_CropBounds.CurrentBounds.X);
						locationPoint.X = Math.Min((int)(m_CropBounds.ActualMaxBounds.Width - m_CropBounds.CurrentBounds.Width), locationPoint.X);

						locationPoint.Y = Math.Max(0, m_CropBounds.CurrentBounds.Y);
						locationPoint.Y = Math.Min((int)(m_CropBounds.ActualMaxBounds.Height - m_CropBounds.CurrentBounds.Height), locationPoint.Y);
						m_CropBounds.CurrentBounds = new RectangleF(locationPoint, m_CropBounds.CurrentBounds.Size);
					}

					switch (m_Operation)
					{
						case CropPanel.Operations.NewOperation:
							PointF NewCropPosition = new PointF();
							NewCropPosition.X = mouseLocation.X - this.m_NewCropPoint.X;
							NewCropPosition.Y = mouseLocation.Y - this.m_NewCropPoint.Y;

							// Picks the dragged corner from the signs of the movement since the
							// threshold point; e.g. (+5, -5) selects TopRight, and zero counts as
							// positive.
							if (NewCropPosition.X >= 0 && NewCropPosition.Y >= 0)
							{
								this.m_BoundsPointRelation = BoundsPointRelation.BottomRight;
							}
							else if (NewCropPosition.X >= 0 && NewCropPosition.Y < 0)
							{
								this.m_BoundsPointRelation = BoundsPointRelation.TopRight;
							}
							else if (NewCropPosition.X < 0 && NewCropPosition.Y < 0)
							{
								this.m_BoundsPointRelation = BoundsPointRelation.TopLeft;
							}
							else
							{
								this.m_BoundsPointRelation = BoundsPointRelation.BottomLeft;
							}
                            
							isSucceed = this.m_BoundsOperations.Resize(m_CropBounds, offSet.X, offSet.Y, (int)m_BoundsPointRelation);

							break;
						case CropPanel.Operations.Move:
							isSucceed = this.m_BoundsOperations.Move(m_CropBounds, offSet.X, offSet.Y);

							break;
						case CropPanel.Operations.Resize:
							// Resize reuses the edge found on mouse down.
							isSucceed = this.m_BoundsOperations.ResizeDrag(m_CropBounds, offSet.X, offSet.Y, (int)this.m_BoundsPointRelation);
							break;
						case CropPanel.Operations.Rotate:
							// Rotate gets the previous and current mouse points together with the
							// frame centre.
							isSucceed = this.m_BoundsOperations.Rotate(m_CropBounds, m_OriginMouseLocation, mouseLocation, m_CropBounds.OriginalPosition);

							break;
						case CropPanel.Operations.CheckBoundary:

							break;
					}

					this.m_CropBounds.OperationRatio = oldRatio;
						
					// Repaint and events happen only when BoundsOperations reports success.
					if (isSucceed)
					{
						RefreshUi();
						if (originalSize != CropSize)
						{
							this.FireCropSizeChangedEvent();
							if (!LockAspectRatio)
							{
								// With the ratio unlocked, the frame's current size becomes the
								// ratio terms.
								this.m_CurrentAspectRatioHeight = Math.Max(0, m_CropBounds.Height);
								this.m_CurrentAspectRatioWidth = Math.Max(0, m_CropBounds.Width);
							}
						}

						if (originalPoint != m_CropBounds.OriginalPosition)
						{
							this.FireOriginalPositionChangedEvent();
						}
						if (originalAngle != RotateAngle)
						{
							this.FireRotateAngleChangedEvent();
						}
					}
				}
			}
			else
			{
				SetCursor();
			}

			// Stored last so the next offset is measured from this clamped point; it also updates
			// while no button is down.
			this.m_OriginMouseLocation = mouseLocation;
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Moves the frame by picture-pixel offsets through BoundsOperations, and repaints and
		/// raises the position event only on success.
		/// </summary>
		protected bool MoveBounds(float horizontal, float vertical)
		{
			bool succeeded = false;
			succeeded = this.m_BoundsOperations.Move(m_CropBounds, horizontal, vertical);
			if (succeeded)
			{
				this.RefreshUi();
				this.FireOriginalPositionChangedEvent();
			}
			return succeeded;
		}

		#endregion

		/// <summary>
		/// moves the CropBounds to center position when the control is not visible.
		/// </summary>
		/// <remarks>
		/// When the bounds is not visible, may adjust some property of the bounds using the converted bounds,
		/// In this situation. should be centered to ensure the correct operation to be done.
		/// </remarks>
		private void CropPanel_VisibleChanged(object sender, EventArgs e)
		{
			if (!this.Visible)
			{
				return;
			}

			// RectangleF.Contains excludes the right and bottom edges, so a corner lying exactly
			// on them counts as outside; in that case the frame is centred on the picture and
			// unrotated, and no change events are raised.
			RectangleF picRectangleF = new RectangleF(Point.Empty, this.PictureSize);

			if (!picRectangleF.Contains(this.m_CropBounds.LeftTop) ||
				!picRectangleF.Contains(this.m_CropBounds.LeftBottom) ||
				!picRectangleF.Contains(this.m_CropBounds.RightTop) ||
				!picRectangleF.Contains(this.m_CropBounds.RightBottom))
			{
				this.m_CropBounds.OriginalPosition = RectangleUtilities.GetRectangleCenter(picRectangleF);
				this.m_CropBounds.RotateAngle = 0.0f;
			}
		}

		/// <summary>
		/// Refreshes the UI
		/// </summary>
		private void RefreshUi()
		{
			// Called off the UI thread, it re-enters itself through Invoke and waits until the UI
			// thread has run it.
			if (this.InvokeRequired) // Weirdly but it makes things stable 
			{
				Invoke(new MethodInvoker(this.RefreshUi));
				return;
			}
			// Invalidate followed by Update repaints at once, not at the next idle paint.
			this.Invalidate();
			this.Update();
		}

		private Cursor m_RotateCursor;

		/// <summary>
		/// Loads the rotate cursor.
		/// </summary>
		private void LoadRotateCursor()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			Stream cursorStream = assembly.GetManifestResourceStream("Inkjet.Editing.Winform.Resources.Rotate.cur");
			if (cursorStream == null)
			{
				throw new IOException("Fail to load Rotate.cur");
			}
			this.m_RotateCursor = new Cursor(cursorStream);
		}

		/// <summary>
		/// Adjusts vertexes
		/// </summary>
		protected void AdjustVertex()
		{
			// Corners use half the frame's size, rotated about the frame centre.
			this.m_CropBounds.LeftTop = AxisUtility.UndoPointTransform(
				new PointF(-this.m_CropBounds.Width / 2, -this.m_CropBounds.Height / 2),
				this.m_CropBounds.OriginalPosition,
				this.RotateAngle);

			this.m_CropBounds.RightTop = AxisUtility.UndoPointTransform(
				new PointF(this.m_CropBounds.Width / 2, -this.m_CropBounds.Height / 2),
				this.m_CropBounds.OriginalPosition,
				this.RotateAngle);

			this.m_CropBounds.LeftBottom = AxisUtility.UndoPointTransform(
				new PointF(-this.m_CropBounds.Width / 2, this.m_CropBounds.Height / 2),
				this.m_CropBounds.OriginalPosition,
				this.RotateAngle);

			this.m_CropBounds.RightBottom = AxisUtility.UndoPointTransform(
				new PointF(this.m_CropBounds.Width / 2, this.m_CropBounds.Height / 2),
				this.m_CropBounds.OriginalPosition,
				this.RotateAngle);
		}

		protected virtual void SetCursor()
		{
			// Reads the live cursor position, not event data, and converts it to zoomed image
			// coordinates relative to ImageLeftTop.
			Point mouseLocation = this.PointToClient(Cursor.Position);

			PointF coordinateOnImage = new PointF(mouseLocation.X - this.ImageLeftTop.X, mouseLocation.Y - this.ImageLeftTop.Y);

			// GetPointRelation gets the zoomed point with ZoomRatio, while the rotate test divides
			// by ZoomRatio first and turns the point about the frame centre by its angle before
			// checking RotateButtonRegion.
			BoundsPointRelation boundsPointRelation =
				this.m_BoundsOperations.GetPointRelation(coordinateOnImage, this.ZoomRatio, m_CropBounds);

			PointF controlPointF = new PointF(coordinateOnImage.X / this.ZoomRatio, coordinateOnImage.Y / this.ZoomRatio);

			PointF rotateMousePoint = AxisUtility.DoPointTransform(controlPointF,
				this.m_CropBounds.OriginalPosition,
				(float)this.m_CropBounds.RotateAngle);
			// The rotate button wins over any inside or edge hit.
			if (this.RotateButtonRegion.Contains(rotateMousePoint))
			{
				this.Cursor = this.m_RotateCursor;
				return;
			}

			PointF leftTop = this.m_CropBounds.LeftTop;
			PointF rightTop = this.m_CropBounds.RightTop;
			PointF leftBottom = this.m_CropBounds.LeftBottom;
			PointF rightBottom = this.m_CropBounds.RightBottom;

			switch (boundsPointRelation)
			{
				case BoundsPointRelation.Inside:
					this.Cursor = Cursors.SizeAll;
					return;
				case BoundsPointRelation.TopEdge:
					// Each edge passes its midpoint, averaged from its two corners, so the resize
					// cursor follows the frame's rotation.
					this.Cursor = GetResizeCursor(
						new PointF((leftTop.X + rightTop.X) / 2, (leftTop.Y + rightTop.Y) / 2), 
						this.m_CropBounds.OriginalPosition,
						this.m_CropBounds.Width,
						this.m_CropBounds.Height);
					return;
				case BoundsPointRelation.BottomEdge:
					this.Cursor = GetResizeCursor(
						new PointF((leftBottom.X + rightBottom.X) / 2, (leftBottom.Y + rightBottom.Y) / 2), 
						this.m_CropBounds.OriginalPosition,
						this.m_CropBounds.Width,
						this.m_CropBounds.Height);
					return;
				case BoundsPointRelation.LeftEdge:
					this.Cursor = GetResizeCursor(
						new PointF((leftTop.X + leftBottom.X) / 2, (leftTop.Y + leftBottom.Y) / 2), 
						this.m_CropBounds.OriginalPosition,
						this.m_CropBounds.Width,
						this.m_CropBounds.Height);
					return;
				case BoundsPointRelation.RightEdge:
					this.Cursor = GetResizeCursor(
						new PointF((rightTop.X + rightBottom.X) / 2, (rightTop.Y + rightBottom.Y) / 2), 
						this.m_CropBounds.OriginalPosition,
						this.m_CropBounds.Width,
						this.m_CropBounds.Height);
					return;
				default:
					this.Cursor = Cursors.Arrow;
					break;
			}
		}

		/// <summary>
		/// Gets the corresponding resize cursor according to the giving points
		/// </summary>
		/// <remarks>
		/// Now the implement is not very accurate, but satisfies most of the requirement. Could add the touching area.
		/// </remarks>
		private static Cursor GetResizeCursor(PointF centerEdgePoint, PointF originalPoint, float width, float height)
		{
			// Angle in degrees of the line from the frame centre to the edge midpoint, between -90
			// and 90; e.g. a midpoint straight above the centre gives an infinite slope, 90
			// degrees and SizeNS.
			float slope = (centerEdgePoint.Y - originalPoint.Y) / (centerEdgePoint.X - originalPoint.X);
			float angle = AngleUtility.RadiusToDegree((float)Math.Atan(slope));

			// Angles exactly at plus or minus 22.5 or 67.5 match none of these ranges and fall
			// through to Arrow.
			if ((angle < -67.5) || (angle > 67.5))
			{
				return Cursors.SizeNS;
			}
			if ((angle < -22.5) && (angle > -67.5))
			{
				return Cursors.SizeNESW;
			}
            if ((angle >  22.5) && (angle < 67.5))
            {
                return Cursors.SizeNWSE;
            }
			if ((angle > -22.5) && (angle < 22.5))
			{
				return Cursors.SizeWE;
			}

			// NaN comes from 0/0, when the midpoint coincides with the centre; a zero width picks
			// SizeWE, otherwise a zero height picks SizeNS.
			if (float.IsNaN(angle))
			{
				if(width == 0)
				{ return Cursors.SizeWE; }
				if(height == 0)
				{ return Cursors.SizeNS; }
			}

			return Cursors.Arrow;
		}

		/// <summary>
		/// Same hit test as SetCursor but from the press location; the relation is kept in
		/// m_BoundsPointRelation and mapped to an operation: inside moves, any edge resizes,
		/// outside starts a new frame, and anything else sets None.
		/// </summary>
		protected virtual void SetOperation(MouseEventArgs e)
		{
			PointF coourdinateOnImage = (PointF)e.Location;

			coourdinateOnImage.X = coourdinateOnImage.X - this.ImageLeftTop.X;
			coourdinateOnImage.Y = coourdinateOnImage.Y - this.ImageLeftTop.Y;

			this.m_BoundsPointRelation = this.m_BoundsOperations.GetPointRelation(coourdinateOnImage, this.ZoomRatio, this.m_CropBounds);

			PointF controlPointF = new PointF(coourdinateOnImage.X / this.ZoomRatio, coourdinateOnImage.Y / this.ZoomRatio);

			PointF rotateMousePoint = AxisUtility.DoPointTransform(controlPointF,
				this.m_CropBounds.OriginalPosition,
				(float)this.m_CropBounds.RotateAngle);
			// A press on the rotate button starts Rotate whatever the relation is.
			if (this.RotateButtonRegion.Contains(rotateMousePoint))
			{
				this.m_Operation = Operations.Rotate;

				PointF center = RectangleUtilities.GetRectangleCenter(m_RotateButtonRegion);
				return;
			}

			switch (this.m_BoundsPointRelation)
			{
				case BoundsPointRelation.Inside:
					this.m_Operation = Operations.Move;
					return;
				case BoundsPointRelation.BottomEdge:
				case BoundsPointRelation.RightEdge:
				case BoundsPointRelation.TopEdge:
				case BoundsPointRelation.LeftEdge:
					this.m_Operation = Operations.Resize;
					return;
				case BoundsPointRelation.OutSide:
					this.m_Operation = Operations.NewOperation;
					return;
				default:
					this.m_Operation = Operations.None;
					break;
			}
		}

		#region Events Firing Method

		/// <summary>
		/// Each Fire method calls its handlers synchronously on the calling thread with
		/// EventArgs.Empty and does nothing when none are attached.
		/// </summary>
		private void FireOriginalPositionChangedEvent()
		{
			if (this.m_OriginalPositionChanged != null)
			{
				this.m_OriginalPositionChanged(this, EventArgs.Empty);
			}
		}

		private void FireRotateAngleChangedEvent()
		{
			if (this.m_RotateAngleChanged != null)
			{
				this.m_RotateAngleChanged(this, EventArgs.Empty);
			}
		}

		private void FireCropSizeChangedEvent()
		{
			if (this.m_CropSizeChanged != null)
			{
				this.m_CropSizeChanged(this, EventArgs.Empty);
			}
		}

		private void FireNewBoundsStartCreatingEvent()
		{
			if (this.m_NewBoundsStartCreating != null)
			{
				this.m_NewBoundsStartCreating(this, EventArgs.Empty);
			}
		}

		private void FireRatioChangedEvent()
		{
			if (this.m_RatioChanged != null)
			{
				this.m_RatioChanged(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
