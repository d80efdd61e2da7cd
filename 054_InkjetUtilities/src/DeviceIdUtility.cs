using System;
using System.Configuration;
using System.Collections.Generic;
using System.Management;
using System.Xml;
using System.Xml.XPath;
using System.IO;

using Inkjet.Configuration.AiO;

using Inkjet.Diagnostics.Logging;

namespace Inkjet.Utilities
{
	/// <summary>
	/// this class is able to convert the device id to the model and family informations.
	/// </summary>
	public class DeviceIdUtility
	{
		/// <summary>
		/// Read on every access, so each check of this property asks the configuration manager
		/// again; it is null when the section is absent or of another type.
		/// </summary>
		private static ProductSkuConfigurationSection ProductSkuConfiguration { get { return ConfigurationManager.GetSection("ProductSkuConfiguration") as ProductSkuConfigurationSection; } }

		private static IList<FamilyMapElement> m_FamilyList = null;
		/// <summary>
		/// When set, this list replaces the configured FamilyMap in every family lookup; setting
		/// null falls back to the configuration section.
		/// </summary>
		public static IList<FamilyMapElement> FamilyList { set { m_FamilyList = value; } }

		private static IList<ModelMapElement> m_ModelList = null;
		/// <summary>
		/// When set, this list replaces the configured ModelMap in every model lookup; setting null
		/// falls back to the configuration section.
		/// </summary>
		public static IList<ModelMapElement> ModelList { set { m_ModelList = value; } }

