using System;
using System.Collections.Generic;
using Inkjet.VideoPrinting.Editing;

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// Collection of edit parameters.
    /// </summary>
    public class EditParameterList
    {
        /// <summary>
        /// Keyed by parameter interface, control type and id, so one control can hold one parameter
        /// of each interface.
        /// </summary>
        private Dictionary<EditParameterKey, IEditParameter> parameters;

        /// <summary>
        /// Every access to the dictionary goes through this lock; keep it that way for any new
        /// member.
        /// </summary>
        private object lockObject = new object();

        public EditParameterList()
        {
            this.parameters = new Dictionary<EditParameterKey, IEditParameter>();
        }

        /// <summary>
        /// Gets the number of parameters within the collection.
        /// </summary>
        public int Count
        {
            get
            {
                int count;

                lock(this.lockObject)
                {
                    count = this.parameters.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Clear a parameter from the collection.
        /// </summary>
        /// <param name="typeAppliesTo">The type of the control that the parameter is for.</param>
        /// <param name="idAppliesTo">The identifier that the parameter is for.</param>
        public void Clear<IEditParameterInterface>(Type typeAppliesTo, string idAppliesTo)
        {
            // The generic argument becomes the interface part of the key, so it must match the
            // argument used when the value was set.
            this.Clear(typeof(IEditParameterInterface), typeAppliesTo, idAppliesTo);
        }

        /// <summary>
        /// Clear a parameter from the collection.
        /// </summary>
        /// <param name="editParameterInterface">The interface of the parameter to clear.</param>
        /// <param name="typeAppliesTo">The type of the control that the parameter is for.</param>
        /// <param name="idAppliesTo">The identifier that the parameter is for.</param>
        public void Clear(Type editParameterInterface, Type typeAppliesTo, string idAppliesTo)
        {
            lock(this.lockObject)
            {
                // Removing a key that is not present does nothing.
                this.parameters.Remove(new EditParameterKey(
                                            editParameterInterface,
                                            typeAppliesTo,
                                            idAppliesTo));
            }
        }

        /// <summary>
        /// Clears all the edit parameters stored in the collection.
        /// </summary>
        public void ClearAll()
        {
            lock(this.lockObject)
            {
                this.parameters.Clear();
            }
        }

        /// <summary>
        /// Gets an edit parameter from the collection.
        /// </summary>
        /// <typeparam name="TEditParameter">The interface of the parameter to get.</typeparam>
        /// <param name="typeAppliesTo">The type of the control that the parameter is for.</param>
        /// <param name="idAppliesTo">The identifier that the parameter is for.</param>
        /// <returns>The parameter.</returns>
        public TEditParameter Get<TEditParameter>(Type typeAppliesTo, string idAppliesTo)
            where TEditParameter : IEditParameter
        {
            // A missing entry yields null, so the cast gives null, or throws when TEditParameter
            // is a value type.
            return (TEditParameter)this.Get(typeof(TEditParameter), typeAppliesTo, idAppliesTo);
        }

        /// <summary>
        /// Gets an edit parameter from the collection.
        /// </summary>
        /// <param name="parameterInterface">The interface of the parameter to get.</param>
        /// <param name="typeAppliesTo">The type of the control that the parameter is for.</param>
        /// <param name="idAppliesTo">The identifier that the parameter is for.</param>
        /// <returns>The parameter.</returns>
        public IEditParameter Get(Type parameterInterface, Type typeAppliesTo, string idAppliesTo)
        {
            EditParameterKey key = new EditParameterKey(parameterInterface, typeAppliesTo, idAppliesTo);

            IEditParameter value;

            lock(this.lockObject)
            {
                // Returning from inside the lock still releases it.
                if(this.parameters.TryGetValue(key, out value))
                {
                    return value;
                }
            }

            // Null means no entry; callers cannot tell that apart from a null value that was
            // stored.
            return null;
        }

        /// <summary>
        /// Sets a parameter within the collection.
        /// </summary>
        /// <typeparam name="TEditParameter">The interface of the parameter to set.</typeparam>
        /// <param name="parameter">The new value.</param>
        /// <param name="typeAppliesTo">The type of the control that the parameter is for.</param>
        /// <param name="idAppliesTo">The identifier that the parameter is for.</param>
        public void Set<TEditParameter>(
            TEditParameter parameter,
            Type typeAppliesTo,
            string idAppliesTo)
            where TEditParameter : IEditParameter
        {
            // The key uses typeof(TEditParameter), not the runtime type of the parameter, so
            // lookups must use the same interface.
            this.Set(typeof(TEditParameter), parameter, typeAppliesTo, idAppliesTo);
        }

        /// <summary>
        /// Sets a parameter that applies to every control (read back with Get&lt;T&gt;(null, null)).
        /// </summary>
        public void Set<TEditParameter>(TEditParameter parameter)
            where TEditParameter : IEditParameter
        {
            this.Set(typeof(TEditParameter), parameter, null, null);
        }

        /// <summary>
        /// Sets a parameter within the collection.
        /// </summary>
        /// <param name="parameterInterface">The interface of the parameter to set.</param>
        /// <param name="parameter">The new value.</param>
        /// <param name="typeAppliesTo">The type of the control that the parameter is for.</param>
        /// <param name="idAppliesTo">The identifier that the parameter is for.</param>
        public void Set(
            Type parameterInterface,
            IEditParameter parameter,
            Type typeAppliesTo,
            string idAppliesTo)
        {
            EditParameterKey key = new EditParameterKey(parameterInterface, typeAppliesTo, idAppliesTo);

            lock(this.lockObject)
            {
                // The indexer overwrites an existing entry, so setting the same key twice keeps
                // only the latest value.
                this.parameters[key] = parameter;
            }
        }
    }
}
