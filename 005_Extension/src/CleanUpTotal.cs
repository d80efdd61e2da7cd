namespace Extension
{
	/// <summary>
	/// Description of CleanUpTotal.
	/// </summary>
	public class CleanUpTotal
	{
		public CleanUpTotal()
        {
		}

        public void Execute()
        {
        }

        public override string ToString()
        {
            return "CleanUpTotal";
        }

        /// <summary>
        /// The logs can be locked by Windows Installer while setup runs, so the folder is only
        /// scheduled for deletion at the next reboot.
        /// </summary>
        private void CleanLogFiles()
        {
            // Remove log directory
            // 1. Restart required to remove the logs which are locked by Windows Installer
            string logPath = Evdelix.Utilities.Logger.GlobalInstance.LogPath;
            Evdelix.Utilities.Logger.WriteInfo(this, "Start to delete log folder : " + logPath);
            // 2. mark the folders to be deleted after reboot
            Evdelix.Runtime.FileUtility.DestroyFolderAfterReboot(logPath);
            Evdelix.Utilities.Logger.WriteInfo(this, "Log folder marked as delete after reboot");
        }

    }
}
