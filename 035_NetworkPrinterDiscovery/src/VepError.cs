/*
 * Lists error codes; NONE and NoErr are aliases of None, so all three equal zero.
 */
namespace NetworkPrinterDiscovery
{
    public enum VEPError
    {
        None = 0,
        e3400 = 1,
        e4101 = 2,
        e4102 = 3,
        e4103 = 4,
        e4104 = 5,
        NONE = None,
        NoErr = None,
    }
}
