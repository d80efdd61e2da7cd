/*
 * Base class that raises PropertyChanged on the dispatcher's thread. It also offers a debug-only
 * check that a property name exists on the object.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using Inkjet.Core.Events;

namespace Inkjet.Core
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        protected ObservableObject()
        {

        }

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected void RaisePropertyChanged(string propertyName)
        {

            // When a dispatcher exists and the caller is on another thread, the call is queued to
            // re-enter this method on the dispatcher's thread and returns at once, so handlers run
            // later.
            DispatcherProxy dispatcher = DispatcherProxy.CreateDispatcher();
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                Action<string> action = this.RaisePropertyChanged;
                dispatcher.BeginInvoke(action, propertyName);
                return;
            }
            // Copying the delegate first keeps the null check and the call on the same subscriber
            // list.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Calls are removed from builds without DEBUG defined; an unknown name throws only when
        /// ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            if (String.IsNullOrEmpty(propertyName))
            {
                return;
            }

            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {

                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                {
                    throw new ArgumentException(msg);
                }
            }
        }

        /// <summary>
        /// Stays false unless a derived class overrides it, since the private setter is never
        /// called here.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
