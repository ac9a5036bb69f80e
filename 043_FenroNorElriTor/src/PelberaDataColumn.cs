using System;
using System.Data;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// A column of a <see cref="PelberaDataTable"/>: besides the value type it knows the plant
    /// object property it shows (<see cref="SourceObjectProperty"/>), whether it comes from a
    /// related object, and how the grid shows it by default.
    /// </summary>
    public class PelberaDataColumn : DataColumn
    {
        /// <summary>
        /// Needed by <see cref="DataTable.Clone"/>, which creates columns of the same type.
        /// </summary>
        public PelberaDataColumn()
        {
        }

        /// <summary>
        /// A column of the object's own property <paramref name="columnName"/>.
        /// </summary>
        public PelberaDataColumn(string columnName, Type dataType)
            : this(columnName, dataType, false)
        {
        }

        public PelberaDataColumn(string columnName, Type dataType, bool isRelatedColumn)
            : this(columnName, dataType, isRelatedColumn, false, false, false, null)
        {
        }

        /// <summary>
        /// A null <paramref name="sourceObjectProperty"/> means the property named like the
        /// column; an empty one means the column shows no property of the row's object.
        /// </summary>
        public PelberaDataColumn(string columnName, Type dataType, bool isRelatedColumn, bool isTagColumn,
            bool isAcquisitionColumn, bool isPicklistColumn, string sourceObjectProperty)
            : base(columnName, dataType)
        {
            IsRelatedColumn = isRelatedColumn;
            IsTagColumn = isTagColumn;
            IsAcquisitionColumn = isAcquisitionColumn;
            IsPicklistColumn = isPicklistColumn;
            SourceObjectProperty = sourceObjectProperty ?? columnName;
        }

        /// <summary>
        /// The column shows a property of an object related to the row's object.
        /// </summary>
        public bool IsRelatedColumn { get; private set; }

        public bool IsTagColumn { get; private set; }

        /// <summary>The column shows an extension property (one that an extension link adds to the class).</summary>
        public bool IsExtensionColumn { get; set; }

        public bool IsAcquisitionColumn { get; private set; }

        public bool IsPicklistColumn { get; private set; }

        /// <summary>
        /// The plant object property behind the column.
        /// </summary>
        public string SourceObjectProperty { get; private set; }

        /// <summary>
        /// The property behind the column depends on the row (its class); each row then holds
        /// it, see <see cref="PelberaDataRow.TryGetPerRowSourceProperty"/>.
        /// </summary>
        public bool HasPerRowSourceProperties { get; set; }

        /// <summary>
        /// The values offered for the column, if its property is a picklist.
        /// </summary>
        public PicklistItemCollection Picklist { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// Width of the grid column; 0 leaves it to the grid.
        /// </summary>
        public int DefaultWidth { get; set; }

        /// <summary>
        /// Position among the sorted columns; -1 for a column that isn't sorted.
        /// </summary>
        public int DefaultSortIndex { get; set; } = -1;

        public bool DefaultSortDescending { get; set; }

        /// <summary>
        /// A column of the same name, type and settings, not yet in a table.
        /// </summary>
        public PelberaDataColumn Clone()
        {
            return new PelberaDataColumn(ColumnName, DataType, IsRelatedColumn, IsTagColumn, IsAcquisitionColumn,
                IsPicklistColumn, SourceObjectProperty)
            {
                Caption = Caption,
                ReadOnly = ReadOnly,
                AllowDBNull = AllowDBNull,
                DefaultValue = DefaultValue,
                MaxLength = MaxLength,
                HasPerRowSourceProperties = HasPerRowSourceProperties,
                Picklist = Picklist,
                Tag = Tag,
                DefaultWidth = DefaultWidth,
                DefaultSortIndex = DefaultSortIndex,
                DefaultSortDescending = DefaultSortDescending
            };
        }
    }
}
