namespace NetworkPrinterDiscovery
{
    /// <summary>
    /// Marks NetworkPrinterDiscovery.exe: the launchers that other programs load from the exe
    /// find its folder and resources through this type's assembly.
    /// </summary>
    internal static class LaunchSetupUtility
    {
    }
}
