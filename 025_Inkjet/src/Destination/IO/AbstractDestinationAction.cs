/*
 * Base class for destination actions. Execute runs PrepareExecute and then ExecuteIntenal, and
 * runs AfterExecute in a finally block whatever happens. Exceptions from AfterExecute are caught
 * and logged, so they do not replace an error from the work itself. Subclasses record temporary
 * files with RegisterTempFile. AfterExecute deletes each of them, ignores delete failures and
 * empties the list, so a second Execute starts with no leftovers.
 */
using Inkjet.Configuration;
using Inkjet.Core.Media;
using Inkjet.Destination.IO;
using Inkjet.Diagnostics;
using Inkjet.Diagnostics.Logging;
using Inkjet.HelperProcess;
using Inkjet.Localization;
using Inkjet.Printing;
using System;
using System.Collections.Generic;
using System.IO;
namespace Inkjet.Destination.IO
{
    public abstract class AbstractDestinationAction : IDestinationAction
    {
        private List<string> m_TempFiles = new List<string>();
        protected ushort m_ProgressPort;
        protected string m_EventNameContinueWork;

        /// <summary>
        /// This property is write-only. The value is stored for subclasses, which read the
        /// protected field.
        /// </summary>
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
                catch (System.Exception ex)
                {
                    LoggerManager.Default.WriteException(ex, 3, this);
                }
            }
        }

        protected virtual void ExecuteIntenal(IList<Image> images)
        {

        }

        protected virtual void PrepareExecute(IList<Image> images)
        {
            // A null list and an empty list both raise ArgumentNullException. Overrides that call
            // the base method can therefore rely on at least one image.
            if (images == null || images.Count == 0)
            {
                throw new ArgumentNullException(@"images");
            }
        }

        protected virtual void AfterExecute(IList<Image> images)
        {
            foreach (string tempFile in m_TempFiles)
            {
                try
                {
                    File.Delete(tempFile);
                }
                catch { }
            }
            m_TempFiles.Clear();
        }

        protected void RegisterTempFile(string path)
        {
            m_TempFiles.Add(path);
        }
    }
}
