using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant.Database
{
    /// <summary>
    /// A class of a project part database: a class table, its base class (the base table) and its
    /// derived classes, and its properties (the columns of the table and its base chain).
    /// </summary>
    public class ClassDefinition : IClassDefinition
    {
        private readonly PnPTable _table;
        private ReadOnlyCollection<IClassPropertyDefinition> _allProperties;

        public ClassDefinition(PnPTable table)
        {
            _table = table;
        }

        public string Name => _table.Name;

        public string NameUpperCase => Name.ToUpperInvariant();

        public string DisplayName
        {
            get => _table.GetTableAttribute(PnPDatabase.DisplayNameAttribute) ?? Name;
            set => _table.SetTableAttribute(PnPDatabase.DisplayNameAttribute, value, "String");
        }

        public string LocalizedDisplayName => DisplayName;

        public IClassDefinition BaseClass => _table.BaseTable == null ? null : new ClassDefinition(_table.BaseTable);

        public IClassDefinition ParentDefinition { get; set; }

        /// <summary>All properties: the columns of the class table (its own and those of its base chain).</summary>
        public ReadOnlyCollection<IClassPropertyDefinition> AllProperties =>
            _allProperties ?? (_allProperties = _table.AllColumns.Select(c => (IClassPropertyDefinition)new ClassPropertyDefinition(this, _table, c)).ToList().AsReadOnly());

        /// <summary>The properties that the class adds to its base class.</summary>
        public ReadOnlyCollection<IClassPropertyDefinition> Properties => AllProperties.Where(p => !p.IsInherited).ToList().AsReadOnly();

        public ReadOnlyCollection<IClassPropertyDefinition> ExtensionProperties => AllProperties.Where(p => p.IsExtensionColumn).ToList().AsReadOnly();

        public StringCollection PropertiesNames => Names(Properties.Select(p => p.Name));

        public StringCollection AllPropertiesNames => Names(AllProperties.Select(p => p.Name));

        public StringCollection PropertiesQualifiedNames => Names(Properties.Select(p => Name + "." + p.Name));

        public StringCollection AllPropertiesQualifiedNames => Names(AllProperties.Select(p => Name + "." + p.Name));

        public bool HasInstances => _table.Select().Length > 0;

        public bool HasDerivedClasses => _table.HasDerivedTables;

        public ReadOnlyCollection<IClassDefinition> GetDerivedClasses() =>
            _table.DerivedTables.Cast<string>().Select(n => (IClassDefinition)new ClassDefinition(_table.Database.Tables[n])).ToList().AsReadOnly();

        /// <summary>The class among the classes derived from this one (at any depth), or null.</summary>
        public IClassDefinition GetDerivedClassDefinition(string className)
        {
            PnPTable table = _table.Database.Tables[className];
            return table != null && table != _table && table.IsKindOf(Name) ? new ClassDefinition(table) : null;
        }

        public IClassPropertyDefinition GetProperty(string name) =>
            AllProperties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        public bool HasProperty(string propertyName, bool addMissing = false) => GetProperty(propertyName) != null;

        /// <summary>The class names from the root class down to this one.</summary>
        public StringCollection GetClassPath()
        {
            var path = new List<string>();
            for (PnPTable table = _table; table != null; table = table.BaseTable)
            {
                path.Insert(0, table.Name);
            }

            return Names(path);
        }

        public bool HasBaseClass(string className) => _table.BaseTable?.IsKindOf(className) ?? false;

        public bool IsKindOf(string className) => _table.IsKindOf(className);

        /// <summary>Whether the class is the control valves' class (ControlValve) or one derived from it: its objects have a body and an actuator.</summary>
        public bool IsControlValveClass() => IsKindOf("ControlValve");

        /// <summary>
        /// The name of the tag format of the class: the one the project's P&amp;ID tag formats
        /// (<see cref="PlantDatabase.PIDTagFormatsFilePath"/>) give for it or its nearest base class; null when none does.
        /// </summary>
        public string TagFormatName
        {
            get
            {
                string file = PlantDatabase.PIDTagFormatsFilePath;
                string projectFolder = string.IsNullOrEmpty(file) ? null : System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(file));
                if (projectFolder == null || !new FenroNor.PlantToolsCommon.PTZipFileManager(projectFolder).FileExists(file))
                {
                    return null;
                }

                List<FenroNor.ElriTor.Tag.PIDTagFormat> formats = new FenroNor.ElriTor.Tag.PIDTagFormats().Load(file, projectFolder).TagFormats;
                for (PnPTable table = _table; table != null; table = table.BaseTable)
                {
                    FenroNor.ElriTor.Tag.PIDTagFormat format = formats.FirstOrDefault(f => f.ClassName == table.Name);
                    if (format != null)
                    {
                        return format.Name;
                    }
                }

                return null;
            }
            set => _table.SetTableAttribute("TagFormatName", value, "PnPTagFormat");
        }

        /// <summary>The graphical style (symbol) of the class: its GraphicalStyleName class attribute or, failing that, its nearest base class's; null when none has one.</summary>
        public string GraphicalStyleName
        {
            get => ClassAttribute("GraphicalStyleName");
            set => _table.SetTableAttribute("GraphicalStyleName", value, "String");
        }

        /// <summary>The annotation style of the class: its AnnotationStyleName class attribute or its nearest base class's; null when none has one.</summary>
        public string AnnotationStyleName
        {
            get => ClassAttribute("AnnotationStyleName");
            set => _table.SetTableAttribute("AnnotationStyleName", value, "String");
        }

        /// <summary>Whether lines of the class have a flow direction (class attribute HasFlowDirection, or its nearest base class's).</summary>
        public bool HasFlowDirection
        {
            get => string.Equals(ClassAttribute("HasFlowDirection"), bool.TrueString, StringComparison.OrdinalIgnoreCase);
            set => _table.SetTableAttribute("HasFlowDirection", value.ToString(), "Boolean");
        }

        /// <summary>Whether the class's symbol may be substituted by those of its derived classes (class attribute Substitution, or its nearest base class's).</summary>
        public bool Substitution
        {
            get => string.Equals(ClassAttribute("Substitution"), bool.TrueString, StringComparison.OrdinalIgnoreCase);
            set => _table.SetTableAttribute("Substitution", value.ToString(), "Boolean");
        }

        /// <summary>The standards the class is for, as flags (class attribute SupportedStandards, or its nearest base class's); 0 when none is given.</summary>
        public uint SupportedStandards
        {
            get => uint.TryParse(ClassAttribute("SupportedStandards"), out uint standards) ? standards : 0;
            set => _table.SetTableAttribute("SupportedStandards", value.ToString(), "UInt32");
        }

        /// <summary>
        /// Whether the class is for the standard: <see cref="SupportedStandards"/> holds one bit a
        /// standard, bit n for the <see cref="StandardType"/> of value n (Unknown 1, DIN 2, ISA 4,
        /// ISO 8, JIS 16, PIP 32).
        /// </summary>
        public bool IsStandardSupported(StandardType stdType) => (SupportedStandards & (1u << (int)stdType)) != 0;

        /// <summary>True when the class has no annotation style of its own and takes its base class's.</summary>
        public bool IsAnnotationStyleInherited => IsInherited("AnnotationStyleName");

        public bool IsGraphicalStyleInherited => IsInherited("GraphicalStyleName");

        public bool IsSubstitutionInherited => IsInherited("Substitution");

        public bool IsSupportedStandardsInherited => IsInherited("SupportedStandards");

        public bool IsFlowDirectionInherited => IsInherited("HasFlowDirection");

        /// <summary>True when the tag formats give the class no format of its own, so it takes its base class's (see <see cref="TagFormatName"/>).</summary>
        public bool IsTagFormatNameInherited => BaseClass != null && TagFormatName != null && TagFormatName == BaseClass.TagFormatName;

        public bool IsRegularPickListColumn(IClassPropertyDefinition propDef) => propDef.IsRegularPickListColumn;

        public bool IsSymbolPickListColumn(IClassPropertyDefinition propDef) => propDef.IsSymbolPickListColumn;

        public string GetPicklistName(IClassPropertyDefinition propDef) => propDef.GetPicklistName();

        /// <summary>Adds a class of the source class's name, derived from this one (its properties and attributes are added after).</summary>
        public void AddNewClass(IClassDefinition sourceClass)
        {
            _table.Database.Tables.Add(new PnPTable(sourceClass.Name, _table, false));
            _allProperties = null;
        }

        /// <summary>Adds a property of the source property's name and type to the class (and the classes derived from it).</summary>
        public IClassPropertyDefinition AddNewProperty(IClassPropertyDefinition sourceClassProperty)
        {
            _table.Columns.Add(new PnPColumn(sourceClassProperty.Name, sourceClassProperty.DataType));
            _allProperties = null;
            return GetProperty(sourceClassProperty.Name);
        }

        /// <summary>Removes the property from the class (and the classes derived from it); false when the class has no such property.</summary>
        public bool RemoveProperty(IClassPropertyDefinition propDef)
        {
            PnPColumn column = propDef == null ? null : _table.Columns[propDef.Name];
            if (column == null)
            {
                return false;
            }

            _table.Columns.Remove(column);
            _allProperties = null;
            return true;
        }

        public void SetPicklistName(IClassPropertyDefinition propDef, string newPickListName) => propDef.SetPicklistName(newPickListName);

        public bool IsPropertyNameInUse(string propName) => IsPropertyNameInUse(propName, false);

        /// <summary>
        /// Whether the class or one of its derived classes has a property of this name; with
        /// <paramref name="checkExtensionColumn"/>, an extension column of the class doesn't count (a link may take its name again).
        /// </summary>
        public bool IsPropertyNameInUse(string propName, bool checkExtensionColumn)
        {
            if (_table.Columns.Contains(propName))
            {
                return !(checkExtensionColumn && _table.Columns[propName].IsExtensionColumn);
            }

            return GetDerivedClasses().Any(c => c.IsPropertyNameInUse(propName, checkExtensionColumn));
        }

        /// <summary>Removes the class's own annotation style: it takes its base class's again.</summary>
        public void DeleteAnnotationStyleClassAttribute() => _table.SetTableAttribute("AnnotationStyleName", null, "String");

        public void DeleteGraphicalStyleNameClassAttribute() => _table.SetTableAttribute("GraphicalStyleName", null, "String");

        public void DeleteTagFormatNameClassAttribute() => _table.SetTableAttribute("TagFormatName", null, "PnPTagFormat");

        public void DeleteSubstitutionClassAttribute() => _table.SetTableAttribute("Substitution", null, "Boolean");

        public void DeleteSupportedStandardsClassAttribute() => _table.SetTableAttribute("SupportedStandards", null, "UInt32");

        public void DeleteHasFlowDirectionClassAttribute() => _table.SetTableAttribute("HasFlowDirection", null, "Boolean");

        /// <summary>The value of a class attribute of the class or, failing that, of its nearest base class; null when none has it.</summary>
        private string ClassAttribute(string name) => ClassAttribute(_table, name);

        /// <summary>The value of a class attribute of the class table or, failing that, of its nearest base table; null when none has it (or there is no table).</summary>
        internal static string ClassAttribute(PnPTable classTable, string name)
        {
            for (PnPTable table = classTable; table != null; table = table.BaseTable)
            {
                string value = table.GetTableAttributeValue(name);
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }

            return null;
        }

        private bool IsInherited(string name) => _table.BaseTable != null && string.IsNullOrEmpty(_table.GetTableAttributeValue(name));

        public override string ToString() => Name;

        public override bool Equals(object obj) => obj is ClassDefinition other && other._table == _table;

        public override int GetHashCode() => Name.GetHashCode();

        private static StringCollection Names(IEnumerable<string> names)
        {
            var result = new StringCollection();
            result.AddRange(names.ToArray());
            return result;
        }

        private static NotSupportedException NotWritten(string member) =>
            new NotSupportedException("ClassDefinition." + member + " is not written yet in this build.");

        public bool IsAbstract => throw NotWritten(nameof(IsAbstract));
        public Guid Identifier { get => throw NotWritten(nameof(Identifier)); set => throw NotWritten(nameof(Identifier)); }
        public bool IsBaseHidden { get => throw NotWritten(nameof(IsBaseHidden)); set => throw NotWritten(nameof(IsBaseHidden)); }
        public bool IsChildHidden => throw NotWritten(nameof(IsChildHidden));
        public bool IsClassVisibleInTree { get => throw NotWritten(nameof(IsClassVisibleInTree)); set => throw NotWritten(nameof(IsClassVisibleInTree)); }
        public ClassDefinitionType ClassDefinitionType => throw NotWritten(nameof(ClassDefinitionType));
        public CustomObjectType CustomObjectType => throw NotWritten(nameof(CustomObjectType));
        public bool IsCustomClass => throw NotWritten(nameof(IsCustomClass));
        public bool IsCustomFolder => throw NotWritten(nameof(IsCustomFolder));
        public string ClassIdentifier => throw NotWritten(nameof(ClassIdentifier));
        public List<ICustomObject> CustomObjectCollection { get => throw NotWritten(nameof(CustomObjectCollection)); set => throw NotWritten(nameof(CustomObjectCollection)); }
        public bool HasCustomObjects => throw NotWritten(nameof(HasCustomObjects));
        public string SortKey => throw NotWritten(nameof(SortKey));
    }
}
