/*
 * A pick-list entry whose text form joins value and description, e.g. ("DN50", "Nominal") gives
 * "DN50 - Nominal" and a blank description gives "DN50".
 */
namespace FenroNor.ElriTor
{
    public class PicklistItem
    {
        public PicklistItem(string value, string description)
        {
            // A null value is stored as an empty string.
            Value = value ?? string.Empty;
            Description = description;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Description) ? Value : Value + " - " + Description;
        }

        public string Value { get; set; }
        public string Description { get; set; }
        public string Combined { get { return ToString(); } }
    }
}
