/*
 * Decides how mouse clicks, drag regions and explicit item lists change the selection of a
 * ThumbnailViewBase. A mouse-down on an unselected item adds it to the selection and records it in
 * m_LastMouseDownSelection. The matching mouse-up deselects the clicked item only when it was
 * already selected before that mouse-down, so a plain click toggles. When keyboard selection is
 * enabled, Shift is held and multi-selection is allowed, a mouse-down instead adds the inclusive
 * range from SelectionStartItem to the clicked item. Candidates are compared with
 * MaxSelectedNumber before anything is added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// Implements <c>IThumbnailSelector</c> interface with rule of selecting in HomeCenter.
    /// </summary>
    public class HomeCenterStyleThumbnailSelector : IThumbnailSelector
    {
        /// <summary>
        /// Holds the item clicked on mouse-down unless it was already selected, and is cleared on
        /// every mouse-up. This lets OnMouseUpHit tell a fresh selection apart from a click on a
        /// selected item.
        /// </summary>
        private ThumbnailItem m_LastMouseDownSelection;

        /// <inheritdoc/>
        public void OnMouseDownHit (ThumbnailViewBase thumbnailView, MouseButtons mouseButton, ThumbnailItem item)
        {
            if (thumbnailView == null)
            {
                return;
            }

            if (item == null)
            {
                // Clicking empty space only forgets the last hit; the selection is unchanged.
                m_LastMouseDownSelection = null;
                return;
            }

            bool keyboardSelectionInProgress = thumbnailView.EnableKeyboardSelection
                                               && thumbnailView.IsShiftKeyHolding;
            bool includingUnavailableItems = thumbnailView.EnableSelectingUnavailableItems;
            if (keyboardSelectionInProgress
                && thumbnailView.EnableMultiSelection)
            {

                int start = thumbnailView.Items.IndexOf (thumbnailView.SelectionStartItem);
                int end = thumbnailView.Items.IndexOf (item);
                // If the anchor is not in Items (IndexOf gives -1), the range starts at the
                // clicked item.
                if (start < 0)
                {
                    start = end;
                }
                int i = Math.Sign (end - start);
                // The step is +1 or -1. A zero difference becomes +1 so that a one-item range
                // still runs once.
                i = i == 0 ? 1 : i;
                // This moves end one step past the clicked index so the clicked item is included.
                // Anchor 2 and click 5 give step 1 and end 6, visiting 2, 3, 4 and 5. Anchor 4 and
                // click 1 visit 4, 3, 2 and 1.
                end += i;
                List<ThumbnailItem> selectionRange = new List<ThumbnailItem> ();
                for (int index = start; index != end; index += i)
                {
                    ThumbnailItem appearingItem = thumbnailView.Items[index];
                    if (!appearingItem.Selected)
                    {
                        if (includingUnavailableItems || appearingItem.Available)
                        {
                            selectionRange.Add (appearingItem);
                        }
                    }
                }

                // Only items not yet selected count against the limit. If there are too many,
                // nothing in the range is selected.
                if (selectionRange.Count > thumbnailView.MaxSelectedNumber)
                {
                    thumbnailView.OverSelectMaxNumber ();
                    return;
                }

                if (selectionRange.Count != 0)
                {
                    thumbnailView.SelectedItems.AddRange (selectionRange);
                }

                // SelectionStartItem is left alone, so further Shift clicks extend from the same
                // anchor.
                m_LastMouseDownSelection = item;
                return;
            }

            if (item.Selected)
            {
                // Leaving this null lets the following mouse-up deselect the already selected
                // item.
                m_LastMouseDownSelection = null;
                thumbnailView.SelectionStartItem = item;
                return;
            }

            if (includingUnavailableItems || item.Available)
            {
                // A limit below 1 blocks selecting by click, and the anchor stays where it was.
                if (thumbnailView.MaxSelectedNumber < 1)
                {
                    thumbnailView.OverSelectMaxNumber ();
                    return;
                }

                // Other selected items stay selected; plain clicks add to the selection.
                item.Selected = true;
            }

            // This also runs for an unavailable item that was not selected, so that item still
            // becomes the anchor.
            m_LastMouseDownSelection = item;
            thumbnailView.SelectionStartItem = item;
        }

        /// <inheritdoc/>
        public void OnMouseUpHit (ThumbnailViewBase thumbnailView, MouseButtons mouseButton, ThumbnailItem item)
        {
            if (thumbnailView == null)
            {
                return;
            }

            if (item == null)
            {
                return;
            }

            bool keyboardSelectionInProgress = thumbnailView.EnableKeyboardSelection
                                               && thumbnailView.IsShiftKeyHolding;
            if (!keyboardSelectionInProgress)
            {
                if (thumbnailView.EnableDeselection)
                {
                    if (item != m_LastMouseDownSelection)
                    {
                        // When the view reports at least one selected item and this is the only
                        // one, the item stays selected.
                        if (!thumbnailView.AtLeastOneSelectedItem || thumbnailView.SelectedItems.Count != 1)
                        {
                            item.Selected = false;
                        }
                    }
                }
            }

            // Reset on every mouse-up, so the next click starts fresh.
            m_LastMouseDownSelection = null;
        }

        /// <inheritdoc/>
        public void OnRegionSelection (ThumbnailViewBase thumbnailView, IList<ThumbnailItem> items)
        {
            if (thumbnailView == null)
            {
                return;
            }

            if (items == null)
            {
                return;
            }

            List<ThumbnailItem> itemsToSelect = new List<ThumbnailItem> ();
            List<ThumbnailItem> itemsToDeselect = new List<ThumbnailItem> ();
            foreach (var item in items)
            {
                if (!item.Selected)
                {
                    itemsToSelect.Add (item);
                }
            }

            // Items picked up earlier in this drag but now outside the region are deselected,
            // unless they were already selected before the drag started.
            foreach (var item in thumbnailView.PreviousDraggingSelectedItems)
            {
                if (!items.Contains (item) &&
                    !thumbnailView.ItemsSelectedBeforeRegionSelection.Contains (item))
                {
                    itemsToDeselect.Add (item);
                }
            }

            if (!thumbnailView.EnableSelectingUnavailableItems)
            {
                for (int i = 0; i < itemsToSelect.Count; i++)
                {
                    ThumbnailItem item = itemsToSelect[i];
                    // Region selection also skips items whose thumbnail has not loaded yet.
                    if (!item.Available || !item.ThumbnailLoaded)
                    {
                        itemsToSelect.RemoveAt (i);
                        // Step back after RemoveAt so the element that shifted into slot i is also
                        // checked.
                        i--;
                    }
                }
            }

            // Over the limit, neither the additions nor the pending deselections are applied.
            if (itemsToSelect.Count > thumbnailView.MaxSelectedNumber)
            {
                thumbnailView.OverSelectMaxNumber ();
                return;
            }

            if (itemsToSelect.Count != 0)
            {
                thumbnailView.SelectedItems.AddRange (itemsToSelect);
            }

            if (itemsToDeselect.Count != 0)
            {
                thumbnailView.SelectedItems.RemoveRange (itemsToDeselect);
            }
        }

        /// <inheritdoc/>
        public void SelectItems (ThumbnailViewBase thumbnailView, IList<ThumbnailItem> items)
        {
            if (thumbnailView == null)
            {
                return;
            }

            if (items == null)
            {
                return;
            }

            if (items.Count == 0)
            {
                return;
            }

            // Unlike region selection, each listed item is toggled: unselected items are selected
            // and selected items are deselected.
            List<ThumbnailItem> itemsToSelect = new List<ThumbnailItem> ();
            List<ThumbnailItem> itemsToDeselect = new List<ThumbnailItem> ();
            foreach (var item in items)
            {
                if (!item.Selected)
                {
                    itemsToSelect.Add (item);
                }
                else
                {
                    itemsToDeselect.Add (item);
                }
            }

            if (!thumbnailView.EnableSelectingUnavailableItems)
            {
                for (int i = 0; i < itemsToSelect.Count; i++)
                {
                    ThumbnailItem item = itemsToSelect[i];
                    // Only availability is checked here, not ThumbnailLoaded.
                    if (!item.Available)
                    {
                        itemsToSelect.RemoveAt (i);
                        i--;
                    }
                }
            }

            if (itemsToSelect.Count > thumbnailView.MaxSelectedNumber)
            {
                // Over the limit, the call returns without calling OverSelectMaxNumber and without
                // deselecting anything.
                return;
            }

            if (itemsToSelect.Count != 0)
            {
                thumbnailView.SelectedItems.AddRange (itemsToSelect);
            }

            // Items are deselected only when the view allows deselection.
            if (thumbnailView.EnableDeselection && itemsToDeselect.Count != 0)
            {
                thumbnailView.SelectedItems.RemoveRange (itemsToDeselect);
            }
        }
    }
}
