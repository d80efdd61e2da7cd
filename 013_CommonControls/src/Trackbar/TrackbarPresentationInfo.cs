using System.Drawing;

namespace CommonControls.Trackbar
{
	/// <summary>
	/// 滑块对象运行时信息
	/// </summary>
	public class TrackbarPresentationInfo : IControlPresentationInfo
	{
		/// <summary>
		/// 滑动块矩形区域
		/// </summary>
		public Rectangle ScrollBoxRectangle;

		/// <summary>
		/// 轨道矩形区域
		/// </summary>
		public Rectangle ScrollTrackRectangle;

		/// <summary>
		/// 值的显示单位
		/// </summary>
		public double ValueDisplayUnit;

		/// <summary>
		/// 滑动块是否是活动物体
		/// </summary>
		public bool ScrollBoxActived;
	}
}
