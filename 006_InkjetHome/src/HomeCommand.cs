/*
 * Wraps DelegateCommand with a display text, a visibility flag and an image, and raises
 * PropertyChanged when one of them is set to a new value. Setting a property to its current value
 * raises nothing. Visible starts true; Text and Image start null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Inkjet.Core;
using Action = Inkjet.Core.Action;


namespace Inkjet.Home
{
    /// <summary>
    /// Delegatecommand with string as name
    /// </summary>
    public class HomeCommand : DelegateCommand, INotifyPropertyChanged
    {
        public HomeCommand(Action execute)
            : base(execute)
        { }

        public HomeCommand(Action execute, Func<bool> canExecute)
            : base(execute, canExecute)
        { }

        string m_Text;
        /// <summary>
        /// Starts true, so a new command is visible until something sets it false.
        /// </summary>
        bool m_Visible = true;
        Image m_Image;

        public string Text
        {
            get { return m_Text; }
            set
            {
                // String equality compares contents, so assigning an equal string from another
                // instance raises no notification.
                if (m_Text == value)
                {
                    return;
                }

                m_Text = value;
                RaisePropertyChanged("Text");
            }
        }

        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (m_Visible == value)
                {
                    return;
                }
                m_Visible = value;
                RaisePropertyChanged("Visible");
            }
        }

        public Image Image
        {
            get { return m_Image; }
            set
            {
                // Image does not overload ==, so this compares references, and a different Image
                // object with identical pixels still raises Image.
                if (m_Image == value) 
                {
                    return;
                }

                m_Image = value; 
                RaisePropertyChanged("Image");
            }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
