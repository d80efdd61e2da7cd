/*
 * Exception types for a missing application, an application that fails to open, and a mail error
 * that carries its numeric code.
 */
using System;

namespace Inkjet.Destination.IO
{
    public class ExceptionApplicationNotExist : Exception
    {
        public ExceptionApplicationNotExist() : base() { }
    }
    public class ExceptionApplicationOpenFail : Exception
    {
        public ExceptionApplicationOpenFail() : base() { }
    }

	public class ExceptionEmailMapiError : Exception
	{
		public ExceptionEmailMapiError(int errorCode) : base()
		{
			this.m_ErrorCode = errorCode;
		}
		public int ErrorCode
		{
			get { return this.m_ErrorCode; }
		}
		/// <summary>
		/// Set once by the constructor and readable only through ErrorCode.
		/// </summary>
		private readonly int m_ErrorCode;
	}
}
