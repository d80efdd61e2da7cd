/*
 * Provides lifetime managers that hold an object through Value and RemoveValue in four forms. The
 * first keeps nothing at all. The second keeps a strong reference that is read and written under a
 * monitor, and the third adds disposal of that value on removal. The fourth keeps a weak reference
 * that the garbage collector may clear.
 */
using System;
using System.Threading;

namespace Inkjet.Core
{
    public abstract class LifetimeManager
    {
        public abstract object Value
        {
            get;
            set;
        }

        public abstract void RemoveValue();
    }

    public class TransientLifetimeManager : LifetimeManager
    {
        public override object Value
        {
            get
            {
                // Nothing is stored, so every read returns null and any value that is set is
                // dropped.
                return null;
            }
            set
            {
            }
        }

        public override void RemoveValue()
        {
        }
    }

    public abstract class SynchronizedLifetimeManager : LifetimeManager
    {
        private object m_LockObj = new object();

        public override object Value
        {
            get
            {
                // When the read returns null, the monitor stays held and is released only by a
                // later set on the same thread. Other threads block here until that caller stores
                // a value.
                Monitor.Enter(m_LockObj);
                object value = SynchronizedGetValue();
                if (value != null)
                {
                    Monitor.Exit(m_LockObj);
                }

                return value;
            }
            set
            {
                SynchronizedSetValue(value);
                // Exit throws SynchronizationLockException when the calling thread holds no lock,
                // as after a non-null read or a set without a read; that case is caught and
                // ignored.
                try
                {
                    Monitor.Exit(m_LockObj);
                }
                catch (SynchronizationLockException)
                {
                }
            }
        }

        public override void RemoveValue()
        {
        }

        protected abstract object SynchronizedGetValue();
        protected abstract void SynchronizedSetValue(object newValue);
    }

    public class ManagedLifetimeManager : SynchronizedLifetimeManager, IDisposable
    {
        private object m_Value;

        protected override object SynchronizedGetValue()
        {
            return m_Value;
        }

        protected override void SynchronizedSetValue(object newValue)
        {
            m_Value = newValue;
        }

        public override void RemoveValue()
        {
            this.Dispose();
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            // Disposes the value only if it implements IDisposable, then clears it so a later read
            // returns null.
            if (null != m_Value)
            {
                if (m_Value is IDisposable)
                {
                    ((IDisposable)m_Value).Dispose();
                }

                m_Value = null;
            }
        }
    }

    public class WeakManagedLifetimeManager : LifetimeManager
    {
        private WeakReference m_Value = new WeakReference(null);

        public override object Value
        {
            get
            {
                // Returns null once the target has been collected.
                return m_Value.Target;
            }
            set
            {
                m_Value = new WeakReference(value);
            }
        }

        public override void RemoveValue()
        {
        }
    }
}