		/// <summary>
		/// fill the <paramref name="serialNumber"/> param with the serial number from the device id specific to the USB printer.
		/// </summary>
		/// <param name="deviceId">the device id of the USB printer.</param>
		/// <param name="serialNumber">serial number of the USB printer.</param>
		/// <returns>retrieved the serial number successfully.</returns>
		public static bool GetSerialNumberFromUSBPrinterDeviceId(string deviceId, out string serialNumber)
		{
			serialNumber = string.Empty;

			if (string.IsNullOrEmpty(deviceId))
			{
				return false;
			}

			XPathDocument document;
			using (StringReader reader = new StringReader(deviceId))
			{
				// DTD processing is ignored and no resolver is given, so the device id text cannot
				// pull in external entities or files.
				document = new XPathDocument(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
				XPathNavigator navigator = document.CreateNavigator();

				XPathNodeIterator iterator = navigator.Select("devicelist/device/usb");
				// If no usb node exists, Current is left on the document root and the lookup below
				// finds no "sn" child; the resulting null reference is caught and reported as
				// false.
				iterator.MoveNext();
				try
				{
					XPathNavigator navigatorModel = iterator.Current;
					// Only the first devicelist/device/usb node is read; any later usb nodes are
					// ignored.
					serialNumber = navigatorModel.SelectSingleNode("sn").InnerXml;
					return true;
				}
				catch
				{
					return false;
				}
			}
		}


		/// <summary>
		/// Get driverId from deviceId, the function will be use to find document in DOC Documentation part
		/// </summary>
		/// <param name="deviceId">the device id of the USB printer.</param>
		/// <param name="driverId">driver id from deviceId.</param>
		/// <returns>retrieved driverId successfully.</returns>
		public static bool GetDriverIdFromUSBPrinterDeviceId(string deviceId, out string driverId)
		{
			driverId = string.Empty;

			if (string.IsNullOrEmpty(deviceId))
			{
				return false;
			}

			XPathDocument document;
			using (StringReader reader = new StringReader(deviceId))
			{
				document = new XPathDocument(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
				XPathNavigator navigator = document.CreateNavigator();

				XPathNodeIterator iterator = navigator.Select("devicelist/device/usb");
				iterator.MoveNext();
				try
				{
					XPathNavigator navigatorModel = iterator.Current;
					// The element name is case sensitive in XPath, so a "driverid" child would not
					// match.
					driverId = navigatorModel.SelectSingleNode("DriverId").InnerXml;
					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Reads ipv4address from the first devicelist/device/service node only; returns false with
		/// an empty string when the id is null, empty, lacks that node, or the node has no
		/// ipv4address child.
		/// </summary>
		public static bool GetDeviceIPFromNetworkPrinterDeviceId(string deviceId, out string deviceIP)
		{
			deviceIP = string.Empty;

			if (string.IsNullOrEmpty(deviceId))
			{
				return false;
			}

			XPathDocument document;
			using (StringReader reader = new StringReader(deviceId))
			{
				document = new XPathDocument(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
				XPathNavigator navigator = document.CreateNavigator();

				// Unlike the scanner lookup for vid and pid, this takes any service node
				// regardless of its class.
				XPathNodeIterator iterator = navigator.Select("devicelist/device/service");

				iterator.MoveNext();
				try
				{
					XPathNavigator navigatorModel = iterator.Current;
					deviceIP = navigatorModel.SelectSingleNode("ipv4address").InnerXml;
					return true;
				}
				catch
				{
					return false;
				}
			}
		}


		/// <summary>
		/// fill the vid and pid according to the device id.
		/// </summary>
		/// <param name="deviceId">the device id specific to the device</param>
		/// <param name="vid">vid value, which is essential to find the model and family information in the ProductSku.config file.</param>
		/// <param name="pid">pid value, which is essential to find the model and family information in the ProductSku.config file.</param>
		/// <returns>retrieved vid and pid from deviceId successfully.</returns>
		private static bool GetVidPidFromDeviceId(string deviceId, out string vid, out string pid)
		{
			// USB printer or network printer
			if (GetVidPidFromUSBPrinterDeviceId(deviceId, out vid, out pid))
			{
				return true;
			}

			if (GetVidPidFromNetworkPrinterDeviceId(deviceId, out vid, out pid))
			{
				return true;
			}

			return false;
		}

		private static bool GetVidPidFromNetworkPrinterDeviceId(string deviceId, out string vid, out string pid)
		{
			vid = null;
			pid = null;

			if (string.IsNullOrEmpty(deviceId))
			{
				return false;
			}

			XPathDocument document;
			using (StringReader reader = new StringReader(deviceId))
			{
				document = new XPathDocument(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
				XPathNavigator navigator = document.CreateNavigator();

				// Only a service whose class child equals "scanner" supplies vid and pid.
				XPathNodeIterator iterator = navigator.Select("devicelist/device/service[class='scanner']");

				iterator.MoveNext();
				try
				{
					XPathNavigator navigatorUsb = iterator.Current;
					vid = navigatorUsb.SelectSingleNode("vid").InnerXml;
					pid = navigatorUsb.SelectSingleNode("pid").InnerXml;
					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		private static bool GetVidPidFromUSBPrinterDeviceId(string deviceId, out string vid, out string pid)
		{
			vid = null;
			pid = null;

			if (string.IsNullOrEmpty(deviceId))
			{
				return false;
			}

			XPathDocument document;
			using (StringReader reader = new StringReader(deviceId))
			{
				document = new XPathDocument(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));
				XPathNavigator navigator = document.CreateNavigator();

				XPathNodeIterator iterator = navigator.Select("devicelist/device/usb");

			    iterator.MoveNext();
				try
				{
					XPathNavigator navigatorUsb = iterator.Current;
					vid = navigatorUsb.SelectSingleNode("vid").InnerXml;
					pid = navigatorUsb.SelectSingleNode("pid").InnerXml;
					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// get the model element according to the vid & pid values.
		/// </summary>
		/// <param name="deviceId">device id</param>
		/// <returns>matched model.</returns>
		public static ModelMapElement GetModel(string deviceId)
		{
			string vid,pid;
			if(GetVidPidFromDeviceId(deviceId, out vid, out pid))
			{
				return GetModel(vid, pid);
			}
			return null;
		}

		/// <summary>
		/// get the model element according to the vid & pid values.
		/// </summary>
		/// <param name="vid">vid value</param>
		/// <param name="pid">pid value</param>
		/// <returns>matched model.</returns>
		private static ModelMapElement GetModel(string vid, string pid)
		{
			IList<ModelMapElement> modelList = m_ModelList;
			if(modelList == null && ProductSkuConfiguration != null && ProductSkuConfiguration.ModelMap != null)
			{
				// If ModelMap is not an IList of ModelMapElement the cast yields null and the
				// lookup logs and returns null.
				modelList = ProductSkuConfiguration.ModelMap as IList<ModelMapElement>;
			}
			
			if (modelList != null)
			{
				foreach (ModelMapElement model in modelList)
				{
					// Matching ignores case, so "04F9" equals "04f9"; a configured entry with a
					// null Vid or Pid throws here.
					if (model.Vid.ToLower() == vid.ToLower() && model.Pid.ToLower() == pid.ToLower())
					{
						return model;
					}
				}
			}
			else
			{
                LoggerManager.Write("Cann't get the configuration about ModelMapElement.", 3, LogCategory.Exception, typeof(DeviceIdUtility));
			}

			return null;
		}

		/// <summary>
		/// get family element according to the vid & pid values.
		/// </summary>
		/// <param name="deviceId">device id</param>
		/// <returns>matched family.</returns>
		public static FamilyMapElement GetFamily(string deviceId)
		{
			string vid, pid;
			if(GetVidPidFromDeviceId(deviceId, out vid, out pid))
			{
				return GetFamily(vid, pid);
			}
			return null;
		}

		/// <summary>
		/// get family element according to the vid & pid values.
		/// </summary>
		/// <param name="vid">vid value</param>
		/// <param name="pid">pid value</param>
		/// <returns>matched family.</returns>
		private static FamilyMapElement GetFamily(string vid, string pid)
		{
			IList<FamilyMapElement> familyList = m_FamilyList;
			if (familyList == null && ProductSkuConfiguration != null && ProductSkuConfiguration.FamilyMap != null)
			{
				familyList = ProductSkuConfiguration.FamilyMap as IList<FamilyMapElement>;
			}
			
			if (familyList != null)
			{
				// The family is found through the model: vid and pid select a model, and the
				// model's Family name selects the family, compared without case.
				ModelMapElement model = GetModel(vid, pid);

				// The log lines read model.Name before the null check, so when no model matches,
				// the exception is swallowed and nothing is logged.
				try
				{
					Logger.Log("vid = " + vid +
						", pid = " + pid +  ", printer name is " + model.Name);
                    LoggerManager.Write("vid = " + vid +
						", pid = " + pid + ", printer name is " + model.Name, 3, LogCategory.Information, typeof(DeviceIdUtility));
				}
				catch (Exception)
				{
				}
            	if(model != null)
            	{
					foreach (FamilyMapElement family in familyList)
					{
						if (family.Name.ToLower() == model.Family.ToLower())
						{
							return family;
						}
					}
				}
			}
			else
			{
                LoggerManager.Write("Cann't get the configuration about FamilyMapElement.", 3, LogCategory.Exception, typeof(DeviceIdUtility));
			}

			return null;
		}

		/// <summary>
		/// To determinate if the device belongs to an available Mass Storage Device, besides, check the serial number is the current Mass Storage.
		/// </summary>
		/// <param name="serialNumber"> USB device serial number</param>
		/// <returns>true if the device is an available Mass Storage Device.</returns>
		public static bool IsMassStorageDevice(string serialNumber)
		{
			if (serialNumber == null)
				return false;

			// Only USB-attached disk drives are queried through WMI.
			ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_DiskDrive where InterfaceType='USB'");

			foreach (ManagementObject diskDrive in searcher.Get())
			{
				// A substring match: an empty serial number matches any USB disk, and a short
				// serial can match part of a longer PNPDeviceID.
				if (diskDrive["PNPDeviceID"].ToString().Contains(serialNumber))
					return true;
			}
			return false;

		}
	}
}
