/*
 * Gives a form a custom-drawn frame with a stretched frame image, image-based caption buttons, a
 * grey pixel-sized title font and clipped corners. The constructor installs the style from
 * CreateFormStyle, and OnSizeChanged rebuilds the window region after every resize so the clipped
 * outline always matches the current size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Lantevel.Windows.Forms;
using CommonControls.Properties;

namespace CommonControls.Forms
{
    /// <summary>
    /// 带黑色渐变背景的窗体
    /// </summary>
    public class BlackFadeForm : CustomBorderForm
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BlackFadeForm()
        {
            // The style is built once per instance. CreateFormStyle also turns on non-client
            // double buffering as a side effect on the form itself.
            FormStyle = CreateFormStyle();
        }

        /// <summary>
        /// 创建窗体样式
        /// </summary>
        /// <returns>窗体样式</returns>
        private FormStyle CreateFormStyle()
        {
            FormStyle fs = new FormStyle();
            fs.NormalState.Image = Resources.Frame;
            fs.NormalState.SizeMode = ImageSizeMode.Stretched;
            // The frame image keeps 8, 24, 8 and 7 pixel borders unstretched on the left, top,
            // right and bottom, and only the middle is stretched. ClientAreaPadding below uses the
            // same values, so change both together.
            fs.NormalState.StretchMargins = new Padding(8, 24, 8, 7);

            fs.CloseButton.Size = Resources.CloseButton.Size;
            fs.CloseButton.Margin = new Padding(0, 0, 24, 0);
            fs.CloseButton.NormalState.Image = Resources.CloseButton;
            // The close button is the only caption button with its own disabled image. The other
            // buttons reuse their normal image when disabled, and every button shows the same
            // mouse-over image for both the active and hover states.
            fs.CloseButton.DisabledState.Image = Resources.CloseButtonDisable;
            fs.CloseButton.ActiveState.Image = Resources.CloseButtonMouseOver;
            fs.CloseButton.HoverState.Image = Resources.CloseButtonMouseOver;

            fs.MaximizeButton.Size = Resources.MaximizeButton.Size;
            fs.MaximizeButton.Margin = new Padding(0, 0, 0, 0);
            fs.MaximizeButton.NormalState.Image = Resources.MaximizeButton;
            fs.MaximizeButton.DisabledState.Image = Resources.MaximizeButton;
            fs.MaximizeButton.ActiveState.Image = Resources.MaximizeButtonMouseOver;
            fs.MaximizeButton.HoverState.Image = Resources.MaximizeButtonMouseOver;

            fs.MinimizeButton.Size = Resources.MinimizeButton.Size;
            fs.MinimizeButton.Margin = new Padding(0, 0, 0, 0);
            fs.MinimizeButton.NormalState.Image = Resources.MinimizeButton;
            fs.MinimizeButton.DisabledState.Image = Resources.MinimizeButton;
            fs.MinimizeButton.ActiveState.Image = Resources.MinimizeButtonMouseOver;
            fs.MinimizeButton.HoverState.Image = Resources.MinimizeButtonMouseOver;

            fs.RestoreButton.Size = Resources.RestoreButton.Size;
            fs.RestoreButton.Margin = new Padding(0, 0, 0, 0);
            fs.RestoreButton.NormalState.Image = Resources.RestoreButton;
            fs.RestoreButton.DisabledState.Image = Resources.RestoreButton;
            fs.RestoreButton.ActiveState.Image = Resources.RestoreButtonMouseOver;
            fs.RestoreButton.HoverState.Image = Resources.RestoreButtonMouseOver;

            fs.HelpButton.Size = Resources.HelpButton.Size;
            fs.HelpButton.Margin = new Padding(0, 0, 0, 0);
            fs.HelpButton.NormalState.Image = Resources.HelpButton;
            fs.HelpButton.DisabledState.Image = Resources.HelpButton;
            fs.HelpButton.ActiveState.Image = Resources.HelpButtonMouseOver;
            fs.HelpButton.HoverState.Image = Resources.HelpButtonMouseOver;

            fs.TitleColor = Color.FromArgb(189, 188, 188);
            fs.TitleShadowColor = Color.Empty;
            // The title uses the system default font family at 11 pixels, since GraphicsUnit.Pixel
            // is used rather than points.
            fs.TitleFont = new Font(Control.DefaultFont.Name, 11, FontStyle.Regular, GraphicsUnit.Pixel);
            fs.TitlePadding = new Padding(2, 0, 0, 0);

            fs.ClientAreaPadding = new Padding(8, 24, 8, 7);
            fs.IconPadding = new Padding(8, 4, 0, 0);
            NonClientAreaDoubleBuffering = true;
            return fs;
        }

        /// <summary>
        /// This is the number of pixels cut diagonally off each corner by the region built in
        /// OnSizeChanged.
        /// </summary>
        private const int CornerSpace = 2;
        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            // GraphicsPath joins each AddLine to the end of the previous one, so the four edges
            // plus their joins form an octagon. For a 300x200 form, the top runs from (2,0) to
            // (298,0) and joins (300,2). The bottom runs from (297,200) to (2,200), and the left
            // edge runs from (0,197) back up to (0,2).
            GraphicsPath path = new GraphicsPath();
            path.AddLine(CornerSpace, 0, Width - CornerSpace, 0);
            path.AddLine(Width, CornerSpace, Width, Height - CornerSpace);
            path.AddLine(Width - CornerSpace - 1, Height, CornerSpace, Height);
            path.AddLine(0, Height - CornerSpace - 1, 0, CornerSpace);
            // Assigning Region clips the window to that outline, so the corner pixels are neither
            // drawn nor hit-tested.
            Region = new Region(path);
        }
    }
}
