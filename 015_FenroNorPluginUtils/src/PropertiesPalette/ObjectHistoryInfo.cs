/*
 * Exposes a fixed name and value pair as a read-only string property. Property stays null until
 * LoadPropertyInfo is called.
 */
namespace FenroNor.PluginUtils.PropertiesPalette
{
    public class ObjectHistoryInfo : IObjectPropertyInfo
    {
        private readonly string _propertyName;
        private readonly string _propertyValue;

        public ObjectHistoryInfo(string propertyName, string propertyValue)
        {
            _propertyName = propertyName;
            _propertyValue = propertyValue;
        }


        public PropertyInfo Property { get; private set; }

        public void LoadPropertyInfo()
        {
            // Each call builds a new PropertyInfo and replaces the earlier one.
            Property = new PropertyInfo
            {
                IsReadOnly = true, DataType = typeof(string), PropertyName = _propertyName, PropertyValue = _propertyValue
            };
        }
    }
}
