/*
 * Observable state shared by the header bar: the navigation text, whether the user is at home, and
 * a help id. Each setter returns early on an unchanged value. Otherwise it raises PropertyChanged
 * with the property's name, which the view matches as a string.
 */
using Inkjet.Core;
using Inkjet.Core.Navigation;
using Inkjet.HeaderBar.Winform.Properties;
using Inkjet.Hardware;

namespace Inkjet.HeaderBar
{
    internal class HeaderService : ObservableObject, IHeaderService
    {
        #region Fields
        string m_NavigationText;
        /// <summary>
        /// Starts true, matching the view's initial home layout.
        /// </summary>
        private bool m_IsAtHome = true;
        private string m_HelpID = string.Empty;
        #endregion

        #region Properties
        public string NavigationText
        {
            get { return m_NavigationText; }
            set
            {
                if (m_NavigationText == value)
                {
                    return;
                }
                m_NavigationText = value;
                RaisePropertyChanged("NavigationText");
            }
        }

        public bool IsAtHome
        {
            get { return m_IsAtHome; }
            set
            {
                if (m_IsAtHome == value)
                {
                    return;
                }

                m_IsAtHome = value;
                // Going home also resets the text to the home caption. That NavigationText change
                // is raised before IsAtHome, so listeners see the new text first. Leaving home
                // keeps the current text.
                if (m_IsAtHome)
                {
                    NavigationText = Resources.HomeCenter;
                }
                RaisePropertyChanged("IsAtHome");


            }
        }


        public string HelpID
        {
            get { return m_HelpID; }
            set
            {
                if (m_HelpID == value) return;
                m_HelpID = value;
                RaisePropertyChanged("HelpID");
            }
        }

        #endregion

        #region Constructors
        public HeaderService()
        {
        }
        #endregion
    }
}
