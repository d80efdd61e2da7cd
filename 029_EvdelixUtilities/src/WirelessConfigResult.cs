using System;
using System.Runtime.Serialization;

namespace Evdelix.Utilities
{
    /// <summary>
    /// Why the Wi-Fi setup utility ended without configuring the printer.
    /// </summary>
    [DataContract]
    public enum ConfigReason
    {
        [EnumMember]
        None,
        [EnumMember]
        CancelButtonClicked
    }

    /// <summary>
    /// Result the Wi-Fi setup utility leaves in shared memory (ProcessCommunication.MemoryMappedID)
    /// for the installer.
    /// </summary>
    [Serializable]
    [DataContract]
    public class WirelessConfigResult
    {
        [DataMember]
        public bool Cancelled { get; set; }

        [DataMember]
        public ConfigReason Reason { get; set; }
    }
}
