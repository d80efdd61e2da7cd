/*
 * Shows message boxes through a custom MessageBoxForm dialog instead of the standard Windows Forms
 * message box. Each public Show overload fills in whatever it was not given and passes the call to
 * one of two private ShowInternal methods. The defaults are an empty caption, an OK button, no
 * icon and Button1 as the default button. Overloads that take no owner window ask
 * DriverFormBase.MessageBoxParent() for one. ShowInternal builds a MessageBoxForm from the
 * arguments, shows it modally and returns its DialogResult to the caller.
 */
namespace Velneto.LorsaTix.UI.DriverForms
{
    /// <summary>
    /// This class has the same name as System.Windows.Forms.MessageBox, and C# looks in the
    /// enclosing namespace before imported ones. So an unqualified MessageBox in code inside this
    /// namespace binds to this class, even where System.Windows.Forms is imported.
    /// </summary>
    public class MessageBox
    {
        #region Show functions
        /// <summary>
        /// Text-only form: the owner comes from DriverFormBase.MessageBoxParent(), the caption is
        /// empty, and the box has one OK button with no icon and Button1 as the default.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(string a_szText)
        {
            return ShowInternal(DriverFormBase.MessageBoxParent(),
                                a_szText,
                                "",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.None,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1
                                );
        }

        /// <summary>
        /// Same defaults as the text-only form, but the caller's window becomes the owner and is
        /// handed unchanged to ShowDialog.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(System.Windows.Forms.IWin32Window a_iwin32window,
                                            string a_szText)
        {
            return ShowInternal(a_iwin32window, 
                                a_szText,
                                "",
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.None,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1
                                );
        }

