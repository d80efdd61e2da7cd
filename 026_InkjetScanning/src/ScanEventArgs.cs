/*
 * Carries one scanner notification to event handlers: an event type, a message, a progress value
 * and an error type. The shorter constructors chain to the four-argument one, which sets progress
 * to 0 and the error type to ScanErrorType.NONE by default. The error type has no setter, so it is
 * fixed at construction.
 */
using System;

namespace Inkjet.Scanning
{
	public class ScanEventArgs : EventArgs
	{
		private ScanEventType m_EventType;
		private string m_Message;
		private int m_Progress;
		private ScanErrorType m_ErrorType;

		public ScanEventArgs()
		{
		}

		public ScanEventArgs(ScanEventType eventType, string message)
			: this(eventType, message, 0)
		{
		}

		public ScanEventArgs(ScanEventType eventType, string message, int progress)
			: this(eventType, message, progress, ScanErrorType.NONE)
		{
		}

		public ScanEventArgs(ScanEventType eventType, string message, ScanErrorType errorType)
			: this(eventType, message, 0, errorType)
		{
		}

		public ScanEventArgs(ScanEventType eventType, string message, int progress, ScanErrorType errorType)
		{
			this.m_EventType = eventType;
			this.m_Message = message;
			this.m_Progress = progress;
			this.m_ErrorType = errorType;
		}

		public ScanEventType EventType
		{
			get { return m_EventType; }
			set { m_EventType = value; }
		}

		public string Message
		{
			get { return m_Message; }
			set { m_Message = value; }
		}

		public int Progress
		{
			get { return m_Progress; }
			set { m_Progress = value; }
		}

		public ScanErrorType ErrorType
		{
			get { return m_ErrorType; }
		}
	}
}
