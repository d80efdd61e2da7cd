using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommonControls.ThumbnailViewer
{
    /// <summary>
    /// Selection rules like Windows Explorer: a plain click selects one item, Ctrl toggles items,
    /// Shift selects a range, and a rubber band can add to the existing selection.
    /// </summary>
    public class ExplorerStyleThumbnailSelector : IThumbnailSelector
    {
        private ThumbnailItem m_LastMouseDownSelection = null;

        public void OnMouseDownHit(ThumbnailViewBase thumbnailView, MouseButtons mouseButton, ThumbnailItem item)
        {
            if (thumbnailView == null)
            {
                return;
            }

            // Pressing on an item that is already selected leaves the selection alone until mouse
            // up, so a drag can start from a multi-selection.
            if (item == null || item.Selected)
            {
                m_LastMouseDownSelection = null;
                return;
            }

            var selectedItems = new List<ThumbnailItem>();
            selectedItems.Add(item);
            // The pressed item is remembered so mouse up can tell a fresh click from a click on an
            // item that was already selected.
            m_LastMouseDownSelection = item;

            this.SelectItems(thumbnailView, selectedItems);
        }

        public void OnMouseUpHit(ThumbnailViewBase thumbnailView, MouseButtons mouseButton, ThumbnailItem item)
        {
            if (thumbnailView == null)
            {
                return;
            }

            // Ctrl counts only when keyboard selection is enabled, and can come from the view's
            // own flag or from the live key state.
            var ctrlKeyHold = thumbnailView.EnableKeyboardSelection &&
                              (thumbnailView.IsCtrlKeyHolding ||
                               ((Control.ModifierKeys & Keys.Control) == Keys.Control));

            var selectedItems = new List<ThumbnailItem>();
            if (item != null && item.Selected)
            {
                // Ctrl-release on an item that was already selected passes it on so SelectItems
                // can toggle it off. A plain release on the item just pressed, or on an item that
                // was already selected, keeps it alone. In every other case an empty list is
                // passed, which clears the selection unless Ctrl is held.
                if (ctrlKeyHold
                    &&
                    m_LastMouseDownSelection != item)
                {
                    selectedItems.Add(item);
                }
                else if (!ctrlKeyHold
                    &&
                    (m_LastMouseDownSelection == item || m_LastMouseDownSelection == null))
                {
                    selectedItems.Add(item);
                }
            }

            this.SelectItems(thumbnailView, selectedItems);
        }

        public void OnRegionSelection(ThumbnailViewBase thumbnailView, IList<ThumbnailItem> items)
        {
            if (thumbnailView == null)
            {
                return;
            }

            if (items == null)
            {
                return;
            }

            // In single-selection mode only the last item in the band is kept, and the caller's
            // list is changed in place.
            if (!thumbnailView.EnableMultiSelection
                &&
                items.Count > 1)
            {
                var itemLast = items[items.Count - 1];
                items.Clear();
                items.Add(itemLast);
            }

            var ctrlKeyHold = thumbnailView.EnableKeyboardSelection &&
                              (thumbnailView.IsCtrlKeyHolding ||
                               ((Control.ModifierKeys & Keys.Control) == Keys.Control));
            var supportAppendSelection = ctrlKeyHold && thumbnailView.EnableMultiSelection;

            var selectedItems = new List<ThumbnailItem>(items);
            if (selectedItems.Count != 0)
            {
                // Note: If this operation is omitted, some subitems that are selected while the 
                // user dragging the mouse cannot be displayed as selected.
                thumbnailView.SelectionStartItem = selectedItems[0];
            }

            // With Ctrl, items that were selected before the drag and are inside the band get
            // toggled off, and those outside stay selected.
            if (supportAppendSelection)
            {
                var itemsReverseSelected = new List<ThumbnailItem>();
                foreach (var item in thumbnailView.ItemsSelectedBeforeRegionSelection)
                {
                    if (selectedItems.Contains(item))
                    {
                        itemsReverseSelected.Add(item);
                        selectedItems.Remove(item);
                    }
                    else
                    {
                        selectedItems.Add(item);
                    }
                }

                // Remove subitems that are previously selected by dragging mouse
                // but are no longer selected.
                foreach (var item in thumbnailView.PreviousDraggingSelectedItems)
                {
                    if (!selectedItems.Contains(item))
                    {
                        itemsReverseSelected.Add(item);
                    }
                }

                thumbnailView.SelectedItems.RemoveRange(itemsReverseSelected);
                thumbnailView.SelectedItems.AddRange(selectedItems);
            }
            else
            {
                thumbnailView.SelectedItems.Assign(selectedItems);
            }
        }

        public void SelectItems(ThumbnailViewBase thumbnailView, IList<ThumbnailItem> items)
        {
            if (thumbnailView == null)
            {
                return;
            }

            if (items == null)
            {
                return;
            }

            var ctrlKeyHold = thumbnailView.EnableKeyboardSelection &&
                              (thumbnailView.IsCtrlKeyHolding ||
                               ((Control.ModifierKeys & Keys.Control) == Keys.Control));
            var shiftKeyHold = thumbnailView.EnableKeyboardSelection &&
                               (thumbnailView.IsShiftKeyHolding ||
                                ((Control.ModifierKeys & Keys.Shift) == Keys.Shift));

            var supportAppendSelection = ctrlKeyHold;
            // A range needs Shift, exactly one clicked item and multi-selection enabled. If a
            // range is being selected, Ctrl does not toggle.
            var supportRangeSelection = shiftKeyHold && items.Count == 1 && thumbnailView.EnableMultiSelection;
            var supportReverseSelection = (!supportRangeSelection) && supportAppendSelection;

            // ctrl keyhold may set items count = 0
            if (items.Count == 0 && (!supportAppendSelection))
            {
                thumbnailView.SelectedItems.Clear();
                return;
            }

            if (items.Count == 0)
            {
                return;
            }

            // Single-selection mode keeps only the last item and ignores Ctrl and Shift.
            if (!thumbnailView.EnableMultiSelection)
            {
                var arrItemsSelected = new List<ThumbnailItem>();
                arrItemsSelected.Add(items[items.Count - 1]);

                thumbnailView.SelectedItems.Assign(arrItemsSelected);
                return;
            }

            var itemsSelected = new List<ThumbnailItem>(items);
            if (supportRangeSelection)
            {
                // The range includes both ends and may run backwards. For example, with the anchor
                // at 5 and the click at 2, the step is -1 and the loop stop is 1, so items 5, 4, 3
                // and 2 are selected. If the anchor is missing from Items, the range starts from
                // the clicked item.
                var indexOfSelStartItem = thumbnailView.Items.IndexOf(thumbnailView.SelectionStartItem);
                var indexOfCurItem = thumbnailView.Items.IndexOf(items[0]);
                if (indexOfSelStartItem < 0)
                {
                    indexOfSelStartItem = indexOfCurItem;
                }
                var incDirection = indexOfSelStartItem != indexOfCurItem ?
                                        Math.Sign(indexOfCurItem - indexOfSelStartItem) :
                                        1;
                // The end is moved one step past the clicked item, so the loop condition i != end
                // includes the clicked item.
                indexOfCurItem += incDirection; // Note: Make indexOfCurItem reverse after the increment
                itemsSelected.Clear();
                for (var i = indexOfSelStartItem; i != indexOfCurItem; i += incDirection)
                {
                    itemsSelected.Add(thumbnailView.Items[i]);
                }
            }
            else if (itemsSelected.Count != 0)
            {
                // Note: If this operation is omitted, some subitems that are selected while the 
                // user dragging the mouse cannot be displayed as selected.
                thumbnailView.SelectionStartItem = itemsSelected[0];
            }

            if (supportAppendSelection)
            {
                // A Ctrl-click toggles: items that are already selected are taken out, and the
                // rest are added.
                if (supportReverseSelection)
                {
                    var itemsReverseSelected = new List<ThumbnailItem>();
                    foreach (var item in items)
                    {
                        if (item.Selected)
                        {
                            itemsReverseSelected.Add(item);
                            itemsSelected.Remove(item);
                        }
                    }

                    thumbnailView.SelectedItems.RemoveRange(itemsReverseSelected);
                }

                thumbnailView.SelectedItems.AddRange(itemsSelected);
            }
            else
            {
                thumbnailView.SelectedItems.Assign(itemsSelected);
            }
        }
    }
}