        /// <summary>
        /// Adds a caption, while the buttons, icon and default button keep the OK, None and Button1
        /// defaults.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(string a_szText,
                                            string a_szCaption)
        {
            return ShowInternal(DriverFormBase.MessageBoxParent(),
                                a_szText,
                                a_szCaption,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.None,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1
                                );
        }

        /// <summary>
        /// Owner-taking twin of the overload above; every pair below follows this pattern and
        /// differs only in where the owner comes from.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(System.Windows.Forms.IWin32Window a_iwin32window,
                                            string a_szText,
                                            string a_szCaption)
        {
            return ShowInternal(a_iwin32window, 
                                a_szText, 
                                a_szCaption,
                                System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.None,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1
                                );
        }

        /// <summary>
        /// The caller chooses the button set, but Button1 stays the default button whatever set is
        /// chosen; only the five-argument overloads can change it.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(string a_szText,
                                            string a_szCaption,
                                            System.Windows.Forms.MessageBoxButtons a_messageboxbuttons)
        {
            return ShowInternal(DriverFormBase.MessageBoxParent(),
                                 a_szText,
                                 a_szCaption,
                                 a_messageboxbuttons,
                                 System.Windows.Forms.MessageBoxIcon.None,
                                 System.Windows.Forms.MessageBoxDefaultButton.Button1
                                 );
        }

        /// <summary>
        /// Caller supplies both the owner and the button set, while the icon stays None and Button1
        /// stays the default.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(System.Windows.Forms.IWin32Window a_iwin32window,
                                            string a_szText,
                                            string a_szCaption,
                                            System.Windows.Forms.MessageBoxButtons a_messageboxbuttons)
        {
            return ShowInternal(a_iwin32window, 
                                 a_szText,
                                 a_szCaption, 
                                 a_messageboxbuttons,
                                 System.Windows.Forms.MessageBoxIcon.None,
                                 System.Windows.Forms.MessageBoxDefaultButton.Button1
                                 );
        }

        /// <summary>
        /// Adds an icon to the caller's choices, and Button1 is still forced as the default button.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(string a_szText,
                            string a_szCaption,
                            System.Windows.Forms.MessageBoxButtons a_messageboxbuttons,
                            System.Windows.Forms.MessageBoxIcon a_messageboxicon)
        {
            return ShowInternal(DriverFormBase.MessageBoxParent(),
                                a_szText,
                                a_szCaption,
                                a_messageboxbuttons,
                                a_messageboxicon,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1
                                );
        }

        /// <summary>
        /// Same as the previous overload with an explicit owner instead of MessageBoxParent().
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(System.Windows.Forms.IWin32Window a_iwin32window,
                            string a_szText,
                            string a_szCaption,
                            System.Windows.Forms.MessageBoxButtons a_messageboxbuttons,
                            System.Windows.Forms.MessageBoxIcon a_messageboxicon)
        {
            return ShowInternal(a_iwin32window, 
                                a_szText,
                                a_szCaption,
                                a_messageboxbuttons,
                                a_messageboxicon,
                                System.Windows.Forms.MessageBoxDefaultButton.Button1
                                );
        }
                            
        /// <summary>
        /// Takes every standard option, so the owner is the only value this overload fills in
        /// itself.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(string a_szText,
                                            string a_szCaption,
                                            System.Windows.Forms.MessageBoxButtons a_messageboxbuttons,
                                            System.Windows.Forms.MessageBoxIcon a_messageboxicon,
                                            System.Windows.Forms.MessageBoxDefaultButton a_messageboxdefaultbutton)
        {
            return ShowInternal(DriverFormBase.MessageBoxParent(),
                                 a_szText,
                                 a_szCaption,
                                 a_messageboxbuttons,
                                 a_messageboxicon,
                                 a_messageboxdefaultbutton
                                 );

        }

        /// <summary>
        /// Full standard form: every argument passes straight through, and this is the one public
        /// overload that supplies nothing of its own.
        /// </summary>
        public static System.Windows.Forms.DialogResult Show(System.Windows.Forms.IWin32Window a_iwin32window,
                                            string a_szText,
                                            string a_szCaption,
                                            System.Windows.Forms.MessageBoxButtons a_messageboxbuttons,
                                            System.Windows.Forms.MessageBoxIcon a_messageboxicon,
                                            System.Windows.Forms.MessageBoxDefaultButton a_messageboxdefaultbutton)
        {
            return ShowInternal(a_iwin32window, 
                                a_szText,
                                a_szCaption,
                                a_messageboxbuttons,
                                a_messageboxicon,
                                a_messageboxdefaultbutton);
        }

		//API accommodating new MVVS dialogs
		public static System.Windows.Forms.DialogResult Show(string a_szText,
															 string a_szCaption,
															 string a_szErrorCode,
															 string a_szErrorLanguage,
                                                             string a_szErrorLinkURL,
															 System.Windows.Forms.MessageBoxButtons a_messageboxbuttons,
															 System.Windows.Forms.MessageBoxIcon a_messageboxicon,
															 System.Windows.Forms.MessageBoxDefaultButton a_messageboxdefaultbutton)
		{
			// This signature has no owner-taking variant, so these dialogs are always owned by
			// MessageBoxParent(). The error code, language and link strings reach the form
			// unchanged, in that order, between the caption and the button set.
			return ShowInternal(DriverFormBase.MessageBoxParent(), 
                                a_szText,
                                a_szCaption, 
                                a_szErrorCode,
                                a_szErrorLanguage,
                                a_szErrorLinkURL, 
                                a_messageboxbuttons, 
                                a_messageboxicon, 
                                a_messageboxdefaultbutton);
		}
        #endregion


        #region Private functions (uses local MessageBoxForm class to Show the form)
        /// <summary>
        /// Shared end point of the standard overloads. A new MessageBoxForm is built on every call,
        /// so no dialog state carries over from one message to the next.
        /// </summary>
        private static System.Windows.Forms.DialogResult ShowInternal(System.Windows.Forms.IWin32Window a_iwin32window,
                                            string a_szText, 
                                            string a_szCaption, 
                                            System.Windows.Forms.MessageBoxButtons a_messageboxbuttons, 
                                            System.Windows.Forms.MessageBoxIcon a_messageboxicon, 
                                            System.Windows.Forms.MessageBoxDefaultButton a_messageboxdefaultbutton)
        {
            MessageBoxForm foo = null;

            foo = new MessageBoxForm(
                a_szText,
                a_szCaption,
                a_messageboxbuttons,
                a_messageboxicon,
                a_messageboxdefaultbutton);
             
            // ShowDialog shows the form modally and does not return until the form closes; the
            // DialogResult it yields is what the calling Show overload returns.
            return foo.ShowDialog(a_iwin32window);
        }

		/// <summary>
		/// Counterpart for the error-detail overload; it differs from the six-argument version only
		/// in the MessageBoxForm constructor it calls.
		/// </summary>
		private static System.Windows.Forms.DialogResult ShowInternal(System.Windows.Forms.IWin32Window a_iwin32window,
															string a_szText,
															string a_szCaption,
															string a_szErrorCode,
                                                            string a_szErrorLanguage,
                                                            string a_szErrorLinkURL, 
															System.Windows.Forms.MessageBoxButtons a_messageboxbuttons,
															System.Windows.Forms.MessageBoxIcon a_messageboxicon,
															System.Windows.Forms.MessageBoxDefaultButton a_messageboxdefaultbutton)
		{
			MessageBoxForm foo = null;

			foo = new MessageBoxForm(
				a_szText,
				a_szCaption,
				a_szErrorCode,
				a_szErrorLanguage,
				a_szErrorLinkURL,
				a_messageboxbuttons,
				a_messageboxicon,
				a_messageboxdefaultbutton);
			
			// The result comes back the same way as on the standard path, so callers test it the
			// same way whichever overload they use.
			return foo.ShowDialog(a_iwin32window);
		}
        #endregion

    }
}
