using System.Collections.Generic;

namespace Evdelix.Snowplow.Data
{
    /// <summary>
    /// Name/value properties of a manifest product.
    /// </summary>
    public class PropertyKeyValue : Dictionary<string, string>
    {
    }
}
