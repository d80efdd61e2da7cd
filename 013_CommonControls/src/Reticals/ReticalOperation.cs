using System.Drawing;

namespace CommonControls.Reticals
{
    /// <summary>
    /// Retical操作
    /// </summary>
    public abstract class ReticalOperation
    {
        /// <summary>
        /// 执行Retical操作
        /// </summary>
        /// <param name="srcMousePosition">原来的位置</param>
        /// <param name="destMousePosition">新的位置</param>
        /// <param name="zoomRatio">缩放比</param>
        /// <param name="retical">要操作的Retical</param>
        /// <param name="arguments">参数</param>
        /// <returns>如果修改了Retical的信息返回true，否则返回false</returns>
        public abstract bool Run(PointF srcMousePosition, PointF destMousePosition,
           float zoomRatio, Retical retical,
           ReticalOperationArguments arguments);
    }
}
