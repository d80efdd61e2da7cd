namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
	/// <summary>
	/// This class holds one outline rectangle of a report/ecdocustomsingle.
	/// </summary>
	public class OutlineItem
	{
        #region Public properties

		/// <summary>
		/// Property for Offset X
		/// </summary>
		public int ImageOffsetX 
		{
			// ReportEcdoCustomSingleArgs fills all four values with Convert.ToInt32; no range is
			// checked, so negative or zero sizes are kept as given.
			get {return m_iImageOffsetX; }
			set {m_iImageOffsetX = value; }
		}

		/// <summary>
		/// Property for Offset Y
		/// </summary>
        public int ImageOffsetY
		{
			get {return m_iImageOffsetY; }
			set {m_iImageOffsetY = value; }
		}

		/// <summary>
		/// Property for Width
		/// </summary>
        public int ImageWidth
		{
			get {return m_iImageWidth; }
			set {m_iImageWidth = value; }
		}

		/// <summary>
		/// Property for Height
		/// </summary>
        public int ImageHeight
		{
			get {return m_iImageHeight; }
			set {m_iImageHeight = value; }
		}
        #endregion

        #region Private member variables

        private int m_iImageOffsetX;
        private int m_iImageOffsetY;
        private int m_iImageWidth;
        private int m_iImageHeight;

        #endregion
    }
}
