using System.Drawing;

namespace CommonControls.Reticals
{
    /// <summary>
    /// The arguments of operations on retical.
    /// </summary>
    public class ReticalOperationArguments
    {
        #region Members

        /// <summary>
        /// This is the border or point the current drag is attached to; it stays as set until a
        /// caller changes it.
        /// </summary>
        private ReticalPointRelation m_HookedBorder;
        private bool m_LockAspectRatio;
        private PointF m_MouseDownPoint;
        private PointF m_RotateButtonCenter;
        /// <summary>
        /// The default range of -360 to 360 permits up to a full turn in either direction. Nothing
        /// keeps the lower bound below the upper.
        /// </summary>
        private float m_RotateAngleLowerBound = -360;
        private float m_RotateAngleUpperBound = 360;
        /// <summary>
        /// Defaults to positive infinity in both dimensions until a caller sets it, so every finite
        /// size compares below the default.
        /// </summary>
        private SizeF m_ResizeMinimumSize = new SizeF(float.PositiveInfinity, float.PositiveInfinity);
        /// <summary>
        /// Starts as an empty rectangle at the origin until assigned.
        /// </summary>
        private RectangleF m_PictureBound;

        #endregion

        /// <summary>
        /// Gets or sets the boundary of the picture.
        /// </summary>
        public RectangleF PictureBound
        {
            get 
            { 
                return m_PictureBound;
            }
            set 
            { 
                m_PictureBound = value;
            }
        }

        /// <summary>
        /// Gets or sets current hooked border.
        /// </summary>
        public ReticalPointRelation HookedBorder
        {
            get
            {
                return m_HookedBorder;
            }
            set
            {
                m_HookedBorder = value;
            }
        }

        /// <summary>
        /// Gets or sets the location when mouse down.
        /// </summary>
        public PointF MouseDownPoint
        {
            get
            {
                return m_MouseDownPoint;
            }
            set
            {
                m_MouseDownPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the rotate button location.
        /// </summary>
        public PointF RotateButtonCenter
        {
            get 
            { 
                return m_RotateButtonCenter;
            }
            set 
            {
                m_RotateButtonCenter = value;
            }
        }

        /// <summary>
        /// Indicates whether to lock the aspect ratio.
        /// </summary>
        public bool LockAspectRatio
        {
            get
            {
                return m_LockAspectRatio;
            }
            set 
            { 
                m_LockAspectRatio = value;
            }
        }

        /// <summary>
        /// Gets or sets the low bounder of the rotating angle.
        /// </summary>
        public float RotateAngleLowerBound
        {
            get
            {
                return m_RotateAngleLowerBound;
            }
            set
            {
                m_RotateAngleLowerBound = value;
            }
        }

        /// <summary>
        /// Gets or sets the upper bounder of the rotating angle.
        /// </summary>
        public float RotateAngleUpperBound
        {
            get 
            { 
                return m_RotateAngleUpperBound;
            }
            set
            {
                m_RotateAngleUpperBound = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum size of the reticals.
        /// </summary>
        public SizeF ResizeMinimumSize
        {
            get 
            { 
                return m_ResizeMinimumSize;
            }
            set 
            {
                m_ResizeMinimumSize = value;
            }
        }
    }
}
