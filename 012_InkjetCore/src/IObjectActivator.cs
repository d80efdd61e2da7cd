using System;

namespace Inkjet.Core
{
    /// <summary>
    /// Creates instances of a type for the container.
    /// </summary>
    public interface IObjectActivator
    {
        object Instantiate(Type t, string name);

        object Instantiate<T>(string name);
    }
}
