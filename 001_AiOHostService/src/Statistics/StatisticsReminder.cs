/*
 * Decides whether to show a statistics-collection prompt and shows it modally.
 * NeedStatisticsReminding reads a stored last-reminder time, falling back to a stored install
 * time. It asks for a reminder only in a later year, on or after the same month and day.
 * UpdateLastRemindingTime records the current UTC time under the reminder key, and the check is
 * skipped for the GEOID tested first.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;
using Inkjet.Diagnostics.Logging;
using Inkjet.Utilities;

namespace AiOHostService.Statistics
{
    public class StatisticsReminder
    {
        #region RegKeyDefinition
        private const string RegKeyLastRemindTime = "LastStatisticsRemindingTime";
        private const string InstallTime = "InstallTime";
        #endregion RegKeyDefinition

        #region Log Methods

        public static void Log(Exception ex)
        {
            // All three overloads log under the OperationTimeUtility type.
            Logger.Log(typeof(OperationTimeUtility), ex);
        }

        public static void Log(string message)
        {
            Logger.Log(typeof(OperationTimeUtility), message);
        }

        public static void Log(string message, int succ)
        {
            Logger.Log(typeof(OperationTimeUtility), message, succ);
        }
        #endregion Log Methods

        public void Remind()
        {
            // The using block disposes the form once the modal dialog closes.
            using (StatisticsCollectionForm reminder = new StatisticsCollectionForm())
            {
                Window.ShowDialog(reminder);
            }
        }

        private bool NeedStatisticsReminding()
        {
            Log("NeedStatisticsReminding In");
            GeographyUtility.GEOID geoID = GeographyUtility.GetUserGeoID(GeographyUtility.GEOCLASS.GEOCLASS_NATION);
            Log("Current GEOID = " +geoID );
            // US
            if ((int)geoID == 244)
            {
                Log("No need to do the reminding in US.");
                return false;
            }

            DateTime lastRemindTime;
            bool bRes = OperationTimeUtility.GetOperateTime(RegKeyLastRemindTime, out lastRemindTime);
            if (!bRes)
            {
                bRes = OperationTimeUtility.GetOperateTime(InstallTime, out lastRemindTime);
                if (!bRes)
                {
                    // When neither time is stored, the current time is saved as the install time
                    // and this call returns false, so the yearly check starts from the first run.
                    lastRemindTime = DateTime.Now;
                    Log("Install time is not available. Skip time checking");
                    OperationTimeUtility.SetOperateTime(InstallTime, lastRemindTime.ToUniversalTime());

                    return false;
                }
            }

            Log("LastRemindTime = " + lastRemindTime );

            DateTime currentTime = DateTime.Now.ToUniversalTime();
            Log("CurrentTime = " +currentTime );

            // Example: the last reminder was in month 3 on day 15. In a later year, month 3 day 20
            // or month 4 day 1 gives true, while month 3 day 10 or month 2 gives false. Within the
            // same year the result is always false.
            bool sameMonth = false;
            if (currentTime.Month == lastRemindTime.Month && currentTime.Day >= lastRemindTime.Day)
            {
                sameMonth = true;
            }
            else if (currentTime.Month > lastRemindTime.Month)
            {
                sameMonth = true;
            }

            bool needReminding = false;
            if (currentTime.Year > lastRemindTime.Year)
            {
                needReminding = sameMonth;
            }

            Log("NeedReminding = " + needReminding);
            Log("NeedStatisticsReminding Out");
            return needReminding;
        }

        private void UpdateLastRemindingTime()
        {
            OperationTimeUtility.SetOperateTime(RegKeyLastRemindTime, DateTime.Now.ToUniversalTime());
        }
        

        
    }
}
