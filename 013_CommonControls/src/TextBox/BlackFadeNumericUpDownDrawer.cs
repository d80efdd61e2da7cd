/*
 * Paints a CustomNumericUpDown as a nine-slice frame of bitmap resources, with its up and down
 * buttons stacked in the right-hand column. Draw first clips the control to a rounded outline
 * through its Region. It then computes nine rectangles from the client area and writes the up and
 * down button rectangles back to the control. Finally it paints one bitmap into each slice and an
 * arrow over each button. DrawBackground reads the rectangle list by position, so its order must
 * match the order InitializeBackgroundRectangles adds them in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CommonControls.Properties;
using System.Drawing.Drawing2D;

namespace CommonControls.TextBox
{
    /// <summary>
    /// 此类完成黑色的NumericUpDown控件样式绘制
    /// </summary>
    internal class BlackFadeNumericUpDownDrawer : IControlDrawer
    {
        #region drawing data

        /// <summary>
        /// 图片边框宽度
        /// </summary>
        protected const int BorderWidth = 3;
        /// <summary>
        /// 上箭头边框的宽度
        /// </summary>
        protected const int UpDownWidth = 17;
        /// <summary>
        /// 上箭头的高度
        /// </summary>
        protected const int UpHeight = 9;
        /// <summary>
        /// 上下箭头中间重合部分的高度
        /// </summary>
        protected const int MiddleHeight = 1;
        /// <summary>
        /// 下箭头的高度
        /// </summary>
        protected const int DownHeight = 8;

        #endregion

        #region IControlDrawer Members

        /// <summary>
        /// 绘制控件
        /// </summary>
        /// <param name="control">要绘制的控件</param>
        /// <param name="args">绘制参数，必须为PresentationEventArgs</param>
        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            // Only CustomNumericUpDown is supported; any other control, or null, throws
            // ArgumentException.
            CustomNumericUpDown numericUpDown = control as CustomNumericUpDown;
            if (numericUpDown == null)
            {
                throw new ArgumentException("The control is not a CustomNumericUpDown", "control");
            }

            // The rounded outline is rebuilt and set as the control's Region on every draw, before
            // the slices are laid out.
            SetButtonRegion(numericUpDown);

            IList<Rectangle> rectangles = InitializeBackgroundRectangles(numericUpDown);
            DrawBackground(args.Graphics, rectangles);
        }

        private void DrawBackground(Graphics graphics, IList<Rectangle> rectangles)
        {
            // Indices follow the order the rectangles were added: rows top to bottom, each left,
            // middle, right; index 5 is the 1-pixel strip between the up and down buttons.
            graphics.DrawImage(Resources.Counter_TL, rectangles[0]);
            graphics.DrawImage(Resources.Counter_TM, rectangles[1]);
            graphics.DrawImage(Resources.Counter_Up, rectangles[2]);
            graphics.DrawImage(Resources.Counter_ML, rectangles[3]);
            graphics.DrawImage(Resources.Counter_MC, rectangles[4]);
            graphics.DrawImage(Resources.Counter_Midlle, rectangles[5]);
            graphics.DrawImage(Resources.Counter_BL, rectangles[6]);
            graphics.DrawImage(Resources.Counter_BM, rectangles[7]);
            graphics.DrawImage(Resources.Counter_Down, rectangles[8]);

            //绘制向上和向下的按钮箭头
            Rectangle rectangleUp = rectangles[2];
            Rectangle rectangleDown = rectangles[8];

            // Each arrow is a 7 by 6 image placed 5 px in and 1 px down inside its button, e.g. a
            // button column starting at x=83 puts the arrow at x=88.
            graphics.DrawImage(Resources.DropdownArrow_down, new Rectangle(rectangleUp.Left + 5, rectangleUp.Top + 1, 7, 6));
            graphics.DrawImage(Resources.DropdownArrow, new Rectangle(rectangleDown.Left + 5, rectangleDown.Top + 1, 7, 6));
        }

        private IList<Rectangle> InitializeBackgroundRectangles(CustomNumericUpDown numericUpDown)
        {
            Rectangle clientRect = numericUpDown.ClientRectangle;

            int left = clientRect.X;
            int top = clientRect.Y;

            // For a 100 by 22 client area, middleWidth is 80 and middleHeight 16, so the columns
            // span x 0-3, 3-83 and 83-100, and the rows span 0-3, 3-19 and 19-22; the button
            // column itself is 9+1+8 = 18 px tall whatever the height.
            int middleWidth = clientRect.Width - 3- UpDownWidth;
            int middleHeight = clientRect.Height - 6;

            List<Rectangle> rectangles = new List<Rectangle>();

            // Top-Left
            rectangles.Add(new Rectangle(left, top, BorderWidth, BorderWidth));

            // Top-Middle
            rectangles.Add(new Rectangle(left + BorderWidth, top, middleWidth, BorderWidth));

            // Top-Right
            rectangles.Add(new Rectangle(left + BorderWidth + middleWidth, top, UpDownWidth, UpHeight));

            // Middle-Left
            rectangles.Add(new Rectangle(left, top + BorderWidth, BorderWidth, middleHeight));

            // Middle-Middle
            rectangles.Add(new Rectangle(left + BorderWidth, top + BorderWidth, middleWidth, middleHeight));

            // Middle-Right
            rectangles.Add(new Rectangle(left + BorderWidth + middleWidth, top + UpHeight, UpDownWidth, MiddleHeight));

            // Bottom-Left
            rectangles.Add(new Rectangle(left, top + BorderWidth + middleHeight, BorderWidth, BorderWidth));

            // Bottom-Middle
            rectangles.Add(new Rectangle(left + BorderWidth, top + BorderWidth + middleHeight, middleWidth, BorderWidth));

            // Bottom-Right
            rectangles.Add(new Rectangle(left + BorderWidth + middleWidth, top + UpHeight + MiddleHeight,
                                         UpDownWidth, DownHeight));
            // Set up page up and down rectangles
            numericUpDown.UpButtonRectangle = rectangles[2];
            // The control receives the up and down rectangles on every draw, so they follow its
            // current size.
            numericUpDown.DownButtonRectangle = rectangles[8];

            return rectangles;
        }

        private static void SetButtonRegion(CustomNumericUpDown numericUpDown)
        {
            GraphicsPath path = new GraphicsPath();

            // The path goes clockwise from the top-left corner, with corner arcs joined by
            // straight edges; the top-left arc uses a 3 px box and the other three corners use 6
            // px boxes.
            path.AddArc(0, 0, BorderWidth, BorderWidth, 180, 90);
            path.AddLine(BorderWidth, 0, numericUpDown.Width - 2 * BorderWidth, 0);
            path.AddArc(numericUpDown.Width - BorderWidth - 2, 0, 6, 6, -90, 90);
            path.AddLine(numericUpDown.Width, BorderWidth, numericUpDown.Width, numericUpDown.Height - BorderWidth);
            path.AddArc(numericUpDown.Width - BorderWidth - 3, numericUpDown.Height - BorderWidth - 4, 6, 6, 0, 90);
            path.AddLine(numericUpDown.Width - BorderWidth, numericUpDown.Height, BorderWidth, numericUpDown.Height);
            path.AddArc(0, numericUpDown.Height - BorderWidth - 2, 6, 6, 90, 90);

            // libgdiplus (Mono) makes an empty region of an open figure; GDI+ closes it itself.
            path.CloseFigure();
            // Setting Region limits both painting and mouse input to this outline.
            numericUpDown.Region = new Region(path);
        }

        #endregion
    }
}
