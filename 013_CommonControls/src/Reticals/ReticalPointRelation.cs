using System.Windows.Forms;

namespace CommonControls.Reticals
{
	/// <summary>
	/// An enumerable describing where a point is related to a rectanlge.
	/// </summary>
	public enum ReticalPointRelation
	{
		/// <summary>
		/// Undefined is zero, so a default value means no relation has been found yet.
		/// </summary>
		Undefined = 0,
		OutSide = 1,
		TopEdge = 2,
		BottomEdge = 3,
		LeftEdge = 4,
		RightEdge = 5,
		/// <summary>
		/// Corner values come after the edges and stand apart from single-edge relations.
		/// </summary>
		TopLeft = 6,
		TopRight = 7,
		BottomLeft = 8,
		BottomRight = 9,
		Inside = 10
	}
}
