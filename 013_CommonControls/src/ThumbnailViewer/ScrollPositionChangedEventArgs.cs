/*
 * Carries a scroll position together with its lower and upper bounds. The three-value constructor
 * checks that the values are consistent.
 */
using System;

namespace CommonControls.ThumbnailViewer
{
	
	public class ScrollPositionChangedEventArgs : EventArgs
	{
		private int m_MaxScrollPosition;
		private int m_MinScrollPosition;
		private int m_ScrollPosition;

		public ScrollPositionChangedEventArgs()
		{
		}

		public ScrollPositionChangedEventArgs(int scrollPosition, int minScrollPosition, int maxScrollPosition)
		{
			// A max of -1 means no upper limit and skips both max checks. For example, (5, 0, -1)
			// is accepted, (5, 10, 20) fails the min check, and (25, 0, 20) fails the max check.
			if (maxScrollPosition != -1 && minScrollPosition > maxScrollPosition)
			{
				throw new ArgumentException("minScrollPosition can not be greater than maxScrollPosition");
			}
			if (minScrollPosition > scrollPosition)
			{
				throw new ArgumentException("scrollPosition can not be less than minScrollPosition");
			}
			if (maxScrollPosition != -1 && scrollPosition > maxScrollPosition)
			{
				throw new ArgumentException("scrollPosition can not be greater than maxScrollPosition");
			}
 
			// The property setters and the parameterless constructor do none of these checks; the
			// latter leaves all three values at 0.
			this.m_ScrollPosition = scrollPosition;
			this.m_MinScrollPosition = minScrollPosition;
			this.m_MaxScrollPosition = maxScrollPosition;
		}

		public int ScrollPosition
		{
			get
			{
				return this.m_ScrollPosition;
			}
			set
			{
				this.m_ScrollPosition = value;
			}
		}

		public int MaxScrollPosition
		{
			get
			{
				return this.m_MaxScrollPosition;
			}
			set
			{
				this.m_MaxScrollPosition = value;
			}
		}

		public int MinScrollPosition
		{
			get
			{
				return this.m_MinScrollPosition;
			}
			set
			{
				this.m_MinScrollPosition = value;
			}
		}
	}
}
