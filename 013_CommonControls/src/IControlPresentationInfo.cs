namespace CommonControls
{
    /// <summary>
    /// 控件显示信息保存接口，主要用来保存在控件显示绘制过程中的指定字段和相关值。
    /// </summary>
    public interface IControlPresentationInfo
    {
    }
}
