using System;
using System.Collections;
namespace Inkjet.Core
{
    /// <summary>
    /// Provides data for the CollectionChanged event.
    /// </summary>
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs that describes a reset change.
        /// </summary>
        /// <param name="action">The action that caused the event (must be Reset).</param>
        /// <exception cref="ArgumentException">Action is not Reset.</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
        {
            // A Reset carries no items, so NewItems and OldItems stay null and both starting
            // indexes stay -1.
            if (action != NotifyCollectionChangedAction.Reset)
            {
                throw new ArgumentException("Only Reset action is supported by this constructor.", "action");
            }

            // InitializeAdd is used for Reset only to set the action. InitializeRemove is not
            // called, so the old side keeps its field defaults.
            InitializeAdd(action, null, -1);
        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event.  This must be set to either Add or Remove.</param>
        /// <param name="changedItems">The items affected by the change.</param>
        /// <exception cref="ArgumentException">Action is invalid or not Add/Remove</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, System.Collections.IList changedItems)
        {
            // This overload takes Add, Remove or Reset. Replace and Move go through the overloads
            // that take two item lists or two indexes.
            if ((action != NotifyCollectionChangedAction.Add) && (action != NotifyCollectionChangedAction.Remove) && (action != NotifyCollectionChangedAction.Reset))
            {
                throw new ArgumentException("Only Add/Remove/Reset actions are supported by this constructor.", "action");
            }


            if (action == NotifyCollectionChangedAction.Reset)
            {
                // For Reset only a null list is accepted; any list, even an empty one, is
                // rejected.
                if (changedItems != null)
                {
                    throw new ArgumentException("changedItem can not be null for Reset action.", "action");
                }
                InitializeAdd(action, null, -1);
                return;
            }

            // Add and Remove need a list, though an empty list is accepted.
            if (changedItems == null)
            {
                throw new ArgumentNullException("changedItems");
            }

            // Index -1 means the position of the change is not known.
            InitializeAddOrRemove(action, changedItems, -1);
        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="changedItem">The item affected by the change.</param>
        /// <exception cref="ArgumentException">Action is invalid or not Add, Remove or Reset</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object changedItem)
        {
            if ((action != NotifyCollectionChangedAction.Add) && (action != NotifyCollectionChangedAction.Remove) && (action != NotifyCollectionChangedAction.Reset))
            {
                throw new ArgumentException("Only Add/Remove/Reset actions are supported by this constructor.", "action");
            }


            if (action == NotifyCollectionChangedAction.Reset)
            {
                if (changedItem != null)
                {
                    throw new ArgumentException("changedItem can not be null for Reset action.", "action");
                }
                InitializeAdd(action, null, -1);
                return;
            }

            // The single item is wrapped in a one-element array so handlers always see an IList. A
            // null item is accepted here and gives a list holding one null entry.
            InitializeAddOrRemove(action, new object[] { changedItem }, -1);

        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event; can only be set to Replace.</param>
        /// <param name="newItems">The new items that are replacing the original items.</param>
        /// <param name="oldItems">The original items that are replaced.</param>
        /// <exception cref="ArgumentException">newItems/oldItems are null.</exception>
        /// <exception cref="ArgumentException">Action is invalid or not Replace.</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, System.Collections.IList newItems, System.Collections.IList oldItems)
        {
            if (action != NotifyCollectionChangedAction.Replace)
            {
                throw new ArgumentException("Only Replace action is supported by this constructor.", "action");
            }
            if (newItems == null)
            {
                throw new ArgumentNullException("newItems");
            }

            if (oldItems == null)
            {
                throw new ArgumentNullException("oldItems");
            }

            InitializeMoveOrReplace(action, newItems, oldItems, -1, -1);

        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="changedItems">The items affected by the change.</param>
        /// <param name="startingIndex">The index where the change occurred.</param>
        /// <exception cref="ArgumentException">Action is invalid or not Add/Remove/Reset.</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, System.Collections.IList changedItems, int startingIndex)
        {
            if ((action != NotifyCollectionChangedAction.Add) && (action != NotifyCollectionChangedAction.Remove) && (action != NotifyCollectionChangedAction.Reset))
            {
                throw new ArgumentException("Only Add/Remove/Reset actions are supported by this constructor.", "action");
            }


            if (action == NotifyCollectionChangedAction.Reset)
            {
                if (changedItems != null)
                {
                    throw new ArgumentException("changedItem can not be null for Reset action.", "action");
                }
                // For Reset the index must be exactly -1.
                if (startingIndex != -1)
                {
                    throw new ArgumentException("index can not be -1 for Reset action.", "action");
                }
                InitializeAdd(action, null, -1);
                return;
            }

            if (changedItems == null)
            {
                throw new ArgumentNullException("changedItems");
            }
            // -1 is accepted and means "position unknown"; only values below it are rejected.
            if (startingIndex < -1)
            {
                throw new ArgumentException("startingIndex can not be negative.", "startingIndex");
            }

            InitializeAddOrRemove(action, changedItems, startingIndex);
        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="changedItem">The item affected by the change.</param>
        /// <param name="index">The index where the change occurred.</param>
        /// <exception cref="ArgumentException">Action is invalid or not Add/Remove/Reset.</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object changedItem, int index)
        {
            if ((action != NotifyCollectionChangedAction.Add) && (action != NotifyCollectionChangedAction.Remove) && (action != NotifyCollectionChangedAction.Reset))
            {
                throw new ArgumentException("Only Add/Remove/Reset actions are supported by this constructor.", "action");
            }


            if (action == NotifyCollectionChangedAction.Reset)
            {
                if (changedItem != null)
                {
                    throw new ArgumentException("changedItem can not be null for Reset action.", "action");
                }
                if (index != -1)
                {
                    throw new ArgumentException("index can not be -1 for Reset action.", "action");
                }
                InitializeAdd(action, null, -1);
                return;
            }

            // The single item is wrapped in a one-element array. The index is stored as given.
            InitializeAddOrRemove(action, new object[] { changedItem }, index);
        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event; can only be set to Replace.</param>
        /// <param name="newItem">The new item that is replacing the original item.</param>
        /// <param name="oldItem">The original item that is replaced.</param>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object newItem, object oldItem)
        {
            if (action != NotifyCollectionChangedAction.Replace)
            {
                throw new ArgumentException("Only Replace action is supported by this constructor.", "action");
            }

            // Replace without a position leaves both starting indexes at -1. Null items are
            // accepted and wrapped.
            InitializeMoveOrReplace(action, new object[] { newItem }, new object[] { oldItem }, -1, -1);
        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event; can only be set to Replace.</param>
        /// <param name="newItems">The new items that are replacing the original items.</param>
        /// <param name="oldItems">The original items that are replaced.</param>
        /// <param name="startingIndex">The starting index.</param>
        /// <exception cref="ArgumentException">newItems/oldItems are null.</exception>
        /// <exception cref="ArgumentException">Action is invalid or not Replace.</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, System.Collections.IList newItems, System.Collections.IList oldItems, int startingIndex)
        {
            if (action != NotifyCollectionChangedAction.Replace)
            {
                throw new ArgumentException("Only Replace action is supported by this constructor.", "action");
            }
            if (newItems == null)
            {
                throw new ArgumentNullException("newItems");
            }

            if (oldItems == null)
            {
                throw new ArgumentNullException("oldItems");
            }


            // The same index is used for both sides because the replaced items sit where the new
            // ones go.
            InitializeMoveOrReplace(action, newItems, oldItems, startingIndex, startingIndex);
        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event;</param>
        /// <param name="changedItems">The items affected by the change.</param>
        /// <param name="index">The new index for the changed items.</param>
        /// <param name="oldIndex">The old index for the changed items.</param>
        /// <exception cref="ArgumentException">Index parameters are invalid or Action is invalid.</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, System.Collections.IList changedItems, int index, int oldIndex)
        {
            if (action != NotifyCollectionChangedAction.Move)
            {
                throw new ArgumentException("Only Move action is supported by this constructor.", "action");
            }

            // Only the new index is checked; oldIndex is stored as given.
            if (index < 0)
            {
                throw new ArgumentException("index can not be negative.", "index");
            }

            // A move changes positions, not items, so one list serves as both NewItems and
            // OldItems. Each side gets its own read-only wrapper over it.
            InitializeMoveOrReplace(action, changedItems, changedItems, index, oldIndex);
        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event.  Can only be set to Move action.</param>
        /// <param name="changedItem">The item affected by the change.</param>
        /// <param name="index">The new index for the changed item.</param>
        /// <param name="oldIndex">The old index for the changed item.</param>
        /// <exception cref="ArgumentException">Index parameters are invalid or Action is invalid.</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object changedItem, int index, int oldIndex)
        {
            if (action != NotifyCollectionChangedAction.Move)
            {
                throw new ArgumentException("Only Move action is supported by this constructor.", "action");
            }

            if (index < 0)
            {
                throw new ArgumentException("index can not be negative.", "index");
            }
            // One array is shared by both sides for the same reason as the list overload.
            object[] changedItems = new object[] { changedItem };

            InitializeMoveOrReplace(action, changedItems, changedItems, index, oldIndex);

        }

        /// <summary>
        /// Construct NotifyCollectionChangedEventArgs.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="newItem">The new item that is replacing the original item.</param>
        /// <param name="oldItem">The original item that is replaced.</param>
        /// <param name="index">The index of the item being replaced.</param>
        /// <exception cref="ArgumentException">Action is invalid or not Replace.</exception>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object newItem, object oldItem, int index)
        {
            if (action != NotifyCollectionChangedAction.Replace)
            {
                throw new ArgumentException("Only Replace action is supported by this constructor.", "action");
            }

            // A single-position Replace reports the same index as old and new.
            InitializeMoveOrReplace(action, new object[] { newItem }, new object[] { oldItem }, index, index);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The action that caused the event.
        /// </summary>
        public NotifyCollectionChangedAction Action
        {
            get
            {
                return m_Action;
            }
        }

        /// <summary>
        /// The items affected by the change.
        /// </summary>
        public IList NewItems
        {
            get
            {
                return m_NewItems;
            }
        }

        /// <summary>
        /// The new index for the changed item(s).
        /// </summary>
        public int NewStartingIndex
        {
            get
            {
                return m_NewStartingIndex;
            }
        }

        /// <summary>
        /// The old items that are replaced.
        /// </summary>
        public IList OldItems
        {
            get
            {
                return m_OldItems;
            }
        }

        /// <summary>
        /// The old index for the changed item(s).
        /// </summary>
        public int OldStartingIndex
        {
            get
            {
                return m_OldStartingIndex;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize fields for add/remove constructors
        /// </summary>
        /// <param name="action">Must be Add or Remove</param>
        /// <param name="changedItems">Items affected by change.</param>
        /// <param name="startingIndex">Index where items are changed</param>
        /// <exception cref="NotSupportedException">Action is not Add or Remove.</exception>
        private void InitializeAddOrRemove(NotifyCollectionChangedAction action, System.Collections.IList changedItems, int startingIndex)
        {
            // The public constructors filter the action before calling here, so the else branch
            // only guards other callers.
            if (action == NotifyCollectionChangedAction.Add)
            {
                InitializeAdd(action, changedItems, startingIndex);
            }
            else if (action == NotifyCollectionChangedAction.Remove)
            {
                InitializeRemove(action, changedItems, startingIndex);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Initializes a new instance of the NotifyCollectionChangedEventArgs class that describes a Replace or Move change.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="newItems">The new items that are replacing the original items.</param>
        /// <param name="oldItems">The original items that are replaced.</param>
        /// <param name="startingIndex">The new starting index.</param>
        /// <param name="oldStartingIndex">The old starting index.</param>
        private void InitializeMoveOrReplace(NotifyCollectionChangedAction action, System.Collections.IList newItems, System.Collections.IList oldItems, int startingIndex, int oldStartingIndex)
        {
            // Both calls write m_Action with the same value. Each call fills only its own new or
            // old half, so their order does not change the result.
            InitializeAdd(action, newItems, startingIndex);
            InitializeRemove(action, oldItems, oldStartingIndex);
        }

        /// <summary>
        /// Initialize fields for Add event.
        /// </summary>
        /// <param name="action">must be Add action</param>
        /// <param name="newItems">List of items being added</param>
        /// <param name="newStartingIndex">Index where items are added.</param>
        private void InitializeAdd(NotifyCollectionChangedAction action, IList newItems, int newStartingIndex)
        {
            m_Action = action;
            // ArrayList.ReadOnly wraps rather than copies. Later changes to the caller's list show
            // through, but handlers cannot modify it through NewItems.
            m_NewItems = newItems == null ? null : ArrayList.ReadOnly(newItems);
            m_NewStartingIndex = newStartingIndex;
        }


        /// <summary>
        /// Initializes a new instance of the NotifyCollectionChangedEventArgs class that describes a one-item Remove change.
        /// </summary>
        /// <param name="action">Can only be a Remove action.</param>
        /// <param name="oldItems">The items removed.</param>
        /// <param name="oldStartingIndex">The index of the removed item</param>
        private void InitializeRemove(NotifyCollectionChangedAction action, System.Collections.IList oldItems, int oldStartingIndex)
        {
            m_Action = action;
            // This is the same read-only wrapper as on the new side, so OldItems reflects later
            // changes to the caller's list.
            m_OldItems = oldItems == null ? null : ArrayList.ReadOnly(oldItems);
            m_OldStartingIndex = oldStartingIndex;
        }
        #endregion


        #region Private Fields

        private NotifyCollectionChangedAction m_Action;
        private IList m_NewItems;
        /// <summary>
        /// The -1 defaults make the side that is never initialized report no position. For example,
        /// an Add leaves OldStartingIndex at -1.
        /// </summary>
        private int m_NewStartingIndex = -1;
        private IList m_OldItems;
        private int m_OldStartingIndex = -1;

        #endregion
    }
}
