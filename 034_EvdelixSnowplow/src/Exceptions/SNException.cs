/*
 * Wraps a failed command, its element and the caught exception, and turns them into a Retry,
 * Ignore or Abort choice from the user. It is a plain class, not an Exception, so it cannot be
 * thrown.
 */
using System;

using Evdelix.Snowplow.Data;
using Evdelix.Runtime;
using Evdelix.Runtime.UI;

namespace Evdelix.Snowplow.Exceptions
{
    public class SNException
    {
        public SNException(Evdelix.Snowplow.Data.Command command, 
                           Evdelix.Snowplow.Data.Element element, 
                           Exception exception)
        {
            _command = command;
            _element = element;
            _exception = exception;
        }


        public virtual SNErrcode ProcessException()
        {
            // Example: a command named Delete on a Registry element gives "An error occurred when
            // Delete Registry" before subclasses append detail.
            string message = "An error occurred when " + _command.Name + " " + _element.GetType().Name;
            this.GetMessageParam(ref message);
            // The dialog's button result is cast straight to SNErrcode, which callers then compare
            // against Retry, Ignore and Abort.
            SNErrcode result = (SNErrcode)MessageDlg.Show(message, DialogButtons.RetryIgnoreAbort);

            return result;
        }

        public virtual void GetMessageParam(ref string message)
        {
        }


        public Evdelix.Snowplow.Data.Command InnerCommand
        {
            set { _command = value; }
            get { return _command; }
        }

        public Evdelix.Snowplow.Data.Element InnerElement
        {
            set { _element = value; }
            get { return _element; }
        }

        public Exception InnerException
        {
            set { _exception = value; }
            get { return _exception; }
        }


        private  Evdelix.Snowplow.Data.Command _command = null;
        private  Evdelix.Snowplow.Data.Element _element = null;
        private  Exception _exception = null;

    }
}
