using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Inkjet.Diagnostics
{
	/// <summary>
	/// File system rights for files shared by all users (logs, statistics, downloads).
	/// </summary>
	public static class FileSecurityUtil
	{
		/// <summary>
		/// Gives the built-in Users group full control of the file or folder. Throws when the
		/// rights cannot be changed; callers catch that.
		/// </summary>
		public static void GrantUsersFullControl(string path)
		{
			SecurityIdentifier users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
			if (Directory.Exists(path))
			{
				DirectorySecurity security = Directory.GetAccessControl(path);
				security.AddAccessRule(new FileSystemAccessRule(users, FileSystemRights.FullControl,
					InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
					PropagationFlags.None, AccessControlType.Allow));
				Directory.SetAccessControl(path, security);
			}
			else
			{
				FileSecurity security = File.GetAccessControl(path);
				security.AddAccessRule(new FileSystemAccessRule(users, FileSystemRights.FullControl, AccessControlType.Allow));
				File.SetAccessControl(path, security);
			}
		}
	}
}
