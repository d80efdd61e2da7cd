namespace Inkjet.Diagnostics.Logging
{
	public class PriorityFilter : LogEnableFilter
	{
		private readonly int m_MinPriority;
		private readonly int m_MaxPriority;

		public PriorityFilter(int minPriority, int maxPriority, bool enable)
			: base(enable)
		{
			m_MinPriority = minPriority;
			m_MaxPriority = maxPriority;
		}

		/// <summary>
		/// According to the informaton provided by the <see cref="LogEntry"/> to decide 
		/// the <see cref="LogEntry"/> instance should be writen by the log writer or not.
		/// </summary>
		/// <param name="logEntry">The LogEntry instance which includes the informaton about
		/// this log,such as the time ,category ,priority and log message.</param>
		/// <returns>True if the logEntry should be writen by the log writer,or false</returns>
		public override bool Filter(LogEntry logEntry)
		{
			bool baseFilterResult = base.Filter(logEntry);
			// A disabled filter rejects every entry before the priority is checked.
			if (baseFilterResult == false)
				return false;

			int priority = logEntry.Priority;
			// Both bounds are inclusive: with 1 and 4, priorities 1, 2, 3 and 4 pass. If the
			// minimum is above the maximum, nothing passes.
			return (priority >= m_MinPriority) && (priority <= m_MaxPriority);
		}
	}
}
