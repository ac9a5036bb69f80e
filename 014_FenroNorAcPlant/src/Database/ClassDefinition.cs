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
            set => throw NotWritten(nameof(TagFormatName));
        }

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

        public string AnnotationStyleName { get => throw NotWritten(nameof(AnnotationStyleName)); set => throw NotWritten(nameof(AnnotationStyleName)); }
        public string GraphicalStyleName { get => throw NotWritten(nameof(GraphicalStyleName)); set => throw NotWritten(nameof(GraphicalStyleName)); }
        public bool HasFlowDirection { get => throw NotWritten(nameof(HasFlowDirection)); set => throw NotWritten(nameof(HasFlowDirection)); }
        public bool Substitution { get => throw NotWritten(nameof(Substitution)); set => throw NotWritten(nameof(Substitution)); }
        public uint SupportedStandards { get => throw NotWritten(nameof(SupportedStandards)); set => throw NotWritten(nameof(SupportedStandards)); }
        public bool IsAnnotationStyleInherited => throw NotWritten(nameof(IsAnnotationStyleInherited));
        public bool IsTagFormatNameInherited => throw NotWritten(nameof(IsTagFormatNameInherited));
        public bool IsGraphicalStyleInherited => throw NotWritten(nameof(IsGraphicalStyleInherited));
        public bool IsSubstitutionInherited => throw NotWritten(nameof(IsSubstitutionInherited));
        public bool IsSupportedStandardsInherited => throw NotWritten(nameof(IsSupportedStandardsInherited));
        public bool IsFlowDirectionInherited => throw NotWritten(nameof(IsFlowDirectionInherited));
        public bool IsAbstract => throw NotWritten(nameof(IsAbstract));
        public Guid Identifier { get => throw NotWritten(nameof(Identifier)); set => throw NotWritten(nameof(Identifier)); }
        public void AddNewClass(IClassDefinition sourceClass) => throw NotWritten(nameof(AddNewClass));
        public IClassPropertyDefinition AddNewProperty(IClassPropertyDefinition sourceClassProperty) => throw NotWritten(nameof(AddNewProperty));
        public bool RemoveProperty(IClassPropertyDefinition propDef) => throw NotWritten(nameof(RemoveProperty));
        public bool IsRegularPickListColumn(IClassPropertyDefinition propDef) => throw NotWritten(nameof(IsRegularPickListColumn));
        public bool IsSymbolPickListColumn(IClassPropertyDefinition propDef) => throw NotWritten(nameof(IsSymbolPickListColumn));
        public string GetPicklistName(IClassPropertyDefinition propDef) => throw NotWritten(nameof(GetPicklistName));
        public void SetPicklistName(IClassPropertyDefinition propDef, string newPickListName) => throw NotWritten(nameof(SetPicklistName));
        public bool IsPropertyNameInUse(string propName, bool checkExtensionColumn) => throw NotWritten(nameof(IsPropertyNameInUse));
        public bool IsPropertyNameInUse(string propName) => throw NotWritten(nameof(IsPropertyNameInUse));
        public void DeleteAnnotationStyleClassAttribute() => throw NotWritten(nameof(DeleteAnnotationStyleClassAttribute));
        public void DeleteGraphicalStyleNameClassAttribute() => throw NotWritten(nameof(DeleteGraphicalStyleNameClassAttribute));
        public void DeleteTagFormatNameClassAttribute() => throw NotWritten(nameof(DeleteTagFormatNameClassAttribute));
        public void DeleteSubstitutionClassAttribute() => throw NotWritten(nameof(DeleteSubstitutionClassAttribute));
        public void DeleteSupportedStandardsClassAttribute() => throw NotWritten(nameof(DeleteSupportedStandardsClassAttribute));
        public void DeleteHasFlowDirectionClassAttribute() => throw NotWritten(nameof(DeleteHasFlowDirectionClassAttribute));
        public bool IsStandardSupported(StandardType stdType) => throw NotWritten(nameof(IsStandardSupported));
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
