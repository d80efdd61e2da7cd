namespace Inkjet.Core.Media
{
    using System.Drawing;

    /// <summary>
    /// Indicate the limit bounds and other bompononts of current media element. 
    /// All the geometry info are in canvas coordiante.
    /// </summary>
    public class Bounds : ObservableObject
    {
        /// <summary>
        /// Define the soft limit margin from edge to element edge,
        /// which if scaling or moving causes the element to exceed the limit it'll aligned to limit edge.
        /// </summary>
        private const int m_EdgeMargin = 3;

        #region Instance fields
        /// <summary>
        /// Maximum bounds.
        /// </summary>
        private RectangleF m_MaxBounds;

        /// <summary>
        /// Actual Maximum bounds.
        /// </summary>
        private RectangleF m_ActualMaxBounds;

        /// <summary>
        /// Current bounds.
        /// </summary>
        private RectangleF m_CurrentBounds;

        /// <summary>
        /// Actual minimim size.
        /// </summary>
        private SizeF m_ActualMinSize;

        /// <summary>
        /// Rotatation Angle.
        /// </summary>
        private double m_RotateAngle;

        /// <summary>
        /// Operation ratio.
        /// </summary>
        private double m_OperationRatio;

        /// <summary>
        /// Is Aspect ratio fixed.
        /// </summary>
        private bool m_IsAspectRatioFixed;

        /// <summary>
        /// Aspect Ratio.
        /// </summary>
        private double m_AspectRatio;

        /// <summary>
        /// The original position.
        /// </summary>
        private PointF m_OriginalPosition;
        #endregion

        #region Public fields
        /// <summary>
        /// The left top corner.
        /// </summary>
        public PointF LeftTop;

        /// <summary>
        /// The left bottom corner.
        /// </summary>
        public PointF LeftBottom;

        /// <summary>
        /// The right top corner.
        /// </summary>
        public PointF RightTop;

        /// <summary>
        /// The right bottom corner.
        /// </summary>
        public PointF RightBottom;

        /// <summary>
        /// The left top corner used for rendering.
        /// </summary>
        public PointF RenderLeftTop;

        /// <summary>
        /// The left bottom corner used for rendering.
        /// </summary>
        public PointF RenderLeftBottom;
        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Bounds"/> class.
        /// </summary>
        public Bounds()
        {
        }
        #endregion
        /// <summary>
        /// Gets or sets the maximum bounds of the object.
        /// </summary>
        /// <value>The maximum bounds of the object.</value>
        public RectangleF MaxBounds
        {
            get
            {
                return m_MaxBounds;
            }

            set
            {
                // Equal values return early so no PropertyChanged is raised for a no-op
                // assignment.
                if (m_MaxBounds == value)
                {
                    return;
                }

                m_MaxBounds = value;
                this.RaisePropertyChanged("MaxBounds");
            }
        }

        /// <summary>
        /// Gets or sets the ActualMax bounds of the bounds.
        /// </summary>
        /// <value>The ActualMax bounds of the object.</value>
        public RectangleF ActualMaxBounds
        {
            get
            {
                return m_ActualMaxBounds;
            }

            set
            {
                if (m_ActualMaxBounds == value)
                {
                    return;
                }

                m_ActualMaxBounds = value;
                this.RaisePropertyChanged("ActualMaxBounds");
            }
        }

        /// <summary>
        /// Gets or sets the current bounds.
        /// </summary>
        /// <value>The current bounds.</value>
        public RectangleF CurrentBounds
        {
            get
            {
                return m_CurrentBounds;
            }

            set
            {
                if (m_CurrentBounds == value)
                {
                    return;
                }

                m_CurrentBounds = value;
                // OriginalPosition is kept as the centre of the rectangle; for X=10, Width=40 it
                // becomes 30.
                m_OriginalPosition.X = m_CurrentBounds.X + (m_CurrentBounds.Width / 2);
                m_OriginalPosition.Y = m_CurrentBounds.Y + (m_CurrentBounds.Height / 2);
                // OriginalPosition is announced before CurrentBounds, so listeners of
                // CurrentBounds see the centre already updated.
                this.RaisePropertyChanged("OriginalPosition");
                this.RaisePropertyChanged("CurrentBounds");
            }
        }

        /// <summary>
        /// Gets or sets the width of the bounds.
        /// </summary>
        /// <value>The width of bounds.</value>
        public float Width
        {
            get
            {
                return m_CurrentBounds.Width;
            }

            set
            {
                if (m_CurrentBounds.Width == value)
                {
                    return;
                }

                // Only the width changes here; the left edge stays put, so the centre moves by
                // half the change in width. No change notification is raised.
                m_CurrentBounds.Width = value;
                m_OriginalPosition.X = m_CurrentBounds.X + (m_CurrentBounds.Width / 2);
            }
        }

        /// <summary>
        /// Gets or sets the Height of the Bounds.
        /// </summary>
        /// <value>The Height of the document.</value>
        public float Height
        {
            get
            {
                return m_CurrentBounds.Height;
            }

            set
            {
                if (m_CurrentBounds.Height == value)
                {
                    return;
                }

                // Only the height changes here; the top edge stays put, so the centre moves by
                // half the change in height. No change notification is raised.
                m_CurrentBounds.Height = value;
                m_OriginalPosition.Y = m_CurrentBounds.Y + (m_CurrentBounds.Height / 2);
            }
        }

        /// <summary>
        /// Gets or sets the location of the bounds.
        /// </summary>
        /// <value>The location of bounds.</value>
        public PointF Location
        {
            get
            {
                return m_CurrentBounds.Location;
            }

            set
            {
                if (m_CurrentBounds.Location == value)
                {
                    return;
                }

                // Moving keeps the size, so the centre shifts by the same offset as the corner. No
                // change notification is raised.
                m_CurrentBounds.Location = value;
                m_OriginalPosition.X = m_CurrentBounds.X + (m_CurrentBounds.Width / 2);
                m_OriginalPosition.Y = m_CurrentBounds.Y + (m_CurrentBounds.Height / 2);
            }
        }

        /// <summary>
        /// Gets or sets the size of the bounds.
        /// </summary>
        /// <value>The size of bounds.</value>
        public SizeF Size
        {
            get
            {
                return m_CurrentBounds.Size;
            }

            set
            {
                if (m_CurrentBounds.Size == value)
                {
                    return;
                }

                // Resizing keeps the top-left corner fixed, so the centre moves too. No change
                // notification is raised.
                m_CurrentBounds.Size = value;
                m_OriginalPosition.X = m_CurrentBounds.X + (m_CurrentBounds.Width / 2);
                m_OriginalPosition.Y = m_CurrentBounds.Y + (m_CurrentBounds.Height / 2);
            }
        }
        /// <summary>
        /// Gets a rectangle that contains center point as origin
        /// that indictates size of current element's rectangle.
        /// The rectangle's top left is at <code>Rectangle.X</code>,Rectangle.Y and
        /// bottom right is at <code>Rectangle.Right</code> and <code>Rectangle.Bottom</code>.
        /// </summary>
        public RectangleF Rectangle
        {
            get
            {
                // The rectangle is centred on the origin; a 40 x 20 element gives (-20, -10, 40,
                // 20).
                var currentBounds = CurrentBounds;

                return new RectangleF(
                        -currentBounds.Width / 2,
                        -CurrentBounds.Height / 2,
                        CurrentBounds.Width,
                        CurrentBounds.Height);
            }
        }

        /// <summary>
        /// Gets or sets the position of the bounds.
        /// The OriginalPosition is the middle point of currentbounds.
        /// </summary>
        /// <value>The position of bounds.</value>
        public PointF OriginalPosition
        {
            get
            {
                // The centre is recomputed from the current bounds on every read, because field
                // writes elsewhere may have bypassed the setters.
                m_OriginalPosition.X = m_CurrentBounds.X + (m_CurrentBounds.Width / 2);
                m_OriginalPosition.Y = m_CurrentBounds.Y + (m_CurrentBounds.Height / 2);

                return m_OriginalPosition;
            }

            set
            {
                // This compares against the cached centre, which can be stale if CurrentBounds
                // changed through field writes since the last read.
                if (m_OriginalPosition == value)
                {
                    return;
                }

                // The size is kept and the corner is moved so the new value becomes the centre;
                // centre (50, 50) with size 40 x 20 puts the corner at (30, 40).
                m_CurrentBounds.X = value.X - (m_CurrentBounds.Width / 2);
                m_CurrentBounds.Y = value.Y - (m_CurrentBounds.Height / 2);

                m_OriginalPosition = value;
                // Only OriginalPosition is raised, even though the corner of CurrentBounds also
                // moved.
                this.RaisePropertyChanged("OriginalPosition");
            }
        }

        /// <summary>
        /// Gets or sets rotatation angle of the Bounds.
        /// </summary>
        /// <value>The rotatation angle of document.</value>
        public double RotateAngle
        {
            get
            {
                return m_RotateAngle;
            }

            set
            {
                if (m_RotateAngle == value)
                {
                    return;
                }

                m_RotateAngle = value;
                this.RaisePropertyChanged("RotateAngle");
            }
        }

        /// <summary>
        /// Used to record the Operation ratio that 
        /// set using textboxs to change settings after last propertyChanged.
        /// </summary>
        private double m_OriginalOperationRatio = 1.0;

        /// <summary>
        /// Gets or sets original Operation ratio of the Bounds.
        /// </summary>
        /// <value>The Operation ratio of document.</value>
        public double OriginalOperationRatio
        {
            get
            {
                return m_OriginalOperationRatio;
            }

            set
            {
                if (m_OriginalOperationRatio == value)
                {
                    return;
                }

                m_OriginalOperationRatio = value;
                this.RaisePropertyChanged("OriginalOperationRatio");
            }
        }

        /// <summary>
        /// Gets or sets Operation ratio of the Bounds.
        /// </summary>
        /// <value>The Operation ratio of document.</value>
        public double OperationRatio
        {
            get
            {
                return m_OperationRatio;
            }

            set
            {
                if (m_OperationRatio == value)
                {
                    return;
                }

                m_OperationRatio = value;
                this.RaisePropertyChanged("OperationRatio");
            }
        }

        /// <summary>
        /// Gets or sets IsAspectRatioFixed of the Bounds.
        /// </summary>
        /// <value>The IsAspectRatioFixed of document.</value>
        public bool IsAspectRatioFixed
        {
            get
            {
                return m_IsAspectRatioFixed;
            }

            set
            {
                if (m_IsAspectRatioFixed == value)
                {
                    return;
                }

                m_IsAspectRatioFixed = value;
                this.RaisePropertyChanged("IsAspectRatioFixed");
            }
        }

        /// <summary>
        /// Gets or sets AspectRatio of the Bounds.
        /// </summary>
        /// <value>The AspectRatio of document.</value>
        public double AspectRatio
        {
            get
            {
                return m_AspectRatio;
            }

            set
            {
                if (m_AspectRatio == value)
                {
                    return;
                }

                m_AspectRatio = value;
                this.RaisePropertyChanged("AspectRatio");
            }
        }

        /// <summary>
        /// Gets or sets ActualMinSize of the Bounds.
        /// </summary>
        /// <value>The actual minimum size of the bounds.</value>
        public SizeF ActualMinSize
        {
            get
            {
                return m_ActualMinSize;
            }

            set
            {
                if (m_ActualMinSize == value)
                {
                    return;
                }

                m_ActualMinSize = value;
                this.RaisePropertyChanged("ActualMinSize");
            }
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>A copy of bounds.</returns>
        public Bounds Clone()
        {
            // CurrentBounds is assigned first, and the corner fields are copied after it.
            // ActualMinSize and OriginalOperationRatio are not copied, so the clone keeps their
            // defaults.
            var result = new Bounds()
            {
                CurrentBounds =
                    new System.Drawing.RectangleF(
                            CurrentBounds.X,
                            CurrentBounds.Y,
                            CurrentBounds.Width,
                            CurrentBounds.Height),
                RotateAngle = this.RotateAngle,
                MaxBounds =
                    new System.Drawing.RectangleF(
                            MaxBounds.X,
                            MaxBounds.Y,
                            MaxBounds.Width,
                            MaxBounds.Height),
                ActualMaxBounds =
                    new System.Drawing.RectangleF(
                            ActualMaxBounds.X,
                            ActualMaxBounds.Y,
                            ActualMaxBounds.Width,
                            ActualMaxBounds.Height),
                OperationRatio = OperationRatio,
                IsAspectRatioFixed = IsAspectRatioFixed,
                AspectRatio = AspectRatio,
                LeftTop = this.LeftTop,
                LeftBottom = this.LeftBottom,
                RightTop = this.RightTop,
                RightBottom = this.RightBottom,
                RenderLeftTop = this.RenderLeftTop,
                RenderLeftBottom = this.RenderLeftBottom
            };

            return result;
        }
    }
}
