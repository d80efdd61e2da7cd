/*
 * Static GDI+ bitmap helpers. They count color components per pixel, copy bitmaps by drawing or by
 * raw memory copy, threshold pixels to black or white, and convert to 24bpp or 1bpp. The
 * pixel-level methods lock bits, read 24bpp data in blue, green, red byte order, and unlock before
 * returning.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Inkjet.Editing.Filters
{
    public sealed class ImageHelper
    {
        /// <summary>
        /// Formats with alpha give 4 and indexed or grayscale formats give 1.
        /// </summary>
        public static int ComponentsPerPixel( Bitmap bitmap )
        {
            switch ( bitmap.PixelFormat )
            {
                case PixelFormat.Format16bppArgb1555:
                case PixelFormat.Format32bppArgb:
                    return 4;
                
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format8bppIndexed:
                case PixelFormat.Format16bppGrayScale:
                    return 1;
               
				// Any other format counts as 3 components.
				default: // PixelFormat.Format16bppRgb555, PixelFormat.Format16bppRgb565, PixelFormat.Format24bppRgb, PixelFormat.Format32bppPargb, PixelFormat.Format48bppRgb:
                    return 3;
            }
        }

        /// <summary>
        /// Uses the same mapping as the Bitmap overload, read from locked data.
        /// </summary>
        public static int ComponentsPerPixel( BitmapData bitmap )
        {
            PixelFormat pixelFormat = bitmap.PixelFormat;
            switch ( pixelFormat )
            {
                case PixelFormat.Format16bppArgb1555:
                case PixelFormat.Format32bppArgb:
                    return 4;
                
                case PixelFormat.Format1bppIndexed:
                case PixelFormat.Format8bppIndexed:
                case PixelFormat.Format16bppGrayScale:
                    return 1;
               
				default: // PixelFormat.Format16bppRgb555, PixelFormat.Format16bppRgb565, PixelFormat.Format24bppRgb, PixelFormat.Format32bppPargb, PixelFormat.Format48bppRgb:
                    return 3;
            }
        }

        /// <summary>
        /// The same format takes the raw-copy path. Otherwise the source is drawn at full size onto
        /// a new bitmap, so format must not be indexed, since Graphics.FromImage rejects indexed
        /// formats.
        /// </summary>
        public static Bitmap Clone( Bitmap source, PixelFormat format )
        {
            if ( source.PixelFormat == format )
                return Clone( source );
            
            int width = source.Width;
            int height = source.Height;
            Bitmap clone = new Bitmap( width, height, format );
            Graphics gfx = Graphics.FromImage( clone );
            gfx.DrawImage( source, 0, 0, width, height );
            gfx.Dispose();

            return clone;
        }

        public static Bitmap Clone( Bitmap source )
        {
            // Locked in the source's own format, so the copied bytes need no conversion.
            BitmapData sourceData = source.LockBits( new Rectangle( 0, 0, source.Width, source.Height ), ImageLockMode.ReadOnly, source.PixelFormat );
            Bitmap result = Clone( sourceData );
            source.UnlockBits( sourceData );
            
            if ( source.PixelFormat == PixelFormat.Format1bppIndexed ||
			     source.PixelFormat == PixelFormat.Format4bppIndexed || 
			     source.PixelFormat == PixelFormat.Format8bppIndexed ||
			     source.PixelFormat == PixelFormat.Indexed )
            {
                ColorPalette sourcePalette = source.Palette;
                ColorPalette clonePalette = result.Palette;
                int n = sourcePalette.Entries.Length;
                for ( int i = 0; i < n; i++ )
                    clonePalette.Entries[ i ] = sourcePalette.Entries[ i ];
                // Palette returns a copy, so the edited entries take effect only when it is
                // assigned back.
                result.Palette = clonePalette;
            }

            return result;
        }

        public static Bitmap Clone( BitmapData sourceData )
        {
            int width = sourceData.Width;
            int height = sourceData.Height;
            
            Bitmap result = new Bitmap( width, height, sourceData.PixelFormat );
            
            BitmapData resultData = result.LockBits( new Rectangle( 0, 0, width, height ), ImageLockMode.ReadWrite, result.PixelFormat );
            // Copies height times the source stride bytes, which assumes the result has the same
            // stride. Example: 10 pixels of 24bpp take 30 bytes, padded to a stride of 32, so 5
            // rows copy 160 bytes.
            Win32.memcpy( resultData.Scan0, sourceData.Scan0, height * sourceData.Stride );
            result.UnlockBits( resultData );

            return result;
        }

        /// <summary>
        /// Thresholds the pixels of the <see cref="Bitmap"/> to black and white in place, as 24bpp data.
        /// </summary>
        /// <param name="bitmap">The <see cref="Bitmap"/> to threshold.</param>
        /// <returns>The same <see cref="Bitmap"/>.</returns>
        public static unsafe Bitmap CloneAs24Bpp( Bitmap bitmap )
        {
            // Locking a non-24bpp bitmap as 24bpp read-write gives a converted buffer that is
            // written back on UnlockBits.
            BitmapData srcData = bitmap.LockBits( new Rectangle( 0, 0, bitmap.Width, bitmap.Height ), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb );

            byte* scan0 = (byte*) ( (void*) srcData.Scan0 );
            byte red, green, blue;

            for ( int y = 0; y < srcData.Height; y++ )
            {
                for ( int x = 0; x < srcData.Width; x++ )
                {
                    blue = *scan0;
                    scan0++;
                    green = *scan0;
                    scan0++;
                    red = *scan0;
                    scan0++;

                    // The sum fits in an int (at most 765). Example: red 200, green 100, blue 90
                    // average 130, which is above 127, so the pixel becomes white.
                    byte gray = (byte) ( ( red + green + blue ) / 3 );

                    if ( gray > 127 ) // white
                    {
                        gray = 0xFF;
                    }
                    else
                    {
                        gray = 0x00;
                    }

                    *( scan0 - 1 ) = gray;
                    *( scan0 - 2 ) = gray;
                    *( scan0 - 3 ) = gray;
                }

                // Skips the row padding: a 10-pixel row with stride 32 skips 32 - 30 = 2 bytes.
                scan0 += srcData.Stride - srcData.Width * 3; // skip unused bytes
            }
            bitmap.UnlockBits( srcData );
            return bitmap;
        }

        public static Bitmap Convert24bpp( Bitmap bitmap )
        {
            Bitmap result;
            
            if ( bitmap.PixelFormat == PixelFormat.Format1bppIndexed )
            {
                result = bitmap.Clone() as Bitmap;
            }
            else
            {
                result = new Bitmap( bitmap.Width, bitmap.Height, PixelFormat.Format24bppRgb );
                // Under Mono a bitmap made in memory reports 0 dpi, which SetResolution refuses.
                if ( bitmap.HorizontalResolution > 0 )
                    result.SetResolution( bitmap.HorizontalResolution, bitmap.VerticalResolution );

                // The source is drawn onto the 24bpp bitmap, which also expands indexed palettes.
                if ( bitmap.PixelFormat != PixelFormat.Format1bppIndexed )
                {
                    Graphics g = Graphics.FromImage( result );
                    // Drawing unscaled places the source at its physical size, so the matched
                    // resolution above keeps one source pixel per result pixel.
                    g.DrawImageUnscaled( bitmap, new Point() );
                    g.Dispose();// fix gdi+ object leak
                }
            }

            return result;
        }

        /// <summary>
        /// Pixels brighter than half are set to palette index 1, and the rest are left as the new
        /// bitmap holds them.
        /// </summary>
        public static Bitmap ConvertTo1BppIndexed( Bitmap bitmap )
        {
            Rectangle rect = new Rectangle( 0, 0, bitmap.Width, bitmap.Height );
            BitmapData src = bitmap.LockBits( rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb );

            Bitmap result = new Bitmap( bitmap.Width, bitmap.Height, PixelFormat.Format1bppIndexed );
            BitmapData dest = result.LockBits( rect, ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed );

            // 24 bits divided by 8 gives 3 bytes per pixel.
            int components = Image.GetPixelFormatSize( src.PixelFormat ) / 8;
            for ( int y = 0; y < bitmap.Height; y++ )
            {
                for ( int x = 0; x < bitmap.Width; x++ )
                {
                    // Example: x 4 and y 2 with stride 32 give byte 64 + 12 = 76.
                    int i = y * src.Stride + x * components;
                    // Reads BGR order at the byte offset of the pixel in the 24bpp view.
                    Color c = Color.FromArgb( Marshal.ReadByte( src.Scan0, i + 2 ), Marshal.ReadByte( src.Scan0, i + 1 ), Marshal.ReadByte( src.Scan0, i ) );

                    // GetBrightness is the HSL lightness, (max + min) / 2 on a 0 to 1 scale. Pure
                    // red gives exactly 0.5, which is not above 0.5, so it stays unset.
                    if ( c.GetBrightness() > 0.5f )
                        SetIndexedPixel( x, y, dest, true );
                }
            }

            result.UnlockBits( dest );
            bitmap.UnlockBits( src );

            return result;
        }

        private static void SetIndexedPixel( int x, int y, BitmapData bitmapData, bool isBright )
        {
            // Example: x 10 maps to byte 1 of the row, and its mask is 0x80 >> 2 = 0x20, since the
            // leftmost pixel is the high bit.
            int pixelByteOffset = y * bitmapData.Stride + ( x >> 3 ); // convert pixel location to a byte within the bitmap (8 pixels per byte)
            byte startValue = Marshal.ReadByte( bitmapData.Scan0, pixelByteOffset );
            byte pixelBitMask = (byte) ( 0x80 >> ( x & 0x07 ) ); // x & 0x07 will return 0-7
            if ( isBright ) // set pixel to bright
                startValue = (byte) ( startValue | pixelBitMask );
            else // set pixel to dark
                startValue = (byte) ( startValue & ( pixelBitMask ^ 0xFF ) );

            // Read, change, write: the other seven pixels sharing the byte keep their bits.
            Marshal.WriteByte( bitmapData.Scan0, pixelByteOffset, startValue );
        }
    }
}
