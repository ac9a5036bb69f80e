/*
 * Holds a key/value pair for a pick list, where DisplayText falls back from Value to Key to an
 * empty string but ToString returns only Value, so an item with just a Key prints as empty.
 */
namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class PickListItem
    {
        public PickListItem(string key, string value)
        {
            Key   = key;
            Value = value;
        }
        public string Key   { get; private set; }
        public string Value { get; private set; }

        public string DisplayText
        {
            get
            {
                if (!string.IsNullOrEmpty(Value)) return Value;
                if (!string.IsNullOrEmpty(Key))   return Key;
                return string.Empty;
            }
        }

        public override string ToString()
        {
            return Value ?? string.Empty;
        }
    }
}
