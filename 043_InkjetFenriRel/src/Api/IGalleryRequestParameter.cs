/*
 * Contract for a request parameter that has a text value, named string attributes, and an ordered
 * list of named sub-parameters whose values may be of any type.
 */
using System.Collections.Generic;

namespace Inkjet.FenriRel.Api
{
    public interface IGalleryRequestParameter
    {
        string Value
        {
            get;
            set;
        }

        Dictionary<string, string> Attributes
        {
            get;
        }

        List<KeyValuePair<string, object>> SubParameters
        {
            get;
        }
    }
}
