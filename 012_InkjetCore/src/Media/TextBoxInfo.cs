/*
 * Holds the style, text and cursor of an editable text box and draws its text one character at a
 * time. Style and content setters raise a property-change notification only when the value
 * actually changes. The copy constructor and CopyTextInfo copy style but not text or bounds.
 * DrawStringOnImage rescales the font by the zoom ratio, gets from BreakLines the indices where
 * lines end, and then places each character at a running offset measured by GetCharOffset, so
 * breaking and drawing share one measurement. CursorPosition, InsertChar and DeleteChar keep the
 * cursor within 0..TextContent.Length during editing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Collections.Generic;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// TextBox information in source image.
    /// </summary>
    public class TextBoxInfo : MediaElement
    {
        /// <summary>
        /// BreakLines and DrawStringOnImage both measure this character in place of ' ', so the
        /// widths they compute for a space agree.
        /// </summary>
        private const char REPLACE_SPACE = '1';
        public static readonly Color DEFAULT_COLOR = Color.FromArgb(0xFF, 0x7F, 0x00, 0xFF);
        private Bounds m_TextBounds;
        private Color m_TextColor;
        private string m_TextContent = "";
        private bool m_IsItalic;
        private bool m_IsBold;
        private bool m_IsUnderLined;
        private FontFamily m_TextFontFamily;
        private double m_FontSize;
        private StringAlignment m_Alignment;
        public double TextScaleTransform;

        /// <summary>
        /// Index between characters: 0 is before the first character and TextContent.Length is
        /// after the last.
        /// </summary>
        private int m_CursorPosition = 0;

        /// <summary>
        /// Right-edge margin before zoom; BreakLines divides it by the zoom ratio, so with zoom 2
        /// the margin is 1.5.
        /// </summary>
        private const int m_EdgeMargin = 3;
        /// <summary>
        /// Constructor.
        /// </summary>
        public TextBoxInfo()
        {
            m_TextBounds = new Bounds();
            m_TextColor = DEFAULT_COLOR;
            m_TextFontFamily = null;
            m_FontSize = 18;
        }
        /// <summary>
        /// Copies style only: bounds, text, cursor and TextScaleTransform keep the values set by
        /// this(). Each property is set through its setter, so a change event is raised for every
        /// value that differs from the default.
        /// </summary>
        public TextBoxInfo(TextBoxInfo m_source) : this()
        {
            this.TextColor = m_source.TextColor;
            this.TextFontFamily = m_source.TextFontFamily;
            this.FontSize = m_source.FontSize;
            this.Alignment = m_source.Alignment;
            this.IsBold = m_source.IsBold;
            this.IsItalic = m_source.IsItalic;
            this.IsUnderLined = m_source.IsUnderLined;
        }
        /// <summary>
        /// Gets or sets the clipping bounds of the text box.
        /// </summary>
        /// <value>Value of the bounds.</value>
        public Bounds TextBounds
        {
            get
            {
                return m_TextBounds;
            }
            set
            {
                m_TextBounds = value;
            }
        }

        /// <summary>
        /// Gets or sets the color in which associated with the text box.
        /// </summary>
        /// <value>Value of the text color.</value>
        public Color TextColor
        {
            get
            {
                return m_TextColor;
            }
            set
            {
                if(value == m_TextColor)
                {
                    return;
                }
                m_TextColor = value;
                RaisePropertyChanged("TextColor");
            }
        }
        public bool IsItalic
        {
            get
            {
                return m_IsItalic;
            }
            set
            {
                if (value == m_IsItalic)
                {
                    return;
                }
                m_IsItalic = value;
                RaisePropertyChanged("IsItalic");
            }
        }
        public bool IsBold
        {
            get
            {
                return m_IsBold;
            }
            set
            {
                if (value == m_IsBold)
                {
                    return;
                }
                m_IsBold = value;
                RaisePropertyChanged("IsBold");
            }
        }
        public bool IsUnderLined
        {
            get
            {
                return m_IsUnderLined;
            }
            set
            {
                if (value == m_IsUnderLined)
                {
                    return;
                }
                m_IsUnderLined = value;
                RaisePropertyChanged("IsUnderLined");
            }
        }
        public double CropCorrection = 1;

        

        public FontFamily TextFontFamily
        {
            get
            {
                return m_TextFontFamily;
            }
            set
            {
                if(value == m_TextFontFamily)
                {
                    return;
                }
                m_TextFontFamily = value;
                RaisePropertyChanged("TextFontFamily");
            }
        }
        public double FontSize
        {
            get
            {
                return m_FontSize;
            }
            set
            {
                if(value == m_FontSize)
                {
                    return;
                }
                m_FontSize = value;
                RaisePropertyChanged("FontSize");
            }
        }
        public StringAlignment Alignment
        {
            get
            {
                return m_Alignment;
            }
            set
            {
                if (value == m_Alignment)
                {
                    return;
                }
                m_Alignment = value;
                RaisePropertyChanged("Alignment");
            }
        }
        /// <summary>
        /// Gets or sets the the content of the text box.
        /// </summary>
        /// <value>Value of the text content.</value>
        public string TextContent
        {
            get
            {
                return m_TextContent;
            }
            set
            {
                if (value == m_TextContent)
                {
                    return;
                }
                m_TextContent = value;
                RaisePropertyChanged("TextContent");
            }
        }

        /// <summary>
        /// Does the same style-only copy as the copy constructor but on an existing instance; each
        /// setter raises its event only if the value differs.
        /// </summary>
        public void CopyTextInfo(TextBoxInfo m_source)
        {
            this.TextColor = m_source.TextColor;
            this.TextFontFamily = m_source.TextFontFamily;
            this.FontSize = m_source.FontSize;
            this.Alignment = m_source.Alignment;
            this.IsBold = m_source.IsBold;
            this.IsItalic = m_source.IsItalic;
            this.IsUnderLined = m_source.IsUnderLined;
        }

        /// <summary>
        /// Measuring "cc" and subtracting the width of "c" gives the advance of one c, with any
        /// fixed extra width MeasureString adds to a whole string cancelled out. For example, if
        /// "a" measures 10 and "aa" measures 16, the offset is 6.
        /// </summary>
        public static float GetCharOffset(char c, Graphics g, Font font)
        {
            float ans = 0;
            string cs = c + "";
            SizeF sz1 = g.MeasureString(cs, font);
            ans = g.MeasureString(cs + cs, font).Width - sz1.Width;
            return ans;
        }
        /// <summary>
        /// Returns the index of the last character on each line, in order. Width builds up per
        /// character. A '\n' records its own index and resets the width before its own width is
        /// added.
        /// </summary>
        public List<int> BreakLines(Graphics g,RectangleF layoutRectangle, string s, Font font, float zoomRatio)
        {
            List<int> lines = new List<int>();
            float w = 0f;
            for (int k = 0; k < s.Length; k++)
            {
                char c = s[k];
                if (c == ' ')
                {
                    c = REPLACE_SPACE;
                }
                else if (c == '\n')
                {
                    lines.Add(k);
                    w = 0;
                }
                float offset = GetCharOffset(c, g, font);
                w += offset;
                // When the width would go past the box width minus the scaled margin, index k-1
                // ends the line and the overflowing character starts the next one. Example: width
                // 20, zoom 1, 6 per character: at k=2 the width is 18 and 20-18-3 is -1, so 1 is
                // recorded and the width restarts at 6.
                if (layoutRectangle.Width - w - m_EdgeMargin/zoomRatio < 0)
                {
                    lines.Add(k - 1);
                    w = offset;
                }
            }

            return lines;
        }
        public PointF DrawStringOnImage(Graphics g, string s, Font font, System.Drawing.Brush brush, RectangleF layoutRectangle,StringFormat format, float zoomRatio, bool isSmallImage)
        {
            // Height is the running y of the current line and Width the running x; both are moved
            // as characters are drawn.
            float Height = layoutRectangle.Y;
            float Width = 0;
            int i = 0;
            PointF ContentSize = new PointF();
            // The font is rebuilt in pixels at size divided by zoom, so a 18-point font at zoom 2
            // is drawn at 9 pixels. BreakLines must measure with this same font, which is disposed
            // once the text is drawn.
            font = new Font(font.Name, font.Size / zoomRatio, font.Style, GraphicsUnit.Pixel);
            // Breaks are computed with the pixel font built above, so the line ends match the
            // offsets used for drawing below.
            List<int> lines = this.BreakLines(g, layoutRectangle, s, font, zoomRatio);
            float oneLineHeight = font.Height;
            //if zoom out too many, maintain visible
            if (isSmallImage)
                oneLineHeight *= 0.95f;
            // In every case, a character whose index is in lines ends its line, and drawing
            // continues one oneLineHeight lower (or higher, for Far).
            switch (format.Alignment)
            {
                case StringAlignment.Near:
                    // Near: x starts at layoutRectangle.X, moves forward by each character's
                    // offset, and goes back to X after each break index.
                    Width = layoutRectangle.X;
                    for (int k = 0; k < s.Length; k++)
                    {
                        g.DrawString(s.Substring(k, 1), font, brush, Width, Height, format);
                        char c = s[k];
                        if (c == ' ')
                        {
                            c = REPLACE_SPACE;
                        }
                        float offset = GetCharOffset(c, g, font);
                        Width += offset;
                        if (lines != null && lines.Count > i && k == lines[i])
                        {
                            Width = layoutRectangle.X;
                            Height += oneLineHeight;
                            i++;
                        }
                    }
                    break;
                // Far: walks backwards from the last character, starting on the bottom line (Y
                // plus one line per break) at x = -X and moving x back by each offset. Reaching a
                // break index moves up one line before that character is drawn, so the character
                // that ended the upper line is drawn at that line's right end.
                case StringAlignment.Far:
                    Width = -layoutRectangle.X;
                    Height = layoutRectangle.Y + lines.Count * oneLineHeight;
                    i = lines.Count - 1;
                    for (int k = s.Length - 1; k >= 0; k--)
                    {
                        if (lines != null && i >= 0 && k == lines[i])
                        {
                            Width = -layoutRectangle.X;
                            Height -= oneLineHeight;
                            i--;
                        }
                        g.DrawString(s.Substring(k, 1), font, brush, Width, Height, format);
                        char c = s[k];
                        if (c == ' ')
                            c = REPLACE_SPACE;
                        float offset = GetCharOffset(c, g, font);
                        Width -= offset;
                    }
                    break;
                // Center: each line starts at minus half its measured width, so every line is
                // centred on x = 0. The caller's StringFormat is left with Alignment set to Near
                // after this call.
                case StringAlignment.Center:
                    string ss = s;
                    if (lines.Count > 0)
                    {
                        // The first line is s up to and including the first break index.
                        ss = s.Substring(0, lines[0] + 1);
                    }

                    SizeF sz = g.MeasureString(ss, font);
                    Width = -sz.Width / 2;
                    format.Alignment = StringAlignment.Near;
                    #region new
                    for (int k = 0; k < s.Length; k++)
                    {
                        g.DrawString(s.Substring(k, 1), font, brush, Width, Height, format);
                        char c = s[k];
                        if (c == ' ')
                        {
                            c = REPLACE_SPACE;
                        }
                        float offset = GetCharOffset(c, g, font);
                        Width += offset;
                        if (lines != null && lines.Count > i && k == lines[i])
                        {
                            Height += oneLineHeight;
                            i++;
                            if (lines.Count > i)
                            {
                                // Later lines start at the previous break index and run to the
                                // next one; the last line runs to the end of s. Example: with
                                // breaks [4, 9], the second measured line is s.Substring(4, 5).
                                ss = s.Substring(lines[i - 1], lines[i] - lines[i - 1]);
                               
                            }
                            else
                            {
                                ss = s.Substring(lines[i - 1], s.Length - lines[i - 1]);
                            }
                            sz = g.MeasureString(ss, font);
                            Width = -sz.Width / 2;
                        }


                    }
                    #endregion new
                   
                    break;
                
            }
            // The pixel font made above belongs to this method and is disposed here; the font
            // passed in by the caller is not touched.
            font.Dispose();
            return ContentSize;
        }

        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            zoomRatio = 1;
            return null;
        }

        public int CursorPosition
        {
            get
            {
                return m_CursorPosition;
            }
            set
            {
                // Values outside the text are ignored: for "abc", 0 to 3 are accepted, while -1 or
                // 4 leave the cursor unchanged.
                if (m_CursorPosition == value || m_TextContent.Length < value || value < 0)
                {
                    return;
                }
                m_CursorPosition = value;
                RaisePropertyChanged("CursorPosition");
            }
        }
        /// <summary>
        /// With forward true, removes the character before the cursor and moves the cursor back one
        /// place; with false, removes the character at the cursor and leaves the cursor where it
        /// is. Returns true only when a character was removed. Example: for "abc" with the cursor
        /// at 2, true gives "ac" with cursor 1, and false gives "ab" with cursor 2.
        /// </summary>
        public bool DeleteChar(bool forward)
        {
            bool ret = false;
            if (m_CursorPosition >= 0 && TextContent.Length > 0)
            {
                try
                {
                    if (forward)
                    {
                        if (m_CursorPosition > 0 && m_CursorPosition <= TextContent.Length)
                        {
                            TextContent = TextContent.Remove(m_CursorPosition - 1, 1);
                            // TextContent has already raised its change before this line, and
                            // writing the field directly raises no CursorPosition change for the
                            // move.
                            m_CursorPosition--;
                            ret = true;
                        }
                    }
                    else
                    {
                        if (m_CursorPosition < TextContent.Length)
                        {
                            TextContent = m_TextContent.Remove(m_CursorPosition, 1);
                            ret = true;
                        }
                    }
                }
                catch(Exception ex)
                {
                    // The exception is logged and not rethrown, so the caller only sees false.
                    LoggerManager.Write(ex.Message, Priority.Critical, LogCategory.Debug, this);
                }
            }
            return ret;
        }
        public bool InsertChar(char input)
        {
            bool ret = false;
            // The accepted range is 0..Length inclusive; inserting at Length adds the character at
            // the end.
            if (m_CursorPosition >= 0 && m_CursorPosition <= TextContent.Length)
            {
                try
                {
                    // The text is updated first; the cursor increment then passes the setter's
                    // bound check because the length has grown by one.
                    TextContent = TextContent.Insert(CursorPosition, input.ToString());
                    CursorPosition += 1;
                    ret = true;
                }
                catch (Exception ex)
                {
                    LoggerManager.Write(ex.Message, Priority.Critical, LogCategory.Debug, this);
                }
            }
            return ret;
        }

        public TextBoxInfo Clone()
        {
            // Bounds are copied through TextBounds.Clone. CursorPosition comes after TextContent
            // in the initializer, which matters because the setter rejects positions beyond the
            // current text length. TextScaleTransform and CropCorrection keep their defaults.
            var tb = new TextBoxInfo
            {
                TextBounds = TextBounds.Clone(),
                TextColor = TextColor,
                TextFontFamily = m_TextFontFamily,
                IsBold = IsBold,
                IsItalic = IsItalic,
                IsUnderLined = IsUnderLined,
                FontSize =FontSize,
                TextContent = TextContent,
                CursorPosition = CursorPosition,
                Alignment = Alignment,
            };
            return tb;
        }
        public override void Visit(MediaVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
