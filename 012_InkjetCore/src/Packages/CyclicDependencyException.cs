namespace Inkjet.Core.Packages
{
    using System;

    /// <summary>
    /// The exception is thrown when packages depend on each other cyclically.
    /// </summary>
    public class CyclicDependencyException : ApplicationException
    {
        /// <summary>
        /// Standard constructor set. The message-and-inner form keeps the causing exception as
        /// InnerException.
        /// </summary>
        public CyclicDependencyException() { }

        public CyclicDependencyException(string message) : base(message) { }

        public CyclicDependencyException(string message, Exception e) : base(message, e) { }
    }
}
