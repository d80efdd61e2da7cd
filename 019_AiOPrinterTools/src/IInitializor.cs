namespace AiOPrinterTools
{
    /// <summary>
    /// One startup step. Returning false aborts the Initializors chain.
    /// </summary>
    internal interface IInitializor
    {
        bool Initialize();
    }
}
