/*
 * Renders a media element tree into one bitmap by walking it with a private visitor. An image node
 * clones its bitmap as the canvas and then visits its children, and text box nodes draw their text
 * onto that canvas. The canvas lives in the visitor's Bitmap property: it is seeded from the
 * caller's context and returned when the walk ends, so only one image may supply it per render.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

using Inkjet.Core.Media.Imaging;

namespace Inkjet.Core.Media
{
    public class BitmapElementRenderer : IMediaElementRenderer<Bitmap>
    {
        #region BitmapRenderVisitor class

        private class BitmapRenderVisitor : MediaVisitor
        {
            public Bitmap Bitmap
            {
                get; set;
            }

            public override void Visit(MediaElement element)
            {
                throw new NotImplementedException();
            }

            public override void Visit(CompositeMediaElement element)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Both image visits clone so the element's own bitmap stays untouched while text is
            /// drawn. A second image, or an image reached when a context bitmap was supplied,
            /// throws NotSupportedException.
            /// </summary>
            public override void Visit(NorderixImage element)
            {
                if (Bitmap == null)
                {
                    Bitmap = element.Bitmap.Clone() as Bitmap;
                }
                else
                {
                    throw new NotSupportedException();
                }

                // Children are visited after the canvas exists, so text boxes below this image
                // draw onto the copy.
                foreach (var item in element.Children)
                {
                    item.Visit(this);
                }
            }

            public override void Visit(Image element)
            {
                if (Bitmap == null)
                {
                    Bitmap = element.Bitmap.Clone() as Bitmap;
                }
                else
                {
                    throw new NotSupportedException();
                }

                foreach (var item in element.Children)
                {
                    item.Visit(this);
                }
            }

            public override void Visit(TextBoxInfo textBox)
            {

                // Text boxes with no text or no font family draw nothing.
                if (textBox.TextContent == null || textBox.TextContent.Length == 0 || textBox.TextFontFamily == null)
                {
                    return;
                }

                Graphics g = Graphics.FromImage(Bitmap);
                // Translating before rotating turns the text about its own origin, and the clip
                // rectangle is then applied in that rotated space.
                g.TranslateTransform((float)textBox.TextBounds.OriginalPosition.X,
                    (float)textBox.TextBounds.OriginalPosition.Y);
                g.RotateTransform((float)textBox.TextBounds.RotateAngle);
                g.SetClip(textBox.TextBounds.Rectangle);


                FontStyle fs = (textBox.IsBold ? FontStyle.Bold : FontStyle.Regular)
                               | (textBox.IsItalic ? FontStyle.Italic : FontStyle.Regular)
                               | (textBox.IsUnderLined ? FontStyle.Underline : FontStyle.Regular);

                // A throwaway 1x1 bitmap supplies the horizontal DPI used to convert the point
                // size to pixels, and both objects are disposed at once.
                Bitmap dummyBmap = new Bitmap(1, 1);
                Graphics dummyGraphics = Graphics.FromImage(dummyBmap);
                int dpix = (int)dummyGraphics.DpiX;
                dummyGraphics.Dispose();
                dummyBmap.Dispose();
                // Converts points to pixels: a 12-point font at 96 DPI gives 12 * 96 / 72 = 16
                // pixels.
                float emSize = (float)textBox.FontSize * 1.0f * dpix / 72.0f;
                //元图像，宽和高都小于480的图像需要高质量字符。
                bool hiQualityFont = Bitmap.Width < 480 && Bitmap.Height < 480;
                Font rightFont = new Font(textBox.TextFontFamily, emSize, fs, GraphicsUnit.Pixel);
                StringFormat sf = new StringFormat();
                sf.Alignment = textBox.Alignment;
                SolidBrush solidBrush = new SolidBrush(textBox.TextColor);

                textBox.DrawStringOnImage(g, textBox.TextContent, rightFont, solidBrush,
                    textBox.TextBounds.Rectangle, sf, (float)textBox.TextBounds.OperationRatio, hiQualityFont);
                g.Dispose();
                rightFont.Dispose();
                sf.Dispose();
                solidBrush.Dispose();
            }
        }

        #endregion

        #region Implementation of IMediaElementRenderer

        public Bitmap Render(MediaElement element)
        {
            return Render(element, null);
        }

        /// <summary>
        /// With a null context the root image creates the canvas; otherwise text is drawn directly
        /// onto the given bitmap, which is also what is returned.
        /// </summary>
        public Bitmap Render(MediaElement element, Bitmap context)
        {
            BitmapRenderVisitor visitor = new BitmapRenderVisitor();
            visitor.Bitmap = context;
            element.Visit(visitor);
            return visitor.Bitmap;
        }

        #endregion
    }
}
