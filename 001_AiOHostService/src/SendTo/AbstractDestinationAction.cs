using System;
using System.Collections.Generic;
using System.IO;
using Inkjet.Core.Media;
using Inkjet.Core.Media.Imaging;
using System.Windows;
using Inkjet.Diagnostics.Logging;

using System.Drawing.Imaging;
using Inkjet.DeviceSettings;
using Inkjet.Diagnostics;
using System.Collections;
using Inkjet.Destination.IO;

namespace AiOHostService.SendTo
{
    /// <summary>
    /// Send file to destination app
    /// </summary>
    public abstract class AbstractDestinationAction : IDestinationAction
    {
        protected ushort m_ProgressPort;
        protected string m_EventNameContinueWork;
        private readonly List<string> m_TempFiles = new List<string>();

        public ushort ProgressPort
        {
            set { m_ProgressPort = value; }
        }

        public string EventNameContinueWork
        {
            set { m_EventNameContinueWork = value; }
        }

        public void Execute(IList<Image> images)
        {
            // PrepareExecute and ExecuteIntenal exceptions propagate to the caller, but temp file
            // cleanup in AfterExecute always runs.
            try
            {
                PrepareExecute(images);
                ExecuteIntenal(images);
            }
            finally
            {
                try
                {
                    AfterExecute(images);
                }
                catch (Exception ex)
                {
                    LoggerManager.Default.
                        WriteException(ex, 3, this);
                }
            }
        }

        protected virtual void ExecuteIntenal(IList<Image> images)
        {
        }

        protected virtual void PrepareExecute(IList<Image> images)
        {
            if (images == null || images.Count == 0)
            {
                // An empty list is rejected too, even though the exception type names only null.
                throw new ArgumentNullException("images");
            }
        }

        protected virtual void AfterExecute(IList<Image> images)
        {
            foreach (string path in m_TempFiles)
            {
                try
                {
                    // Delete failures are ignored; the list is cleared anyway, so such files are
                    // not retried.
                    File.Delete(path);
                }
                catch{}
            }
            m_TempFiles.Clear();
        }

        protected void RegisterTempFile(string path)
        {
            m_TempFiles.Add(path);
        }

    }//End of public abstract class AbstractDestinationAction

}//End of namespace AiOHostService.SendTo
