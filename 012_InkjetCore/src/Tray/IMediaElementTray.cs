/*
 * Declares a tray of MediaElement items that exposes all, dirty and selected elements as separate
 * collections alongside an observable MediaElementInfo list. It also carries UI flags and
 * membership, selection, dirty-marking and capacity operations. Each flag has a matching change
 * event except IsRemovingElement.
 */
using System;
using System.Collections.Generic;
using Inkjet.Core.Media;
using System.Collections.ObjectModel;

namespace Inkjet.Core.Tray
{
    public interface IMediaElementTray
    {

        event EventHandler MultiSelectChanged;

        event EventHandler ChainOperationChanged;

        event EventHandler SelectAllVisibleChanged;

        event EventHandler RemoveVisibleChanged;

        event EventHandler SelectAllEnableChanged;

        event EventHandler TrayStatusTextFormatChanged;

        event EventHandler AtLeastOneSelectionChanged;

        ObservableCollection<MediaElementInfo> ObservableElements
        {
            get;
        }

        IMediaElementCollection MediaElements
        { get; }

        IMediaElementCollection DirtyMediaElements
        { get; }

        IMediaElementCollection SelectedMediaElements
        { get; }

        MediaElement SelectedMediaElement
        { get; }

        bool MultiSelect
        { get; set; }

        bool ChainOperation
        { get; set; }

        bool AtLeastOneSelection
        { get; set; }

        bool SelectAllVisible
        { get; set; }

        bool RemoveVisible
        { get; set; }

        bool SelectAllEnable
        { get; set; }

        bool IsRemovingElement
        { get; set; }

        string TrayStatusTextFormat
        { get; set; }

        /// <summary>
        /// Returns IMediaElementTray, so additions chain as tray.Add(a).Insert(b, 0); removal and
        /// selection methods return void and end a chain.
        /// </summary>
        IMediaElementTray Add(MediaElement item);

        IMediaElementTray AddRange(IEnumerable<MediaElement> items);

        IMediaElementTray Insert(MediaElement item, int index);

        IMediaElementTray InsertRange(IEnumerable<MediaElement> items, int index);

        void Remove(MediaElement item);

        void RemoveRange(IEnumerable<MediaElement> items);

        void RemoveSelected();
        void RemoveAll();

        void Select(MediaElement item);

        void SelectRange(IEnumerable<MediaElement> items);

        void SelectAll();

        void Deselect(MediaElement item);

        void DeselectAll();

        void Dirty(MediaElement item);

        void Clean(MediaElement item);

        /// <summary>
        /// The new item comes first and the old one second; both are MediaElement, so swapped
        /// arguments still compile.
        /// </summary>
        void Replace(MediaElement newItem, MediaElement oldItem);

        void Move(IEnumerable<MediaElement> items, int toPosition);

        /// <summary>
        /// IsCapacityActive, MaxNumber and OverFlowMaxNumber sit together as a group; whether Add
        /// rejects or accepts items past MaxNumber is left to the implementation.
        /// </summary>
        bool IsCapacityActive { get; set; }
        int MaxNumber { get; set; }
        event EventHandler OverFlowMaxNumber;
    }
}
