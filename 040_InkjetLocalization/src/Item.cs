/*
 * Holds a value with its display text, as built by LocalizeTypes from the localized types XML;
 * ToString returns the friendly name, so a list of items displays by that name.
 */
namespace Inkjet.Localization
{
    public class Item
    {
        public object Value { get; set; }
        public string FriendlyName { get; set; }

        /// <summary>
        /// Matches Equals, which compares Value by its ToString text, so an enum member and a
        /// string of the same name with the same FriendlyName count as equal.
        /// </summary>
        public override int GetHashCode()
        {
            string valueText = this.Value == null ? null : this.Value.ToString();
            int hash = valueText == null ? 0 : valueText.GetHashCode();
            return unchecked(hash * 31 + (this.FriendlyName == null ? 0 : this.FriendlyName.GetHashCode()));
        }

        public override string ToString()
        {
            return this.FriendlyName;
        }
        public override bool Equals(object obj)
        {
            Item itemObj = obj as Item;
            if (itemObj == null)
            {
                return false;
            }
            bool areEqual = false;
            if (itemObj.Value.ToString() == this.Value.ToString()
                && itemObj.FriendlyName == this.FriendlyName)
            {
                areEqual = true;
            }
            return areEqual;
        }
    }
}
