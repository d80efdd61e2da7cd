/*
 * Two serializable value types wrap System.DateTime so that XmlSerializer can read and write dates
 * as separate year, month and day child elements, plus hour, minute and second for the second
 * type. Each setter rebuilds the whole value from the other current parts, so the parts are
 * applied in element order, starting from the default value of 1 January of year 1. The DateTime
 * and SysDateTime properties have no setter, so XmlSerializer leaves them out; they expose the
 * wrapped value to code.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Inkjet.FenriRel.Api
{
	[Serializable]
	public struct Date
	{
		private System.DateTime m_SystemDateTime;

		public Date(System.DateTime dateTime)
		{
			// Drops the time of day, so two Dates made on the same calendar day hold equal fields
			// whatever their times were.
			m_SystemDateTime = new System.DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
		}

		public Date(int year, int month, int day)
		{
			m_SystemDateTime = new System.DateTime(year, month, day);
		}


		[XmlElement("year")]
		public int Year
		{
			get { return m_SystemDateTime.Year; }
			// A setter throws ArgumentOutOfRangeException when the new combination is invalid at
			// that moment. For example, with month 2 and day 29 already set, setting year 2023
			// fails because 2023 has no 29 February.
			set { m_SystemDateTime = new System.DateTime(value, Month, Day); }
		}

		[XmlElement("month")]
		public int Month
		{
			get { return m_SystemDateTime.Month; }
			set { m_SystemDateTime = new System.DateTime(Year, value, Day); }
		}

		[XmlElement("day")]
		public int Day
		{
			get { return m_SystemDateTime.Day; }
			set { m_SystemDateTime = new System.DateTime(Year, Month, value); }
		}

		public System.DateTime DateTime
		{
			get { return m_SystemDateTime; }
		}

		public static Date Now
		{
			get { return new Date(System.DateTime.Now); }
		}

		public override string ToString()
		{
			return m_SystemDateTime.ToShortDateString();
		}

	} // End of Date struct


	/// <summary>
	/// Unlike Date, this type keeps the full System.DateTime it is built from. Every setter
	/// rebuilds the value from whole seconds with an unspecified Kind, so milliseconds and the Kind
	/// are lost once any part is set.
	/// </summary>
	[Serializable]
	public struct DateTime
	{
		private System.DateTime m_SystemDateTime;

		public DateTime(System.DateTime dateTime)
		{
			m_SystemDateTime = dateTime;
		}

		public DateTime(int year, int month, int day)
		{
			m_SystemDateTime = new System.DateTime(year, month, day);
		}

		public DateTime(int year, int month, int day, int hour, int minute, int second)
		{
			m_SystemDateTime = new System.DateTime(year, month, day, hour, minute, second);
		}

		[XmlElement("year")]
		public int Year
		{
			get { return m_SystemDateTime.Year; }
			set { m_SystemDateTime = new System.DateTime(
				value, Month, Day, Hour, Minute, Second); }
		}

		[XmlElement("month")]
		public int Month
		{
			get { return m_SystemDateTime.Month; }
			set { m_SystemDateTime = new System.DateTime(
				Year, value, Day, Hour, Minute, Second); }
		}

		[XmlElement("day")]
		public int Day
		{
			get { return m_SystemDateTime.Day; }
			set { m_SystemDateTime = new System.DateTime(
				Year, Month, value, Hour, Minute, Second); }
		}

		[XmlElement("hour")]
		public int Hour
		{
			get { return m_SystemDateTime.Hour; }
			set { m_SystemDateTime = new System.DateTime(
				Year, Month, Day, value, Minute, Second); }
		}

		[XmlElement("minute")]
		public int Minute
		{
			get { return m_SystemDateTime.Minute; }
			set { m_SystemDateTime = new System.DateTime(
				Year, Month, Day, Hour, value, Second); }
		}

		[XmlElement("second")]
		public int Second
		{
			get { return m_SystemDateTime.Second; }
			set { m_SystemDateTime = new System.DateTime(
				Year, Month, Day, Hour, Minute, value); }
		}

		public System.DateTime SysDateTime
		{
			get { return m_SystemDateTime; }
		}

		public static DateTime Now
		{
			get { return new DateTime(System.DateTime.Now); }
		}

		public override string ToString()
		{
			return m_SystemDateTime.ToString();
		}

	} // End of DateTime struct
}
