/*
 * Holds the project's assembly settings, reads and writes them as an XML file in the project's
 * settings folder, and keeps one shared instance in a static field. Load reads the file and turns
 * an older key-based file into this layout, then saves it again. It also builds a default instance
 * when there is no file. Each instance keeps a cloned SaveCopy as its last saved state.
 * HasChanges, Save, ApplyChanges and RevertChanges all compare against that copy, and the
 * overloaded == operator compares values through Compare. Reading AssembliesList can add a default
 * entry, except while a load, compare or clone is running, so the order of these calls changes
 * what gets stored.
 */
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using V1 = FenroNor.PlantProjectConfig.Configs.AssemblyConfig.V1;

namespace FenroNor.PlantProjectConfig.Configs.AssemblyConfig;

/// <summary>
/// The root object written to and read from the settings file. The assembly list goes under an
/// Assemblies element with one AssemblyItem element per entry, and the bool options each get their
/// own element.
/// </summary>
[XmlRoot("AssembliesSettings")]
public class AssembliesSettings : ConfigsBase
{
    #region export property names

    /// <summary>
    /// Column and field names used by the data grid and by code that exports assembly, mapping and
    /// custom-property values. Assembly_SelectionMode_FieldName also names the third column of
    /// AssembliesDataGrid_DataTable.
    /// </summary>
    public const string Assembly_Name_FieldName = "Name";
    public const string Assembly_DisplayName_FieldName = "DisplayName";
    public const string Assembly_SelectionMode_FieldName = "SelectionMode";
    public const string Assembly_Name_CanGetChangedColumn = "AssemblyNameCanGetChanged";

    public const string AssemblyMappingProperty_Class_None = "__None__";
    public const string AssemblyMappingProperty_Property_FieldName = "Property";
    public const string AssemblyMappingProperty_MapToClass_FieldName = "MapToClass";
    public const string AssemblyMappingProperty_ClassProperty_FieldName = "ClassProperty";

    public const string AssemblyCustomProperty_Name_FieldName = "Name";
    public const string AssemblyCustomProperty_DisplayName_FieldName = "DisplayName";
    public const string AssemblyCustomProperty_Type_FieldName = "Type";
    public const string AssemblyCustomProperty_DefaultValue_FieldName = "DefaultValue";
    public const string AssemblyCustomProperty_IsDefinedInsidePlant3D_FieldName = "IsDefinedInsidePlant3D";

    #endregion

    #region static interface


    private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

    /// <summary>
    /// The shared instance, created on demand by Instance and replaced by Load.
    /// </summary>
    private static AssembliesSettings _instance = null;

    /// <summary>
    /// Static, so handlers see every change notification no matter which instance raised it. The
    /// sender is always null.
    /// </summary>
    public static event EventHandler AssembliesSettingsChanged;

    #endregion

    #region Constructor

    // values which are stripped out by the V2 settings version
    [XmlIgnore] public string AssembliesClassName { get; set; } = "Assemblies";
    /// <summary>
    /// Localize overwrites this with the resource text for the current language, while
    /// AssembliesClassName keeps its fixed value.
    /// </summary>
    [XmlIgnore] public string AssembliesClassDisplayName { get; set; } = "Assemblies";

    /// <summary>
    /// Backing field for UpdateAssembliesOnBorderChange. Its value only counts once
    /// UpdateAssembliesOnBorderChangeIsSet is true; until then the getter works it out.
    /// </summary>
    private bool _updateAssembliesOnBorderChange = true;

    [XmlElement(ElementName = "AutomaticallyRelateSymbolsWithAssembliesUponInsertion")]
    public bool AutomaticallyRelateSymbolsWithAssembliesUponInsertion { get; set; } = true;

    [XmlElement(ElementName = "RelateAssemblyWithAssembliesOnUpdate")]
    public bool RelateAssemblyWithAssembliesOnUpdate { get; set; } = true;

    /// <summary>
    /// Each Assembly definition could be used to control the behaviors described below. Otherwise all assemblies 
    /// will be treated as default Assembly definition.
    /// </summary>
    [XmlElement(ElementName = "UseEachAssemblyDefinition")]
    public bool UseEachAssemblyDefinition { get; set; } = true;

    [XmlElement(ElementName = "CleanAssemblyPropertyValueOnAssemblyDelete")]
    public bool CleanAssemblyPropertyValueOnAssemblyDelete { get; set; } = true;


    [XmlElement(ElementName = "UpdateAnnotationImmediately")]
    public bool UpdateAnnotationImmediately { get; set; } = true;

