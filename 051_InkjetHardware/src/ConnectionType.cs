namespace Inkjet.Hardware
{
    /// <summary>
    /// How a printer is attached to this computer. The printer tools' online management link
    /// takes Wireless as a printer reached over the network: one kind under two names.
    /// </summary>
    public enum ConnectionType
    {
        USB = 0,
        Usb = USB,
        Network = 1,
        Wireless = Network,
        Serial = 3
    }

    /// <summary>
    /// Whether a printer answers. The printer list's readers take Online as a printer that answers
    /// and the firmware check takes OnlineStable the same way: one state under two names.
    /// </summary>
    public enum ConnectionStatus
    {
        NotAvailable = 0,
        Offline = 1,
        Online = 2,
        Connected = Online,
        CONNECTED = Online,
        StatusOK = Online,
        OnlineStable = Online
    }
}
