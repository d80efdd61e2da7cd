/*
 * Maintains an ordered observable collection of MediaElementInfo wrappers, one per added
 * MediaElement. Each element links back to its wrapper through a WeakReference stored in its
 * Properties under "MediaElementInfoString". Selection and dirty state live on the wrappers, and
 * MediaElements, SelectedMediaElements and DirtyMediaElements are lazily built predicate views
 * over that one collection. Batch methods raise ChainOperationCount, keeping ChainOperation true
 * while they run. This suppresses the per-item overflow check in Add and Insert. Setters raise
 * their change event only when the value differs, and MultiSelect and AtLeastOneSelection also
 * correct the current selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Inkjet.Core.Media;

namespace Inkjet.Core.Tray
{
    public class MediaElementTray : IMediaElementTray
    {
        public event EventHandler MultiSelectChanged;
        public event EventHandler ChainOperationChanged;
        public event EventHandler SelectAllVisibleChanged;
        public event EventHandler RemoveVisibleChanged;
        public event EventHandler SelectAllEnableChanged;
        public event EventHandler TrayStatusTextFormatChanged;
        public event EventHandler AtLeastOneSelectionChanged;

        protected ObservableObjectCollection<MediaElementInfo> MediaElementInfoCollection => m_MediaElementInfoCollection;

        private readonly ObservableObjectCollection<MediaElementInfo> m_MediaElementInfoCollection =
            new ObservableObjectCollection<MediaElementInfo>();

        /// <summary>
        /// Throws InvalidOperationException for an element that never went through Add, Insert or
        /// Replace. Remove does not clear the Properties entry. For a removed element, this
        /// therefore returns the old wrapper while it is still alive, and null once the weak
        /// reference has lost it.
        /// </summary>
        internal static MediaElementInfo GetMediaElementInfo(MediaElement item)
        {
            if (!item.Properties.ContainsKey("MediaElementInfoString"))
                throw new InvalidOperationException();
            return (MediaElementInfo)((WeakReference)item.Properties["MediaElementInfoString"]).Target;
        }

        /// <summary>
        /// Each call makes a new wrapper. Adding the same element twice leaves two wrappers in the
        /// collection, and the element's property points only at the second.
        /// </summary>
        public virtual IMediaElementTray Add(MediaElement item)
        {
            if (item == null)
                throw new ArgumentNullException();

            var newItem = new MediaElementInfo(item);
            var weakRef = new WeakReference(newItem);
            item.Properties["MediaElementInfoString"] = weakRef;
            MediaElementInfoCollection.Add(newItem);
            
            // Inside a batch the check is deferred to the batch's end. Example: with MaxNumber 10,
            // the eleventh single Add raises OverFlowMaxNumber, but the element stays added.
            if (IsCapacityActive && !ChainOperation)
            {
                IsOverFlow();
            }

            return this;
        }

        public virtual IMediaElementTray AddRange(IEnumerable<MediaElement> items)
        {
            if (items == null)
                throw new ArgumentNullException();

            // Entering the batch sets ChainOperation, so each inner Add skips its own overflow
            // check, and the single check below covers the whole range.
            ChainOperationCount++;

            foreach (MediaElement item in items)
                Add(item);

            if (IsCapacityActive)
            {
                IsOverFlow();
            }
           
            ChainOperationCount--;
            
            return this;
        }


        public virtual IMediaElementTray Insert(MediaElement item, int index)
        {
            if (item == null)
                throw new ArgumentNullException();

            var newItem = new MediaElementInfo(item);
            item.Properties["MediaElementInfoString"] = new WeakReference(newItem);
            MediaElementInfoCollection.Insert(index, newItem);

            if (IsCapacityActive && !ChainOperation)
            {
                IsOverFlow();
            }

            return this;
        }

        public virtual IMediaElementTray InsertRange(IEnumerable<MediaElement> items, int index)
        {
            if (items == null)
                throw new ArgumentNullException();

            ChainOperationCount++;

            // The post-increment keeps the input order: items A and B inserted at index 2 land at
            // 2 and 3.
            foreach (MediaElement item in items)
                Insert(item, index++);

            if (IsCapacityActive)
            {
                IsOverFlow();
            }

            ChainOperationCount--;

            return this;
        }

        /// <summary>
        /// Puts newItem where oldItem stands, keeping its selected and dirty flags.
        /// </summary>
        public virtual void Replace(MediaElement newItem, MediaElement oldItem)
        {
            if (newItem == null || oldItem == null)
                throw new ArgumentNullException();

            MediaElementInfo oldInfo = GetMediaElementInfo(oldItem);
            // oldItem's Properties entry still points at the old wrapper afterwards. The new
            // wrapper takes the old one's exact slot through IndexOf.
            var newInfo = new MediaElementInfo(newItem) { IsSelected = oldInfo.IsSelected, IsDirty = oldInfo.IsDirty };
            newItem.Properties["MediaElementInfoString"] = new WeakReference(newInfo);
            MediaElementInfoCollection[MediaElementInfoCollection.IndexOf(oldInfo)] = newInfo;
        }

        public virtual void Remove(MediaElement item)
        {
            if (item == null)
                throw new ArgumentNullException();


            MediaElementInfoCollection.Remove(GetMediaElementInfo(item));

            // Keeps the AtLeastOneSelection rule after a removal. Example: removing the only
            // selected element of three selects whichever element is now at index 0.
            if (AtLeastOneSelection && SelectedMediaElements.Count == 0 && MediaElementInfoCollection.Count > 0)
            {
                MediaElementInfoCollection[0].IsSelected = true;
            }
        }

        public virtual void RemoveSelected()
        {
            if (SelectedMediaElements.Count <= 0)
                return;
            ChainOperationCount++;

            // The selection is copied first because each Remove changes the collection the
            // selection view is built from.
            var items = new List<MediaElement>(SelectedMediaElements);

            // Exposed through IsRemovingElement, so code reacting to the removals can tell them
            // apart from other changes.
            m_IsRemovingElement = true;

            foreach (MediaElement item in items)
                Remove(item);

            m_IsRemovingElement = false;

            ChainOperationCount--;
        }

        public virtual void RemoveAll()
        {
            ChainOperationCount++;

            m_IsRemovingElement = true;

            // Removes every wrapper in one call without touching the elements' Properties entries.
            // The AtLeastOneSelection rule has nothing left to select.
            MediaElementInfoCollection.ClearItems();

            m_IsRemovingElement = false;

            ChainOperationCount--;
        }

        /// <summary>
        /// Unlike RemoveSelected, this does not set IsRemovingElement.
        /// </summary>
        public virtual void RemoveRange(IEnumerable<MediaElement> items)
        {
            if (items == null)
                throw new ArgumentNullException();

            ChainOperationCount++;

            foreach (MediaElement item in items)
                Remove(item);

            ChainOperationCount--;
        }

        #region select

        public virtual void Select(MediaElement mediaElement)
        {
            // Returns early only when the element is the one SelectedMediaElement reports. In
            // single-select mode the previous selection is cleared before the new wrapper is
            // flagged.
            if (SelectedMediaElement == mediaElement)
                return;
            if (!MultiSelect && SelectedMediaElement != null)
                Deselect(SelectedMediaElement);

            var mediaElementInfo = GetMediaElementInfo(mediaElement);
            mediaElementInfo.IsSelected = true;
        }

        public virtual void SelectRange(IEnumerable<MediaElement> items)
        {
            ChainOperationCount++;
            // In single-select mode only the first item is selected and the rest are ignored.
            if (!MultiSelect)
            {
                foreach (MediaElement mediaElement in items)
                {
                    Select(mediaElement);
                    break;
                }
            }
            else
            {
                foreach (MediaElement mediaElement in items)
                    Select(mediaElement);
            }
            ChainOperationCount--;
        }

        /// <summary>
        /// Clears the selection first, then selects through SelectRange. In single-select mode,
        /// that leaves just the first element selected.
        /// </summary>
        public void SelectAll()
        {
            ChainOperationCount++;
            if (SelectedMediaElements.Count > 0)
            {
                DeselectAll();
            }
            SelectRange(MediaElements);
            ChainOperationCount--;
        }

        #endregion

        public virtual void Dirty(MediaElement item)
        {
            GetMediaElementInfo(item).IsDirty = true;
        }

        public virtual void Clean(MediaElement item)
        {
            GetMediaElementInfo(item).IsDirty = false;
        }

        /// <summary>
        /// Every element must have been added, or GetMediaElementInfo throws before anything moves.
        /// </summary>
        public virtual void Move(IEnumerable<MediaElement> items, int toPosition)
        {
            var mediaElements = new List<MediaElementInfo>();
            foreach (MediaElement item in items)
            {
                mediaElements.Add(GetMediaElementInfo(item));
            }
            MediaElementInfoCollection.Move(mediaElements, toPosition);
        }

        public virtual void Deselect(MediaElement item)
        {
            GetMediaElementInfo(item).IsSelected = false;
        }

        public virtual void DeselectAll()
        {
            ChainOperationCount++;
            // Copied so deselecting does not change the view while it is being enumerated.
            var items = new List<MediaElement>(SelectedMediaElements);
            foreach (MediaElement item in items)
                Deselect(item);
            ChainOperationCount--;
        }

        private void OnMultiSelectChanged()
        {
            // Copying the delegate to a local means a handler removed between the check and the
            // call cannot leave a null invocation; the other On methods follow the same pattern.
            var handler = MultiSelectChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);

            // Switching to single-select with several elements selected keeps only the last one in
            // the selection view. Example: with A, C and D selected, only D remains.
            if (!m_MultiSelect)
            {
                if (SelectedMediaElements.Count > 1)
                {
                    // The backing field is safe to use directly because the SelectedMediaElements
                    // read just above has created it.
                    MediaElement lastMediaElement = m_SelectedMediaElements[m_SelectedMediaElements.Count - 1];
                    DeselectAll();
                    Select(lastMediaElement);
                }
            }
        }

        private void OnChainOperationChanged()
        {
            var handler = ChainOperationChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnSelectAllVisibleChanged()
        {
            var handler = SelectAllVisibleChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnRemoveVisibleChanged()
        {
            var handler = RemoveVisibleChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnSelectAllEnableChanged()
        {
            var handler = SelectAllEnableChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);

        }

        private void OnTrayStatusTextFormatChanged()
        {
            var handler = TrayStatusTextFormatChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #region Object Members
        private IMediaElementCollection m_MediaElements;
        private IMediaElementCollection m_SelectedMediaElements;
        /// <summary>
        /// Backing field for DirtyMediaElements; the name stands as spelled.
        /// </summary>
        private IMediaElementCollection m_DrityMediaElements;
       
        private bool m_MultiSelect = true;
        /// <summary>
        /// Depth of nested batch calls; only transitions to and from zero change ChainOperation.
        /// </summary>
        private int m_ChainOperationCount;
        private bool m_ChainOperation;

        private bool m_SelectAllVisible;
        private bool m_SelectAllEnable = true;
        private bool m_RemoveVisible = true;

        private string m_TrayStatusTextFormat;

        private bool m_AtLeastOneSelection;
        private bool m_IsRemovingElement = false;


        /// <summary>
        /// With the default Int32.MaxValue, no int count can exceed the limit, so overflow is never
        /// reported until a smaller value is set.
        /// </summary>
        private int m_MaxNumber = Int32.MaxValue;

        private EventHandler m_OverFlowMaxNumber;


        /// <summary>
        /// Filter for the selection view: true only for wrappers flagged as selected.
        /// </summary>
        private bool SelectedMediaElementsPredicate(MediaElementInfo item)
        {
            if (item.IsSelected == false)
                return false;
            return true;
        }
        

        #endregion

        #region Object Properties

        public ObservableCollection<MediaElementInfo> ObservableElements => MediaElementInfoCollection;

        public IMediaElementCollection MediaElements
        {
            get
            {
                if (m_MediaElements == null)
                {
                    // The predicate accepts every wrapper, so this view lists all elements in
                    // collection order.
                    m_MediaElements = new MediaElementCollection(MediaElementInfoCollection, item => true);
                }
                return m_MediaElements;
            }
        }

        public IMediaElementCollection DirtyMediaElements
        {
            get
            {
                if (m_DrityMediaElements ==null)
                    m_DrityMediaElements = new MediaElementCollection(MediaElementInfoCollection, item => item.IsDirty);
                return m_DrityMediaElements;
            }
        }

        public IMediaElementCollection SelectedMediaElements
        {
            get
            {
                if (m_SelectedMediaElements == null)
                    m_SelectedMediaElements = new MediaElementCollection(MediaElementInfoCollection, SelectedMediaElementsPredicate);
                return m_SelectedMediaElements;
            }
        }

        /// <summary>
        /// First entry of the selection view, or null when nothing is selected.
        /// </summary>
        public MediaElement SelectedMediaElement => SelectedMediaElements.Count <= 0 ? null : SelectedMediaElements[0];
        

        public bool MultiSelect
        {
            get
            {
                return m_MultiSelect;
            }
            set
            {
                if (m_MultiSelect != value)
                {
                    m_MultiSelect = value;
                    OnMultiSelectChanged();
                }

            }
        }


        /// <summary>
        /// Set and cleared by ChainOperationCount around batch calls; while true, Add and Insert
        /// skip their overflow check.
        /// </summary>
        public bool ChainOperation
        {
            get
            {
                return m_ChainOperation;
            }
            set
            {
                if (m_ChainOperation != value)
                {
                    m_ChainOperation = value;
                    OnChainOperationChanged();
                }
            }
        }

        /// <summary>
        /// Nesting fires ChainOperationChanged once per outermost batch. Example: SelectAll goes
        /// 0→1 and sets ChainOperation true, the nested SelectRange goes 1→2 and back with no
        /// change, and the final 1→0 sets it false.
        /// </summary>
        private int ChainOperationCount
        {
            get { return m_ChainOperationCount; }
            set
            {
                if (m_ChainOperationCount != value)
                {
                    if (m_ChainOperationCount != 0 && value == 0)
                        ChainOperation = false;
                    else if (m_ChainOperationCount == 0 && value != 0)
                        ChainOperation = true;
                    m_ChainOperationCount = value;
                }
            }
        }

        public bool AtLeastOneSelection
        {
            get { return m_AtLeastOneSelection; }
            set
            {
                if (m_AtLeastOneSelection == value)
                    return;
                m_AtLeastOneSelection = value;
                OnAtLeastOneSelectionChanged();
            }
        }
        private void OnAtLeastOneSelectionChanged()
        {
            var handler = AtLeastOneSelectionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);

            // Turning the rule off, an empty tray or exactly one selection needs no correction.
            // The short-circuit order also means that both views were read, and so created,
            // whenever execution continues past this check.
            if (!AtLeastOneSelection ||
                MediaElements.Count == 0 ||
                SelectedMediaElements.Count == 1)
                return;
            // With nothing selected, the first element is selected. With several selected, only
            // the last one in the selection view is kept.
            if (m_SelectedMediaElements.Count < 1)
            {
                Select(m_MediaElements[0]);
                return;
            }
            MediaElement lastMediaElement = m_SelectedMediaElements[m_SelectedMediaElements.Count - 1];
            DeselectAll();
            Select(lastMediaElement);
        }

        public bool SelectAllVisible
        {
            get
            {
                return m_SelectAllVisible;
            }
            set
            {
                if (m_SelectAllVisible == value)
                    return;
                m_SelectAllVisible = value;
                OnSelectAllVisibleChanged();
            }
        }

        public bool RemoveVisible
        {
            get
            {
                return m_RemoveVisible;
            }
            set
            {
                if (m_RemoveVisible == value)
                    return;
                m_RemoveVisible = value;
                OnRemoveVisibleChanged();
            }
        }
        public bool SelectAllEnable
        {
            get
            {
                return m_SelectAllEnable;
            }
            set
            {
                if (m_SelectAllEnable == value)
                    return;
                m_SelectAllEnable = value;
                OnSelectAllEnableChanged();
            }
        }

        /// <summary>
        /// True only while RemoveSelected or RemoveAll is running, unless a caller sets it
        /// directly.
        /// </summary>
        public bool IsRemovingElement
        {
            get { return m_IsRemovingElement; }
            set { m_IsRemovingElement = value; }
        }
        public string TrayStatusTextFormat
        {
            get
            {
                return m_TrayStatusTextFormat;
            }
            set
            {
                if (m_TrayStatusTextFormat == value)
                    return;
                m_TrayStatusTextFormat = value;
                OnTrayStatusTextFormatChanged();
            }
        }


        /// <summary>
        /// While false, no add or insert checks the element count against MaxNumber.
        /// </summary>
        public bool IsCapacityActive { get; set; }


        /// <summary>
        /// Changing the limit does not re-check the current count; the next add or insert outside a
        /// batch does.
        /// </summary>
        public int MaxNumber
        {
            get { return m_MaxNumber; }
            set
            {
                m_MaxNumber = value; 
            }
        }

        #endregion

        #region Object Event
        

        /// <summary>
        /// Explicit accessors over a private delegate field, which lets IsOverFlow invoke the
        /// handlers directly.
        /// </summary>
        public event EventHandler OverFlowMaxNumber
        {
            add
            {
                m_OverFlowMaxNumber += value;
            }
            remove
            {
                m_OverFlowMaxNumber -= value;
            }
        }
        

        #endregion

        /// <summary>
        /// The comparison is strictly greater-than. Example: with MaxNumber 5, the event fires when
        /// a sixth element is present and on every later check above five. It only notifies, and no
        /// element is removed.
        /// </summary>
        private void IsOverFlow()
        {
            if (MediaElements.Count > m_MaxNumber &&
                m_OverFlowMaxNumber != null)
            {
                m_OverFlowMaxNumber(this, new EventArgs());
            }
        }
    }
}
