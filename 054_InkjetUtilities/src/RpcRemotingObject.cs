using System;

namespace Inkjet.Utilities
{
    /// <summary>
    /// Base class for remoting object.
    /// </summary>
    [Serializable]
    public class RpcRemotingObject : MarshalByRefObject 
    {
        /// <summary>
        /// No parameter.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <returns>The result value of the method</returns>
        public object Invoke(Delegate method)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            // DynamicInvoke wraps exceptions thrown by the target in TargetInvocationException.
            return method.DynamicInvoke();
        }

        /// <summary>
        /// Invokes the specified method.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="args">The args.</param>
        /// <returns>The result value of the method</returns>
        public object Invoke(Delegate method, params object[] args)
        {
            // A null method throws NullReferenceException here, not ArgumentNullException as the
            // single-argument overload does.
            return method.DynamicInvoke(args);
        }
    }
}
