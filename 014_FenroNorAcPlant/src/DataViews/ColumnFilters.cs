using System.Collections.Generic;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// The columns chosen of one class for a data view: per class property, its filter (the
    /// condition text that follows the column name, e.g. "= 'P-101'") and its sort order and index.
    /// </summary>
    public class ColumnFilters : Dictionary<IClassPropertyDefinition, ColumnInfo>
    {
    }
}
