using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using Inkjet.DeviceSettings;
using Inkjet.Utilities;
using System.Drawing;
using Inkjet.Diagnostics.Logging;
using System.Linq;
using Inkjet.Destination.IO;
using Inkjet.IO.Properties;

namespace Inkjet.IO
{
    /// <summary>
    /// Allows access to the preferred applications list, 
    /// which contains information about the applications 
    /// this device has been told it can use as image viewers.
    /// </summary>
    public static class PreferredApplicationsHelper
    {
        /// <summary>
        /// Returns the contents of the preferred applications list as
        /// a list of Application objects.  If there are no applications,
        /// it returns the application Microsoft Paint with a nickname of
        /// Microsoft Paint.
        /// </summary>
        /// <returns></returns>
        public static List<Application> GetPreferredApplications()
        {
            List<Application> applications = new List<Application>();
            // The stored list holds either the single entry "Placeholder" or triples of path,
            // nickname and file types.
            StringCollection applicationList = Inkjet.IO.Properties.Settings.Default.PreferApplications;
            //this means that the device never set the value, or the device does not know
            //how to get the properties of the default viewers, so it thinks there are
            //none.
            if (applicationList.Count == 1 && applicationList[0] == "Placeholder")
            {
                // If Paint is missing, the list returned is empty.
                Application app = GetDefaultApplication();
                if (app != null)
                {
                    applications.Add(app);
                }
            }
            else
            {
                //applicationList is sorted in groups of 3.  Starting with index 0, 
                //applicationList[i] contains path or executable G:\Program Files\ACD Systems\Canvas_Draw\CANVAS11ENG_DRAW.EXE,
                //applicationList[i+1] contains nickname or friendly name: Canvas Draw,
                //applicationList[i+2] contains the file types (specially formatted).
                //Because we're reading out the list of strings we skip over a few.
                int i = 0;
                // Assumes Count is a multiple of 3; for example, 6 entries give 2 applications. A
                // partial triple throws ArgumentOutOfRangeException.
                while(i < applicationList.Count)
                {
                    Inkjet.DeviceSettings.Application app = new Inkjet.DeviceSettings.Application();
                    app.Path = applicationList[i++];
                    app.Nickname = applicationList[i++];
                    app.Filename = Path.GetFileName(app.Path);
                    app.FileTypes = applicationList[i++];
                    // The icon is read from the path on every call and is not stored in settings.
                    app.Icon = IconReader.GetFileIcon(app.Path, IconReader.IconSize.Small, false);
                    applications.Add(app);
                }
            }
            return applications;
        }

        /// <summary>
        /// Saves a collection of Application objects to the
        /// device's Prefer Applications list.
        /// </summary>
        /// <param name="applications"></param>
        public static void SavePreferredApplications(List<Application> applications)
        {
            // Write order must match the reader's triple order. An empty list saves an empty
            // collection, which the reader returns as an empty list rather than Paint.
            StringCollection applicationList = Inkjet.IO.Properties.Settings.Default.PreferApplications;
            applicationList.Clear();
            foreach (Application app in applications)
            {
                applicationList.Add(app.Path);
                applicationList.Add(app.Nickname);
                applicationList.Add(app.FileTypes);
            }
            // Set it back: Mono serializes a collection only when it is assigned, not changed in place.
            Inkjet.IO.Properties.Settings.Default.PreferApplications = applicationList;
            Inkjet.IO.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Builds the fallback entry from mspaint.exe in the system directory; FileTypes is left
        /// unset.
        /// </summary>
        private static Inkjet.DeviceSettings.Application GetDefaultApplication()
        {
            //get default operating system path (none under Mono, so no Paint either)
            if (Environment.SystemDirectory.Length == 0)
            {
                return null;
            }
            DirectoryInfo windowsDirInfo = new DirectoryInfo(Environment.SystemDirectory);

            //build expected Paint path
            string appPath = Path.Combine(windowsDirInfo.FullName, "mspaint.exe");

            //this means we have a Windows generated directory that  
            //doesn't have paint...but the key is there?       
            if (!File.Exists(appPath))
            {
                // Callers treat null as having no default viewer.
                return null;
            }

            Inkjet.DeviceSettings.Application app = new Inkjet.DeviceSettings.Application();
            app.Path = appPath;
            app.Nickname = GetApplications.GetFriendlyName(app.Path);
            app.Filename = Path.GetFileName(app.Path);
            app.Icon = IconReader.GetFileIcon(app.Path, IconReader.IconSize.Small, false);
            return app;
        }
    }
}
