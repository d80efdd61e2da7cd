using System;
using System.Collections.Generic;

namespace Inkjet.Diagnostics.ExceptionHandling
{
	/// <summary>
	/// The handlers ExceptionManager runs, in order: the exception is logged, then wrapped in
	/// a HomeCenterException, which is thrown.
	/// </summary>
	public class ExceptionPolicy
	{
		private readonly List<Type> m_Handlers = new List<Type> { typeof(LogHandler), typeof(WrapHandler) };

		public IEnumerable<Type> AllExceptionHandlers
		{
			get { return m_Handlers; }
		}
	}
}
