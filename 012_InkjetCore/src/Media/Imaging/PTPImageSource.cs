/*
 * PTPImageSource supplies element bitmaps by copying device items to local temp files through
 * WiaUtility. An element's Path is expected as "deviceId|itemId". Transfer copies the item to a
 * unique temp file and records Path to file in m_TransferredPhotoIds. GetBitmap runs that transfer
 * on first request and then loads an in-memory copy. Available and OnDispose check and delete that
 * file. The map and m_FileName are shared without locking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Drawing;
using Inkjet.Utilities.WIA;

namespace Inkjet.Core.Media.Imaging
{
    public class PTPImageSource : IElementSource
    {
        private readonly static string TempFolder;
        private readonly IDictionary<string, string> m_TransferredPhotoIds = new Dictionary<string, string>();

        private string m_FileName = string.Empty;

        static PTPImageSource()
        {
            // The temp folder sits under the system temp path and is named by a fixed prefix plus
            // the assembly's product version, or a fixed fallback when the assembly location is
            // unknown.
            TempFolder = Path.Combine(Path.GetTempPath(), "AiOHomeCenter."
                + (Assembly.GetAssembly(typeof(PTPImageSource)) != null
                && Assembly.GetAssembly(typeof(PTPImageSource)).Location != null
                ? FileVersionInfo.GetVersionInfo(Assembly.GetAssembly(typeof(PTPImageSource)).Location).ProductVersion : "1.0.0.0"));
         
        }

        #region IElementSource Members

        public Bitmap GetBitmap(MediaElement element)
        {
            // On first request the image's own ElementSource decides whether to transfer. Any
            // failure is logged and rethrown as TransferNeededException, including an element that
            // is not an Image.
            if (!m_TransferredPhotoIds.ContainsKey(element.Path))
            {
                try
                {
                    Image image = element as Image;
                    bool isTransferNeeded = image.ElementSource != null && (image.ElementSource.IsTransferNeeded(image));
                    if (isTransferNeeded)
                    {
                        image.ElementSource.Transfer(image);
                    }
                }
                catch (Exception _ex)
                {
                    Inkjet.Diagnostics.Logging.LoggerManager.Write(_ex, Inkjet.Diagnostics.Logging.Priority.High, this);
                    throw new TransferNeededException();
                }
             }

            string filePath = m_TransferredPhotoIds[element.Path];
            Bitmap bitmap = this.LoadBitmap(filePath);
            return bitmap;
        }

        public void OnDispose(MediaElement element)
        {
            // Does nothing for unknown paths or missing files. The mapping is removed only when
            // the delete succeeds; delete errors are swallowed.
            if (!m_TransferredPhotoIds.ContainsKey(element.Path)) return;
            string newFilePath = m_TransferredPhotoIds[element.Path];
            if (!File.Exists(newFilePath)) return;
            try
            {
                File.Delete(newFilePath);
                m_TransferredPhotoIds.Remove(element.Path);
            }
            catch { }
        }

        public bool IsTransferNeeded(MediaElement element)
        {
            return (true);
        }

        public void Transfer(MediaElement element)
        {
            if (m_TransferredPhotoIds.ContainsKey(element.Path))
            {
                return;
            }

            // Reset first because TransferImage returns true at once when fullFileName already
            // names an existing file. That would otherwise reuse the previous element's file.
            m_FileName = string.Empty;
            bool _result = TransferImage(element.Path, ref m_FileName);
            if (_result)
            {
                m_TransferredPhotoIds[element.Path] = m_FileName;
            }

            if (!_result)
            {
                throw new Exception("PTP transfer image error!");
            }   
        }

        public void BeginTransfer(MediaElement element, ITransferEventHandler eventHandler)
        {
        }

        public void CancelTransfer(MediaElement element)
        {
        }

        public bool Available(MediaElement element)
        {
            bool available = true;
            // An element that has never been transferred counts as available. A transferred one
            // needs its temp file to still exist.
            if (m_TransferredPhotoIds.ContainsKey(element.Path))
            {
                available = File.Exists(m_TransferredPhotoIds[element.Path]);
            }
            return available;
        }

        /// <summary>   
        /// 从文件里使用Image.FromFile方法导致层文件加载一个位图图像   
        /// 从位图对象创建一个新的对象，该对象不会有源文件,加载位图到内存 创建一个位图对象的副本是一个简单的方法，   
        /// 同时也会从磁盘上释放你的文件.   
        /// </summary>   
        /// <param name="filePath">文件的路径</param>   
        /// <returns>位图</returns>   
        private Bitmap LoadBitmap(string filePath)
        {
            // Because the loaded image is released, OnDispose can later delete the temp file.
            using (System.Drawing.Image dImage = System.Drawing.Image.FromFile(filePath))
            {
                return new System.Drawing.Bitmap(dImage);   
            }
        }

        private bool TransferImage(string sourceLocation, ref String fullFileName)
        {
            if (File.Exists(fullFileName)) return true;

            // "dev|item" splits into deviceId "dev" and itemId "item". A Path without '|' throws
            // at source[1], before the try, so the exception reaches the caller.
            string[] source = sourceLocation.Split(new char[] { '|' });
            string deviceId = source[0];
            string itemId = source[1];

            try
            {
                using (WiaUtility wiaOperation = new WiaUtility())
                {
                    string tempPath = GetTempFilePath();
                    // The helper may replace tempPath, and only a successful transfer copies it
                    // into fullFileName. Exceptions become false.
                    bool success = wiaOperation.TransferItem(deviceId, itemId, ref tempPath);
                    if (success) fullFileName = tempPath;

                    return (success);
                }
            }
            catch
            {
                return (false);
            }
        }

        private static string GetTempFilePath()
        {
            // Creates the folder when needed and retries random names until one is unused. The
            // file itself is not created here.
            if (!Directory.Exists(TempFolder)) Directory.CreateDirectory(TempFolder);

            string _fileName;
            do
            {
                _fileName = Path.Combine(TempFolder, Path.GetRandomFileName());
            } while (File.Exists(_fileName));

            return (_fileName);
        }

        #endregion
    }
}
