/*
 * Keeps a live subset of a source media file collection. Files that pass the predicate are held in
 * the inherited m_MediaFiles list. The source's CollectionChanged event and each file's
 * PropertyChanged event keep that subset up to date. Every source file is subscribed and tracked,
 * whether or not it passes, so a later property change can move it in or out. Replace and Move
 * actions, and both Reset overloads, rebuild the subset from the whole source and raise a single
 * Reset notification.
 */
namespace Inkjet.Browse.Models
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Collections.Generic;
    using Inkjet.Core;
    using Inkjet.Core.Media;

    internal class FilteredMediaFileCollection : MediaFileCollectionBase
    {
        private IMediaFileCollection m_FileCollection;
        private readonly Predicate<MediaFile> m_Predicate;
        /// <summary>
        /// Holds every file this instance has subscribed to. Reset can then unsubscribe exactly
        /// those files, even after the source's contents have changed.
        /// </summary>
        private readonly HashSet<MediaFile> m_Watched = new HashSet<MediaFile>();

        public FilteredMediaFileCollection(IMediaFileCollection files, Predicate<MediaFile> filter)
        {
            m_FileCollection = files;
            m_Predicate = filter;

            if (m_FileCollection != null)
            {
                this.Initialize();
            }
        }

        /// <summary>
        /// Each file is subscribed before the predicate is tested, so a file that fails now is
        /// still watched. The collection handler is attached last, after the initial pass.
        /// </summary>
        private void Initialize()
        {
            foreach (MediaFile mF in m_FileCollection)
            {
                mF.PropertyChanged += this.MediaFile_PropertyChanged;
                m_Watched.Add(mF);

                if (m_Predicate(mF))
                {
                    m_MediaFiles.Add(mF);
                }
            }

            m_FileCollection.CollectionChanged += this.FileCollection_CollectionChanged;
        }

        /// <summary>
        /// Re-runs the predicate for the changed file. A member that no longer passes is removed, a
        /// non-member that now passes is added, and a file whose membership is unchanged is left
        /// alone.
        /// </summary>
        void MediaFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            MediaFile mf = sender as MediaFile;

            if (m_MediaFiles.Contains(mf))
            {
                if (!m_Predicate(mf))
                {
                    this.Remove(mf);
                }
            }
            else
            {
                if (m_Predicate(mf))
                {
                    this.Add(mf);
                }
            }
        }

        /// <summary>
        /// A null argument throws before any state changes. The old source is unsubscribed using
        /// its current contents, the new one is stored, and the parameterless Reset then rebuilds
        /// from it.
        /// </summary>
        public void Reset(IMediaFileCollection fileCollection)
        {
            if (fileCollection == null)
            {
                throw new ArgumentNullException();
            }

            if (m_FileCollection != null)
            {
                m_FileCollection.CollectionChanged -= this.FileCollection_CollectionChanged;

                foreach (MediaFile mediaFile in m_FileCollection)
                {
                    mediaFile.PropertyChanged -= this.MediaFile_PropertyChanged;
                }
            }

            m_FileCollection = fileCollection;

            this.Reset();
        }

        void FileCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only passing files are gathered, so the whole batch goes into one AddRange
                    // call. e.NewStartingIndex is the index in the source and is passed on as is.
                    List<MediaFile> files = new List<MediaFile>(e.NewItems.Count);
                    foreach (MediaFile mf in e.NewItems)
                    {
                        mf.PropertyChanged += this.MediaFile_PropertyChanged;
                        m_Watched.Add(mf);

                        if (m_Predicate(mf))
                        {
                            files.Add(mf);
                        }
                    }

                    if (files.Count > 0)
                    {
                        this.AddRange(files, e.NewStartingIndex);
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Removed files are unsubscribed and dropped from m_Watched whether or not
                    // they had passed the filter.
                    foreach (MediaFile mf in e.OldItems)
                    {
                        mf.PropertyChanged -= this.MediaFile_PropertyChanged;
                        m_Watched.Remove(mf);
                    }

                    // All removed items are passed here, including ones that were never in the
                    // filtered list.
                    this.RemoveRange(e.OldItems);
                    break;

                default:

                    // for replace/move reset.
                    this.Reset();
                    break;
            }
        }

        public void Reset()
        {
            // The filtered list is emptied first, and the single Reset notification is raised only
            // after the rebuild finishes.
            m_MediaFiles.Clear();

            if (m_FileCollection != null)
            {
                m_FileCollection.CollectionChanged -= this.FileCollection_CollectionChanged;

                // Unsubscribes by m_Watched rather than by the source's contents, which may
                // already differ from what was subscribed.
                foreach (MediaFile mediaFile in m_Watched)
                {
                    mediaFile.PropertyChanged -= this.MediaFile_PropertyChanged;
                }
            }

            m_Watched.Clear();
            this.Initialize();

            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
