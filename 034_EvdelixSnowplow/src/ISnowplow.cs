/*
 * Defines the three outcomes a command can record and an interface exposing progress, start,
 * finish and error events.
 */
namespace Evdelix.Snowplow
{
	public enum CommandResult
	{
		ExecutedSucceed,
		ExecutedFailed,
		NonExecuted
	}
	interface ISnowplow
	{
		event SnowplowProgressEventHandler SnowplowProgress;
		event SnowplowStartedEventHandler SnowplowStarted;
		event SnowplowFinishedEventHandler SnowplowFinished;
		event SnowplowErrorEventHandler SnowplowError;				
	}
}
