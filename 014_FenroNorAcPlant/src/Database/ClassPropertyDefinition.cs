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

        /// <summary>True when the property is inherited and its description is its base class's (not set again on this class).</summary>
        public bool IsDescriptionInherited => IsAttributeInherited("DESCRIPTION");

        public bool IsDefaultValueInherited => IsAttributeInherited("DEFAULTVALUE");

        public bool IsHiddenAttributeInherited => IsAttributeInherited("ISHIDDEN");

        public bool IsDisplayNameAttributeInherited => IsAttributeInherited(PnPDatabase.DisplayNameAttribute);

        public bool IsReadOnlyInherited => IsAttributeInherited("ISREADONLY");

        public bool IsSelectionListTypeInherited => IsAttributeInherited("PICKLISTNAME") && IsAttributeInherited("PICKLISTTYPE");

        /// <summary>Whether the property takes its values from a (regular) selection list: its column names one (PICKLISTNAME) of a type other than Symbol.</summary>
        public bool IsRegularPickListColumn => !string.IsNullOrEmpty(GetPicklistName()) && !IsSymbolPickListColumn;

        /// <summary>Whether the property takes its values from a symbol selection list (PICKLISTTYPE Symbol).</summary>
        public bool IsSymbolPickListColumn => string.Equals(Attribute("PICKLISTTYPE"), Autodesk.ProcessPower.ProjectManager.Project.PicklistSymbol, StringComparison.OrdinalIgnoreCase);

        /// <summary>The name of the selection list of the property (attribute PICKLISTNAME); null when it has none.</summary>
        public string GetPicklistName() => Attribute("PICKLISTNAME");

        /// <summary>Names the selection list of the property (a regular one).</summary>
        public void SetPicklistName(string newPickListName)
        {
            _table.SetColumnAttribute(Name, "PICKLISTNAME", newPickListName);
            _table.SetColumnAttribute(Name, "PICKLISTTYPE", Autodesk.ProcessPower.ProjectManager.Project.PicklistRegular);
        }

        /// <summary>Removes the class's own description of the property: it takes its base class's again (none for a property of the class itself).</summary>
        public void RemoveDescriptionAttribute() => RemoveAttribute("DESCRIPTION");

        public void RemoveHiddenAttribute() => RemoveAttribute("ISHIDDEN");

        public void RemoveReadOnlyAttribute() => RemoveAttribute("ISREADONLY");

        public void RemoveDefaultValueAttribute() => RemoveAttribute("DEFAULTVALUE");

        public void RemovePicklistAttribute()
        {
            RemoveAttribute("PICKLISTNAME");
            RemoveAttribute("PICKLISTTYPE");
        }

        private void RemoveAttribute(string name) => _table.SetColumnAttribute(Name, name, IsInherited ? _table.BaseTable.GetColumnAttribute(Name, name) : null);

        private bool IsAttributeInherited(string name) => IsInherited && _table.BaseTable.GetColumnAttribute(Name, name) == Attribute(name);

        public override string ToString() => ClassDefinition?.Name + "." + Name;

        private string Attribute(string name) => _table.GetColumnAttribute(Name, name);

        private bool Flag(string name) => string.Equals(Attribute(name), "TRUE", StringComparison.OrdinalIgnoreCase);
    }
}
