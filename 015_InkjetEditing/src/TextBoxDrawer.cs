/*
 * Renders an editable text box: its selection frame when active, its text drawn one character at a
 * time inside the box, and optionally a caret. DrawTextBox sets up a translated, rotated and
 * zoomed transform clipped to the box, then hands layout to DrawString. DrawString walks the text
 * according to the box's alignment, breaks rows at '\n' and at the indices in rowList, and returns
 * the caret point. Character advances come from GetCharOffset, which measures doubled glyphs, with
 * spaces measured as REPLACE_SPACE. DrawTextBox offsets that point, draws the caret line, then
 * restores the transform and clears the clip.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using CommonControls;
using Inkjet.Core.Media;

namespace Inkjet.Editing
{
    class TextBoxDrawer : BoundsDrawer
    {

        /// <summary>
        /// Glyph measured in place of a space: MeasureString ignores trailing spaces by default, so
        /// a lone ' ' would measure with almost no advance.
        /// </summary>
        public const char REPLACE_SPACE = '1';
        /// <summary>
        /// rowList holds, in order, the index of each character after which a row ends; caretState
        /// picks the caret colour for this call and showCaret decides whether a caret is drawn at
        /// all.
        /// </summary>
        public Inkjet.Editing.BoundsPresentationInfo DrawTextBox(TextBoxInfo textBox, System.Drawing.Graphics graphics, float zoomRatio, bool active, List<int> rowList, bool caretState, bool showCaret)
        {
            BoundsPresentationInfo presentationInfo = null;

            if (active)
            {
                // The frame is drawn at zoom 1 with the box's current size, before that size is
                // divided by zoomRatio below.
                presentationInfo = this.Draw(textBox.TextBounds, graphics, 1f, true, BoundsDrawer.BoundsStyle.SolidBounds_RoundHandle);
            }
        
            if (textBox != null)
            {
                StringFormat textFormat = new StringFormat();
                textFormat.Alignment = textBox.Alignment;
               
                
                SolidBrush b = new SolidBrush(textBox.TextColor);
                Matrix originalMatrix = graphics.Transform;

                PointF originalPosition = textBox.TextBounds.OriginalPosition;

                // Width and height are divided by zoomRatio and later scaled back up by
                // ScaleTransform, so at zoom 2 a 200-wide box is laid out as 100 units and drawn
                // 200 wide.
                textBox.TextBounds.Width = textBox.TextBounds.Width / zoomRatio;
                textBox.TextBounds.Height = textBox.TextBounds.Height / zoomRatio;
                // Written back with the value read before the resize, so the translation uses the
                // pre-resize anchor whatever the size setters did.
                textBox.TextBounds.OriginalPosition = originalPosition;

                // These calls prepend, so a point is scaled by zoomRatio, then rotated, then moved
                // to OriginalPosition; rotation therefore happens about the anchor in screen-sized
                // units.
                graphics.TranslateTransform(textBox.TextBounds.OriginalPosition.X, textBox.TextBounds.OriginalPosition.Y);

                graphics.RotateTransform((float)textBox.TextBounds.RotateAngle);
                
                graphics.ScaleTransform(zoomRatio, zoomRatio);

                // The clip is given in local coordinates and follows the transform, so text is cut
                // off at the rotated box edges.
                graphics.SetClip(textBox.TextBounds.Rectangle);

                // Combines the three flags bitwise; with none set the result is FontStyle.Regular
                // (0).
                FontStyle style = (FontStyle)((textBox.IsBold ? (int)FontStyle.Bold : 0) | (textBox.IsItalic ? (int)FontStyle.Italic: 0) | (textBox.IsUnderLined ? (int)FontStyle.Underline : 0));
                Font newFont = new Font(textBox.TextFontFamily, (float)textBox.FontSize, style);
                PointF caretPosition = this.DrawString(graphics, textBox.TextContent, newFont, b, textBox.TextBounds.Rectangle, textFormat, zoomRatio, rowList, textBox.CursorPosition);


                if (showCaret)
                {
                    // MeasureString pads each result, so two glyphs measured together come out
                    // narrower than twice one. With 10 and 16, spaceWidth = -(16 - 20) / 2 = 2,
                    // moving the caret two units right, or left for Far alignment.
                    string bigString = REPLACE_SPACE.ToString();
                    SizeF singleCharSize = graphics.MeasureString(bigString, newFont);
                    SizeF doubleCharSize = graphics.MeasureString(bigString + bigString, newFont);

                    int spaceWidth = (int)(-(doubleCharSize.Width - singleCharSize.Width * 2) / 2f);
                    if (textFormat.Alignment == StringAlignment.Far)
                        spaceWidth = -spaceWidth;

                    Point finalCaretPosition = new Point((int)(caretPosition.X + spaceWidth), (int)caretPosition.Y);

                    Pen caretPen;
                    // The colour follows caretState, so alternating the flag between calls
                    // alternates a white and a black caret.
                    if(caretState)
                        caretPen = new Pen(Color.White, 1f);
                    else
                        caretPen = new Pen(Color.Black, 1f);
                    // The caret spans one font height down from the row's top.
                    graphics.DrawLine(caretPen, finalCaretPosition.X, finalCaretPosition.Y, finalCaretPosition.X, finalCaretPosition.Y + newFont.Height);
                    caretPen.Dispose();
                }
             
                if (newFont != null)
                    newFont.Dispose();
                // The transform is restored, but the clip is cleared outright rather than returned
                // to any clip the caller had.
                graphics.Transform = originalMatrix;
                graphics.ResetClip();
            }
            return presentationInfo;
        }

        /// <summary>
        /// Advance of one character: the width of the doubled character minus the width of one,
        /// which cancels the padding MeasureString adds once per call. For widths 12 and 19 the
        /// offset is 7.
        /// </summary>
        public static float GetCharOffset(char c, Graphics g, Font font)
        {
            float width = 0;

            string theChar = c.ToString();
            SizeF theCharSize = g.MeasureString(theChar, font);
            width = g.MeasureString(theChar + theChar, font).Width - theCharSize.Width;

            return width;
        }

        /// <summary>
        /// Returns the caret point in the same local coordinates as layoutRectangle; row height is
        /// font.Height of the page-scaled font.
        /// </summary>
        public PointF DrawString(Graphics g, string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format, float zoomRatio, List<int> rowList, int cursorPosition)
        {
            float y = layoutRectangle.Y;
            float x = 0;
            int rowIndex = 0;

            PointF caretPosition;
            caretPosition = new PointF();

            switch (format.Alignment)
            {
                #region Near
                case StringAlignment.Near:
                    x = layoutRectangle.X;

                    // The caller's font is left as is; this copy, scaled by PageScale, is used for
                    // drawing and measuring from here on.
                    font = new Font(font.Name, font.Size * g.PageScale, font.Style);

                    caretPosition.X = x;
                    caretPosition.Y = y;

                    // Each character is drawn at (x, y), then x advances by its measured width;
                    // rows break on '\n' or after index rowList[rowIndex].
                    for (int i = 0; i < s.Length; i++)
                    {
                        g.DrawString(s.Substring(i, 1), font, brush, x, y, format);
                        
                        char theChar = s[i];

                        // Both the ASCII space and the ideographic space U+3000 are measured as
                        // REPLACE_SPACE.
                        if (theChar == ' ' || theChar == '\u3000')
                        {
                            theChar = REPLACE_SPACE;
                        }
                        else if (theChar == '\n')
                        {
                            // A newline starts a row and also advances rowIndex, so rowList needs
                            // one entry per row break, hard or soft, for later entries to line up.
                            x = layoutRectangle.X;
                            y += font.Height;
                            rowIndex++;
                            // A caret placed right after the newline goes to the start of the new
                            // row.
                            if (i == cursorPosition - 1)
                            {
                                caretPosition.X = x;
                                caretPosition.Y = y;
                            } 
                            continue;
                        }

                        float charOffset = TextBoxDrawer.GetCharOffset(theChar, g, font);

                        x += charOffset;

                        // Example: s = "abcde", rowList = [2, 4]: after 'c' (i = 2) x returns to
                        // the left edge and y moves down a row; the break after 'e' leaves nothing
                        // more to draw.
                        if (rowList != null && rowList.Count > rowIndex && i == rowList[rowIndex])
                        {
                            x = layoutRectangle.X;
                            y += font.Height;
                            rowIndex++;
                        }
                 
                        // The caret goes after character cursorPosition - 1; with cursorPosition 0
                        // it keeps its start value at the first row's left edge.
                        if (i == cursorPosition - 1)
                        {
                            caretPosition.X = x;
                            caretPosition.Y = y;
                        } 
                    }
                    break;
                #endregion
                #region Far
                case StringAlignment.Far:
                    // Far drawing runs right to left from the mirrored edge; with Far alignment
                    // DrawString places each glyph so it ends at x.
                    x = -layoutRectangle.X;

                    font = new Font(font.Name, font.Size * g.PageScale, font.Style);

                    // rowList must not be null here, since its Count sets the starting row one
                    // below the last. With s = "abcde" and rowList = [2, 4], y starts at Y + 2h, i
                    // = 4 moves it to Y + h for "de", and i = 2 moves it to Y for "abc".
                    y = layoutRectangle.Y + rowList.Count * font.Height;
                    rowIndex = rowList.Count - 1;                   
                  
                    caretPosition.X =  x;
                    caretPosition.Y = y;

                    for (int i = s.Length - 1; i >= 0; i--)
                    {
                        // The break check runs before drawing, so the character at a break index
                        // is the rightmost of its row.
                        if (rowList != null && rowIndex >=0 && i == rowList[rowIndex])
                        {
                            x = -layoutRectangle.X;
                            y -= font.Height;
                            rowIndex--;
                        }

                        g.DrawString(s.Substring(i, 1), font, brush, x, y, format);
                     
                        char theChar = s[i];
                        // In this branch only the ASCII space is measured as REPLACE_SPACE.
                        if (theChar == ' ')
                        {
                            theChar = REPLACE_SPACE;
                        }

                        float charOffset = TextBoxDrawer.GetCharOffset(theChar, g, font);

                        x -= charOffset;

                   
                        // Here the caret is taken after x has moved past character cursorPosition,
                        // which puts it at that character's left edge.
                        if(i==cursorPosition)
                        {
                            caretPosition.X = x;
                            caretPosition.Y = y;
                        }

                    }
                    break;
                #endregion Align
                #region Center
                case StringAlignment.Center:
                #region Initialize Layout Boundary
                    // rowList must not be null here either. The first row is measured with the
                    // unscaled font, before it is replaced, and x starts at minus half that width
                    // so the row centres on x = 0.
                    string firstRow = s;

                    if (rowList.Count > 0)
                    {
                        firstRow = s.Substring(0, rowList[0] + 1);
                    }

                    SizeF firstRowSize = g.MeasureString(firstRow, font);
                    x = -firstRowSize.Width / 2;

                    font = new Font(font.Name, font.Size * g.PageScale, font.Style);

                    caretPosition.X = x;
                    caretPosition.Y = y;
                    // The caller's StringFormat is switched to Near so each glyph is drawn from
                    // its left edge while x advances; DrawTextBox's Far check after this call then
                    // sees Near.
                    format.Alignment = StringAlignment.Near;
                #endregion

                    for (int i = 0; i < s.Length; i++)
                    {
                        g.DrawString(s.Substring(i, 1), font, brush, x, y, format);
                        
                        char theChar = s[i];

                        if (theChar == ' ')
                        {
                            theChar = REPLACE_SPACE;
                        }
                        else if (theChar == '\n')
                        {
                            // The next row's text runs from the previous break index to the next
                            // one, or to the end, and its width recentres x. With s = "ab\ncd" and
                            // rowList = [2], the new row is s.Substring(2, 3) = "\ncd".
                            y += font.Height;
                            rowIndex++;

                            if (rowList.Count > rowIndex)
                            {
                                firstRow = s.Substring(rowList[rowIndex - 1], rowList[rowIndex] - rowList[rowIndex - 1]);
                            }
                            else
                                firstRow = s.Substring(rowList[rowIndex - 1], s.Length - rowList[rowIndex - 1]);

                            firstRowSize = g.MeasureString(firstRow, font);
                            x = -firstRowSize.Width / 2;

                            #region Get Caret Position
                            if (i == cursorPosition - 1)
                            {
                                caretPosition.X = x;
                                caretPosition.Y = y;
                            } 
                            #endregion

                            continue;
                        }

                        float charOffset = TextBoxDrawer.GetCharOffset(theChar, g, font);

                        x += charOffset;
                        // Soft break: the same recentring as for '\n', but the character just
                        // drawn stays on the old row.
                        if (rowList != null && rowList.Count > rowIndex && i == rowList[rowIndex])
                        {
                         
                            y += font.Height;
                            rowIndex++;

                            if (rowList.Count > rowIndex)
                            {
                                firstRow = s.Substring(rowList[rowIndex - 1], rowList[rowIndex] - rowList[rowIndex - 1]);
                            }
                            else
                                firstRow = s.Substring(rowList[rowIndex - 1], s.Length - rowList[rowIndex - 1]);

                            firstRowSize = g.MeasureString(firstRow, font);
                            x = -firstRowSize.Width / 2;

                          }
                        
                        if (i == cursorPosition - 1)
                        {
                            caretPosition.X = x;
                            caretPosition.Y = y;
                        }                        
                    }
                    break;
                #endregion
            }

            return caretPosition;
        }
    }
}
