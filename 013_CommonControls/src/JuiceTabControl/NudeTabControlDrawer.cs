/*
 * Computes the tab strip layout for a TabControlPanel. Draw creates a new presentation info,
 * attaches it to the presentation args, and fills it with the page area plus one rectangle per
 * tab, keyed by tab page. Tabs run left to right along a shared bottom line, and the selected tab
 * is taller. Tab widths follow the measured caption in a font fixed when the class loads, and the
 * colour, brush and pen fields are static and shared by every instance.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace CommonControls.JuiceTabControl
{
    class NudeTabControlDrawer : IControlDrawer
    {
        #region Constants

        private const int MinimumTabWidth = 80;
        private const int TabBottom = 30;
        private const int TabPageCornerRadius = 3;
        private const int TabPageCornerDiameter = TabPageCornerRadius * 2;
        private const int TabCornerRadius = 4;
        private const int SelectedTabHeight = 26;
        private const int UnselectedTabHeight = 23;

        private static readonly Padding TabTextMargin = new Padding(10, 0, 10, 0);
        private static readonly Padding TabPageMargin = new Padding(2);
        private static readonly Size ShadowSize = new Size(0, 25);

        private static readonly Font TabTextFont;
        private static readonly Color SelectedTabTextColor = Color.FromArgb(243, 243, 243);
        private static readonly Brush SelectedTabTextBrush = new SolidBrush(SelectedTabTextColor);
        private static readonly Color UnselectedTabTextColor = Color.FromArgb(243, 243, 243);
        private static readonly Brush UnselectedTabTextBrush = new SolidBrush(UnselectedTabTextColor);
        private static readonly Color TabAreaBackColor = Color.FromArgb(SelectedTabHeight, SelectedTabHeight, SelectedTabHeight);
        private static readonly Brush TabAreaBackgroundBrush = new SolidBrush(TabAreaBackColor);

        private static readonly Color TabBorderColor = Color.FromArgb(92, 92, 92);
        private static readonly Pen TabBorderPen = new Pen(TabBorderColor);

        #endregion

        #region C-tor

        /// <summary>
        /// If creating the Arial font throws, the default control font's family is used at the same
        /// 12-pixel size.
        /// </summary>
        static NudeTabControlDrawer()
        {
            try
            {
                TabTextFont = new Font(@"Arial", 12, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                TabTextFont = new Font(Control.DefaultFont.Name, 12, GraphicsUnit.Pixel);
            }
        }

        #endregion

        #region IControlDrawer members

        public void Draw(IPresentationSeparated control, PresentationArgs args)
        {
            TabControlPanel tabSpecificControl = control as TabControlPanel;
            if (tabSpecificControl == null)
            {
                throw new ArgumentException("Is not a TabControlPanel", "control");
            }

            // A fresh info object on each call replaces whatever the args carried, so no
            // rectangles from an earlier layout survive.
            TabControlPanelPresentationInfo presentationInfo = new TabControlPanelPresentationInfo();
            args.PresenatationInfo = presentationInfo;

            Graphics graphics = args.Graphics;
            CalculateTabRegions(graphics, tabSpecificControl, presentationInfo);
        }

        #endregion

        #region Private methods

        private static void CalculateTabRegions(Graphics graphics, TabControlPanel tabControl, TabControlPanelPresentationInfo presentationInfo)
        {
            // The page sits under the tab strip and leaves room for the shadow below, then shrinks
            // by a 2-pixel margin on each side. A 400×300 panel gives (2, 32, 396, 241).
            Rectangle tabPageBounds = new Rectangle();
            tabPageBounds.Y = TabBottom;
            tabPageBounds.Width = tabControl.Width - ShadowSize.Width;
            tabPageBounds.Height = tabControl.Height - ShadowSize.Height - tabPageBounds.Y;
            tabPageBounds.X += TabPageMargin.Left;
            tabPageBounds.Y += TabPageMargin.Top;
            tabPageBounds.Width -= TabPageMargin.Horizontal;
            tabPageBounds.Height -= TabPageMargin.Vertical;

            presentationInfo.TabPageBounds = tabPageBounds;

            int tabLeft = 0;
            foreach (TabPages tabPage in tabControl.TabPages)
            {
                Rectangle tabBounds = Rectangle.Empty;
                tabBounds.Height = (tabPage == tabControl.SelectedTab) ? SelectedTabHeight : UnselectedTabHeight;
                // Tabs hang up from TabBottom, so the selected tab starts at Y 4 and the others at
                // Y 7, and both end at 30.
                tabBounds.Y = TabBottom - tabBounds.Height;
                tabBounds.X = tabLeft;

                //Measure actual tab text size
                SizeF actualTextSize = graphics.MeasureString(tabPage.Text, TabTextFont);
                int actualTextWidth = (int)Math.Ceiling(actualTextSize.Width);

                // The caption width is rounded up and padded by 10 pixels per side, with a floor
                // of 80: a 43.2-pixel caption gives 80, and a 75.5-pixel caption gives 96.
                tabBounds.Width = Math.Max(actualTextWidth + TabTextMargin.Horizontal, MinimumTabWidth);

                presentationInfo.TabRegions[tabPage] = tabBounds;

                // Stepping by width minus one makes neighbouring tabs share a one-pixel column, so
                // an 80-wide first tab puts the next tab at X 79.
                tabLeft += tabBounds.Width - 1;
            }
        }

        #endregion
    }
}
