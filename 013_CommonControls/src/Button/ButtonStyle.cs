namespace CommonControls.Button
{
    /// <summary>
    /// 指示按钮的外观样式。
    /// </summary>
    public enum ButtonStyle
    {
        /// <summary>
        /// 黑色样式。
        /// </summary>
        Black = 0,
        /// <summary>
        /// 灰色样式。
        /// </summary>
        Gray = 1
    }
}
