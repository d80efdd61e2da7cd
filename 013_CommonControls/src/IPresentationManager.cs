namespace CommonControls
{
    /// <summary>
    /// 定义主程序用于和控件实现分离的通用表述管理器基本方法的接口。
    /// </summary>
    public interface IPresentationManager
    {
        /// <summary>
        /// 在指定具备分离表述能力的控件上绘制控件。
        /// </summary>
        /// <param name="control">指定具备分离表述能力的控件。</param>
        /// <param name="args">绘制所需的参数。</param>
        void Draw (IPresentationSeparated control, PresentationArgs args);

        /// <summary>
        /// 使用指定样式在指定具备分离表述能力的控件上绘制控件。
        /// </summary>
        /// <param name="control">指定具备分离表述能力的控件。</param>
        /// <param name="styleId">样式的 ID 号。</param>
        /// <param name="args">绘制所需的参数。</param>
        void Draw (IPresentationSeparated control, int styleId,
                   PresentationArgs args);
    }
}
