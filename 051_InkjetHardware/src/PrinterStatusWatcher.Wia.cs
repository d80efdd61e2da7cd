namespace Inkjet.Hardware
{
    using System;
    using Inkjet.Diagnostics.Logging;

    public partial class PrinterStatusWatcher
    {
        private const string WiaEventDeviceConnected = "{A28BBADE-64B6-11D2-A231-00C04FA31809}";
        private const string WiaEventDeviceDisconnected = "{143E4E83-6497-11D2-A231-00C04FA31809}";

        /// <summary>
        /// Asks WIA for connect and disconnect events of any device; runs on the STA event thread.
        /// </summary>
        private void DoRegisterWiaEvents()
        {
            try
            {
                m_WiaDeviceManager = new WIA.DeviceManagerClass();
                // The "*" device ID asks for the event from every device.
                m_WiaDeviceManager.RegisterEvent(WiaEventDeviceConnected, "*");
                m_WiaDeviceManager.RegisterEvent(WiaEventDeviceDisconnected, "*");
                m_WiaDeviceManager.OnEvent += new WIA._IDeviceManagerEvents_OnEventEventHandler(WiaEventHandler);
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
        }

        private void DoUnregisterWiaEvents()
        {
            if (m_WiaDeviceManager == null)
            {
                return;
            }

            try
            {
                // A new delegate over the same method and target removes the earlier subscription,
                // because delegates compare by target and method.
                m_WiaDeviceManager.OnEvent -= new WIA._IDeviceManagerEvents_OnEventEventHandler(WiaEventHandler);
                m_WiaDeviceManager.UnregisterEvent(WiaEventDeviceConnected, "*");
                m_WiaDeviceManager.UnregisterEvent(WiaEventDeviceDisconnected, "*");
            }
            catch (Exception ex)
            {
                LoggerManager.Write(ex, 3, this);
            }
            // Cleared even when unregistering threw, so the next register builds a fresh manager
            // and a repeated unregister returns early.
            m_WiaDeviceManager = null;
        }
    }
}
