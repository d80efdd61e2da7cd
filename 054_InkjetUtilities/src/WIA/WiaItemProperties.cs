using System;

namespace Inkjet.Utilities.WIA
{
    using WIA = global::WIA;

    /// <summary>
    /// Reading WIA item properties by name.
    /// </summary>
    public partial class WiaUtility
    {
        private static WIA.Property GetItemProperty(WIA.IItem item, string propertyName)
        {
            object name = propertyName;
            WIA.Properties properties = item.Properties;
            return properties.Exists(ref name) ? properties.get_Item(ref name) : null;
        }

        /// <summary>
        /// The integer value of the property; 0 when the item does not have it.
        /// </summary>
        internal static int GetIntItemPropertyValue(WIA.IItem item, string propertyName)
        {
            WIA.Property property = GetItemProperty(item, propertyName);
            return (property == null) ? 0 : Convert.ToInt32(property.get_Value());
        }

        /// <summary>
        /// The string value of the property; empty when the item does not have it.
        /// </summary>
        internal static string GetStringItemPropertyValue(WIA.IItem item, string propertyName)
        {
            WIA.Property property = GetItemProperty(item, propertyName);
            return (property == null) ? string.Empty : Convert.ToString(property.get_Value());
        }

        /// <summary>
        /// The vector value of the property; null when the item does not have it.
        /// </summary>
        internal static WIA.Vector GetVectorItemPropertyValue(WIA.IItem item, string propertyName)
        {
            WIA.Property property = GetItemProperty(item, propertyName);
            return (property == null) ? null : property.get_Value() as WIA.Vector;
        }
    }

    /// <summary>
    /// Device events, the connected device and item properties.
    /// </summary>
    public partial class WiaUtilites
    {
        private WIA._IDeviceManagerEvents_OnEventEventHandler m_WiaEventHandler;

        /// <summary>
        /// Registers for the connect and disconnect events of every device and routes them to the
        /// handler.
        /// </summary>
        private void RegisterWiaDeviceEvents(OnWiaEventHandler handler)
        {
            if (m_wiaManager == null)
            {
                return;
            }
            m_wiaManager.RegisterEvent(DeviceConnectedEventId, "*");
            m_wiaManager.RegisterEvent(DeviceDisconnectedEventId, "*");
            m_WiaEventHandler = new WIA._IDeviceManagerEvents_OnEventEventHandler(handler);
            m_wiaManager.OnEvent += m_WiaEventHandler;
        }

        private void UnRegisterWiaDeviceEvents(OnWiaEventHandler handler)
        {
            if (m_wiaManager == null || m_WiaEventHandler == null)
            {
                return;
            }
            m_wiaManager.OnEvent -= m_WiaEventHandler;
            m_wiaManager.UnregisterEvent(DeviceConnectedEventId, "*");
            m_wiaManager.UnregisterEvent(DeviceDisconnectedEventId, "*");
            m_WiaEventHandler = null;
        }

        /// <summary>
        /// The product's device (found by its description), connected once and kept; null when
        /// it is not attached.
        /// </summary>
        private WIA.Device ConnectedWiaDevice()
        {
            if (m_ConnectedWiaDevice == null)
            {
                string deviceId = GetVelnetoAiODeviceID();
                if (deviceId.Length > 0)
                {
                    foreach (WIA.DeviceInfo deviceInfo in new WIA.DeviceManagerClass().DeviceInfos)
                    {
                        if (deviceInfo.DeviceID == deviceId)
                        {
                            m_ConnectedWiaDevice = deviceInfo.Connect();
                            break;
                        }
                    }
                }
            }
            return m_ConnectedWiaDevice;
        }

        /// <summary>
        /// The device picked by name (description) for reading single items.
        /// </summary>
        private WIA.Device ConnectedWiaDeviceName()
        {
            return ConnectedWiaDevice();
        }

        private static int GetIntItemPropertyValue(WIA.IItem item, string propertyName)
        {
            return WiaUtility.GetIntItemPropertyValue(item, propertyName);
        }

        private static string GetStringItemPropertyValue(WIA.IItem item, string propertyName)
        {
            return WiaUtility.GetStringItemPropertyValue(item, propertyName);
        }

        private static WIA.Vector GetVectorItemPropertyValue(WIA.IItem item, string propertyName)
        {
            return WiaUtility.GetVectorItemPropertyValue(item, propertyName);
        }
    }
}
