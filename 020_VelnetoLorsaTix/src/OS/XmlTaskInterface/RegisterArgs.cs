/*
 * Builds the argument list for a register request by turning each entry of IDs into its own "id"
 * Argument, in list order.
 */
using System.Collections;
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class RegisterArgs
    {
        /// <summary>
        /// Stores the caller's list reference as-is, so changes made to that list after assignment
        /// show up in the next ToArgs call.
        /// </summary>
        private ArrayList m_arraylistIDs = null;

        public RegisterArgs()
        {
        }

        public ArrayList ToArgs()
        {
            ArrayList arraylistArgs = new ArrayList();

            // A null IDs list produces an empty argument list rather than an error.
            if (m_arraylistIDs != null)
            {
                // Each element is cast to string by the foreach, so a non-string entry throws
                // InvalidCastException partway through.
                foreach (string id in m_arraylistIDs)
                {
                    Argument arg = new Argument();
                    arg.Name = "id";
                    arg.Value = id;
                    arraylistArgs.Add(arg);
                }
            }

            return arraylistArgs;
        }

        public ArrayList IDs
        {
            get { return m_arraylistIDs; }
            set { m_arraylistIDs = value; }
        }
    }
}
