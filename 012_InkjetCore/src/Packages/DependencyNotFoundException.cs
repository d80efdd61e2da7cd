namespace Inkjet.Core.Packages
{
    using System;

    /// <summary>
    /// The exception is thrown when dependency is not found.
    /// </summary>
    public class DependencyNotFoundException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyNotFoundException"/> class.
        /// </summary>
        public DependencyNotFoundException()
        {
        }
        /// <summary>
        /// Public Constructor.
        /// </summary>
        /// <param name="message">The message.</param>
        public DependencyNotFoundException(string message) : base(message) { }

        /// <summary>
        /// Public Constructor.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="e">The inner exception.</param>
        public DependencyNotFoundException(string message, Exception e) : base(message, e) { }
    }
}
