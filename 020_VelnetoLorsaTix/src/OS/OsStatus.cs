/*
 * Lists the status codes the OS layer's calls return, starting at Success = 0. OS_SUCCESS shares
 * that value, and Last closes the list.
 */
namespace Velneto.LorsaTix.OS
{
	/// <summary>
	/// Summary description for OsSts.
	/// </summary>
	public class OsStatus
	{
        #region Public Enumerations
        //-------------------------------------------------------------------------------------------------
        // Public Enumerations
        //-------------------------------------------------------------------------------------------------
        public enum OsSts
		{
			Success = 0,
			Fail,
			Busy,
			Timeout,
			ProcessExited,
			NoData,
			LowMemory,
			FileNotFound,
			FileAlreadyExists,
			Last,
			OS_SUCCESS = Success
		};
        #endregion
    }
}
