using System;

namespace Inkjet.Hardware
{
	/// <summary>
	/// The computer's current time zone, used to turn UTC into local time with daylight saving.
	/// </summary>
	public class TimeZoneInformation
	{
		private readonly TimeZoneInfo m_TimeZone;

		private TimeZoneInformation(TimeZoneInfo timeZone)
		{
			m_TimeZone = timeZone;
		}

		public static TimeZoneInformation CurrentTimeZone
		{
			get { return new TimeZoneInformation(TimeZoneInfo.Local); }
		}

		public DateTime FromUniversalTime(DateTime utc)
		{
			return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), m_TimeZone);
		}
	}
}
