namespace CommonControls.Utility
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Shows or hides the drag image of the current drag-and-drop operation (comctl32 image list).
    /// </summary>
    public static class DragHelper
    {
        [DllImport("comctl32.dll")]
        public static extern bool ImageList_DragShowNolock(bool fShow);
    }
}
