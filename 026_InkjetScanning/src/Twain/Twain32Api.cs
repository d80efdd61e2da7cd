/*
 * Declares the P/Invoke bindings into the TWAIN source manager library twain_32.dll. Every
 * declaration binds the same export, ordinal 1, and they differ only in how the last argument is
 * marshalled, so each structure exchanged with the manager gets its own typed signature. The
 * argument order is the same everywhere: application identity, destination (a zero pointer for
 * calls the manager handles itself, or a source identity for calls it forwards), data group, data
 * argument type, message, then the data.
 */
using System.Runtime.InteropServices;


namespace Inkjet.Scanning.Twain
{
    internal static class Twain32Api
    {
        /// <summary>
        /// The ref IntPtr passes the address of the caller's variable, which is how TWAIN expects
        /// the parent window handle when the manager is opened or closed.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSMParent([In, Out] TwainIdentity appIdentity, System.IntPtr zeroPointer, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, ref System.IntPtr refPointer);

        /// <summary>
        /// The zero destination addresses the manager itself; the identity argument is marshalled
        /// both ways so the manager can fill it in when it reports a source.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSMIdentity([In, Out] TwainIdentity appIdentity, System.IntPtr zeroPointer, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, [In, Out] TwainIdentity identity);

        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSMStatus([In, Out]TwainIdentity appIdentity, System.IntPtr zeroPointer, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, [In, Out] TwainStatus status);

        /// <summary>
        /// Here the destination is a source identity, so the manager forwards the user-interface
        /// request to that source.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSUserInterface([In, Out] TwainIdentity appIdentity, [In, Out] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, TwainUserInterface userInterface);

        /// <summary>
        /// The struct is passed by address, so the source can write back into Message after
        /// examining the window message referenced by EventPtr.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSEvent([In, Out] TwainIdentity appIdentity, [In, Out] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, ref TwainEvent twainEvent);

        /// <summary>
        /// Unlike DSMStatus this is addressed to a source, whose identity is marshalled in only.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSStatus([In, Out] TwainIdentity appIdentity, [In] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, [In, Out] TwainStatus status);

        /// <summary>
        /// The capability argument is marshalled both ways, so values the source returns on a get
        /// reach the caller.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSCapability([In, Out] TwainIdentity appIdentity, [In] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, [In, Out] TwainCapability capability);

        /// <summary>
        /// The source writes image information into the caller's struct passed by ref.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSImageInfo([In, Out] TwainIdentity appIdentity, [In] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, ref TwainImageInfo imageInfo);

        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSExtendedImageInfo([In, Out] TwainIdentity appIdentity, [In] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, ref TwainExtendedImageInfo extendedImageInfo);

        /// <summary>
        /// The source returns the image handle through the ref IntPtr.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSITransfer([In, Out] TwainIdentity appIdentity, [In] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, ref System.IntPtr hBitmap);

        /// <summary>
        /// The ref struct carries the pending-transfer count back from the source.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSPendingTransfer([In, Out] TwainIdentity appIdentity, [In] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, ref TwainPendingXfers pendingXfers);

        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSSetupFileTransfer([In, Out] TwainIdentity appIdentity, [In] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, ref TwainSetupFileXfer setupFileXfert);

        [DllImport("twain_32.dll", EntryPoint = "#1")]
        public static extern TwainReturnCode DSWindow([In, Out] TwainIdentity appIdentity, [In] TwainIdentity sourceIdentity, TwainDataGroup dataGroup, TwainDataArgumentType dataArgumentType, TwainMessage message, ref TwainWindow window);
    }
}
