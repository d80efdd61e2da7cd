/*
 * Turns a journal of edit records into one edited bitmap. Edit collects the filter of each record
 * up to LastRecordIndex, and PackUp then rewrites that list in place. Twelve filter types shrink
 * to their last instance, which is dropped when its setting is neutral. Image-adjust and
 * facial-retouch entries are merged, and ten filter types are moved to the end. Only after that is
 * a 24bpp bitmap fetched, and every remaining filter runs on it in list order, each free to
 * replace it through its ref parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using Inkjet.Editing.Filters;
using Inkjet.Editing.Filters.Adjustment;
using Inkjet.Editing.Filters.ColorRestoration;
using Inkjet.Editing.Filters.Crop;
using Inkjet.Editing.Filters.Effect;
using Inkjet.Editing.MIVONO;
using Inkjet.Editing.Filters.Rotation;
using Inkjet.Editing.Filters.RedEye;
using Inkjet.Editing.Filters.FacialRetouch;
using Inkjet.Editing.Filters.Sharpening;

namespace Inkjet.Editing
{
    /// <summary>
    /// Edit image according to edit journal.
    /// </summary>
    public class Editor : IEditor
    {
        #region IEditor Members

        /// <summary>
        /// Throws ArgumentNullException for a null image or journal. PackUp may change properties
        /// of the filter objects taken from the journal, such as retouch levels and tone values.
        /// For a 24bpp image that is not a NorderixImage, the filters start on the image's own
        /// original bitmap.
        /// </summary>
        public Bitmap Edit( Inkjet.Core.Media.Image image, IEditJournal editJournal )
        {
            if ( image == null )
            {
                throw new ArgumentNullException( "image" );
            }

            if ( editJournal == null )
            {
            	throw new ArgumentNullException( "editJournal" );
            }

            List<IEditFilter> filterList = GetFilterList( editJournal );
            PackUp( filterList );

            Bitmap editableBitmap = GetBitmapForEditing( image );
            // The bitmap is passed by ref because a filter may swap in a new one, as
            // RotationFilter does with its clone. The caller gets the final reference, not the one
            // fetched above.
            ApplyFilters( filterList, ref editableBitmap );

            return editableBitmap;
        }

        #endregion

        private List<IEditFilter> GetFilterList( IEditJournal editJournal )
        {
            // Capacity is one more than the record count. A LastRecordIndex of -1 yields an empty
            // list.
            List<IEditFilter> filterList = new List<IEditFilter>( editJournal.LastRecordIndex + 2 );

            // Records after LastRecordIndex are never read.
            for ( int i = 0; i <= editJournal.LastRecordIndex; i++ )
            {
                IEditFilter editFilter = editJournal[ i ].EditFilter;
                filterList.Add( editFilter );
            }

            return filterList;
        }

        /// <summary>
        /// Gets bitmap for editing. If the image data needs a transfer, it is transferred first.
        /// A bitmap that is not 24 bit per pixel is converted (a 1 bit per pixel bitmap stays
        /// monochrome); the 24 bit bitmap of a NorderixImage is cloned.
        /// </summary>
        /// <param name="image">The image source.</param>
        /// <returns>The image for editing.</returns>
        private Bitmap GetBitmapForEditing( Inkjet.Core.Media.Image image )
        {
            MediaElement element = image;
            bool isTransferNeeded = element.ElementSource.IsTransferNeeded( element );
            if ( isTransferNeeded )
            {
                element.ElementSource.Transfer( element );
            }

            Bitmap originalBitmap = image.GetOriginBitmap();
            Bitmap bitmap;

            if ( originalBitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb )
            {
                bitmap = Inkjet.Editing.Filters.ImageHelper.Convert24bpp( originalBitmap );
                // The original is released only when a converted copy replaces it; the 24bpp
                // non-NorderixImage path edits the original itself.
                image.ReleaseOriginalBitmap();
            }
            else
            {
                bitmap = image is NorderixImage ? ( originalBitmap.Clone() as Bitmap ) : originalBitmap;
            }

            return bitmap;
        }

        /// <summary>
        /// Applies the filters.
        /// </summary>
        /// <param name="filters">The filters.</param>
        /// <param name="bitmap">The bitmap.</param>
        private void ApplyFilters( IEnumerable<IEditFilter> filters, ref Bitmap bitmap )
        {
            // Keeps the starting bitmap, so that when filters replace the bitmap, both the
            // starting and the final bitmap get the saved dpi back.
            Bitmap saveBitmap = bitmap;
            float dpi = bitmap.HorizontalResolution;
            // The dpi is read before this call and written back only after all filters have run.
            IPLHelper.SetResolution( bitmap );
            foreach ( IEditFilter filter in filters )
            {
                // The bool result is ignored. Each filter works on whatever bitmap the previous
                // one left in the variable.
                filter.Apply( ref bitmap );
            }
            // Only the horizontal dpi is saved, so both axes come back equal even if they differed
            // before.
            // Under Mono a bitmap made in memory reports 0 dpi, which SetResolution refuses.
            if ( dpi > 0 )
            {
                saveBitmap.SetResolution( dpi, dpi );
                bitmap.SetResolution( dpi, dpi );
            }
        }

        /// <summary>
        /// The order of steps matters. The whole-list collapses run first, so only the mirror and
        /// flip filters that survive them mark segment bounds for the facial-retouch merge.
        /// MoveToEnd then reorders only what is left.
        /// </summary>
        private void PackUp( List<IEditFilter> filterList )
        {
            PackUpOnceOnlyCommand( filterList );
            PackUpVelnetoPerfectTouch( filterList );

            // The segment bounds are 0, then the positions of crop, rotation, mirror and flip
            // filters, then the last position. Neighbouring pairs share a bound, so a boundary
            // filter lies in both segments.
            List<int> indices = GetNewContentIndices( filterList );
            indices.Insert( 0, 0 );
            indices.Add( filterList.Count - 1 );

            // Counts the removals made by earlier segments, which shift later bounds left.
            // Example: [FR, FR, Crop, FR, FR] gives bounds 0, 2 and 4. If the first segment drops
            // one filter, the second is scanned as 1..3.
            int eliminateCount = 0;
            for ( int i = 1; i < indices.Count; i++ )
            {
                int lastIndex = indices[ i - 1 ];
                int currIndex = indices[ i ];
                int originalCount = filterList.Count;
                PackUpFacialRetouch( filterList, lastIndex - eliminateCount, currIndex - eliminateCount );
                eliminateCount += originalCount - filterList.Count;
            }

            // Move these filters to the last, IPL's bug.
            MoveToEnd( filterList, typeof( AdjustImageFilter ) );
            // Each call appends its type after those moved before it, AdjustImageFilter included.
            // The list ends with the other filters in journal order, then these ten types in the
            // order written.
            MoveToEnd( filterList, typeof( ColorRestorationFilter ) );
            MoveToEnd( filterList, typeof( SharpeningFilter ) );
            MoveToEnd( filterList, typeof( AdjustBrightnessFilter ) );
            MoveToEnd( filterList, typeof( AdjustContrastFilter ) );
            MoveToEnd( filterList, typeof( AdjustSaturationFilter ) );
            MoveToEnd( filterList, typeof( AdjustExposureFilter ) );
            MoveToEnd( filterList, typeof( ColorEffectFilter ) );
            MoveToEnd( filterList, typeof( AdjustNoiseFilter ) );
            MoveToEnd( filterList, typeof( AdjustWhiteBalanceFilter ) );
        }

        /// <summary>
        /// Each of twelve filter types keeps only its last instance across the whole list. That
        /// instance is then dropped when its setting is neutral: a zero value, a None level or
        /// effect, or NeedToApply false. Types match exactly, so subclasses are untouched. Count is
        /// reread for each type because earlier removals shrink the list.
        /// </summary>
        private void PackUpOnceOnlyCommand( List<IEditFilter> filterList )
        {
            AdjustBrightnessFilter brigthness = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( AdjustBrightnessFilter ) ) as AdjustBrightnessFilter;
            if ( brigthness != null && brigthness.Brightness == 0 )
                filterList.Remove( brigthness );

            AdjustContrastFilter contrast = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( AdjustContrastFilter ) ) as AdjustContrastFilter;
            if ( contrast != null && contrast.Contrast == 0 )
                filterList.Remove( contrast );

            AdjustSaturationFilter saturation = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( AdjustSaturationFilter ) ) as AdjustSaturationFilter;
            if ( saturation != null && saturation.Saturation == 0 )
                filterList.Remove( saturation );

            ColorRestorationFilter colorRestoration = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( ColorRestorationFilter ) ) as ColorRestorationFilter;
            if ( colorRestoration != null && !colorRestoration.NeedToApply )
                filterList.Remove( colorRestoration );

            SharpeningFilter sharpening = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( SharpeningFilter ) ) as SharpeningFilter;
            if ( sharpening != null && sharpening.SharpeningLevel == SharpeningLevels.None )
                filterList.Remove( sharpening );

            RedEyeFilter redEyeSuppression = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( RedEyeFilter ) ) as RedEyeFilter;
            if ( redEyeSuppression != null && !redEyeSuppression.NeedToApply )
                filterList.Remove( redEyeSuppression );

            AdjustExposureFilter exposure = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( AdjustExposureFilter ) ) as AdjustExposureFilter;
            if ( exposure != null && exposure.Exposure == 0 )
                filterList.Remove( exposure );

            MirrorFilter mirror = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( MirrorFilter ) ) as MirrorFilter;
            if ( mirror != null && !mirror.NeedToApply )
                filterList.Remove( mirror );

            FlipFilter flip = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( FlipFilter ) ) as FlipFilter;
            if ( flip != null && !flip.NeedToApply )
                filterList.Remove( flip );

            ColorEffectFilter colorEffect = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( ColorEffectFilter ) ) as ColorEffectFilter;
            if ( colorEffect != null && colorEffect.ColorEffect == ColorEffect.None )
                filterList.Remove( colorEffect );

            AdjustNoiseFilter noise = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( AdjustNoiseFilter ) ) as AdjustNoiseFilter;
            if ( noise != null && noise.Noise == 0 )
                filterList.Remove( noise );

            AdjustWhiteBalanceFilter whiteBalance = RemoveRangeLeaveLastOne( filterList, 0, filterList.Count - 1, typeof( AdjustWhiteBalanceFilter ) ) as AdjustWhiteBalanceFilter;
            if ( whiteBalance != null && whiteBalance.WhiteBalance == 0 )
                filterList.Remove( whiteBalance );
        }

        /// <summary>
        /// Gets the new content indices. Crop, Rotation, Flip and Mirror means new content.
        /// </summary>
        /// <param name="commandList">The command list.</param>
        /// <returns>Indices of new command.</returns>
        private List<int> GetNewContentIndices( List<IEditFilter> commandList )
        {
            List<int> result = new List<int>();

            // Uses is, so subclasses of these four types also count, unlike the exact type match
            // in RemoveRangeLeaveLastOne and MoveToEnd. Each index is added once, in ascending
            // order.
            for ( int i = 0; i < commandList.Count; i++ )
            {
                if ( commandList[ i ] is CropFilter )
                {
                    result.Add( i );
                    continue;
                }

                if ( commandList[ i ] is RotationFilter )
                {
                    result.Add( i );
                    continue;
                }

                if ( commandList[ i ] is MirrorFilter )
                {
                    result.Add( i );
                    continue;
                }

                if ( commandList[ i ] is FlipFilter )
                {
                    result.Add( i );
                    continue;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the range, but leave the last one.
        /// </summary>
        /// <param name="filterList">The filter list.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <param name="filterType">Type of the command.</param>
        /// <returns>The last one instance.</returns>
        private IEditFilter RemoveRangeLeaveLastOne( List<IEditFilter> filterList, int start, int end, Type filterType )
        {
            // Scans backward for the last exact match, then deletes earlier matches in start..i.
            // It decrements j to recheck the shifted slot and i to keep pointing at the kept
            // filter. Example: type A over [A, B, A, A] with range 0..3 keeps the filter at 3,
            // removes those at 0 and 2, and leaves [B, A]. Filters past end are untouched, and
            // null means no match.
            for ( int i = end; i >= start; i-- )
            {
                if ( filterList[ i ].GetType() == filterType )
                {
                    IEditFilter result = filterList[ i ];
                    for ( int j = start; j < i; j++ )
                    {
                        if ( filterList[ j ].GetType() == filterType )
                        {
                            filterList.RemoveAt( j );
                            j--;
                            i--;
                        }
                    }
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Merges the FacialRetouchFilter items (matched by is) inside start..end, inclusive; with
        /// none or one, nothing changes. If the last is automatic, only it remains. If the one
        /// before it is automatic and their levels match over the shorter array, the last takes the
        /// third-from-last's levels, or zeros when there are only two. All but the last are then
        /// removed, and the last goes too if every level is zero.
        /// </summary>
        private void PackUpFacialRetouch( List<IEditFilter> filterList, int start, int end )
        {
            List<IEditFilter> list = new List<IEditFilter>();
            IEditFilter filter;
            for ( int i = start; i <= end; i++ )
            {
                filter = filterList[ i ];
                if ( filter is FacialRetouchFilter )
                {
                    list.Add( filter );
                }
            }

            if ( list.Count <= 1 )
            {
                return;
            }

            FacialRetouchFilter last = list[ list.Count - 1 ] as FacialRetouchFilter;

            if ( last.AutoRetouch )
            {
                for ( int i = 0; i < list.Count - 1; i++ )
                {
                    filterList.Remove( list[ i ] );
                }
                return;
            }

            FacialRetouchFilter secLast = list[ list.Count - 2 ] as FacialRetouchFilter;
            if ( secLast.AutoRetouch )
            {
                bool equal = true;
                int length = Math.Min( last.RetouchLevels.Length, secLast.RetouchLevels.Length );
                for ( int i = 0; i < length; i++ )
                {
                    if ( last.RetouchLevels[ i ] != secLast.RetouchLevels[ i ] )
                    {
                        equal = false;
                        break;
                    }
                }

                // Example: manual (1, 2), automatic (3, 4) and manual (3, 4) collapse into one
                // filter with (1, 2). Automatic (3, 4) followed by manual (3, 4) becomes zeros and
                // vanishes.
                if ( equal )
                {
                    if ( list.Count >= 3 )
                    {
                        FacialRetouchFilter secLastLast = list[ list.Count - 3 ] as FacialRetouchFilter;
                        length = Math.Min( last.RetouchLevels.Length, secLastLast.RetouchLevels.Length );
                        for ( int i = 0; i < length; i++ )
                        {
                            // Only the shared prefix is copied, so any extra entries of last keep
                            // their values.
                            last.RetouchLevels[ i ] = secLastLast.RetouchLevels[ i ];
                        }
                    }
                    else
                    {
                        for ( int i = 0; i < last.RetouchLevels.Length; i++ )
                        {
                            last.RetouchLevels[ i ] = 0;
                        }
                    }
                }
            }

            for ( int i = 0; i < list.Count - 1; i++ )
            {
                filterList.Remove( list[ i ] );
            }

            bool needRemove = true;
            for ( int i = 0; i < last.RetouchLevels.Length; i++ )
            {
                if ( last.RetouchLevels[ i ] != 0 )
                {
                    needRemove = false;
                    break;
                }
            }
            if ( needRemove )
            {
                filterList.Remove( last );
            }
        }

        /// <summary>
        /// Merges every AdjustImageFilter (matched by is) across the whole list into at most one. A
        /// filter is neutral when its operation is not Apply and its shadows, midtones and
        /// highlights are all zero, and a neutral survivor is removed.
        /// </summary>
        private void PackUpVelnetoPerfectTouch( List<IEditFilter> filterList )
        {
            Predicate<IEditFilter> matchPredicate = editFilter => editFilter is AdjustImageFilter;
            List<IEditFilter> kptList = filterList.FindAll( matchPredicate );
            if ( kptList.Count == 0 )
            {
                return;
            }

            if ( kptList.Count == 1 )
            {
                AdjustImageFilter current = kptList[ 0 ] as AdjustImageFilter;
                bool needRemove = current.KptOperation != KptOperation.Apply && current.Highlights == 0 && current.Midtones == 0 && current.Shadows == 0;
                if ( needRemove )
                {
                    filterList.Remove( current );
                }
                return;

            }

            AdjustImageFilter last = kptList[ kptList.Count - 1 ] as AdjustImageFilter;
            // When the last is Apply, only the earlier ones are removed and the last keeps its
            // position.
            if ( last.KptOperation == KptOperation.Apply )
            {
                for ( int i = 0; i < kptList.Count - 1; i++ )
                {
                    filterList.Remove( kptList[ i ] );
                }
                return;
            }

            AdjustImageFilter secLast = kptList[ kptList.Count - 2 ] as AdjustImageFilter;
            AdjustImageFilter target = last;

            // An Apply followed by a Revert resets the last filter's tones to those of the filter
            // before the Apply, or to zero if there is none. Example: tones (5, 0, 0), then Apply,
            // then Revert leave one filter with shadows 5.
            if ( secLast.KptOperation == KptOperation.Apply && last.KptOperation == KptOperation.Revert )
            {
                if ( kptList.Count >= 3 )
                {
                    AdjustImageFilter secLastLast = kptList[ kptList.Count - 3 ] as AdjustImageFilter;
                    target.Shadows = secLastLast.Shadows;
                    target.Midtones = secLastLast.Midtones;
                    target.Highlights = secLastLast.Highlights;
                }
                else
                {
                    target.Shadows = 0;
                    target.Midtones = 0;
                    target.Highlights = 0;
                }
            }

            // This also removes target, which is re-added at the end of the list if it is not
            // neutral.
            filterList.RemoveAll( matchPredicate );

            bool remove = target.KptOperation != KptOperation.Apply && target.Highlights == 0 && target.Midtones == 0 && target.Shadows == 0;
            if ( !remove )
            {
                filterList.Add( target );
            }
        }

        /// <summary>
        /// Moves every exact-type match to the end and keeps their relative order. Each earlier
        /// removal shifts the later matches left by one, hence list[i] - i: matches at 1 and 3 of
        /// five filters are taken from 1, then from 2.
        /// </summary>
        private void MoveToEnd( List<IEditFilter> filterList, Type filterType )
        {
            List<int> list = new List<int>();

            for ( int i = 0; i < filterList.Count; i++ )
            {
                if ( filterList[ i ].GetType() == filterType )
                {
                    list.Add( i );
                }
            }

            for ( int i = 0; i < list.Count; i++ )
            {
                int index = list[ i ] - i;
                IEditFilter temp = filterList[ index ];
                filterList.RemoveAt( index );
                filterList.Add( temp );
            }
        }
    }
}