    /// <summary>
    /// The initializer gives true when the element is missing from the file, which fits
    /// ShouldSerializeAllowMultipleAssemblyAssignments writing the element only when the value is
    /// false.
    /// </summary>
    [XmlElement(ElementName = "AllowMultipleAssemblyAssignments")]
    public bool AllowMultipleAssemblyAssignments { get; set; } = true;

    /// <summary>
    /// The fixed identifier passed to ConfigsBase for this settings type.
    /// </summary>
    private static readonly Guid _settingsId = new Guid("E52E87F0-2736-47BE-A3F8-2350C42D05A1");


    /// <summary>
    /// Static, so one value is shared by every instance. AssignFrom and Compare read it through
    /// GetDefaultSelectionMode.
    /// </summary>
    [XmlElement(ElementName = "DefaultSelectionMode")]
    public static AssemblySelectionMode DefaultSelectionMode { get; set; } = AssemblySelectionMode.PolyWindow;

    /// <summary>
    /// Passes the fixed id, the current file path and version 3 to the base class, then localizes
    /// the display name so a new instance shows text in the active language.
    /// </summary>
    public AssembliesSettings() : base(_settingsId, FileName, ActualSettingsVersion)
    {
        // Removing the handler before adding it keeps this instance subscribed at most once. The
        // static event keeps a reference to each constructed instance.
        FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
        SettingsVersion = ActualSettingsVersion;
        Localize();
    }

    #region converting of old assemblies config:

    /// <summary>
    /// Runs the default constructor first so every value not carried over from the old format keeps
    /// its default.
    /// </summary>
    public AssembliesSettings(V1.AssembliesSettings src) : this()
    {
        AssignFrom(src);
    }

    #endregion

