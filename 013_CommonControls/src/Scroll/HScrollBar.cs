using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace CommonControls.Scroll
{
  /// <summary>
  /// A scroll bar with a black background.
  /// </summary>
  [ToolboxItem(true)]
  public class HScrollBar : ScrollBar
  {
    #region Constructors (1)

    /// <summary>
    /// Initializes a new instance of the <see cref="HScrollBar"/> class.
    /// </summary>
    public HScrollBar()
      : base(ScrollOrientation.HorizontalScroll)
    {
      // A thin bar that is 7 pixels high by default.
      this.Size = new Size(200, 7);
    }

    #endregion Constructors

    #region Methods (6)

    // Protected Methods (6) 


    /// <summary>
    /// Gets the value the scroll bar scrolls to when the mouse moves by the specified offset.
    /// </summary>
    /// <param name="mouseMoveOffset">The mouse move offset.</param>
    /// <returns>The resulted value of <see cref="P:CommonControls.Scroll.ScrollBar.Value"/> after scrolling the scroll bar.</returns>
    protected override int GetMouseMoveScrollValue(Size mouseMoveOffset)
    {
      // ValueDisplayUnit is the number of pixels per value unit, written by the drawer on its last
      // paint. For example, at 2.5 pixels per unit a drag of 10 pixels moves the value by 4. If it
      // is 0, the division produces an infinite or NaN result before it is cast to int.
      double valueDisplayUnit = m_PresentationInfo.ValueDisplayUnit;
      int valueOffset = (int)Math.Round(mouseMoveOffset.Width / valueDisplayUnit);
      int value = FitValueWithinLimitation(this.Value + valueOffset);
      return value;
    }

    /// <summary>
    /// Determines whether there is a lower location below the mouse. Returns true to indicate there is a lower location and this causes this <see  cref="ScrollBar"/> to scroll to a lower value; otherwise returns false.
    /// </summary>
    /// <param name="mouseLocation">The mouse location.</param>
    /// <returns>
    /// 	<c>true</c> if there is a lower location below the mouse; otherwise, <c>false</c>.
    /// </returns>
    protected override bool HitLowerArea(Point mouseLocation)
    {
      // Clicking in the track to the left of the scroll box pages toward Minimum, and clicking to
      // the right of it pages toward Maximum.
      return mouseLocation.X < m_PresentationInfo.ScrollBoxRectangle.Left;
    }

    /// <summary>
    /// Determines whether there is a higher location below the mouse is. Returns true to indicate there is a higher location and this causes this <see  cref="ScrollBar"/> to scroll to a higher Value; otherwise returns false.
    /// </summary>
    /// <param name="mouseLocation">The mouse location.</param>
    /// <returns>
    /// 	<c>true</c> if the is a higher location below the mouse is; otherwise, <c>false</c>.
    /// </returns>
    protected override bool HitHigherArea(Point mouseLocation)
    {
      return mouseLocation.X > m_PresentationInfo.ScrollBoxRectangle.Right;
    }

    /// <summary>
    /// Determines whether can scroll should scroll the scroll bar to a lower value.
    /// </summary>
    /// <param name="mouseDownScrollBoxRelatedPoint">The point related to the scroll box when the mouse down.</param>
    /// <param name="mouseScrollBoxRelatedPoint">The point related to the scroll box when the mouse.</param>
    /// <returns>true to indicate this scroll bar can scroll to a lower value; otherwise false.</returns>
    protected override bool CanScrollToLower(Point mouseDownScrollBoxRelatedPoint, Point mouseScrollBoxRelatedPoint)
    {
      // Both tests include equality, so when there is no horizontal movement both directions
      // report true.
      return mouseDownScrollBoxRelatedPoint.X >= mouseScrollBoxRelatedPoint.X;
    }

    /// <summary>
    /// Determines whether should scroll to a higher value.
    /// </summary>
    /// <param name="mouseDownScrollBoxRelatedPoint">The point related to the scroll box when the mouse down.</param>
    /// <param name="mouseScrollBoxRelatedPoint">The point related to the scroll box when the mouse.</param>
    /// <returns>true to indicate this scroll bar can scroll to a higher value; otherwise, false.</returns>
    protected override bool CanScrollToHigher(Point mouseDownScrollBoxRelatedPoint, Point mouseScrollBoxRelatedPoint)
    {
      return mouseDownScrollBoxRelatedPoint.X <= mouseScrollBoxRelatedPoint.X;
    }

    #endregion Methods
  }
}
