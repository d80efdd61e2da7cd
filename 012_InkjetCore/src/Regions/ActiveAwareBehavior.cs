using System;
using System.Collections.Specialized;

namespace Inkjet.Core.Regions
{
    /// <summary>
    /// Keeps views active that adds itself to the Region.
    ///  This behavior marks itself as Active view when it is added to the region,
    /// and can also remove itself when it deactivates.
    /// This requires that the host control is a IActivableView 
    /// </summary>
    public class ActiveAwareBehavior : IAttachedBehavior
    {
        /// <summary>
        /// Key of the behavior associated in the <see cref="IRegion"/> associated behaviors
        /// </summary>
        public const string BehaviorKey = "ActiveAware";

        #region IAttachedBehavior Members

        public IRegion Region { get; set; }

		/// <summary>
		/// Views become active when they join the region's ActiveViews collection and inactive when
		/// they leave it. Region must be set before Attach or Detach is called.
		/// </summary>
		public void Attach()
		{
            INotifyCollectionChanged viewCollection = GetCollection();

            if (viewCollection != null)
            {
                viewCollection.CollectionChanged += OnCollectionChanged;
            }
		}

		public void Detach()
		{
            INotifyCollectionChanged viewCollection = GetCollection();

            if (viewCollection != null)
            {
                viewCollection.CollectionChanged -= OnCollectionChanged;
            }
		}

        #endregion

        private static void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Replace, Move and Reset actions are ignored. In particular, a Reset does not clear
            // IsActive on the views that were removed.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (object item in e.NewItems)
                {
                    IActivable activableObject = item as IActivable;

                    if (activableObject != null)
                    {
                        activableObject.IsActive = true;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (object item in e.OldItems)
                {
                    IActivable activableObject = item as IActivable;

                    if (activableObject != null)
                    {
                        activableObject.IsActive = false;
                    }
                }
            }
        }

        private INotifyCollectionChanged GetCollection()
        {
            return Region.ActiveViews;
        }
    }
}
