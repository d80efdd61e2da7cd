using System;
using System.Reflection;

namespace Inkjet.Core.Events
{
    /// <summary>
    /// A reference to a delegate.
    /// </summary>
    public interface IDelegateReference
    {
        Delegate Target { get; }
    }

    /// <summary>
    /// Holds a delegate either strongly or through a weak reference to its target object, so a
    /// subscription need not keep its subscriber alive.
    /// </summary>
    public class DelegateReference : IDelegateReference
    {
        private readonly Delegate m_Delegate;
        private readonly WeakReference m_WeakReference;
        private readonly MethodInfo m_Method;
        private readonly Type m_DelegateType;

        public DelegateReference(Delegate @delegate, bool keepReferenceAlive)
        {
            if (@delegate == null)
            {
                throw new ArgumentNullException("delegate");
            }

            if (keepReferenceAlive)
            {
                m_Delegate = @delegate;
            }
            else
            {
                m_WeakReference = new WeakReference(@delegate.Target);
                m_Method = @delegate.Method;
                m_DelegateType = @delegate.GetType();
            }
        }

        /// <summary>
        /// The delegate, or null once a weakly held target has been collected.
        /// </summary>
        public Delegate Target
        {
            get
            {
                if (m_Delegate != null)
                {
                    return m_Delegate;
                }
                if (m_Method.IsStatic)
                {
                    return Delegate.CreateDelegate(m_DelegateType, null, m_Method);
                }
                object target = m_WeakReference.Target;
                if (target != null)
                {
                    return Delegate.CreateDelegate(m_DelegateType, target, m_Method);
                }
                return null;
            }
        }
    }
}
