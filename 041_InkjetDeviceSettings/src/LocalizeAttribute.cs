/*
 * Marker attribute with no data; by default it applies to any target.
 */
using System;

namespace Inkjet.DeviceSettings
{
    public class LocalizeAttribute : System.Attribute
    {
        public LocalizeAttribute()
        {
        }
    }
}
