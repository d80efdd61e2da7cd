namespace CommonControls
{
    /// <summary>
    /// 指示选项卡以文字还是图片显示。
    /// </summary>
    public enum TabStyle
    {
        /// <summary>
        /// 以文字显示。
        /// </summary>
        Text = 0,
        /// <summary>
        /// 以图片显示。
        /// </summary>
        Image = 1,
        // Other names callers use for the same values.
        DEFAULT = Text,
        Normal = Text,
        Style2 = Image
    }
}
