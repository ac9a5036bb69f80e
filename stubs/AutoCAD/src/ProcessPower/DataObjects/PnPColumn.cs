// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Data;

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>A column of a class table: name, type and default value.</summary>
    public class PnPColumn
    {
        public PnPColumn(string name, Type dataType, object defaultValue)
        {
            Name = name;
            DataType = dataType;
            DefaultValue = defaultValue;
        }

        public PnPColumn(string name, Type dataType) : this(name, dataType, null)
        {
        }

        /// <summary>The column of a table that this object describes (its attributes are read from it).</summary>
        internal PnPColumn(DataColumn column) : this(column.ColumnName, column.DataType, column.DefaultValue)
        {
            DataColumn = column;
        }

        internal DataColumn DataColumn { get; }

        /// <summary>The table the column was taken from; null for a new column not yet added.</summary>
        public PnPTable Table { get; internal set; }

        public string Name { get; }

        public Type DataType { get; }

        public object DefaultValue { get; }

        public Type ColumnType => DataType;

        /// <summary>Maximum length of a text column (0 when unlimited or not text).</summary>
        public int Length => DataColumn == null || DataColumn.MaxLength < 0 ? 0 : DataColumn.MaxLength;

        /// <summary>The id columns, and columns whose ISSYSTEM attribute is TRUE.</summary>
        public bool IsSystem => Name == PnPDatabase.PnPID || Name == PnPDatabase.PnPGuid || Attribute("ISSYSTEM");

        public bool IsReadOnly => (DataColumn?.ReadOnly ?? false) || Attribute("ISREADONLY");

        public bool IsExtensionColumn => Attribute("ISEXTENSION");

        public bool IsExpression => !string.IsNullOrEmpty(DataColumn?.Expression);

        /// <summary>A new column of the same name, type and default value, not in any table.</summary>
        public PnPColumn Clone() => new PnPColumn(Name, DataType, DefaultValue);

        private bool Attribute(string name) =>
            string.Equals(DataColumn?.ExtendedProperties[PnPTable.ColumnAttributePrefix + name] as string, "TRUE", StringComparison.OrdinalIgnoreCase);
    }
}
