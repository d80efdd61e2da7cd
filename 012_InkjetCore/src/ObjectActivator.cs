/*
 * Creates objects through their public parameterless constructors. It returns null for interface
 * types, and it logs and returns null for any type that cannot be constructed, including a null
 * type. Instantiate<T> forwards typeof(T) to the non-generic method.
 */
using System;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Core
{
    public class ObjectActivator : IObjectActivator
    {
        #region IObjectActivator 成员

        public object Instantiate(Type t, string name)
        {
            try
            {
                if (t.IsInterface)
                    return null;
                return Activator.CreateInstance(t);
            }
            catch (Exception err)
            {
                LoggerManager.Write(err.ToString(), LogPriority.Normal, LogCategory.Exception, this);
                return null;
            }
        }

        public object Instantiate<T>(string name)
        {
            return Instantiate(typeof(T), name);
        }
        #endregion
    }
}
