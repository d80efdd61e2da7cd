using System.Drawing;

namespace Inkjet.Editing.Filters.Rotation
{
    public class RotationFilter : IEditFilter
    {
        public RotationFilter( int angle )
        {
            Angle = angle;
        }

        public int Angle
        {
            get;
            private set;
        }

        public bool Apply( ref Bitmap image )
        {
            if ( Angle != 0 )
            {
                // Under Mono, libgdiplus frees the pixels twice when RotateFlip runs on a bitmap a
                // Graphics has drawn on (as the 24 bpp conversion does); a clone has no surface.
                image = ( Bitmap )image.Clone();

                // Reduces any angle to a quarter-turn count; the C# remainder keeps the sign, so
                // -90 gives -1 and becomes 3 below.
                int quarterTurns = ( Angle % 360 ) / 90;
                // Negative counts are shifted into 0..3. Angles that are not multiples of 90
                // truncate, so 135 becomes one quarter turn.
                if ( quarterTurns < 0 )
                    quarterTurns += 4;
                // A count of 0 (for example 360) falls through with no rotation. RotateFlip
                // changes the bitmap in place.
                switch ( quarterTurns )
                {
                    case 1:
                        image.RotateFlip( RotateFlipType.Rotate90FlipNone );
                        break;
                    case 2:
                        image.RotateFlip( RotateFlipType.Rotate180FlipNone );
                        break;
                    case 3:
                        image.RotateFlip( RotateFlipType.Rotate270FlipNone );
                        break;
                }
            }
            return false;
        }
    }
}
