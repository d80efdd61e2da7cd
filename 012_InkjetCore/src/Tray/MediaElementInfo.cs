namespace Inkjet.Core.Tray
{
    using System;
    using System.Drawing;
    using Inkjet.Core.Media;

    /// <summary>
    /// Media element info.
    /// </summary>
    public class MediaElementInfo : ObservableObject
    {
        /// <summary>
        /// Back field of MediaElement.
        /// </summary>
        private MediaElement m_MediaElement;

        /// <summary>
        /// The ThumbnailChanged handler given to the element; it reaches this object only
        /// through a weak reference.
        /// </summary>
        private readonly EventHandler m_ThumbnailChangedHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaElementInfo"/> class.
        /// </summary>
        /// <param name="element">The media element.</param>
        public MediaElementInfo(MediaElement element)
        {
            // The constructor subscribes to the element at once, so a null element is rejected
            // before that step.
            if (element == null)
            {
                throw new ArgumentNullException();
            }

            m_MediaElement = element;
            // The element's event holds this info object only weakly, so a discarded info is
            // collected while the element lives, and its finalizer then detaches the handler.
            var weakThis = new WeakReference(this);
            m_ThumbnailChangedHandler = (sender, e) => (weakThis.Target as MediaElementInfo)?.MediaElement_ThumbnailChanged(sender, e);
            m_MediaElement.ThumbnailChanged += m_ThumbnailChangedHandler;
        }

        /// <summary>
        /// Called when [thumbnail changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void MediaElement_ThumbnailChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("Thumbnail");
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="Inkjet.Core.Tray.MediaElementInfo"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposed">if set to <c>true</c> [is disposed].</param>
        private void Dispose(bool disposed)
        {
            // The finalizer is the only caller, and this detaches only from the element held at
            // that time.
            m_MediaElement.ThumbnailChanged -= m_ThumbnailChangedHandler;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="Inkjet.Core.Tray.MediaElementInfo"/> class.
        /// </summary>
        ~MediaElementInfo()
        {
            this.Dispose(false);
        }
        
        /// <summary>
        /// Source state changed event.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Gets or sets the media element
        /// </summary>
        /// <value>The MediaElement.</value>
        public MediaElement MediaElement
        {
            get
            {
                return this.m_MediaElement;
            }

            set
            {
                if (m_MediaElement != value)
                {
                    // Replacing the element moves the ThumbnailChanged subscription to the new element.
                    if (m_MediaElement != null)
                    {
                        m_MediaElement.ThumbnailChanged -= m_ThumbnailChangedHandler;
                    }

                    m_MediaElement = value;
                    if (m_MediaElement != null)
                    {
                        m_MediaElement.ThumbnailChanged += m_ThumbnailChangedHandler;
                    }

                    RaisePropertyChanged("MediaElement");
                    RaisePropertyChanged("Thumbnail");
                }
            }
        }

        /// <summary>
        /// Gets the thumbnail.
        /// </summary>
        /// <value>The thumbnail.</value>
        public Bitmap Thumbnail
        {
            get
            {
                // This reads through to the current element; a null element makes it throw.
                return m_MediaElement.Thumbnail;
            }
        }

        /// <summary>
        /// backfield of IsSelected
        /// </summary>
        private bool m_IsSelected;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }

            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    // StateChanged fires before PropertyChanged, so state listeners see the new
                    // value first.
                    this.OnStateChanged();
                    this.RaisePropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// backfield of IsDirty
        /// </summary>
        private bool m_IsDirty;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Inkjet.Core.Tray.MediaElementInfo"/> is dirty.
        /// </summary>
        /// <value><c>true</c> if dirty; otherwise, <c>false</c>.</value>
        public bool IsDirty
        {
            get
            {
                return m_IsDirty;
            }

            set
            {
                if (m_IsDirty != value)
                {
                    m_IsDirty = value;
                    // StateChanged fires before PropertyChanged here as well.
                    this.OnStateChanged();
                    this.RaisePropertyChanged("IsDirty");
                }
            }
        }

        /// <summary>
        /// Back field of IsSent.
        /// </summary>
        private bool m_IsSent;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sent.
        /// </summary>
        /// <value><c>true</c> if this instance is sent; otherwise, <c>false</c>.</value>
        public bool IsSent
        {
            get
            {
                return m_IsSent;
            }

            set
            {
                if (m_IsSent != value)
                {
                    m_IsSent = value;
                    // StateChanged fires before PropertyChanged here as well.
                    this.OnStateChanged();
                    this.RaisePropertyChanged("IsSent");
                }
            }
        }

        /// <summary>
        /// Called when [state changed].
        /// </summary>
        public void OnStateChanged()
        {
            // IsSelected, IsDirty and IsSent all share this one event, so handlers must read the
            // flags to learn what changed.
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }
    }
}
