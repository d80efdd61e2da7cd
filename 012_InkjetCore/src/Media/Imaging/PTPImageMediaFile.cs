using System;
using System.Collections.Generic;
using System.Drawing;
using Inkjet.Utilities.WIA;

namespace Inkjet.Core.Media.Imaging
{
    /// <summary>
    /// A photo on the printer's camera (PTP) device. Its path is "deviceId|itemId|file name", the
    /// form PTPImageSource transfers from and DesktopMediaFolder shows by its last segment.
    /// </summary>
    public class PTPImageMediaFile : ImageMediaFile
    {
        private static readonly PTPImageSource s_ImageSource = new PTPImageSource();

        public PTPImageMediaFile(string name, string fullPath)
            : base(name, fullPath)
        {
        }

        /// <summary>
        /// Lists the photos of the printer's WIA device; none when no device is connected.
        /// </summary>
        public static string[] GetMediaFileList(string devicePath)
        {
            var files = new List<string>();
            string deviceId = WiaUtilites.GetVelnetoAiODeviceID();
            if (string.IsNullOrEmpty(deviceId))
            {
                return files.ToArray();
            }

            using (var wia = new WiaUtility())
            {
                foreach (WiaItem item in wia.DeviceItemsEnum(deviceId))
                {
                    files.Add(deviceId + "|" + item.ItemId + "|" + item.Name + "." + item.Extension.TrimStart('.'));
                }
            }
            return files.ToArray();
        }

        public override MediaElement CreateMediaElement()
        {
            Bitmap thumbnail = Thumbnail == null ? null : Thumbnail.Clone() as Bitmap;
            return new Image(Name, FullPath, thumbnail, s_ImageSource);
        }

        /// <summary>
        /// The device's own thumbnail of the photo.
        /// </summary>
        public override Bitmap CreateThumbnail(Size size, out double zoomRatio)
        {
            zoomRatio = 1;
            if (Thumbnail != null)
            {
                return Thumbnail;
            }

            string[] ids = FullPath.Split('|');
            using (var wia = new WiaUtility())
            {
                WiaItem item = wia.GetWiaItem(ids[0], ids[1]);
                return item == null ? null : item.Thumbnail;
            }
        }
    }
}