    /// <summary>
    /// Called from the constructor and whenever the tool language changes. It updates only the
    /// display name of the default assembly class.
    /// </summary>
    private void Localize()
    {
        AssembliesClassDisplayName =
            FenroNor.PlantToolResources.Resources.PlantToolsResources.AssembliesClassDisplayName;
    }

    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
        Localize();
    }

    /// <summary>
    /// Creates a default instance on first read if Load has not run or has set the field to null.
    /// </summary>
    public static AssembliesSettings Instance
    {
        get
        {
            if (_instance == null)
                _instance = new();
            return _instance;
        }
        internal set
        {
            _instance = value;
        }
    }

    #endregion

    #region Properties of the class

    [XmlArray("Assemblies")]
    [XmlArrayItem("AssemblyItem")]
    public List<AssemblyItem> AssembliesDefinitionsList_XMLFormat { get; set; }


    [XmlElement(ElementName = "UpdateAssembliesOnDrawingSave")]
    public bool UpdateAssembliesOnDrawingSave { get; set; }

    /// <summary>
    /// Tracks whether UpdateAssembliesOnBorderChange has been given a value. AssignFrom copies it,
    /// and Load forces it to true.
    /// </summary>
    bool UpdateAssembliesOnBorderChangeIsSet { get; set; }

    [XmlElement(ElementName = "UpdateAssembliesOnBorderChange")]
    public bool UpdateAssembliesOnBorderChange
    {
        get
        {
            // The first read without an explicit value fixes the result as the opposite of
            // UpdateAssembliesOnDrawingSave, and going through the setter marks it as set. For
            // example, with UpdateAssembliesOnDrawingSave true this returns false, and a later
            // change to UpdateAssembliesOnDrawingSave no longer affects it.
            if (!UpdateAssembliesOnBorderChangeIsSet)
            {
                UpdateAssembliesOnBorderChange = !UpdateAssembliesOnDrawingSave;
            }
            return _updateAssembliesOnBorderChange;
        }
        set
        {
            _updateAssembliesOnBorderChange = value;
            UpdateAssembliesOnBorderChangeIsSet = true;
        }
    }

    AssemblySelectionMode GetDefaultSelectionMode() => DefaultSelectionMode;

    [XmlElement(ElementName = "PropertyChangedUpdateImmediately")]
    public bool PropertyChangedUpdateImmediately { get; set; }

    [XmlElement(ElementName = "IgnoreMoveCommand")]
    public bool IgnoreMoveCommand { get; set; }

    /// <summary>
    /// XmlSerializer calls this by naming convention. The element is only written when the value is
    /// false, and on reading the default true fills the gap.
    /// </summary>
    public bool ShouldSerializeAllowMultipleAssemblyAssignments()
    {
        return !AllowMultipleAssemblyAssignments;
    }

    /// <summary>
    /// True only when multiple assignments are enabled and at least two assemblies exist. Reading
    /// AssembliesList here can create the default entry.
    /// </summary>
    [XmlIgnore]
    public bool HasMultipleAssemblyAssignmentsAllowed
    {
        get
        {
            var list = AssembliesList;
            return this.AllowMultipleAssemblyAssignments && list != null && list.Count > 1;
        }
    }

    [XmlIgnore]
    public List<AssemblyItem> AssembliesList
    {
        get
        {
            // During a compare, load or clone the stored list comes back as it is, even if it is
            // null or empty. This keeps a default entry from being added to data that is only
            // being read or copied.
            if (IsBaseAction || (AssembliesDefinitionsList_XMLFormat != null && AssembliesDefinitionsList_XMLFormat.Count > 0))
                return AssembliesDefinitionsList_XMLFormat;
            // Outside those phases an empty or missing list is replaced by one entry built from
            // AssembliesClassName, the localized display name and DefaultSelectionMode. So a
            // getter call can change the stored list.
            AssembliesDefinitionsList_XMLFormat = new List<AssemblyItem>();
            AssemblyItem piping = new()
            {
                Name = AssembliesClassName,
                DisplayName = AssembliesClassDisplayName,
                SelectionMode = DefaultSelectionMode
            };
            AssembliesDefinitionsList_XMLFormat.Add(piping);
            return AssembliesDefinitionsList_XMLFormat;
        }
        set
        {
            AssembliesDefinitionsList_XMLFormat = value;
        }
    }

    [XmlIgnore]
    public List<string> AssemblyNames => AssembliesList?.Select(o => o.Name)?.ToList();

    /// <summary>
    /// Get Assemply clases that has mapped properties configired
    /// </summary>
    [XmlIgnore]
    public List<string> AssemblyNamesWithMapping => AssembliesList?.Where(o => o.MappedProperties.HasProperties)?.Select(o => o.Name)?.ToList();

    public void Add(AssemblyItem assemblyItem)
    {
        if (AssembliesDefinitionsList_XMLFormat == null)
        {
            AssembliesDefinitionsList_XMLFormat = new List<AssemblyItem>();
        }
        AssembliesDefinitionsList_XMLFormat.Add(assemblyItem);
    }

    /// <summary>
    /// Name lookup ignores case under the current culture, so "PIPING" finds an item named
    /// "Piping". A null or empty name returns null.
    /// </summary>
    public AssemblyItem Get(string assemblyName)
    {
        if (string.IsNullOrEmpty(assemblyName) || AssembliesList == null)
            return null;
        return AssembliesList.FirstOrDefault(o => o.Name.Equals(assemblyName, StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Setter cases: an existing item with a non-null value takes that value's contents through
    /// AssignFrom and keeps its list position. An existing item with null is removed. A missing
    /// name with a value appends the value as it is. A missing name with null does nothing.
    /// </summary>
    public AssemblyItem this[string assemblyName]
    {
        get => Get(assemblyName);
        set
        {
            var assemblyItem = Get(assemblyName);

            if (assemblyItem != null)
            {
                if (value != null)
                {
                    assemblyItem.AssignFrom(value);
                }
                else
                {
                    AssembliesList.Remove(assemblyItem);
                }
            }
            else
            {
                if (value != null)
                {
                    Add(value);
                }
            }
        }
    }

    /// <summary>
    /// Guid.Empty never matches and returns null straight away. Other guids are matched by exact
    /// equality against each item's Guid.
    /// </summary>
    public AssemblyItem Get(Guid guid)
    {
        if (guid == Guid.Empty)
            return null;
        return AssembliesList.FirstOrDefault(o => o.Guid == guid);
    }

    public AssemblyItem this[Guid guid]
    {
        get => Get(guid);
        set
        {
            var assemblyItem = Get(guid);

            if (assemblyItem != null)
            {
                if (value != null)
                {
                    assemblyItem.AssignFrom(value);
                }
                else
                {
                    AssembliesList.Remove(assemblyItem);
                }
            }
            else
            {
                if (value != null)
                {
                    Add(value);
                }
            }
        }
    }

    /// <summary>
    /// Goes through the same case-insensitive lookup as Get, so "piping" and "Piping" count as the
    /// same key.
    /// </summary>
    public bool ContainsKey(string assemblyName)
    {
        if (string.IsNullOrEmpty(assemblyName))
            return false;
        return Get(assemblyName) != null;
    }

    public void Delete(Guid guid)
    {
        if (guid == Guid.Empty)
            return;
        var assemblyItem = Get(guid);
        Delete(assemblyItem);
    }

    public void Delete(string assemblyName)
    {
        if (string.IsNullOrEmpty(assemblyName))
            return;
        var assemblyItem = Get(assemblyName);
        Delete(assemblyItem);
    }

    /// <summary>
    /// Removes from the stored list directly, without going through AssembliesList, so no default
    /// entry is created here. A null item is ignored.
    /// </summary>
    public void Delete(AssemblyItem assemblyItem)
    {
        if (assemblyItem == null)
            return;
        AssembliesDefinitionsList_XMLFormat.Remove(assemblyItem);
    }

    [XmlIgnore]
    public int Count => AssembliesDefinitionsList_XMLFormat != null ? AssembliesDefinitionsList_XMLFormat.Count : 0;
    
    [XmlIgnore]
    public bool HasAssemblies => Count > 0;

    /// <summary>
    /// Uses the stored list, so the result is -1 for an item that is not in it.
    /// </summary>
    public int IndexOf(AssemblyItem assemblyItem) => AssembliesDefinitionsList_XMLFormat.IndexOf(assemblyItem);

    /// <summary>
    /// An unknown name makes Get return null, so the result is the index of a null entry, or -1
    /// when there is none.
    /// </summary>
    public int IndexOf(string assemblyName) => AssembliesDefinitionsList_XMLFormat.IndexOf(Get(assemblyName));

    /// <summary>
    /// Accepts letters, digits and underscores, with Unicode letters counting as letters. For
    /// example, "Pipe_1" passes and "Pipe-1" fails.
    /// </summary>
    public static bool CheckValidCharactersForClassName(string value)
    {
        if (string.IsNullOrEmpty(value))
            return false;

        // Leading and trailing blanks are trimmed before the check, so " Pipe_1 " passes. A value
        // made only of blanks becomes empty, the loop does not run, and the result is true.
        var sValue = value.Trim();
        for (int i = 0; i < sValue.Length; i++)
        {
            if (!char.IsLetterOrDigit(sValue, i) && sValue[i] != '_')
                return false;
        }
        return true;
    }

    /// <summary>
    /// Cache for the grid table. It is built once from the list and not rebuilt until the setter
    /// replaces it.
    /// </summary>
    private DataTable _assembliesDataGrid_DataTable;

    [XmlIgnore]
    public DataTable AssembliesDataGrid_DataTable
    {
        // Columns, in order: Name, DisplayName, SelectionMode as text, a bool
        // AssemblyNameCanGetChanged column defaulting to false, and Guid. Row values are passed in
        // the same order.
        get
        {
            if (_assembliesDataGrid_DataTable != null)
                return _assembliesDataGrid_DataTable;

            _assembliesDataGrid_DataTable = new DataTable();
            _assembliesDataGrid_DataTable.Columns.Add("Name");
            _assembliesDataGrid_DataTable.Columns.Add("DisplayName");
            _assembliesDataGrid_DataTable.Columns.Add(Assembly_SelectionMode_FieldName);

            var assemblyNameCanGetChangedeColumn = new DataColumn(Assembly_Name_CanGetChangedColumn, typeof(bool))
            {
                DefaultValue = false
            };
            _assembliesDataGrid_DataTable.Columns.Add(assemblyNameCanGetChangedeColumn);

            var guidColumn = new DataColumn("Guid", typeof(Guid));
            _assembliesDataGrid_DataTable.Columns.Add(guidColumn);

            foreach (var ass in AssembliesList)
            {
                // The fourth value comes from AssemblyNameIsFixed, and the selection mode is
                // stored as its enum name.
                _assembliesDataGrid_DataTable.Rows.Add(ass.Name,
                    ass.DisplayName, ass.SelectionMode.ToString(),
                    ass.AssemblyNameIsFixed,
                    ass.Guid);
            }
            return _assembliesDataGrid_DataTable;
        }

        set
        {
            _assembliesDataGrid_DataTable = value;
        }
    }

    #region Static Methods
    /// <summary>
    /// Static, so listeners cannot tell which instance changed. Load and Save call it after they
    /// succeed.
    /// </summary>
    public static void RaiseAssembliesSettingsChanged()
    {
        AssembliesSettingsChanged?.Invoke(null, EventArgs.Empty);
    }
    #endregion

    #endregion

    #region Implementation of abstract members of ConfigsBase
    /// <summary>
    /// Only checks items when at least one is stored. Count reads the stored list directly, so a
    /// missing list gives no errors instead of a default entry.
    /// </summary>
    [XmlIgnore]
    public bool HasErrors => HasAssemblies && AssembliesList.Any(x => x.HasErrors);

    /// <summary>
    /// Uses the overloaded != operator, so this compares values through Compare. With no SaveCopy
    /// the comparison against null counts as a change.
    /// </summary>
    public bool HasChanges()
    {
        return (this != SaveCopy);
    }

    [XmlIgnore]
    public AssembliesSettings SaveCopy { get; set; }

    /// <summary>
    /// The copy is a separate clone with its own cloned items, so later edits to this instance show
    /// up as differences.
    /// </summary>
    public void MakeSaveCopy()
    {
        SaveCopy = Clone(true);
    }

    public bool IsValid()
    {
        return true;
    }

    /// <summary>
    /// Sets IsCloning on both this instance and the new one, so neither AssembliesList getter adds
    /// a default entry while values are copied. The clone always carries version 3.
    /// </summary>
    public AssembliesSettings Clone(bool makeSaveCopy = false)
    {
        AssembliesSettings clone = new()
        {
            IsCloning = IsCloning = true
        };
        clone.AssignFrom(this, makeSaveCopy);
        clone.SettingsVersion = ActualSettingsVersion;
        // Clears the flag on both objects once copying is done, so later reads of AssembliesList
        // behave normally again.
        clone.IsCloning = IsCloning = false;
        return clone;
    }



    #region converting of old assemblies config:



    /// <summary>
    /// Maps the old format: two flags, the selection mode (stored into the static
    /// DefaultSelectionMode, which all instances share) and the assembly entries.
    /// </summary>
    public void AssignFrom(V1.AssembliesSettings src, bool makeSaveCopy = false)
    {
        UpdateAssembliesOnDrawingSave = src.UpdateAssembliesOnDrawingSave;
        DefaultSelectionMode = src.SelectionMode;
        AutomaticallyRelateSymbolsWithAssembliesUponInsertion = src.AutomaticallyRelateSymbolsWithAssembliesUponInsertion;

        // Without old entries the current list stays as it is, so defaults from the constructor
        // remain.
        if (src.Assemblies == null)
            return;

        this.AssembliesDefinitionsList_XMLFormat = new List<AssemblyItem>();
        // Only the dictionary values are used. Each new item gets Name, DisplayName and
        // SelectionMode, and every other item setting keeps the AssemblyItem defaults.
        foreach (KeyValuePair<string, V1.AssemblyItem> kvp in src.Assemblies)
        {
            var dest = new AssemblyItem()
            {
                Name = kvp.Value.Name,
                DisplayName = kvp.Value.DisplayName,
                SelectionMode = kvp.Value.SelectionMode
            };
            AssembliesDefinitionsList_XMLFormat.Add(dest);
        }
        return;
    }
    #endregion


    /// <summary>
    /// Copies every option and replaces the list with clones of the source items. It reads through
    /// the source's properties, so the source's border-change value and default list can be filled
    /// in as a side effect.
    /// </summary>
    public void AssignFrom(AssembliesSettings src, bool makeSaveCopy = false)
    {
        UpdateAssembliesOnDrawingSave = src.UpdateAssembliesOnDrawingSave;
        UpdateAssembliesOnBorderChange = src.UpdateAssembliesOnBorderChange;
        // Reading the source value on the line above has already marked the source as set, so this
        // copies true.
        UpdateAssembliesOnBorderChangeIsSet = src.UpdateAssembliesOnBorderChangeIsSet;
        DefaultSelectionMode = src.GetDefaultSelectionMode();
        AutomaticallyRelateSymbolsWithAssembliesUponInsertion = src.AutomaticallyRelateSymbolsWithAssembliesUponInsertion;
        UseEachAssemblyDefinition = src.UseEachAssemblyDefinition;
        PropertyChangedUpdateImmediately = src.PropertyChangedUpdateImmediately;
        UpdateAnnotationImmediately = src.UpdateAnnotationImmediately;
        CleanAssemblyPropertyValueOnAssemblyDelete = src.CleanAssemblyPropertyValueOnAssemblyDelete;
        RelateAssemblyWithAssembliesOnUpdate = src.RelateAssemblyWithAssembliesOnUpdate;
        IgnoreMoveCommand = src.IgnoreMoveCommand;
        AllowMultipleAssemblyAssignments = src.AllowMultipleAssemblyAssignments;

        // If the source list is null, which can only happen while the source is loading, comparing
        // or cloning, this instance keeps its own list. Null entries are copied as null.
        var list = src.AssembliesList?.Select(o => o).ToList();
        if (list != null)
        {
            AssembliesDefinitionsList_XMLFormat = new List<AssemblyItem>();
            foreach (var ass in list) AssembliesDefinitionsList_XMLFormat.Add(ass?.Clone());
        }

        SettingsVersion = src.SettingsVersion;
    }

    /// <summary>
    /// Saves only when the settings differ from SaveCopy and returns whether they did. dbChanges
    /// stays false here, so prjDbChanges keeps whatever value it came in with.
    /// </summary>
    public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges,
                                    Dictionary<string, object> valueSave)
    {
        var changesWereMade = HasChanges();
        var dbChanges = false;

        if (changesWereMade)
        {
            Save();
        }

        prjDbChanges = prjDbChanges || dbChanges;
        return changesWereMade;
    }

    /// <summary>
    /// Restores the last saved state. Without one, it falls back to the values of a freshly built
    /// default instance.
    /// </summary>
    public void RevertChanges()
    {
        if (SaveCopy != null)
        {
            this.AssignFrom(SaveCopy);
        }
        else
        {
            this.AssignFrom(new AssembliesSettings());
        }
    }

    /// <summary>
    /// Returns false and leaves the list unchanged, because these settings use only their single
    /// XML file.
    /// </summary>
    public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
    {
        return false;
    }

    #endregion

    #region compare, equal, hasCode, ==, !=


    /// <summary>
    /// Compares every option, then the lists. List items are matched by name through the
    /// case-insensitive indexer, so list order does not matter. IsComparing only protects this
    /// instance's list from getting a default entry.
    /// </summary>
    public bool Compare(AssembliesSettings second)
    {
        // Reset in finally so an early return or an exception never leaves this instance stuck in
        // the comparing state.
        IsComparing = true;

        try
        {

            if (second == null)
                return false;

            if (UpdateAssembliesOnDrawingSave != second.UpdateAssembliesOnDrawingSave ||
                UpdateAssembliesOnBorderChange != second.UpdateAssembliesOnBorderChange ||
                DefaultSelectionMode != second.GetDefaultSelectionMode() ||
                AutomaticallyRelateSymbolsWithAssembliesUponInsertion !=
                second.AutomaticallyRelateSymbolsWithAssembliesUponInsertion ||
                UseEachAssemblyDefinition != second.UseEachAssemblyDefinition ||
                PropertyChangedUpdateImmediately != second.PropertyChangedUpdateImmediately ||
                UpdateAnnotationImmediately != second.UpdateAnnotationImmediately ||
                CleanAssemblyPropertyValueOnAssemblyDelete != second.CleanAssemblyPropertyValueOnAssemblyDelete ||
                RelateAssemblyWithAssembliesOnUpdate != second.RelateAssemblyWithAssembliesOnUpdate ||
                IgnoreMoveCommand != second.IgnoreMoveCommand || AllowMultipleAssemblyAssignments != second.AllowMultipleAssemblyAssignments)
                return false;

            // When both lists exist they must be the same length, and each item must have a
            // counterpart with the same name that is equal under AssemblyItem's != operator.
            if (AssembliesList != null && second.AssembliesList != null)
            {
                if (AssembliesList.Count != second.AssembliesList.Count)
                    return false;
                foreach (var test in AssembliesList)
                {
                    var found = second[test.Name];
                    if (found == null || test != found)
                        return false;
                }
            }
            else if (AssembliesList == null && second.AssembliesList != null ||
                     AssembliesList != null && second.AssembliesList == null)
            {
                // A list on one side and none on the other counts as different.
                return false;
            }

            return true;
        }
        finally
        {
            IsComparing = false;
        }
    }

    /// <summary>
    /// Hides object.Equals with the same signature. Two nulls are equal and one null is not. Both
    /// arguments are cast straight to AssembliesSettings.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        if (first == null && second == null)
            return true;

        if (first == null)
            return false;

        if (second == null)
            return false;

        return ((AssembliesSettings)first).Compare((AssembliesSettings)second);
    }

    /// <summary>
    /// Anything that is not an AssembliesSettings is never equal. Otherwise the result comes from
    /// Compare.
    /// </summary>
    public override bool Equals(object second)
    {
        if (second == null)
            return false;

        if (!(second is AssembliesSettings))
            return false;

        return this.Compare((AssembliesSettings)second);
    }

    /// <summary>
    /// Both operators compare values. To check whether two references are the same object, use
    /// ReferenceEquals, as Save does.
    /// </summary>
    public static bool operator ==(AssembliesSettings first, AssembliesSettings second)
    {
        return AssembliesSettings.Equals(first, second);
    }

    public static bool operator !=(AssembliesSettings first, AssembliesSettings second)
    {
        return !AssembliesSettings.Equals(first, second);
    }

    /// <summary>
    /// Folds each option and each item into the hash by multiplying by 3 and XORing. For example,
    /// start 7 and first flag true (hash 1): 7*3 = 21, 21 ^ 1 = 20. A null item adds 0. Reading
    /// AssembliesList may add a default entry first.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = 7;
        hashCode = hashCode * 3 ^ UpdateAssembliesOnDrawingSave.GetHashCode();
        hashCode = hashCode * 3 ^ UpdateAssembliesOnBorderChange.GetHashCode();
        hashCode = hashCode * 3 ^ DefaultSelectionMode.GetHashCode();
        hashCode = hashCode * 3 ^ AutomaticallyRelateSymbolsWithAssembliesUponInsertion.GetHashCode();
        hashCode = hashCode * 3 ^ UseEachAssemblyDefinition.GetHashCode();
        hashCode = hashCode * 3 ^ PropertyChangedUpdateImmediately.GetHashCode();
        hashCode = hashCode * 3 ^ UpdateAnnotationImmediately.GetHashCode();
        hashCode = hashCode * 3 ^ CleanAssemblyPropertyValueOnAssemblyDelete.GetHashCode();
        hashCode = hashCode * 3 ^ RelateAssemblyWithAssembliesOnUpdate.GetHashCode();
        hashCode = hashCode * 3 ^ IgnoreMoveCommand.GetHashCode();
        hashCode = hashCode * 3 ^ AllowMultipleAssemblyAssignments.GetHashCode();
        if (AssembliesList != null)
            foreach (var assemblyItem in AssembliesList)
                hashCode = hashCode * 3 ^ (assemblyItem != null ? assemblyItem.GetHashCode() : 0);
        return hashCode;
    }

    #endregion

    #region File handling

    // file this class is serialized into
    [XmlIgnore] private static string ProjectAssemblySettingsFolder
    {
        // With a project open, the relative settings folder sits under the project folder. Without
        // one, the relative path is returned as it is.
        get
        {
            string projSettingsFolder = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
            if (string.IsNullOrEmpty(projSettingsFolder))
            {
                return AssembliesSettingsFolder;
            }

            return Path.Combine(projSettingsFolder, AssembliesSettingsFolder);
        }
    }

    //DO NOT USE EXCEPT INTERNALLY
    [XmlIgnore] public static string FileName
    {
        // Builds the path fresh on every read and stores it in _fileName. Any exception while
        // building it returns null, and _fileName keeps its old value.
        get
        {
            try
            {
                _fileName = Path.Combine(ProjectAssemblySettingsFolder, AssembliesSettingsConfigurationFile);
            }
            catch (Exception)
            {
                return null;
            }
            return _fileName;
        }
    }

    /// <summary>
    /// The getter always recomputes the path through FileName, so a value set here is overwritten
    /// on the next read.
    /// </summary>
    [XmlIgnore]
    public string InternalFileName
    {
        get
        {
            return FileName;
        }
        set
        {
            _fileName = value;
        }
    }

    /// <summary>
    /// True while any compare, load or clone is running. IsLoading is static, so during a load it
    /// holds for every instance.
    /// </summary>
    [XmlIgnore]
    public bool IsBaseAction => IsComparing ||
                                IsLoading ||
                                IsCloning;

    [XmlIgnore]
    public bool IsComparing { get; set; }
    [XmlIgnore]
    public static bool IsLoading { get; set; }

    [XmlIgnore]
    internal bool IsCloning { get; set; }


    // config information
    public const string AssembliesSettingsConfigurationFile = "Assemblies.xml";
    /// <summary>
    /// Relative folder, which ProjectAssemblySettingsFolder combines with the project folder.
    /// Version 3 is written into every saved file and clone.
    /// </summary>
    public const string AssembliesSettingsFolder = "ACPlantTools\\PlantExpressTools\\Assemblies";

    // current (actual) settings version

    public const int ActualSettingsVersion = 3; // V01: initial version;
                                                // V02: ShortCuts
                                                // V03: removed all GUI values

    // File name used to save/load/serialize xml
    // (has to be a static for deserialization)
    static string _fileName;

    #endregion

    #region Static methods and Functions to signal changes

    /// <summary>
    /// Decides whether the stored file uses the old layout. A file under the project folder is read
    /// through the project zip manager, and an empty read returns false. Any other path is loaded
    /// from disk. Parse and load errors reach the caller.
    /// </summary>
    private static bool CheckForVersionV1()
    {
        string assembliesFile = FileName;
        string projSettingsFolder = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;

        //load file
        System.Xml.Linq.XDocument doc;
        if (!string.IsNullOrEmpty(projSettingsFolder) && assembliesFile.StartsWith(projSettingsFolder, StringComparison.OrdinalIgnoreCase))
        {
            // file content from zip
            var zipManager = new FenroNor.PlantToolsCommon.PTZipFileManager(projSettingsFolder);
            var fileContents = zipManager.ReadFileFromZip(assembliesFile);
            if (string.IsNullOrEmpty(fileContents)) return false;
            doc = System.Xml.Linq.XDocument.Parse(fileContents);
        }
        else
        {
            // file content from file
            doc = System.Xml.Linq.XDocument.Load(assembliesFile);
        }
        //search key with specific Property Name
        var keyDictionaries = doc.Descendants("Key").Select(d => d.Elements().ToDictionary(e => e.Name.LocalName, e => (string)e)).ToList();

        //does version 1 file exist
        if (keyDictionaries != null && keyDictionaries.Count > 0)
            return true;

        // The Key lookup gives a list, never null, so any Key element anywhere in the document
        // counts as the old layout. Building each dictionary throws if one Key element has two
        // children with the same name.
        return false;
    }

    /// <summary>
    /// Does not change this instance. It returns a new one and also stores it as the shared
    /// instance. Any read error is logged, and the result can then be null, which Instance later
    /// replaces with a default.
    /// </summary>
    public AssembliesSettings Load()
    {
        AssembliesSettings settings = null;
        try
        {
            IsLoading = true;
            try
            {
                string assembliesFile = FileName;
                // Without a project folder, nothing is read and the result stays null.
                if (!string.IsNullOrWhiteSpace(FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath))
                {
                    #region old versions:
                    //check if version v1 file exists 
                    if (FileExists(assembliesFile))
                    {
                        // An old-layout file is converted and saved right away, so the next load
                        // reads the current layout.
                        if (CheckForVersionV1())
                        {
                            settings = new AssembliesSettings(V1.AssembliesSettings.LoadAssembliesSettings());
                            settings.Save();
                        }
                        else
                        {
                            settings = FromXmlFile<AssembliesSettings>(assembliesFile, false);
                        }

                    }
                    else // default settings
                    {
                        settings = new AssembliesSettings();
                    }
                    #endregion

                    //config:
                    if (settings != null)
                    {
                        // Loaded names are marked as fixed, and the grid fills the
                        // AssemblyNameCanGetChanged column from this flag. Reading AssembliesList
                        // here returns the raw list because IsLoading is set.
                        if (settings.AssembliesList != null)
                        {
                            foreach (var assembly in settings.AssembliesList)
                            {
                                assembly.AssemblyNameIsFixed = true;
                            }
                        }
                        RaiseAssembliesSettingsChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[Load] - ex", ex);
            }

            // The save copy is taken after the names are marked fixed, so the loaded state counts
            // as unchanged. Setting the border flag afterwards stops the getter from working the
            // value out again.
            if (settings != null)
            {
                settings.SettingsVersion = ActualSettingsVersion;
                settings.MakeSaveCopy();
                settings.UpdateAssembliesOnBorderChangeIsSet = true;
            }
            // Set even when settings is null, so a failed load clears the shared instance.
            _instance = settings;
            return settings;
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// forceSave skips both early exits and always writes. A write failure is logged and rethrown,
    /// and SaveCopy is left as it was.
    /// </summary>
    public void Save(bool setAccessToAll = true, bool forceSave = false)
    {
        // With no differences from the last saved state, nothing is written and no event is
        // raised.
        if (!forceSave && this == SaveCopy)
            return;

        // With no saved state yet, the method does not write and only records a baseline. If
        // another object is the shared instance, this one is compared with that instance's saved
        // state, or the instance itself. A match records a baseline and returns, and a difference
        // falls through to the write.
        if (!forceSave && SaveCopy == null)
        {
            if (_instance != null && !ReferenceEquals(_instance, this))
            {
                AssembliesSettings oldItem = _instance.SaveCopy != null ? _instance.SaveCopy : _instance;
                if (this == oldItem)
                {
                    this.SaveCopy = oldItem.Clone();
                    return;
                }
            }
            else
            {
                // Reading the list adds the default entry before cloning, so the recorded baseline
                // already contains it.
                _ = AssembliesList;
                this.SaveCopy = this.Clone();
                return;
            }
        }

        try
        {
            this.SettingsVersion = ActualSettingsVersion;
            // Written to the current FileName, which depends on the open project at call time.
            ToXmlFile(this, FileName);
        }
        catch (Exception ex)
        {
            Log.Error("[Save] - ex", ex);
            throw;
        }

        // Refreshed only after a successful write, so HasChanges reports false until the next
        // edit.
        this.SaveCopy = this.Clone();

        RaiseAssembliesSettingsChanged();
    }
    #endregion
}
