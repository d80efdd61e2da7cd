/*
 * Wraps a WIA device manager to find connected devices by id, list the image items they hold and
 * copy an item to disk. Lookups go through ConnectedDevices and GetDeviceFromId, which connects
 * the first device whose id matches. Enumeration walks each device's item tree and turns every
 * item passing IsSupportedImageItem into a WiaItem with name, size, date and an optional
 * thumbnail; TransferItem applies the same check before saving. The device manager is created in
 * the constructor and released by Dispose or the finalizer, so all device work must happen before
 * disposal.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.IO;

using Inkjet.Configuration;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Utilities.WIA
{
	public partial class WiaUtility : IDisposable
	{
		public WiaUtility()
		{
			m_DeviceManager = new global::WIA.DeviceManagerClass();
		}

		/// <summary>
		/// Reads through m_DeviceManager, which Dispose sets to null, so every lookup by id depends
		/// on the instance not being disposed.
		/// </summary>
		public global::WIA.DeviceInfos ConnectedDevices { get { return m_DeviceManager.DeviceInfos; } }

		/// <summary>
		/// Shows the WIA device selection dialog for camera-type devices and returns the chosen
		/// device.
		/// </summary>
		public global::WIA.Device SelectDevice()
		{
			global::WIA.CommonDialogClass dialog = new global::WIA.CommonDialogClass();
			global::WIA.Device device = dialog.ShowSelectDevice(global::WIA.WiaDeviceType.CameraDeviceType, false, false);

			return device;
		}
		
		/// <summary>
		/// Unlike the throwing overloads, an unknown or unreachable id returns null here.
		/// </summary>
		public global::WIA.Device GetDevice(string deviceId)
		{
			if (string.IsNullOrEmpty(deviceId))
			{
				throw new ArgumentException("deviceId can not be null or empty.", "deviceId");
			}
			return GetDeviceFromId(deviceId);
		}
		
		public static void AcquireFromDevice(global::WIA.Device device)
		{
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}
			
			//get operating system information.
			if (Environment.OSVersion.Version.Major < 6)
			{
				// Below OS major version 6 the WIA acquisition wizard is shown for the device and
				// the method returns.
				global::WIA.CommonDialogClass dialog = new global::WIA.CommonDialogClass();
				dialog.ShowAcquisitionWizard(device);
				return;
			}
			//get the vista wia transfer
			System.Diagnostics.Process vistaTransfer = new System.Diagnostics.Process();

			// From major version 6 on, the program named by the AiOVistaTransferName setting is
			// started; the device is not handed to it and the call does not wait for it to exit.
			string vistaTransferPath = ProductConfigService.Instance.GetStringValue("AiOVistaTransferName", string.Empty);
			System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(vistaTransferPath);
			info.UseShellExecute = false;
			vistaTransfer.StartInfo = info;
			vistaTransfer.Start();
		}
		
		/// <summary>
		/// Being an iterator, the null check and the walk run only when enumeration starts, not
		/// when this method is called; items come from every top-level item and its descendants.
		/// </summary>
		public IEnumerable<WiaItem> DeviceItemsEnum(global::WIA.Device device)
		{
			if(device == null)
			{
				throw new ArgumentNullException("device");
			}
			
			foreach(global::WIA.IItem itemRoot in device.Items)
			{
				foreach(WiaItem wiaItem in WiaItemsEnum(device, itemRoot))
				{
					yield return wiaItem;
				}
			}
		}

		/// <summary>
		/// Not an iterator itself, so the argument checks and the device lookup run at call time
		/// and throw immediately.
		/// </summary>
		public IEnumerable<WiaItem> DeviceItemsEnum(string deviceId)
		{
			if(string.IsNullOrEmpty(deviceId))
			{
				throw new ArgumentException("deviceId can not be null or empty.", "deviceId");
			}
			
			global::WIA.Device device = GetDeviceFromId(deviceId);
			if(device == null)
			{
				throw new ArgumentException("No PTP device found associated with deviceId.", "deviceId");
			}
			
			return DeviceItemsEnum(device);
		}
		/// <summary>
		/// Bad arguments throw, but a device that cannot be found or connected, or an item lookup
		/// that returns null, yields null.
		/// </summary>
		public WiaItem GetWiaItem(string deviceId, string itemId)
		{
			if (string.IsNullOrEmpty(deviceId))
			{
				throw new ArgumentException("deviceId can not be null or empty.", "deviceId");
			}

			if (string.IsNullOrEmpty(itemId))
			{
				throw new ArgumentException("itemId can not be null or empty.", "itemId");
			}

			global::WIA.Device device = GetDeviceFromId(deviceId);
			if (device == null)
			{
				return null;
			}

			global::WIA.IItem item = device.GetItem(itemId);
			if (item == null)
			{
				return null;
			}

			return CreateWiaItem(device, item);
		}
		
		/// <summary>
		/// When the target file already exists, targetPath is changed to the name actually written.
		/// Unsupported items and any failure while saving return false, while bad arguments or a
		/// missing device or item throw.
		/// </summary>
		public bool TransferItem(string deviceId, string itemId, ref string targetPath)
		{
			if (string.IsNullOrEmpty(deviceId))
			{
				throw new ArgumentException("deviceId can not be null or empty.", "deviceId");
			}

			if (string.IsNullOrEmpty(itemId))
			{
				throw new ArgumentException("itemId can not be null or empty.", "itemId");
			}

			if (string.IsNullOrEmpty(targetPath))
			{
				throw new ArgumentException("targetPath can not be null or empty.", "targetPath");
			}

			global::WIA.Device device = GetDeviceFromId(deviceId);
			if (device == null)
			{
				throw new ArgumentException("No PTP device found associated with deviceId.", "deviceId");
			}

			global::WIA.IItem item = device.GetItem(itemId);
			if (item == null)
			{
				throw new ArgumentException("No Item found associated with itemId.", "itemId");
			}
			
			bool IsHave = IsSupportedImageItem(item);

			if (!IsHave)
				return false;
			try
			{
				// Example: if a.jpg exists in the folder, a(1).jpg, a(2).jpg and so on are tried
				// until a free name is found.
				if (File.Exists(targetPath))
				{
					string dirtest = Path.GetDirectoryName(targetPath);
					string name = Path.GetFileNameWithoutExtension(targetPath);
					string ext = Path.GetExtension(targetPath);
					int num = 1;
					while (true)
					{
						string fname = string.Format("{0}({1}){2}", name, num, ext);
						string testpath = Path.Combine(dirtest, fname);
						if (!File.Exists(testpath))
						{
							targetPath = testpath;
							break;
						}
						num++;
					}
				}
				
				string directory = Path.GetDirectoryName(targetPath);
				if (!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
				
				// The item is transferred in its own reported format, which IsSupportedImageItem
				// has already matched against the five accepted formats.
				string sFormat = GetStringItemPropertyValue(item, "Format");
				
				
				global::WIA.ImageFile imageFile = (global::WIA.ImageFile)item.Transfer(sFormat);
				
				imageFile.SaveFile(targetPath);
			
				// Success is judged by the file existing after the save.
				return File.Exists(targetPath);
			}
			catch
			{
				return false;
			}
		}

		private global::WIA.Device GetDeviceFromId(string deviceid)
		{
			foreach(global::WIA.DeviceInfo info in ConnectedDevices)
			{
				// Ids are compared case-insensitively; only the first match is connected, and a
				// connection failure is logged and yields null instead of trying later devices.
				if (string.Compare(info.DeviceID, deviceid, true) == 0)
				{
                    try
                    {
                        return info.Connect();
                    }
                    catch (Exception ex)
                    {
                        string strException = string.Format("Connect to PTP device failed. Id: {0}", info.DeviceID);
                        LoggerManager.Write(ex, strException, 3, this);
                        return null;
                    }
				}
			}
			return null;
		}
		
		
		/// <summary>
		/// Pre-order recursion: the item itself is yielded before its children, and items that fail
		/// the check still have their children searched.
		/// </summary>
		private static IEnumerable<WiaItem> WiaItemsEnum(global::WIA.Device device, global::WIA.IItem item)
		{
			if(IsSupportedImageItem(item))
			{
				yield return CreateWiaItem(device, item);
			}
			
			foreach(global::WIA.IItem subItem in item.Items)
			{
				foreach(WiaItem wiaItem in WiaItemsEnum(device, subItem))
				{
					yield return wiaItem;
				}
			}
		}
		
		private static WiaItem CreateWiaItem(global::WIA.Device device, global::WIA.IItem item)
		{
			// Vaild is set true here while the constructor leaves it false, so it tells items
			// built from a device apart from default ones.
			WiaItem wiaItem = new WiaItem()
			{
				ItemId = item.ItemID,
				Name = GetStringItemPropertyValue(item, "Item Name"),
				Extension = GetStringItemPropertyValue(item, "Filename extension"),
				Size = GetIntItemPropertyValue(item, "Item Size"),
				Vaild = true
			};
			
			global::WIA.Vector timeStamp = GetVectorItemPropertyValue(item, "Item Time Stamp");
			// Without a time stamp property the item gets the current time.
			wiaItem.Date = (timeStamp != null ? timeStamp.Date : System.DateTime.Now);
			
			global::WIA.Vector thumbnailData = GetVectorItemPropertyValue(item, "Thumbnail Data");
			if (thumbnailData != null)
			{
				int widthThumb = GetIntItemPropertyValue(item, "Thumbnail Width");
				int heightThumb = GetIntItemPropertyValue(item, "Thumbnail Height");
				
				// The thumbnail vector is rendered at the reported width and height, then its
				// bytes are decoded and copied into a new Bitmap; if decoding fails the item just
				// has no thumbnail.
				global::WIA.ImageFile imageFile = thumbnailData.get_ImageFile(widthThumb, heightThumb);
				global::WIA.Vector imgData = imageFile.FileData as global::WIA.Vector;
				
				byte[] thumbBytes = (byte[])imgData.BinaryData;
				MemoryStream memoryStream = new MemoryStream(thumbBytes);
				try
				{
					System.Drawing.Image image = System.Drawing.Image.FromStream(memoryStream);
					wiaItem.Thumbnail = new System.Drawing.Bitmap(image);
				}
				catch
				{
					memoryStream.Dispose();
					wiaItem.Thumbnail = null;
				}
			}
			else
			{
				wiaItem.Thumbnail = null;
			}
			
			return wiaItem;
		}
		
		private static bool IsSupportedImageItem(global::WIA.IItem item)
		{
			bool result = false;

			int flags = GetIntItemPropertyValue(item, "Item Flags");
			// Both tests read bits of the Item Flags property: the 4 bit must be clear and the 1
			// bit set. Example: flags 1 goes on to the format check, flags 5 fails because the 4
			// bit is set, flags 0 fails because the 1 bit is clear.
			bool isFile = (flags & 4) == 0;
			if (isFile)
			{
				bool isTransfer = (flags & 1) != 0;
				if (isTransfer)
				{
					result = IsSupportedImageFormat(item);
				}
			}

			return result;
		}

		private static bool IsSupportedImageFormat(global::WIA.IItem item)
		{
			// The Format property must equal one of the five WIA format ids listed below; any
			// other value is rejected.
			string imgFormat = GetStringItemPropertyValue(item, "Format");
			
			//bmp, tiff, gif, jpg, png
			switch(imgFormat)
			{
				case global::WIA.FormatID.wiaFormatBMP:
				case global::WIA.FormatID.wiaFormatTIFF:
				case global::WIA.FormatID.wiaFormatGIF:
				case global::WIA.FormatID.wiaFormatJPEG:
				case global::WIA.FormatID.wiaFormatPNG:
					return true;
 
				default:
					return false;
			}
		}

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The field is set to null before release, so a later call from Dispose or the finalizer
		/// releases nothing.
		/// </summary>
		private void Dispose(bool disposing)
		{
			object deviceManager = m_DeviceManager;
			m_DeviceManager = null;
			if (deviceManager != null)
			{
				Marshal.ReleaseComObject(deviceManager);
			}
		}

		~WiaUtility()
		{
			Dispose(false);
		}
		#endregion
		
		private global::WIA.DeviceManagerClass m_DeviceManager;
	}

	/// <summary>
	/// Describes one image item; defaults leave Vaild false and Thumbnail null until CreateWiaItem
	/// fills them, and ToString yields Name.
	/// </summary>
	public class WiaItem
	{
		public WiaItem()
		{
			Name = string.Empty;
			Extension = string.Empty;
			ItemId = string.Empty;
			Size = 0;
			Date = DateTime.Now;
			Vaild = false;
			Thumbnail = null;
		}
		public string ItemId { get; set; }
		public string Name { get; set; }
		public string Extension { get; set; }
		public int Size { get; set; }
		public DateTime Date { get; set; }
		public System.Drawing.Bitmap Thumbnail { get; set; }
		public bool Vaild { get; set; }
		
		public override string ToString()
		{
			return this.Name;
		}
	}

}
