using System;
using System.Drawing;

namespace Inkjet.VideoPrinting.VideoPlayback
{
	public class VideoPlaybackFrame
	{
		// Encapsulate video frame and offer frame stamp for each frame in video playback 
		// Image
		Bitmap _frame;
		// decode time stamp
		public int DTS
		{
			get
			{
				return _dts;
			}
		}
		/// <summary>
		/// Decode and presentation stamps may differ when frames are decoded out of display order.
		/// </summary>
		int _dts;
		// presentation time stamp
		public int PTS
		{
			get
			{
				return _pts;
			}
		}
		int _pts;
		public uint FrameCount { get { return _frameCount; } }
		uint _frameCount;
		public TimeSpan FrameTime { get { return _frameTime; } }
		TimeSpan _frameTime;
		// Read only Bitmap instance
		public Bitmap FrameBitmap
		{
			// Returns the held instance itself, so disposing it from outside also affects this
			// frame.
			get
			{
				return _frame;
			}
		}

		// Flag to show if this frame is selected or not 
		// The default value is false means this frame is not selected
		public bool Selected { get; set; }

		/// <summary>
		/// frameName is not stored; every frame starts unselected.
		/// </summary>
		public VideoPlaybackFrame(Bitmap frame, string frameName, uint frameCount, TimeSpan frameTime, int DTS, int PTS)
		{
			_frame = frame;
			this.Selected = false;
			_frameCount = frameCount;
            _frameTime = frameTime;
            _dts = DTS;
            _pts = PTS;
		}

        public VideoPlaybackFrame(Bitmap frame, string frameName)
        {
        }
	}
}
