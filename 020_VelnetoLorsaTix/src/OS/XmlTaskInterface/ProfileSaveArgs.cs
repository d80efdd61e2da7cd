/*
 * Builds the argument list for a profile save request: a single "text" Argument when Text is set,
 * or an empty list when it is null.
 */
using System.Collections;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class ProfileSaveArgs
    {
        public ProfileSaveArgs()
        {
        }

        public ArrayList ToArgs()
        {
            ArrayList arraylistArgs = new ArrayList();

            if (Text != null)
            {
                Argument arg = new Argument();
                arg.Name = "text";
                arg.Value = Text;
                arraylistArgs.Add(arg);
            }

            return arraylistArgs;
        }

        private string m_strText = null;
        public string Text
        {
            get { return m_strText; }
            set { m_strText = value; }
        }
    }
}
