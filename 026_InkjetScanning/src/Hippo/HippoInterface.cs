/*
 * Wraps one instance of a native image engine behind a managed object. The constructor gets a
 * handle from hippo_sdk.dll using a key file, and Setup and Process pass that handle to entry
 * points in HippoDLLWrapper.dll. Every call shares the handle held in one field, so Setup and
 * Process work only between construction and Dispose. Dispose destroys the instance and clears
 * that field.
 */
using System;
using Inkjet.Diagnostics.Logging;
using System.Runtime.InteropServices;


using Inkjet.Scanning.Hippo;

namespace Inkjet.Scanning.Hippo
{
    public class HippoInterface : IDisposable
    {
        #region Hippo interface functions

        [DllImport("hippo_sdk.dll")]
        static extern IntPtr GetHippoInstance(string keyfile);

        [DllImport("HippoDLLWrapper.dll")]
        static extern bool Setup(IntPtr hippo, string s_Key, string s_Value);

        /// <summary>
        /// On success the wrapper returns a new native image through outputImage; the managed
        /// Process wraps it only when the call returns true.
        /// </summary>
        [DllImport("HippoDLLWrapper.dll")]
        static extern bool Process(IntPtr hippo, IntPtr inuptImage, out IntPtr outputImage);

        [DllImport("HippoDLLWrapper.dll")]
        static extern void DestroyHippoInterface(IntPtr hippo);

        #endregion

        #region Members

        /// <summary>
        /// Native instance handle from GetHippoInstance; IntPtr.Zero marks it as destroyed, which
        /// lets Dispose run its cleanup at most once.
        /// </summary>
        private IntPtr m_HippoHandle = IntPtr.Zero;

        #endregion

        #region Constructors

        public HippoInterface(string keyFile)
        {
            //This should get in the wrapper dll's GetHippoInstance, but static CallConv has problems with passing strings

            this.m_HippoHandle = GetHippoInstance(keyFile);
            // ToInt64 holds the handle value in both 32-bit and 64-bit processes.
            LoggerManager.Default.WriteLog("Got hippo handle-->> " + this.m_HippoHandle.ToInt64(),
                LogLevel.Info, LogCategory.System, this);
        }
        #endregion

        #region Public functions

        public bool Setup(string key, string value)
        {
            return Setup(this.m_HippoHandle, key, value);
        }

        public bool Process(ImageInterface inputImage, out ImageInterface outputImage)
        {
            if (inputImage.Equals(IntPtr.Zero))
            {
                throw new Exception("Input Image isn't loaded!");
            }
            IntPtr outputImageHandle;
            bool result = Process(this.m_HippoHandle, inputImage.ImageHandle, out outputImageHandle);
            // A failed call leaves outputImage null rather than wrapping whatever the native side
            // left in outputImageHandle.
            outputImage = result ? new ImageInterface(outputImageHandle) : null;
            return result;
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Calling Dispose again does nothing, since the handle is cleared after it is destroyed.
        /// </summary>
        public void Dispose()
        {
            if (this.m_HippoHandle == IntPtr.Zero)
            {
                return;
            }
            DestroyHippoInterface(this.m_HippoHandle);
            this.m_HippoHandle = IntPtr.Zero;
            LoggerManager.Default.WriteLog("Destroy hippo handle", LogLevel.Info, LogCategory.System, this);
        }
        #endregion
    }
}
