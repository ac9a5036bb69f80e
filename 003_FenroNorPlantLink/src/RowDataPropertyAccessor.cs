/*
 * Exposes a PnPRow's column values by name through IPropertyAccessor, and when NullConvert is set
 * it passes each read value through DatabaseUtils.ConvertNullToObjectPropertyValue before
 * returning it.
 */
using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor;
using FenroNor.AcPlant.Database;

namespace FenroNor.PlantLink
{
    internal class RowDataPropertyAccessor : IPropertyAccessor
    {
        private readonly PnPRow _row;

        public RowDataPropertyAccessor(PnPRow row)
        {
            _row = row;
        }

        /// <summary>
        /// Defaults to false, so reads return the raw row value until a caller sets it.
        /// </summary>
        public bool NullConvert { get; set; }

        public object this[string propertyName]
        {
            get
            {
                object o = _row[propertyName];
                if (NullConvert)
                {
                    bool done;
                    o = DatabaseUtils.ConvertNullToObjectPropertyValue(o, _row, propertyName, out done);
                }
                return o;
            }
        }
    }
}
