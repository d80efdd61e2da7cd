namespace Inkjet.Utilities
{
    /// <summary>
    /// Names shared by the .NET remoting (IPC) server and its clients.
    /// </summary>
    public static class RpcUtility
    {
        /// <summary>
        /// The IPC port of the service process (the helper process opens its service channel
        /// under this name); clients reach ipc://DefaultChannelName/ObjectName.
        /// </summary>
        public const string DefaultChannelName = "VelnetoService_BB0F5758B5E6";
    }
}
