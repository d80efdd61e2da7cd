using Inkjet.Diagnostics.Logging;
using CommonControls.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommonControls.ThumbnailViewer {
	/// <summary>
	/// Lays out all items in a single horizontal row. Each item is a square with a side equal to
	/// the view height minus the vertical margins.
	/// </summary>
	public class PictureBinDrawer : ThumbnailViewDrawerBase  {
        protected override void ArrangeThumbnailItems(ThumbnailViewBase thumbnailView, PresentationArgs args) {
            //Store all of the thumbnail items in a list for easier traverse.
            List<ThumbnailItem> thumbnailItems = new List<ThumbnailItem>(thumbnailView.Items);

            //Initialize the thumbnail item presentation info for each thumbnail item.
            IDictionary<ThumbnailItem, ThumbnailItemPresentationInfo> itemPresentationInfos = new Dictionary<ThumbnailItem, ThumbnailItemPresentationInfo>();

            //Initialize the thumbnail view presentation info.
            ThumbnailViewPresentationInfo presentationInfo = args.PresenatationInfo as ThumbnailViewPresentationInfo;
            if (presentationInfo == null) {
                return;
            }
            // The dictionary is attached before the early exits, so items from an earlier layout
            // never linger.
            presentationInfo.ThumbnailItemPresentationInfos = itemPresentationInfos;


            //Retrieve the display margin.
            Padding innerMargin = thumbnailView.InnerDisplayMargin;

            //Retrieve the viewing rectangle
            int height = thumbnailView.ThumbnailViewRectangle.Height;

            //The drawing region's height is the ThumbnailViewRectangle's height minus the vertical inner margin.
            Size thumbnailItemAreaSize = GetThumbnailItemAreaSize(height, innerMargin.Vertical);

            presentationInfo.ThumbnailItemSize = thumbnailItemAreaSize;

            Size thumbnailItemDistance = thumbnailView.ThumbnailItemDistance;

            //Initialize the thumbnail item's matrix.
            presentationInfo.ThumbnailItemMatrix = new ThumbnailItem[1][];
            // The single matrix row is sized to Items.Count. Null items are skipped, so the
            // trailing slots stay null.
            presentationInfo.ThumbnailItemMatrix[0] = new ThumbnailItem[thumbnailView.Items.Count];

            // With no items, the display region is empty and scrolling is reset to the origin.
            if (thumbnailItems.Count == 0) {
                presentationInfo.ThumbnailDisplayRegionSize = Size.Empty;
                presentationInfo.ScrollPosition.X = 0;
                presentationInfo.ScrollPosition.Y = 0;
                return;
            }

            //Calculate the coordinates of each thumbnail item's rectangle(including the thumbnail and the thumbnail name...).
            int y = innerMargin.Top;
            int x = innerMargin.Left;
            int itemIndex = 0;
            foreach (ThumbnailItem thumbnailItem in thumbnailItems) {
                if (thumbnailItem == null) {
                    continue;
                }

                //We have to make the thumbnail item consistent with the thumbnail view - we need to maintain a distance between
                //the items. 
                Rectangle thumbnailItemArea = new Rectangle(x, y, thumbnailItemAreaSize.Width, thumbnailItemAreaSize.Height);
                ThumbnailItemPresentationInfo itemPresentationInfo = new ThumbnailItemPresentationInfo();
                ArrangeThumbnailComponents(thumbnailView, thumbnailItem, thumbnailItemArea, itemPresentationInfo);
                itemPresentationInfos[thumbnailItem] = itemPresentationInfo;

                //Store the thumbnail item to the matrix.
                presentationInfo.ThumbnailItemMatrix[0][itemIndex++] = thumbnailItem;

                // Uses the item's width after ArrangeThumbnailComponents, which may have narrowed
                // it to fit the image. So items can have different widths.
                x += itemPresentationInfo.ThumbnailItemRectangle.Width + thumbnailItemDistance.Width;
            }
            // The last item's gap is replaced by the right margin. For example, margins of 10 and
            // 10, two 80-pixel items and a 6-pixel gap give 10 + 80 + 6 + 80 + 10 = 186.
            x += innerMargin.Right - thumbnailItemDistance.Width;

            presentationInfo.ThumbnailDisplayRegionSize = new Size(x, height);
            // The order matters: the max scroll is clamped first, then the result is raised to 0.
            // When the content is narrower than the view, x - Width is negative, so the scroll
            // ends up at 0.
            presentationInfo.ScrollPosition.X = Math.Min(x - thumbnailView.Width, presentationInfo.ScrollPosition.X);  //The horizontal scroll bar should never exceed the maximum.
            presentationInfo.ScrollPosition.X = Math.Max(0, presentationInfo.ScrollPosition.X); //The horizontal scroll bar should never go below 0.
            presentationInfo.ScrollPosition.Y = 0;
        }

        /// <summary>
        /// Shrinks the item area by the room needed for the selection rectangle and focus
        /// rectangle, which gives the wrapper. The item is narrowed when the scaled image is
        /// narrower than the wrapper, but never widened.
        /// </summary>
        private static void ArrangeThumbnailComponents(ThumbnailViewBase thumbnailView, ThumbnailItem thumbnailItem, Rectangle thumbnailItemArea, ThumbnailItemPresentationInfo itemPresentationInfo) {
            //Calculate the bound for the thumbnail.

            //The thumbnailWrapper is the rectangle that wraps the thumbnail.
            //We have to resize the thumbnailWrapper in order to retrieve a complete image -
            //or the image will be drawn into that wrapper might exceeds its boundary.
            int resizeValue = 0;
            if (thumbnailView.SelectionRectangleStyle == ThumbnailSelectionRectangleStyle.AroundItemCell) {
                resizeValue += ThumbnailSelectionDistance + SelectionRectangleBorderWeight;
            }
            if (thumbnailView.ShowFocusedRectangle) {
                resizeValue += SelectionFocusDistance;
            }
            Rectangle thumbnailWrapperRect = new Rectangle(
                thumbnailItemArea.Left + resizeValue,
                thumbnailItemArea.Top + resizeValue,
                thumbnailItemArea.Width - 2 * resizeValue,
                thumbnailItemArea.Height - 2 * resizeValue
            );

            //Make the thumbnail item consistent with the thumbnail, for example, if the thumbnail item is an
            //image with a width exceeds 4/3, we then need to resize the item's rectangle so as to make the
            //thumbnail item's image rendering complete.
            try {
                // A missing image or a failed GetThumbnail call throws here. The exception is
                // swallowed, so the full-width wrapper is kept.
                Image image = thumbnailItem.GetThumbnail(thumbnailWrapperRect.Size);
                Rectangle thumbnailRect = RectangleUtilities.CenterPlaceRectangle(
                    thumbnailWrapperRect,
                    image.Size,
                    true
                );

                if (thumbnailRect.Width < thumbnailWrapperRect.Width ) {
                    int disparity = thumbnailWrapperRect.Width - thumbnailRect.Width;
                    thumbnailWrapperRect.Width -= disparity;  //We must resize the wrapper in order to render a complete image.
                    thumbnailItemArea.Width -= disparity;
                }
            } catch(Exception) {
            }

            itemPresentationInfo.ThumbnailItemRectangle = thumbnailItemArea;
            itemPresentationInfo.ThumbnailWrapperRectangle = thumbnailWrapperRect;
            itemPresentationInfo.ThumbnailRectangle = thumbnailWrapperRect;
            itemPresentationInfo.NameRectangle = Rectangle.Empty;
        }

        /// <summary>
        /// Returns a square area. A margin larger than the height gives a negative size.
        /// </summary>
        private static Size GetThumbnailItemAreaSize(int clientHeight, int verticalMargin) {
            int drawingLength = clientHeight - verticalMargin;
            return new Size(drawingLength, drawingLength);
        }
	}
}
