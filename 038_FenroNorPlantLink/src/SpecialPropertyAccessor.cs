using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor;

namespace FenroNor.PlantLink
{
    /// <summary>
    /// Reads the properties of a row, except one whose value is given: the value the property had
    /// before the change being handled, so the external rows are looked up as they were linked.
    /// </summary>
    internal class SpecialPropertyAccessor : IPropertyAccessor
    {
        private readonly PnPRow _row;
        private readonly string _propertyName;
        private readonly object _value;

        public SpecialPropertyAccessor(PnPRow row, string propertyName, object value)
        {
            _row = row ?? throw new System.ArgumentNullException(nameof(row));
            _propertyName = propertyName;
            _value = value;
        }

        public bool NullConvert { get; set; }

        public object this[string propertyName] =>
            propertyName == _propertyName ? _value : new RowDataPropertyAccessor(_row) { NullConvert = NullConvert }[propertyName];
    }
}
