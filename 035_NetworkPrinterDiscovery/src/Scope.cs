namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Max is one past Custom and marks the end of the range, not a real scope.
    /// </summary>
    public enum Scope
    {
        //
        // Summary:
        //     All IP addresses (on the same subnet or not).
        All = 0,
        //
        // Summary:
        //     Only IP addresses on the same subnet.
        Subnet = 1,
        //
        // Summary:
        //     Custom scope. Indicates that local port is restricted to combination of Custom
        //     Subnets, Custom Addresses, and Custom Services settings.
        Custom = 2,
        Max
    }

}
