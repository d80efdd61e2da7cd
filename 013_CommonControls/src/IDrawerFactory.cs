using System;

namespace CommonControls
{
    /// <summary>
    /// 定义一个用于提供控件绘制器的工厂接口。
    /// 
    /// <p>
    /// 实现<c>IControlDrawer</c>后就需要实现此接口以提供对某种
    /// 类型的控件进行绘制的实例。
    /// </p>
    /// </summary>
    public interface IDrawerFactory
    {
        /// <summary>
        /// 返回默认样式的指定类型的控件绘制器。
        /// </summary>
        /// <param name="controlType">控件类型。</param>
        /// <returns>控件绘制器。</returns>
        IControlDrawer GetDrawer (Type controlType);

        /// <summary>
        /// 返回指定样式的指定类型的控件绘制器。
        /// </summary>
        /// <param name="controlType">控件类型。</param>
        /// <param name="styleId">样式的 ID 号</param>
        /// <returns>控件绘制器。</returns>
        IControlDrawer GetDrawer (Type controlType, int styleId);

        /// <summary>
        /// 记录指定样式的指定类型的控件绘制器。
        /// </summary>
        /// <param name="controlType">控件类型。</param>
        /// <param name="styleId">样式的 ID 号</param>
        /// <param name="drawer">要记录的控件绘制器。</param>
        void RegisterDrawer (Type controlType, int styleId, IControlDrawer drawer);
    }
}
