namespace CommonControls
{
    /// <summary>
    /// 指示滚动条上滚动按钮是否绘制。
    /// </summary>
    public enum ScrollButtonStyle
    {
        /// <summary>
        /// 总是绘制出滚动按钮。
        /// </summary>
        Always,
        /// <summary>
        /// 自动绘制出滚动按钮，如果有内容能够被滚动，则绘制，否则隐藏。
        /// </summary>
        Auto,
        /// <summary>
        /// 从滚动条上移除滚动按钮。此时滚动条内容不再变化。
        /// </summary>
        Never,
        // Other names callers use for the same values.
        Show = Always,
        Classic = Auto,
        POINTER = Auto
    }
}
