/*
 * Helpers for a workflow's connection stage. One blocks until an internet connection is found or
 * the user gives up; the other enables or disables a navigation command on the Finish page.
 */
using System.Windows.Forms;
using CommonControls.Forms;
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.Core.Workflow;
using Inkjet.Localization;
using Inkjet.Utilities;

namespace Inkjet.FenriRel
{
	internal static class InternetUtility
	{
		public static bool EnsureInternetStatus()
		{
			// Keeps checking until connected, and when no MainForm service exists it repeats the
			// check without asking the user. Invoke runs the dialog on the form's thread and
			// waits, so result is set before it is tested. Any answer but Retry, including Cancel,
			// returns false.
			while (!InternetStatus.IsConnectedToInternetRequest())
			{
				Control mainForm = ServiceLocator.Current.GetService<Control>("MainForm");
				if (mainForm != null)
				{
					DialogResult result = DialogResult.None;
					mainForm.Invoke((MethodInvoker) delegate
					{
						result = MessageForm.Show(ProductResourceService.Instance.GetString("InternetConnectionUnavailable"),
						                          "<<ProductName>>",
						                          MessageBoxButtons.RetryCancel,
						                          MessageFormDefaultButton.Button2);
					});

					if (result != DialogResult.Retry)
						return false;
				}
			}

			return true;
		}

		public static void SetNaviagtorBar(bool status)
		{
			// Disable Next/Finish button during connection, so user CANNOT bypass connecting stage.
			INavigationService navService = ServiceLocator.Current.GetService<INavigationService>();
			if (null != navService && null != navService.CurrentWorkflow && null != navService.CurrentWorkflow.CurrentPage)
			{
				WorkflowPage currentPage = navService.CurrentWorkflow.CurrentPage;
				// Acts only on the Finish page when there are more than two commands, toggling the
				// command second from the end; with 4 commands that is index 2.
				if (currentPage.Name.Equals("Finish") && navService != null && navService.Commands.Count > 2)
				{
					int index =  (navService.Commands.Count - 2) ;
					navService.Commands[index].Enabled = status;
				}
			}
		}

	}
}
