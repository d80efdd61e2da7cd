namespace CommonControls.SimpleListView
{
    /// <summary>
    /// The class to draw SimpleListView.
    /// It derives from IControlDrawer.
    /// This class specifies how to draw the SimpleListView.
    /// </summary>
    public class StandardSimpleListViewDrawer : IControlDrawer
    {
        #region IControlDrawer Members

        /// <summary>
        /// 绘制控件
        /// </summary>
        /// <param name="control">要绘制的控件</param>
        /// <param name="args">绘制参数，必须为PresentationEventArgs</param>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
        }

        #endregion
    }
}
