/*
 * Builds the outgoing argument list for a profile delete request from two optional string
 * properties. ToArgs emits one Argument per property that is set, always in the order "text", then
 * "profileset".
 */
using System.Collections;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class ProfileDeleteArgs
    {
        public ProfileDeleteArgs()
        {
        }

        public ArrayList ToArgs()
        {
            ArrayList arraylistArgs = new ArrayList();

            // Null properties are left out rather than sent empty, so with neither set ToArgs
            // returns an empty list.
            if (Text != null)
            {
                Argument arg = new Argument();
                arg.Name = "text";
                arg.Value = Text;
                arraylistArgs.Add(arg);
            }

            if (ProfileSet != null)
            {
                Argument arg = new Argument();
                arg.Name = "profileset";
                arg.Value = ProfileSet;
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

        private string m_strProfileSet = null;
        public string ProfileSet
        {
            get { return m_strProfileSet; }
            set { m_strProfileSet = value; }
        }
    }
}
