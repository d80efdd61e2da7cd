namespace Inkjet.Core.Regions
{
    using System;

    /// <summary>
    /// Indicates the relative info of views that container the media elements.
    /// </summary>
    public class ViewInfo : IViewInfo
    {
        #region Properties
        /// <summary>
        /// Gets  the containner view.
        /// </summary>
        /// <value>The view.</value>
        public object View { get; private set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Backfield of IsActive
        /// </summary>
        private bool m_IsActive;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive
        {
            get
            {
                return m_IsActive;
            }

            set
            {
                // StateChanged fires only on a real change of the flag.
                if (m_IsActive != value)
                {
                    m_IsActive = value;
                    this.OnStateChanged();
                }
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Occurs when [state changed].
        /// </summary>
        public event EventHandler StateChanged;
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewInfo"/> class.
        /// </summary>
        /// <param name="view">The view container.</param>
        public ViewInfo(object view)
        {
            this.View = view;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Called when [state changed]. State is Selected or Dirty.
        /// </summary>
        public void OnStateChanged()
        {
            if (StateChanged != null)
            {
                // The event is raised with this instance as sender and empty arguments; a null
                // check guards against having no subscribers.
                StateChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
