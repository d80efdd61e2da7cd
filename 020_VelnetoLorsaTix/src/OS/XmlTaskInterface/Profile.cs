/*
 * A plain record of five profile fields (value, text, id, and the read-only and default flags)
 * with value equality. Two profiles are equal when they have the same runtime type and all five
 * fields match. The hash code combines the same five fields, so equal profiles hash alike.
 */
using Velneto.LorsaTix.OS.Logging;

namespace Velneto.LorsaTix.OS.XmlTaskInterface
{
    public class Profile
    {
        private string m_strValue;
        public string Value
        {
            get { return m_strValue; }
            set { m_strValue = value; }
        }

        private string m_strText;
        public string Text
        {
            get { return m_strText; }
            set { m_strText = value; }
        }

        private bool m_blReadOnly;
        public bool ReadOnly
        {
            get { return m_blReadOnly; }
            set { m_blReadOnly = value; }
        }

        private bool m_blDefault;
        public bool Default
        {
            get { return m_blDefault; }
            set { m_blDefault = value; }
        }

        private string m_strId;
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        public override bool Equals(object a_object)
        {
            // The exact type check means a Profile never equals an instance of a derived type,
            // even when every field matches.
            if (a_object == null || GetType() != a_object.GetType())
            {
                return false;
            }

            Profile profile = a_object as Profile;
            if (profile == null)
            {
                return false;
            }

            // String fields compare by content through the string == operator, so two separately
            // built profiles with the same text are equal.
            bool blResult = (profile.Default == Default && profile.Id == Id && profile.ReadOnly == ReadOnly && profile.Text == Text && profile.Value == Value);

            return blResult;
        }

        public override int GetHashCode()
        {
            // XOR of the five field hashes; it uses the same fields as Equals, which keeps equal
            // instances on equal hash codes.
            int iResult = Default.GetHashCode() ^ Id.GetHashCode() ^ ReadOnly.GetHashCode() ^ Text.GetHashCode() ^ Value.GetHashCode();

            return iResult;
        }
    }
}
