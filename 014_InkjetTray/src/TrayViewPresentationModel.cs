using System;
using System.Collections.Specialized;
using Inkjet.Core;
using Inkjet.Core.Media;
using Inkjet.Core.Tray;

namespace Inkjet.Tray
{
    /// <summary>
    /// State of one tray view, kept from its IMediaElementTray: the selection text, what the
    /// select/remove menus may do, and the commands behind them. Each property change is raised
    /// under the property's name, which the view switches on.
    /// </summary>
    public class TrayViewPresentationModel : ObservableObject
    {
        private readonly IMediaElementTray m_MediaElementTray;
        private readonly SourceMediaType m_TrayMediaType;
        private string m_Text = string.Empty;
        private bool m_IsAllSelected;
        private bool m_CheckBoxSelectAll;
        private bool m_CheckBoxSelectAllVisible;
        private bool m_RemoveMenuEnable;
        private bool m_RemoveMenuVisible;
        private bool m_RemoveAllEnable;
        private bool m_RemoveSelectedEnable;
        private bool m_SelectAllEnable;
        private bool m_DeselectEnable;
        private bool m_DeselectAllEnable;
        private bool m_MultiSelect;

        public event NotifyCollectionChangedEventHandler CollectionChangedEvent;

        public TrayViewPresentationModel(IMediaElementTray mediaElementTray, SourceMediaType trayMediaType)
        {
            m_MediaElementTray = mediaElementTray;
            m_TrayMediaType = trayMediaType;

            RemoveAllCommand = new DelegateCommand<object>(p => m_MediaElementTray.RemoveAll());
            RemoveSelectedCommand = new DelegateCommand<object>(p => m_MediaElementTray.RemoveSelected());
            SelectAllCommand = new DelegateCommand<object>(p => m_MediaElementTray.SelectAll());

            m_MediaElementTray.MediaElements.CollectionChanged += MediaElements_CollectionChanged;
            m_MediaElementTray.SelectedMediaElements.CollectionChanged += SelectedMediaElements_CollectionChanged;
            m_MediaElementTray.ChainOperationChanged += (s, e) => Update();
            m_MediaElementTray.MultiSelectChanged += (s, e) => Update();
            m_MediaElementTray.SelectAllVisibleChanged += (s, e) => Update();
            m_MediaElementTray.RemoveVisibleChanged += (s, e) => Update();
            m_MediaElementTray.SelectAllEnableChanged += (s, e) => Update();
            m_MediaElementTray.TrayStatusTextFormatChanged += (s, e) => Update();
            // This name is raised straight to the view without Update, so it is raised even while
            // a chain operation runs.
            m_MediaElementTray.AtLeastOneSelectionChanged += (s, e) => RaisePropertyChanged("AtLeastOneSelection");

            // The fields start at false or empty and Set raises only on change, so this first pass
            // raises events only for states that differ from those defaults.
            Update();
        }

        public IMediaElementTray MediaElementTray { get { return m_MediaElementTray; } }

        public SourceMediaType TrayMediaType { get { return m_TrayMediaType; } }

        public DelegateCommand<object> RemoveAllCommand { get; private set; }

        public DelegateCommand<object> RemoveSelectedCommand { get; private set; }

        public DelegateCommand<object> SelectAllCommand { get; private set; }

        public string Text { get { return m_Text; } private set { Set(ref m_Text, value, "Text"); } }

        public bool IsAllSelected { get { return m_IsAllSelected; } private set { Set(ref m_IsAllSelected, value, "IsAllSelected"); } }

        public bool CheckBoxSelectAll { get { return m_CheckBoxSelectAll; } private set { Set(ref m_CheckBoxSelectAll, value, "CheckBoxSelectAll"); } }

        public bool CheckBoxSelectAllVisible { get { return m_CheckBoxSelectAllVisible; } private set { Set(ref m_CheckBoxSelectAllVisible, value, "CheckBoxSelectAllVisible"); } }

        public bool RemoveMenuEnable { get { return m_RemoveMenuEnable; } private set { Set(ref m_RemoveMenuEnable, value, "RemoveMenuEnable"); } }

        public bool RemoveMenuVisible { get { return m_RemoveMenuVisible; } private set { Set(ref m_RemoveMenuVisible, value, "RemoveMenuVisible"); } }

        public bool RemoveAllEnable { get { return m_RemoveAllEnable; } private set { Set(ref m_RemoveAllEnable, value, "RemoveAllEnable"); } }

        public bool RemoveSelectedEnable { get { return m_RemoveSelectedEnable; } private set { Set(ref m_RemoveSelectedEnable, value, "RemoveSelectedEnable"); } }

        public bool SelectAllEnable { get { return m_SelectAllEnable; } private set { Set(ref m_SelectAllEnable, value, "SelectAllEnable"); } }

        public bool DeselectEnable { get { return m_DeselectEnable; } private set { Set(ref m_DeselectEnable, value, "DeselectEnable"); } }

        public bool DeselectAllEnable { get { return m_DeselectAllEnable; } private set { Set(ref m_DeselectAllEnable, value, "DeselectAllEnable"); } }

        public bool MultiSelect { get { return m_MultiSelect; } private set { Set(ref m_MultiSelect, value, "MultiSelect"); } }

        private void Set<T>(ref T field, T value, string name)
        {
            // Events are raised only on a real change. Object.Equals also compares two null
            // strings as equal.
            if (!Equals(field, value))
            {
                field = value;
                RaisePropertyChanged(name);
            }
        }

        private void MediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The collection change is forwarded before Update runs, so listeners of
            // CollectionChangedEvent still see the previous enable and text states.
            NotifyCollectionChangedEventHandler handler = CollectionChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
            Update();
        }

        private void SelectedMediaElements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Recomputes every state from the tray; nothing is recomputed while a chain operation runs.
        /// </summary>
        private void Update()
        {
            // During a chain operation all recomputation is skipped. ChainOperationChanged calls
            // Update again, so the state catches up in one pass when the operation ends.
            if (m_MediaElementTray.ChainOperation)
            {
                return;
            }

            int count = m_MediaElementTray.MediaElements.Count;
            int selected = m_MediaElementTray.SelectedMediaElements.Count;

            // The order of these assignments is the order in which the view receives the change
            // events.
            MultiSelect = m_MediaElementTray.MultiSelect;
            // The count check keeps an empty tray from counting as all selected, since 0 == 0.
            IsAllSelected = count > 0 && selected == count;
            CheckBoxSelectAll = IsAllSelected;
            CheckBoxSelectAllVisible = m_MediaElementTray.SelectAllVisible;
            RemoveMenuVisible = m_MediaElementTray.RemoveVisible;
            RemoveAllEnable = count > 0;
            RemoveSelectedEnable = selected > 0;
            RemoveMenuEnable = count > 0;
            // With 5 elements, 3 selected and SelectAllEnable set this is true. With all 5
            // selected, or with an empty tray, it is false.
            SelectAllEnable = m_MediaElementTray.SelectAllEnable && count > 0 && selected < count;
            DeselectEnable = selected > 0;
            DeselectAllEnable = selected > 0;

            string format = m_MediaElementTray.TrayStatusTextFormat;
            // The format gets the selected count as {0} and the total as {1}. For example, "{0} of
            // {1}" with 3 and 12 gives "3 of 12". A null or empty format leaves the text empty.
            Text = string.IsNullOrEmpty(format) ? string.Empty : string.Format(format, selected, count);
        }
    }
}
