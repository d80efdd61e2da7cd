/*
 * Declares the result codes returned by policies and error handling, the two progress kinds, and
 * delegate types for Snowplow progress, start, finish and error events.
 */
using System;

using Evdelix.Snowplow.Data;

namespace Evdelix.Snowplow
{
	public enum SNErrcode
	{
		None = 0x00,
		OK = 0x01,
		Cancel = 0x02,
		Abort = 0x03,
		Retry = 0x04,
		Ignore = 0x05,
		Yes = 0x06,
		No = 0x07
	}

	public enum SnowplowProgressType
	{
		Component,
		Action,
	}

	public delegate void SnowplowProgressEventHandler(object sender, SnowplowProgressEventArgs e);
	public delegate void SnowplowStartedEventHandler(object sender, SnowplowEventArgs e);
	public delegate void SnowplowFinishedEventHandler(object sender, SnowplowEventArgs e);
	public delegate void SnowplowErrorEventHandler(object sender, SnowplowErrorEventArgs e);

}
