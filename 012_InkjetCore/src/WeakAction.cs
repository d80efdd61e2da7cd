/*
 * Holds a handler method with a weak reference to its target, so registration does not keep the
 * target alive, and rebuilds a delegate on demand. The delegate type is Action when no parameter
 * type is given, else Action<T> closed over it; a string parameter type, for example, gives
 * Action<string>.
 */
using System;
using System.Reflection;

namespace Inkjet.Core
{
    internal class WeakAction
    {
        private readonly MethodInfo method;
        private readonly Type delegateType;
        private readonly System.WeakReference weakRef;

        internal WeakAction(object target, MethodInfo method, Type parameterType)
        {
            weakRef = new System.WeakReference(target);
            this.method = method;

            if (parameterType == null)
            {
                delegateType = typeof(Action);
            }
            else
            {
                delegateType = typeof(Action<>).MakeGenericType(new Type[] { parameterType });
            }
        }

        internal Delegate CreateAction()
        {
            // Rehydrate into a real Action object, so that the method can be invoked.
            object target = weakRef.Target;
            // Returns null once the target is collected; CreateDelegate throws if the method does
            // not match the chosen Action signature.
            if (target != null)
            {
                return Delegate.CreateDelegate(delegateType, weakRef.Target, method);
            }
            else
            {
                return null;
            }
        }

        public bool IsAlive 
        { 
            get { return weakRef.IsAlive; }
        }
    }
}
