namespace CommonControls
{
    /// <summary>
    /// 用于提示图像按照什么方式比较。
    /// </summary>
    public enum CompareType
    {
        /// <summary>
        /// 使用时间。
        /// </summary>
        Date,
        /// <summary>
        /// 使用图像名称。
        /// </summary>
        ImageName
    }
}
