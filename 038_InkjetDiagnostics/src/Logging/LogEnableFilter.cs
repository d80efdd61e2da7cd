namespace Inkjet.Diagnostics.Logging
{
	/// <summary>
	/// Passes every entry when enabled and none when disabled; the other filters extend it.
	/// </summary>
	public class LogEnableFilter : ILogFilter
	{
		private readonly bool m_Enable;

		public LogEnableFilter(bool enable)
		{
			m_Enable = enable;
		}

		public virtual bool Filter(LogEntry logEntry)
		{
			return m_Enable;
		}
	}
}
