/*
 * Shared colour constants, plus an extension method that finds the colour actually visible behind
 * a control.
 */
namespace CommonControls.Utility
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// 颜色和Alpha值范围的语义化定义
    /// </summary>
    public static class ColorUtility
    {
        /// <summary>
        /// 活动的窗口的边线颜色
        /// </summary>
        public readonly static Color ActiveBorderColor = Color.FromArgb(0, 0, 203);
        /// <summary>
        /// 主题颜色
        /// </summary>
        public readonly static Color ThemeColor = Color.Blue;
        /// <summary>
        /// 高亮显示的元素边框的颜色
        /// </summary>
        public readonly static Color HighLightBorderColor = Color.FromArgb(36, 47, 239);
        /// <summary>
        /// 导入目标位置标记线条的颜色
        /// </summary>
        public readonly static Color DropMarkColor = Color.FromArgb(1, 0, 204);

        /// <summary>
        /// Walks up the Parent chain while BackColor equals Color.Transparent and returns the first
        /// other colour. It returns Color.Transparent if the chain ends, or if the control passed
        /// in is null. Only values equal to Color.Transparent continue the climb.
        /// </summary>
        public static Color GetConcrateBackColor(this Control control)
        {
            while (control != null && control.BackColor == Color.Transparent)
            {
                control = control.Parent;
            }

            if (control == null)
            {
                return Color.Transparent;
            }

            return control.BackColor;
        }
    }
}
