using System;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api
{
    [XmlRoot( "photo_set" )]
    [Serializable]
    public class PhotoSet
    {
        #region Properties

        /// <summary>
        /// Each repeated photo element directly under photo_set becomes one entry, with no wrapping
        /// element.
        /// </summary>
        [XmlElement( "photo" )]
        public Photo[] Photos
        {
            get;

            set;
        }
        #endregion

        #region Overrides of Object
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // A null Photos array is reported as a count of 0.
            return string.Format("FenriRel PhotoSet Cout = {0}", Photos != null ? Photos.Length : 0 );
        }
        #endregion
    }
}
