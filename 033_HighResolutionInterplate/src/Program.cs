namespace HighResolutionInterplate
{
	using System;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Resources;
	using System.Runtime.ConstrainedExecution;
	using System.Runtime.Serialization.Formatters;
	using System.Security.Cryptography.X509Certificates;
	using System.Security.Permissions;
	using System.Xml.Schema;

	using Inkjet.Diagnostics;
	using Inkjet.Diagnostics.Logging;

	/// <summary>
	/// Main application class.
	/// </summary>
	internal class Program
	{
		/// <summary>
		/// Main method that is called when the application has started. 
		/// Performs application initialization.
		/// </summary>
		/// <param name="args">
		/// The command line arguments used to launch the application.
		/// </param>
		[STAThread]
		private static void Main(string[] args)
		{
			// Any exception from startup or the run is swallowed here, so the process still exits
			// normally, and the finally block always runs Shutdown.
			try
			{
				// Enable visual styles that match the current 
				// OS the application is running on.
				System.Windows.Forms.Application.EnableVisualStyles();

				// Use GDI based text rendering for controls that support it.
				System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

				// Visual styles and the text rendering default must be set before this call
				// creates any control, because SetCompatibleTextRenderingDefault throws once a
				// window exists.
				ProcessArgsAndRun(args);
			}
			catch (Exception e)
			{
			}
			finally
			{
				// Always log the application shutdown, even if an unhandled exception 
				// is raised.
				Shutdown();
			}
		}

		/// <summary>
		/// Processes any command line args.
		/// </summary>
		/// <param name="args">
		/// Command line arguments passed to the application when it was started.
		/// </param>
		private static void ProcessArgsAndRun(string[] args)
		{
			// Check to see if there are any command line arguments
			if (args != null)
			{
				// A null or empty argument array is accepted and does nothing.
				if (args.Length > 0)
				{
				}
			}
		}

		/// <summary>
		/// Shutdown the application gracefully.
		/// </summary>
		private static void Shutdown()
		{
			// The trace line sits in a finally, so it is written even if cleanup placed in this
			// try throws.
			try
			{
			}
			finally
			{
				// Log the shutdown event regardless if other errors are raised 
				// during cleanup process. 
				Trace.WriteLine("AiO Home Center application Shutdown");
			}
		}
	}
}
