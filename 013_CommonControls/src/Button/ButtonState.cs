namespace CommonControls.Button
{
    /// <summary>
    /// 指示按钮的显示状态。
    /// </summary>
    public enum ButtonState
    {
        /// <summary>
        /// 不可用。
        /// </summary>
        Disabled = 0,
        /// <summary>
        /// 鼠标悬停。
        /// </summary>
        MouseOver = 1,
        /// <summary>
        /// 鼠标按下。
        /// </summary>
        MouseDown = 2,
        /// <summary>
        /// 无状态。
        /// </summary>
        None = 3,
        /// <summary>
        /// 正常状态。
        /// </summary>
        Normal = 4
    }
}
