using System;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.Database
{
    /// <summary>
    /// A property of a class of a project part database: a column of the class table, with the
    /// attributes of the column (DISPLAYNAME, ISHIDDEN, ISREADONLY, DESCRIPTION, DEFAULTVALUE).
    /// </summary>
    public class ClassPropertyDefinition : IClassPropertyDefinition
    {
        private readonly PnPTable _table;

        public ClassPropertyDefinition(ClassDefinition classDefinition, PnPTable table, PnPColumn column)
        {
            ClassDefinition = classDefinition;
            _table = table;
            Name = column.Name;
            DataType = column.DataType;
            IsExtensionColumn = column.IsExtensionColumn;
        }

        public string Name { get; }

        public IClassDefinition ClassDefinition { get; }

        public Type DataType { get; }

        public bool IsExtensionColumn { get; }

        public string DisplayName
        {
            get => Attribute(PnPDatabase.DisplayNameAttribute) ?? Name;
            set => _table.SetColumnAttribute(Name, PnPDatabase.DisplayNameAttribute, value);
        }

        public string LocalizedDisplayName => DisplayName;

        public string UserDisplayName => DisplayName;

        public bool Hidden
        {
            get => Flag("ISHIDDEN");
            set => _table.SetColumnAttribute(Name, "ISHIDDEN", value ? "TRUE" : "FALSE");
        }

        public bool ReadOnly
        {
            get => Flag("ISREADONLY");
            set => _table.SetColumnAttribute(Name, "ISREADONLY", value ? "TRUE" : "FALSE");
        }

        public string Description
        {
            get => Attribute("DESCRIPTION");
            set => _table.SetColumnAttribute(Name, "DESCRIPTION", value);
        }

        public string DefaultValue
        {
            get => Attribute("DEFAULTVALUE");
            set => _table.SetColumnAttribute(Name, "DEFAULTVALUE", value);
        }

        public bool IsUserVisible => !Hidden && Name != PnPDatabase.PnPID && Name != PnPDatabase.PnPGuid;

        /// <summary>True when a base table of the class has the column too.</summary>
        public bool IsInherited => _table.BaseTable?.Columns.Contains(Name) ?? false;

        public string PropertyType => IsExtensionColumn ? "ExtensionField" : "Common";

        public bool IsDescriptionInherited => throw NotWritten(nameof(IsDescriptionInherited));
        public bool IsDefaultValueInherited => throw NotWritten(nameof(IsDefaultValueInherited));
        public bool IsHiddenAttributeInherited => throw NotWritten(nameof(IsHiddenAttributeInherited));
        public bool IsDisplayNameAttributeInherited => throw NotWritten(nameof(IsDisplayNameAttributeInherited));
        public bool IsReadOnlyInherited => throw NotWritten(nameof(IsReadOnlyInherited));
        public bool IsSelectionListTypeInherited => throw NotWritten(nameof(IsSelectionListTypeInherited));
        public bool IsRegularPickListColumn => throw NotWritten(nameof(IsRegularPickListColumn));
        public bool IsSymbolPickListColumn => throw NotWritten(nameof(IsSymbolPickListColumn));
        public string GetPicklistName() => throw NotWritten(nameof(GetPicklistName));
        public void SetPicklistName(string newPickListName) => throw NotWritten(nameof(SetPicklistName));
        public void RemoveDescriptionAttribute() => throw NotWritten(nameof(RemoveDescriptionAttribute));
        public void RemoveHiddenAttribute() => throw NotWritten(nameof(RemoveHiddenAttribute));
        public void RemoveReadOnlyAttribute() => throw NotWritten(nameof(RemoveReadOnlyAttribute));
        public void RemoveDefaultValueAttribute() => throw NotWritten(nameof(RemoveDefaultValueAttribute));
        public void RemovePicklistAttribute() => throw NotWritten(nameof(RemovePicklistAttribute));

        public override string ToString() => ClassDefinition?.Name + "." + Name;

        private string Attribute(string name) => _table.GetColumnAttribute(Name, name);

        private bool Flag(string name) => string.Equals(Attribute(name), "TRUE", StringComparison.OrdinalIgnoreCase);

        private static NotSupportedException NotWritten(string member) =>
            new NotSupportedException("ClassPropertyDefinition." + member + " is not written yet in this build.");
    }
}
