using System;

namespace AiOHostService.Scan
{
    /// <summary>
    /// Saving straight into the root of the system drive is refused by the system's user account rules.
    /// </summary>
    public class ExceptionUACSettingOnCRootFolder : Exception { }
}
