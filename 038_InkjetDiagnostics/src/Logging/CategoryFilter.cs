namespace Inkjet.Diagnostics.Logging
{
	public class CategoryFilter : LogEnableFilter
	{
		private readonly LogCategory m_Category;

		public CategoryFilter(LogCategory category, bool enable)
			: base(enable)
		{
			m_Category = category;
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
			// A disabled filter rejects every entry before the category is compared.
			bool baseFilterResult = base.Filter(logEntry);
			if (baseFilterResult == false)
				return false;

			LogCategory category = logEntry.Category;
			// Passes categories whose enum value is at or below the configured one. LogPolicy
			// clamps that value to -3..2.
			return (category <= m_Category);
		}
	}
}
