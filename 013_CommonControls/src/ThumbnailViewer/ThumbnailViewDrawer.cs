/*
 * Computes the layout of thumbnail items for a thumbnail view without drawing anything.
 * ArrangeThumbnailItems works out a uniform cell size and a column count from the view width. It
 * places each item, records its rectangles in a per-item ThumbnailItemPresentationInfo, and fills
 * a jagged row-by-column matrix of items. Finally it stores the total content height and clamps
 * the vertical scroll position. The normal mode flows items left to right and wraps. The
 * vertically equidistant mode stacks items in one column, each cell shortened to its thumbnail's
 * aspect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CommonControls.Utility;
using SelectionRectangleStyle = CommonControls.ThumbnailViewer.ThumbnailSelectionRectangleStyle;

namespace CommonControls.ThumbnailViewer
{
	public class ThumbnailViewDrawer : ThumbnailViewDrawerBase
	{
		
		protected override void ArrangeThumbnailItems(ThumbnailViewBase thumbnailView, PresentationArgs args)
		{
			Graphics graphics = args.Graphics;
			List<ThumbnailItem> itemToBeArranged = new List<ThumbnailItem>(thumbnailView.Items);
			IDictionary<ThumbnailItem, ThumbnailItemPresentationInfo> itemPresentationInfos = new Dictionary<ThumbnailItem, ThumbnailItemPresentationInfo>();
			ThumbnailViewPresentationInfo thumbnailViewPresentationInfo = args.PresenatationInfo as ThumbnailViewPresentationInfo;
			if (thumbnailViewPresentationInfo == null)
			{
				// Without the expected presentation info there is nowhere to store a layout, so
				// nothing is arranged.
				return;
			}

			// The new dictionary is attached before it is filled, replacing the layout from any
			// earlier call.
			thumbnailViewPresentationInfo.ThumbnailItemPresentationInfos = itemPresentationInfos;

			// The rounded height of "A" in the view's font is used as the height of a name line.
			int fontHeight = (int) Math.Round(graphics.MeasureString("A", thumbnailView.Font).Height);
			Size thumbnailItemAreaWidth = GetThumbnailItemAreaSize(thumbnailView, fontHeight);
			thumbnailViewPresentationInfo.ThumbnailItemSize = thumbnailItemAreaWidth;

			if(itemToBeArranged.Count == 0)
			{
				thumbnailViewPresentationInfo.ThumbnailItemMatrix = new ThumbnailItem[0][];
				thumbnailViewPresentationInfo.ThumbnailDisplayRegionSize = Size.Empty;
				thumbnailViewPresentationInfo.ScrollPosition.X = 0;
				thumbnailViewPresentationInfo.ScrollPosition.Y = 0;
				return;
			}

			Padding displayMargin = thumbnailView.InnerDisplayMargin;
			int displayRegionWidth = thumbnailView.ThumbnailViewRectangle.Width;
			// If not even one cell fits across, the matrix is empty, the region keeps its width
			// and gets a height of 0, and scrolling resets.
			if (displayMargin.Horizontal +thumbnailItemAreaWidth.Width >displayRegionWidth)
			{
				thumbnailViewPresentationInfo.ThumbnailItemMatrix = new ThumbnailItem[0][];
				thumbnailViewPresentationInfo.ThumbnailDisplayRegionSize = new Size(displayRegionWidth, 0);
				thumbnailViewPresentationInfo.ScrollPosition.X = 0;
				thumbnailViewPresentationInfo.ScrollPosition.Y = 0;
				return;
			}

			Size distance = thumbnailView.ThumbnailItemDistance;
			// For example, a width of 500, horizontal margins of 20, a gap of 10 and a cell width
			// of 110 give (500-20+10)/120 = 4 columns, which take 4*110+3*10 = 470 of the 480
			// available.
			int columns = (displayRegionWidth - displayMargin.Horizontal +distance.Width) / (thumbnailItemAreaWidth.Width + distance.Width);
			// A vertically equidistant view stacks every item in a single column.
			if (thumbnailView is ThumbnailView && (thumbnailView as ThumbnailView).IsVerticalEquiDistant)
			{
				columns = 1;
			}
			// This is ceiling division: 10 items in 4 columns give 13/4 = 3 rows.
			int rows = (thumbnailView.Items.Count + columns -1) / columns;
			thumbnailViewPresentationInfo.ThumbnailItemMatrix = new ThumbnailItem[rows][];
			for(int row =0; row <rows -1; row++)
			{
				thumbnailViewPresentationInfo.ThumbnailItemMatrix[row] = new ThumbnailItem[columns];
			}
			
			if(rows !=0)
			{
				// The last row holds the remainder: 10 - 4*2 = 2 items. Null items are counted
				// here but skipped below, so each one leaves an unset cell at the end.
				int elemetsOfLastRow = thumbnailView.Items.Count - columns * (rows -1);
				thumbnailViewPresentationInfo.ThumbnailItemMatrix[rows -1] = new ThumbnailItem[elemetsOfLastRow];
			}
			
			int y = displayMargin.Top;
			int x = displayMargin.Left;
			int currentRow = 0;
			int column = 0;

			if(thumbnailView is ThumbnailView && (thumbnailView as ThumbnailView).IsVerticalEquiDistant )
			{
				foreach (ThumbnailItem item in itemToBeArranged)
				{
					if (item != null)
					{
						if (x + thumbnailItemAreaWidth.Width + displayMargin.Right > displayRegionWidth)
						{
							y =displayMargin.Top;
							x = displayMargin.Left;
							currentRow++;
							column = 0;
						}

						// The cell starts at full size. The static ArrangeThumbnailComponents may
						// shorten it to match the thumbnail's aspect.
						Rectangle itemPresentationArea = new Rectangle(x, y, thumbnailItemAreaWidth.Width, thumbnailItemAreaWidth.Height);
						itemPresentationInfos[item] = new ThumbnailItemPresentationInfo();

						ArrangeThumbnailComponents(thumbnailView, item, itemPresentationArea, itemPresentationInfos[item]);

						// In this mode currentRow counts up on every item and column stays at 0, so
						// items fill the matrix down its first column.
						thumbnailViewPresentationInfo.ThumbnailItemMatrix[currentRow++][column] = item;
						// y advances by the possibly shortened height plus the gap, so differently
						// shaped items are separated by equal vertical spacing.
						y += itemPresentationInfos[item].ThumbnailItemRectangle.Height + distance.Height;
						
					}
    			}
			}
			else
			{
				foreach (ThumbnailItem item in itemToBeArranged)
				{
					if (item != null)
					{
        				// The wrap condition is equivalent to the column count above, so rows
        				// break after exactly that many cells.
        				if (x + thumbnailItemAreaWidth.Width + displayMargin.Right > displayRegionWidth)
        				{
        					y += thumbnailItemAreaWidth.Height + distance.Height;
        					x = displayMargin.Left;
							currentRow++;
							column = 0;
        				}

						Rectangle itemPresentationArea = new Rectangle(x, y, thumbnailItemAreaWidth.Width, thumbnailItemAreaWidth.Height);
						itemPresentationInfos[item] = new ThumbnailItemPresentationInfo();

						ArrangeThumbnailComponents(thumbnailView, itemPresentationArea, thumbnailView.ThumbnailSize, fontHeight, itemPresentationInfos[item]);

						thumbnailViewPresentationInfo.ThumbnailItemMatrix[currentRow][column++] = item;
						x += thumbnailItemAreaWidth.Width + distance.Width;
					}
    			}
				// After the last row, y becomes that row's bottom plus the bottom margin, which is
				// the full content height.
				y += thumbnailItemAreaWidth.Height + displayMargin.Bottom;
			}

			
			thumbnailViewPresentationInfo.ThumbnailDisplayRegionSize = new Size(displayRegionWidth, y);
			
			thumbnailViewPresentationInfo.ScrollPosition.X = 0;
			// The scroll position is clamped to [0, content height - view height]. With 900 of
			// content, a 400 view and an old position of 700, it becomes 500. With 300 of content,
			// it becomes 0.
			thumbnailViewPresentationInfo.ScrollPosition.Y = Math.Min(y - thumbnailView.Height, thumbnailViewPresentationInfo.ScrollPosition.Y);
			thumbnailViewPresentationInfo.ScrollPosition.Y = Math.Max(0, thumbnailViewPresentationInfo.ScrollPosition.Y);

		}
	

		/// <summary>
		/// Arrange thumbnail and name for ThumbnailView.
		/// </summary>
		/// <param name="thumbnailView"></param>
		/// <param name="thumbnailItemArea"></param>
		/// <param name="wrapperSize"></param>
		/// <param name="textHeight"></param>
		/// <param name="itemPresentationInfo"></param>
		private void ArrangeThumbnailComponents(ThumbnailViewBase thumbnailView, Rectangle thumbnailItemArea, Size wrapperSize, int textHeight, ThumbnailItemPresentationInfo itemPresentationInfo)
		{
			itemPresentationInfo.ThumbnailItemRectangle = thumbnailItemArea;
			int offset = 0;
			int mergeSpace = 0;
			int reflectionBorderSpace = 0;
			// Space is reserved around the thumbnail for the selection frame and border. Focus
			// style, a focused rectangle and a border of 2 give an offset of 8.
			if(thumbnailView.SelectionRectangleStyle == SelectionRectangleStyle.Focus)
			{
				offset += 5;
			}
			if(thumbnailView.ShowFocusedRectangle)
			{
				offset += 1;
			}
			if(thumbnailView.ShowThumbnailBorder)
			{
				offset += thumbnailView.ThumbnailBorderWidth;
				mergeSpace += thumbnailView.ThumbnailBorderWidth;
				reflectionBorderSpace += thumbnailView.ThumbnailBorderWidth;
			}

			// The wrapper is always ThumbnailSize, placed inside the cell at the computed offset.
			Rectangle wrapperArea = new Rectangle(thumbnailItemArea.Left + offset, thumbnailItemArea.Top + offset, wrapperSize.Width, wrapperSize.Height);

			itemPresentationInfo.ThumbnailWrapperRectangle = wrapperArea;
			itemPresentationInfo.ThumbnailRectangle = wrapperArea;
			if (thumbnailView.ShowName || thumbnailView.ShowIndex)
			{
				// The name sits under the wrapper, pushed down by the border width so it clears
				// the drawn border.
				itemPresentationInfo.NameRectangle = new Rectangle(wrapperArea.Left, wrapperArea.Bottom + mergeSpace , wrapperArea.Width, textHeight);
			}
			else
			{
				itemPresentationInfo.NameRectangle = Rectangle.Empty;
			}

			if(thumbnailView.ShowThumbnailReflection)
			{
				// The reflection starts at the same place as the name, with the view's
				// ReflectionHeight.
				itemPresentationInfo.ThumbnailReflectionRectangle = new Rectangle(wrapperArea.Left, wrapperArea.Bottom + reflectionBorderSpace, wrapperArea.Width, thumbnailView.ReflectionHeight);
			}
		}

		/// <summary>
		/// Arrange thumbnail and name for ThumbnailView.
		/// </summary>
		/// <param name="thumbnailView"></param>
		/// <param name="thumbnailItem"></param>
		/// <param name="thumbnailItemArea"></param>
		/// <param name="itemPresentationInfo"></param>
		private static void ArrangeThumbnailComponents(ThumbnailViewBase thumbnailView, ThumbnailItem thumbnailItem, Rectangle thumbnailItemArea, ThumbnailItemPresentationInfo itemPresentationInfo)
		{
			int offset = 0;
			if(thumbnailView.SelectionRectangleStyle == SelectionRectangleStyle.Focus)
			{
				offset += 5;
			}
			if(thumbnailView.ShowFocusedRectangle)
			{
				offset += 1;
			}
			
			// The thumbnail area is the cell shrunk by the offset on every side. A 120x120 cell
			// with an offset of 6 gives 108x108 at (+6, +6).
			Rectangle thumbnailRectangle = new Rectangle(thumbnailItemArea.Left + offset, thumbnailItemArea.Top + offset, thumbnailItemArea.Width -2 *offset, thumbnailItemArea.Height  -2*offset);

			try
			{
				// The item's thumbnail is fitted into that area. If the fitted height is shorter,
				// for example 81 instead of 108, both the thumbnail and the cell lose 27, while
				// the width is unchanged.
				Image thumbnail = thumbnailItem.GetThumbnail(thumbnailRectangle.Size);
				Rectangle adjustedThumbnailRectangle = RectangleUtilities.CenterPlaceRectangle(thumbnailRectangle, thumbnail.Size, true);
				if(adjustedThumbnailRectangle.Height < thumbnailRectangle.Height)
				{
					int offsetHeight = thumbnailRectangle.Height - adjustedThumbnailRectangle.Height;
					thumbnailRectangle.Height -= offsetHeight;
					thumbnailItemArea.Height -= offsetHeight ;
				}

			}
			catch (Exception)
			{
			}

			itemPresentationInfo.ThumbnailItemRectangle = thumbnailItemArea;

			itemPresentationInfo.ThumbnailWrapperRectangle = thumbnailRectangle;
			itemPresentationInfo.ThumbnailRectangle = thumbnailRectangle;
			// No name rectangle is laid out in this mode.
			itemPresentationInfo.NameRectangle = Rectangle.Empty;
		}

		private Size GetThumbnailItemAreaSize(ThumbnailViewBase thumbnailView, int textHeight)
		{
			int offset = 0;
			if(thumbnailView.SelectionRectangleStyle == SelectionRectangleStyle.Focus)
			{
				offset += 5;
			}
			if(thumbnailView.ShowFocusedRectangle)
			{
				offset += 1;
			}
			// Doubled to cover both sides. Focus style plus a focused rectangle give 6 per side,
			// so 12 in total.
			offset *= 2;

			Size thumbnailSize = thumbnailView.ThumbnailSize;
			if (thumbnailView.ShowThumbnailBorder)
			{
				// For example, a 100x80 thumbnail with a border of 2 grows to 104x84, and with the
				// offset of 12 the cell becomes 116x96.
				thumbnailSize.Width += thumbnailView.ThumbnailBorderWidth * 2;
				thumbnailSize.Height += thumbnailView.ThumbnailBorderWidth * 2;
			}
			int width = thumbnailSize.Width + offset;
			int height = thumbnailSize.Height + offset;
			int nameSpace =0;
			if(thumbnailView.ShowName || thumbnailView.ShowIndex)
			{
				// With names or indexes shown, 15-pixel text adds 20, making the cell 116x116.
				nameSpace = textHeight + 5;
			}
			
			if(thumbnailView.ShowThumbnailReflection)
			{
				// The reflection height replaces the name space rather than adding to it. A
				// reflection of 30 gives 116x126 whether or not names are shown.
				nameSpace = thumbnailView.ReflectionHeight;
			}
			height += nameSpace;

			return new Size(width, height);
		}

	}
}
