namespace CommonControls
{
    /// <summary>
    /// 提供对某种类型控件的绘制服务。
    /// 
    /// <p>
    /// <c>IControlDrawer</c> 是绘制控件的主要接口。开发人员绘制某类控件
    /// 需要实现此接口。当有并列的数据较为繁多时，建议创建一个类为实现绘制
    /// 所需的数据的容器（可参考<c>RadioButtonPresentationInfo</c>）。
    /// </p>
    /// </summary>
    public interface IControlDrawer
    {
        /// <summary>
        /// 在指定控件上绘制控件。
        /// </summary>
        /// <param name="control">要绘制的控件。</param>
        /// <param name="args">绘制所需的参数。</param>
        void Draw (IPresentationSeparated control,
                   PresentationArgs args);
    }
}
