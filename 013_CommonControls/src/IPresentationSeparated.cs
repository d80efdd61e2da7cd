namespace CommonControls
{
    /// <summary>
    /// 标记接口：实现此接口的控件把绘制交给 <c>PresentationManager</c> 和它的绘制器
    /// （<c>IControlDrawer</c>）完成。
    /// </summary>
    public interface IPresentationSeparated
    {
    }
}
