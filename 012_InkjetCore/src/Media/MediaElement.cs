using System;
using System.Collections.Generic;
using System.Drawing;

namespace Inkjet.Core.Media
{
    /// <summary>
    /// Represents the media element notion used in this application.
    /// </summary>
    /// <remarks>
    /// The <see cref="MediaElement"/> provides the basic content, including its reference path name.
    /// </remarks>

    public abstract class MediaElement : ObservableObject, IVisibleItem, IDisposable
    {
        public const string InfoString = "MediaElementInfoString";

        #region Instance Fields

        private Bitmap m_Thumbnail;

        private IDictionary<string, object> m_Properties;
        #endregion 

        #region Thumbnail changed event

        /// <summary>
        /// Raised when <see cref="Thumbnail"/> is changed.
        /// </summary>
        public event EventHandler ThumbnailChanged = delegate { };

        #endregion

        #region MediaElement members

        /// <summary>
        /// Gets the element source.
        /// </summary>
        public IElementSource ElementSource
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates a thumbnail image for this element file.
        /// </summary>
        /// <param name="size">The size specification for the popup image when a mouse hovers over a thumbnail.</param>
        /// <returns>An 'Image' class instance.</returns>
        public abstract Bitmap CreateThumbnail(Size size, out double zoomRatio);

        /// <summary>
        /// Raise the <see cref="ThumbnailChanged"/> event.
        /// </summary>
        public void OnThumbnailChanged()
        {
            // ThumbnailChanged starts with an empty handler, so raising it needs no null check.
            ThumbnailChanged(this, EventArgs.Empty);
        }

        #region Fields

        private bool m_Available = true;

        /// <summary>
        /// Gets or sets the thumbnail size image created.
        /// </summary>
        public Bitmap Thumbnail
        {
            get { return m_Thumbnail; }
            set
            {
                // Raised only when the reference changes; the constructors set the field directly
                // and raise nothing.
                if (m_Thumbnail != value)
                {
                    m_Thumbnail = value;
                    OnThumbnailChanged();
                }
            }
        }

        /// <summary>
        /// Gets the media element's path name.
        /// </summary>
        public string Path
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets or sets the media element width.
        /// </summary>
        public int Width
        {
            get;
            // Not validated; any value is kept, the same for Height.
            set;
        }

        /// <summary>
        /// Gets or sets the media element height.
        /// </summary>
        public int Height
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the margin info for the media element.
        /// </summary>
        public Margin Margin
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the transform information for the media element.
        /// </summary>
        public Transform Transform
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the media element resolution.
        /// </summary>
        public int Resolution
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the buddy info for the media element.
        /// </summary>
        public IDictionary<string, object> Properties
        {
            get
            {
                if (m_Properties == null)
                {
                    // Created on first read, with room for ten entries.
                    m_Properties = new Dictionary<string, object>(10);
                }
                return m_Properties;
            }
        }

        /// <summary>
        /// Gets the name of the media element.
        /// </summary>
        public string Name
        {
            get;
            // Set only by subclasses; null until then.
            protected set;
        }

        /// <summary>
        /// Accepts a <see cref="MediaVisitor"/> to visit the current media element object.
        /// </summary>
        /// <param name="visitor">The visitor object to visit.</param>
        public virtual void Visit(MediaVisitor visitor)
        {
            // Calls the MediaElement overload; a subtype reaches its own overload only by
            // overriding this method.
            visitor.Visit(this);
        }

        /// <summary>
        /// Determines if two media elements are equivalent.
        /// </summary>
        /// <param name="obj">The other media element to compare.</param>
        /// <returns><c>true</c> if media elements are the same; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            bool result = false;

            MediaElement other = obj as MediaElement;
            if (other != null)
            {
                // Equal when Name and Path match as ordinal strings, so two elements with null
                // names and the same path are equal.
                if (this.Name == other.Name && this.Path == other.Path)
                    result = true;
            }
            return result;
        }

        public virtual T GetProperty<T>(string name, T defaultValue)
        {
            if (!Properties.ContainsKey(name))
            {
                return defaultValue;
            }
            // A missing name gives defaultValue; a stored value of another type throws
            // InvalidCastException, and a stored null throws for a value type T.
            return (T)Properties[name];
        }

        #endregion

        #endregion

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            // Runs from both Dispose and the finalizer and notifies the element source either way;
            // disposing only tells which path called.
            ElementSource.OnDispose(this);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~MediaElement()
        {
            Dispose(false);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaElement"/> class.
        /// </summary>
        public MediaElement() : this(string.Empty)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="MediaElement"/> class.
        /// </summary>
        /// <param name="path">The stored path name of a media element.</param>
        public MediaElement(string path)
            : this(path, ImageSource.Dummy)
        {
        }

        /// <summary>
        /// Dispose and Available call ElementSource, so it must not be null; the shorter
        /// constructors pass ImageSource.Dummy.
        /// </summary>
        public MediaElement(string path, IElementSource elementSource)
        {
            this.Path = path;
            this.ElementSource = elementSource;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaElement"/> class.
        /// </summary>
        /// <param name="path">The absolute path name of the the media element.</param>
        /// <param name="thumbnail">The bitmap image instance for the media file's thumbnail image display.</param>
        public MediaElement(string path, Bitmap thumbnail)
            : this(path, thumbnail, ImageSource.Dummy)
        {
        }

        public MediaElement(string path, Bitmap thumbnail, IElementSource elementSource)
        {
            this.Path = path;
            this.m_Thumbnail = thumbnail;
            this.ElementSource = elementSource;
        }

        #endregion

        public virtual bool Available
        {
            get
            {
                // Both the local flag and the element source must agree; setting true does not
                // make the element available if the source says otherwise.
                return m_Available && ElementSource.Available(this);
            }
            set
            {
                m_Available = value;
            }
        }
    }
}
