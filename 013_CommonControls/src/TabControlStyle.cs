namespace CommonControls
{
    /// <summary>
    /// 指示选项卡控件的外观样式。
    /// </summary>
    public enum TabControlStyle
    {
        /// <summary>
        /// Juice 样式。
        /// </summary>
        Juice = 0,
        /// <summary>
        /// 黑色渐变样式。
        /// </summary>
        BlackFade = 1,
        /// <summary>
        /// 无装饰样式。
        /// </summary>
        Nude = 2,
        // Other names callers use for the same values.
        Aero = Juice,
        Aio = Juice,
        Custom = Juice,
        GROOVED = BlackFade,
        NoTabs = Nude
    }
}
