namespace Inkjet.Editing.UI
{
    /// <summary>
    /// Set which panel is expanded
    /// </summary>
    public enum ExpandedPanel
    {
        /// <summary>
        /// None is -1, so the panels count from 0 and can serve directly as indexes.
        /// </summary>
        None = -1,
        One_ButtonEdits = 0,
        CustomFacialRetouch,
        Sharpening,
        Adjustments,
        Crop,
        Effects,
        AddText
    }
}
