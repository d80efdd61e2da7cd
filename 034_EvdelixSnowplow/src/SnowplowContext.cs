using Evdelix.Snowplow.Data;

namespace Evdelix.Snowplow
{
    /// <summary>
    /// State of the running cleanup: the manifest, its product and the progress counters.
    /// </summary>
    public sealed class SnowplowContext
    {
        private static readonly SnowplowContext _default = new SnowplowContext();

        public static SnowplowContext Default
        {
            get { return _default; }
        }

        public Manifest Root { get; set; }

        public Product CurrentProduct { get; set; }

        public int TotalComponents { get; set; }

        public int TotalActions { get; set; }

        public int CurrentAction { get; set; }
    }
}
