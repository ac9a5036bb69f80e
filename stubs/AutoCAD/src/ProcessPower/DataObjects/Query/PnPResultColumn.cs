// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A column of a query result: its select-list name and the class table that declares it.</summary>
    public class PnPResultColumn
    {
        internal PnPResultColumn(string name, PnPTable table, PnPColumn column)
        {
            Name = name;
            Table = table;
            ColumnType = column.ColumnType;
            IsExpression = column.IsExpression;
            IsExtensionColumn = column.IsExtensionColumn;
        }

        public string Name { get; }

        public PnPTable Table { get; }

        public Type ColumnType { get; }

        public bool IsExpression { get; }

        public bool IsExtensionColumn { get; }
    }
}
