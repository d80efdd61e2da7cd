using System.Collections.Generic;

namespace Evdelix.Download
{
    /// <summary>
    /// A download job: the files (items) to fetch, with a name and a caller's token.
    /// </summary>
    public interface IJob
    {
        string Target { get; set; }
        string Location { get; set; }
        IList<IJobItem> Items { get; }
        object Token { get; set; }
        string JobName { get; set; }
    }

    /// <summary>
    /// One file of a job: the URL it comes from and the local path it goes to.
    /// </summary>
    public interface IJobItem
    {
        string SourceName { get; }
        string TargetName { get; }
    }
}
