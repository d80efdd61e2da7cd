using System;

namespace Inkjet.VideoPrinting
{
    /// <summary>
    /// The key of an edit parameter for use in a collection.
    /// </summary>
    public struct EditParameterKey
    {
        /// <summary>
        /// Equality and hashing come from the default struct field comparison, so keys with the
        /// same three values, null ones included, find the same entry.
        /// </summary>
        private Type ParameterType;
        private Type TypeAppliesTo;
        private string IdAppliesTo;

        /// <summary>
        /// Initializes a new instance of the EditParameterKey struct.
        /// </summary>
        /// <param name="parameterType">The interface of the parameter.</param>
        /// <param name="typeAppliesTo">The type of control that the parameter is for.</param>
        /// <param name="idAppliesTo">The identifier that the parameter is for.</param>
        public EditParameterKey(Type parameterType, Type typeAppliesTo, string idAppliesTo)
        {
            this.ParameterType = parameterType;
            this.TypeAppliesTo = typeAppliesTo;
            this.IdAppliesTo = idAppliesTo;
        }
    }
}
