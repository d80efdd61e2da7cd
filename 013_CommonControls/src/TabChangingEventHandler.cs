namespace CommonControls
{
    /// <summary>
    /// 表示处理选项卡切换前事件的方法。
    /// </summary>
    /// <param name="sender">事件源。</param>
    /// <param name="tcea">包含事件数据的 <c>TabChangingEventArgs</c>。</param>
    public delegate void TabChangingEventHandler(object sender, TabChangingEventArgs tcea);
}
