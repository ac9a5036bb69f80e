/*
 * Reads named values from one plant database row through the IPropertyAccessor indexer, optionally
 * passing each through DatabaseUtils null conversion before returning it.
 */
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;

namespace FenroNor.PlantLink
{
    internal class RowDataPropertyAccessor : IPropertyAccessor
    {
        public RowDataPropertyAccessor(Autodesk.ProcessPower.DataObjects.PnPRow row)
        {
            _row = row;
        }

        public bool NullConvert { get; set; }

        public object this[string propertyName]
        {
            get
            {
                var value = _row[propertyName];

                // NullConvert starts false, so the raw row value comes back unless a caller sets
                // it; the conversion's changed flag is ignored.
                if (NullConvert)
                {
                    bool changed;
                    value = DatabaseUtils.ConvertNullToObjectPropertyValue(value, _row, propertyName, out changed);
                }

                return value;
            }
        }

        private readonly Autodesk.ProcessPower.DataObjects.PnPRow _row;
    }
}
