/*
 * Keeps the project's list of revision table fields and hidden field names as one shared settings
 * object, read from and written to an XML file under the project folder. Load reads the file or
 * starts empty, moves legacy single-language texts into the DE and EN fields, adds a property for
 * each RevisionsTableColumns value that is missing, and takes a save copy. It then writes the file
 * when that work forces it. Add and Remove set each property's Parent, and several paths renumber
 * OrderId through CheckForSystemProperties. HasChanges compares the live object with its save copy
 * through Compare. Save drops properties flagged as deleted, writes the file, takes a fresh save
 * copy and raises the static modified event.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using FenroNor.AcPlant;
using FenroNor.ElriTor.Enums;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using System.Data.OleDb;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig;

/// <summary>
/// The serialized document's root element is named Settings, so a file must use that root to be
/// read back into this type.
/// </summary>
[XmlRoot("Settings")]
public class RevisionFields : ConfigsBase
{
    /// <summary>
    /// Shared object returned by Instance; it is set by the first constructor call, by Load unless
    /// ignoreDefault is true, or by the internal setter.
    /// </summary>
    private static RevisionFields _instance;
    /// <summary>
    /// Holds the last computed path; the FileName getter overwrites it on every read.
    /// </summary>
    private static string _fileName;

    public const string VersionsRevisionsSettingsConfigurationFile = "RevisionFields.xml";
    /// <summary>
    /// Relative subfolder; it is combined with the project folder, or used as is when there is no
    /// project folder.
    /// </summary>
    public const string VersionsRevisionsSettingsFolder = "ACPlantTools\\PluginUtils";

    /// <summary>
    /// Settings identifier passed to the base class by every instance.
    /// </summary>
    public static readonly Guid _settingsId = Guid.Parse("a9e472ed-b413-4ad1-9f17-1170d6dbff3f");

    /// <summary>
    /// Stamped into SettingsVersion by Clone, Load and Save, so whatever is written carries this
    /// version.
    /// </summary>
    public const int ActualSettingsVersion = 1;
    /// <summary>
    /// Cached result of GetHiddenDisplayProperties.
    /// </summary>
    private List<string> _hiddenDisplayProperties;
    /// <summary>
    /// Copy of HiddenProperties taken when the cached display list was built, used to decide
    /// whether to rebuild it.
    /// </summary>
    private List<string> _hiddenProperties;
    /// <summary>
    /// Names of properties taken out through Remove, in removal order; created on the first
    /// removal.
    /// </summary>
    private List<string> _removedVersionsRevisions;

    /// <summary>
    /// List order matters: OrderId follows list position, and Compare matches properties by index.
    /// </summary>
    public List<RevisionFieldsProperty> Properties { get; set; } = new();

    public List<string> HiddenProperties { get; set; } = new();

    /// <summary>
    /// XmlSerializer calls a method named ShouldSerialize plus the property name to decide whether
    /// to write that element, so a null or empty list writes no HiddenProperties element.
    /// </summary>
    public bool ShouldSerializeHiddenProperties()
    {
        return HasHiddenProperties;
    }

    /// <summary>
    /// The base receives the settings id, the file path computed from the project folder open at
    /// construction time, and the current version.
    /// </summary>
    public RevisionFields() : base(_settingsId, FileName, ActualSettingsVersion)
    {
        try
        {
            // Only the first construction sets the static instance, so Clone and MakeSaveCopy do
            // not change what Instance returns.
            _instance ??= this;
        }
        catch (Exception ex)
        {
            // Errors are logged and rethrown with a bare throw, which keeps the original stack
            // trace; the same pattern runs through the class.
            Log.Error(ex.Message, ex);
            throw;
        }
    }


    public static RevisionFields Instance
    {
        get
        {
            // Reading Instance before any load builds an empty object; the constructor sets
            // Instance only when none exists yet, so clones and save copies do not replace
            // the shared instance.
            _instance ??= new RevisionFields();
            return _instance;
        }
        // Only code in the same assembly can replace or clear the shared object directly.
        internal set => _instance = value;
    }

    [XmlIgnore]
    public bool HasProperties => Properties is { Count: > 0 };

    [XmlIgnore]
    public bool HasHiddenProperties => HiddenProperties is { Count: > 0 };

    [XmlIgnore]
    public int LastSelectedChildItem { get; set; }

    /// <summary>
    /// Builds the names of columns not to show: a copy of HiddenProperties, then the VersionType
    /// name when excludeVersionTypeNumber is true, then the fixed RcfName, PnPDrawingGuid, UserName
    /// and DateTime names. The returned list is the cached field itself, so a caller that modifies
    /// it also changes the cache.
    /// </summary>
    public List<string> GetHiddenDisplayProperties(bool excludeVersionTypeNumber = true)
    {
        // The check compares list objects by reference, not by content.
        if (_hiddenDisplayProperties == null || _hiddenProperties != HiddenProperties)
        {
            // The copy becomes the reference point for the next call's rebuild check.
            _hiddenProperties = new List<string>(HiddenProperties);
            _hiddenDisplayProperties = new List<string>(HiddenProperties);
            _hiddenDisplayProperties ??= new List<string>();
            List<string> cols = new();
            if (excludeVersionTypeNumber)
            {
                cols.AddRange(new List<string>
                                  {
                                      RevisionsTableColumns.VersionType.Name(),
                                      RevisionsTableColumns.VersionType.Name()
                                  });
            }

            // The VersionType entries in cols come first, ahead of the fixed system names.
            var list = new List<string>(cols)
                       {
                           RevisionsTableColumns.RcfName.Name(),
                           RevisionsTableColumns.PnPDrawingGuid.Name(),
                           RevisionsTableColumns.UserName.Name(),
                           RevisionsTableColumns.DateTime.Name(),
                           RevisionsTableColumns.UserName.Name(),
                           RevisionsTableColumns.DateTime.Name(),
                           RevisionsTableColumns.UserName.Name()
                       };

            _hiddenDisplayProperties.AddRange(list);
        }

        return _hiddenDisplayProperties;
    }

    /// <summary>
    /// Matches by name, ignoring case under the current culture, so "remark" finds a property named
    /// "Remark"; a blank name or a null list gives false.
    /// </summary>
    public bool Contains(string propertyName)
    {
        return !string.IsNullOrWhiteSpace(propertyName) &&
               Properties is not null &&
               Properties.Any(o => o.Name.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Matches by PropertyGuid, not by reference or name, so a clone that keeps its guid counts as
    /// contained.
    /// </summary>
    public bool Contains(RevisionFieldsProperty revisionFieldsProperty)
    {
        return revisionFieldsProperty != null &&
               Contains(revisionFieldsProperty.PropertyGuid);
    }

    public bool Contains(Guid propertyGuid)
    {
        return Properties is not null &&
               Properties.Any(o => o.PropertyGuid == propertyGuid);
    }

    /// <summary>
    /// Appends at the end through Add(-1, ...) with no duplicate check by name or guid, and does
    /// not renumber OrderId. A null argument adds nothing and is returned as null.
    /// </summary>
    public RevisionFieldsProperty Add(RevisionFieldsProperty revisionFieldsProperty)
    {
        try
        {
            if (revisionFieldsProperty != null)
            {
                Properties ??= new();
                revisionFieldsProperty = Add(-1, revisionFieldsProperty);
            }

            return revisionFieldsProperty;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }


    /// <summary>
    /// Creates a user property only when no property of that name exists, ignoring case; otherwise,
    /// or for a blank name, it returns null. Add("Remark") yields display name and description
    /// "Remark". An empty description stays empty because only null is replaced.
    /// </summary>
    public RevisionFieldsProperty Add(string propertyName, string displayName = null, string description = null)
    {
        RevisionFieldsProperty revisionFieldsProperty = null;

        try
        {
            if (!string.IsNullOrWhiteSpace(propertyName))
            {
                Properties ??= new List<RevisionFieldsProperty>();

                if (!Contains(propertyName))
                {
                    if (string.IsNullOrWhiteSpace(displayName))
                    {
                        displayName = propertyName;
                    }

                    description ??= displayName;
                    // Compared with the system-column call in CheckForSystemProperties, this
                    // passes no db type, a size of 255, nulls allowed, and false where system
                    // columns pass true.
                    revisionFieldsProperty = new RevisionFieldsProperty(propertyName, displayName, description, null, 255, true, false)
                                             {
                                                 IsNew = true,
                                                 IsFreshAdded = true,
                                                 AllowDbNull = true
                                             };
                    revisionFieldsProperty = Add(-1, revisionFieldsProperty);
                }
            }

            return revisionFieldsProperty;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }


    /// <summary>
    /// Sets Parent to this object, then appends when index is below zero or not less than Count,
    /// and otherwise inserts before the item at index. With three items, index 1 makes it the
    /// second item, while index 3 or 5 appends.
    /// </summary>
    public RevisionFieldsProperty Add(int index, RevisionFieldsProperty revisionFieldsProperty)
    {
        try
        {
            if (revisionFieldsProperty != null)
            {
                revisionFieldsProperty.Parent = this;

                if (Properties == null)
                {
                    Properties = new List<RevisionFieldsProperty>();
                    index = -1;
                }

                if (index < 0 || index >= Properties.Count)
                {
                    Properties.Add(revisionFieldsProperty);
                }
                else
                {
                    Properties.Insert(index, revisionFieldsProperty);
                }
            }

            return revisionFieldsProperty;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    /// Works like Add(string, ...) but at a position, and renumbers OrderId afterwards through
    /// CheckForSystemProperties(false), which leaves system columns untouched.
    /// </summary>
    public RevisionFieldsProperty Add(int index, string propertyName, string displayName = null, string description = null)
    {
        RevisionFieldsProperty revisionFieldsProperty = null;

        try
        {
            if (!string.IsNullOrWhiteSpace(propertyName))
            {
                if (Properties == null)
                {
                    Properties = new List<RevisionFieldsProperty>();
                    index = -1;
                }

                if (!Contains(propertyName))
                {
                    if (string.IsNullOrWhiteSpace(displayName))
                    {
                        displayName = propertyName;
                    }

                    description ??= displayName;
                    revisionFieldsProperty = new RevisionFieldsProperty(propertyName, displayName, description, null, 255, true, false)
                                             {
                                                 IsNew = true,
                                                 IsFreshAdded = true,
                                                 AllowDbNull = true
                                             };
                    revisionFieldsProperty = Add(index, revisionFieldsProperty);
                    // After an insert in the middle, renumbering keeps each OrderId equal to its
                    // list position.
                    CheckForSystemProperties(false);
                }
            }

            return revisionFieldsProperty;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }


    /// <summary>
    /// An unknown name resolves to null, so nothing is removed, but OrderId is still renumbered.
    /// </summary>
    public void Remove(string propertyName)
    {
        Remove_Internal(Get(propertyName));
    }

    public void Remove(RevisionFieldsProperty versionRevision)
    {
        Remove_Internal(versionRevision);
    }

    /// <summary>
    /// Removes only a property found by guid, and only while the list holds more than one property.
    /// With one property left, the list stays unchanged, so this path cannot empty it. Renumbering
    /// runs in every case, including null input.
    /// </summary>
    private void Remove_Internal(RevisionFieldsProperty versionRevision)
    {
        if (versionRevision != null)
        {
            if (Contains(versionRevision))
            {
                if (Properties.Count > 1)
                {
                    _removedVersionsRevisions ??= new List<string>();
                    _removedVersionsRevisions.Add(versionRevision.Name);
                    Properties.Remove(versionRevision);
                }
            }
        }

        CheckForSystemProperties(false);
    }

    /// <summary>
    /// Returns the first case-insensitive name match, or null for a blank name or no match.
    /// </summary>
    public RevisionFieldsProperty Get(string propertyName)
    {
        RevisionFieldsProperty revisionFieldsProperty = null;

        if (Contains(propertyName))
        {
            revisionFieldsProperty = Properties.FirstOrDefault(o => o.Name.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase));
        }

        return revisionFieldsProperty;
    }

    public RevisionFieldsProperty this[string propertyName] => Get(propertyName);

    /// <summary>
    /// Maps the enum value to its column header through Name() and looks that name up; a blank
    /// header gives null.
    /// </summary>
    public RevisionFieldsProperty Get(RevisionsTableColumns revisionsTableColumn)
    {
        RevisionFieldsProperty revisionFieldsProperty = null;
        var columnHeaderName = revisionsTableColumn.Name();

        if (!string.IsNullOrWhiteSpace(columnHeaderName))
        {
            revisionFieldsProperty = Get(columnHeaderName);
        }

        return revisionFieldsProperty;
    }

    public RevisionFieldsProperty this[RevisionsTableColumns propertyName] => Get(propertyName);

    /// <summary>
    /// Set by CheckForSystemProperties when it had to create the property list, and cleared by Load
    /// and after each Save. While true, HasChanges reports a change.
    /// </summary>
    [XmlIgnore]
    public bool IsFirstVersion { get; set; }

    /// <summary>
    /// Copies the legacy display name into both DE and EN only when both are blank, and does the
    /// same for the description. Legacy values are cleared on every property either way, but only a
    /// copy counts as a change. Example: DE "Datum", EN blank, legacy "Date" copies nothing,
    /// because DE is not blank, yet the legacy value is still cleared.
    /// </summary>
    private bool MigrateLegacyDisplayFields()
    {
        bool hasChanges = false;

        if (Properties is null)
        {
            return false;
        }

        foreach (var property in Properties)
        {
            if (property == null)
            {
                continue;
            }

            if (string.IsNullOrWhiteSpace(property.DisplayNameDE) &&
                string.IsNullOrWhiteSpace(property.DisplayNameEN) &&
                !string.IsNullOrWhiteSpace(property.LegacyDisplayName))
            {
                property.DisplayNameDE = property.LegacyDisplayName;
                property.DisplayNameEN = property.LegacyDisplayName;
                hasChanges = true;
            }

            if (string.IsNullOrWhiteSpace(property.DescriptionDE) &&
                string.IsNullOrWhiteSpace(property.DescriptionEN) &&
                !string.IsNullOrWhiteSpace(property.LegacyDescription))
            {
                property.DescriptionDE = property.LegacyDescription;
                property.DescriptionEN = property.LegacyDescription;
                hasChanges = true;
            }

            property.LegacyDisplayName = null;
            property.LegacyDescription = null;
        }

        return hasChanges;
    }

    /// <summary>
    /// With updateSystemColumns true, it makes sure one property exists for each
    /// RevisionsTableColumns value. It returns true when it added a property, changed a system flag
    /// or corrected a type. The renumbering at the end runs for either argument.
    /// </summary>
    public bool CheckForSystemProperties(bool updateSystemColumns = true)
    {
        bool hasChanges = false;

        if (Properties == null)
        {
            // A null list means nothing was loaded. Setting IsFirstVersion makes HasChanges report
            // true, so the next Save writes.
            Properties = new();
            HiddenProperties = new();
            IsFirstVersion = true;
        }

        if (updateSystemColumns)
        {
            // EN texts come from the invariant culture and DE texts from the German culture.
            var invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
            var deCulture = System.Globalization.CultureInfo.GetCultureInfo("de");

            foreach (var revisionsTableColumn in Enum.GetValues(typeof(RevisionsTableColumns)))
            {
                var revisionsTableColumn_enum = (RevisionsTableColumns)revisionsTableColumn;
                string columnHeaderName = revisionsTableColumn_enum.Name();
                // The lookup ignores case, so an existing user property with the same header name
                // is marked as a system column instead of getting a second entry.
                var versionRevisionsProperty = Get(columnHeaderName);
                var columnType = revisionsTableColumn_enum.DbType();

                if (versionRevisionsProperty == null)
                {
                    int size = revisionsTableColumn_enum.Size();
                    var displayName = revisionsTableColumn_enum.DisplayName();
                    var description = revisionsTableColumn_enum.Description();
                    var allowDBNull = revisionsTableColumn_enum.AllowDBNull();

                    versionRevisionsProperty = new RevisionFieldsProperty(columnHeaderName, displayName, description, columnType, size, allowDBNull, true);
                    versionRevisionsProperty.DisplayNameDE = revisionsTableColumn_enum.DisplayName(deCulture);
                    versionRevisionsProperty.DisplayNameEN = revisionsTableColumn_enum.DisplayName(invariantCulture);
                    versionRevisionsProperty.DescriptionDE = revisionsTableColumn_enum.Description(deCulture);
                    versionRevisionsProperty.DescriptionEN = revisionsTableColumn_enum.Description(invariantCulture);

                    // Add appends, so newly created system columns go to the end of the list.
                    Add(versionRevisionsProperty);
                    hasChanges = true;
                }

                // SetIsSystem sits left of the OR, so it runs for every column even when
                // hasChanges is already true.
                hasChanges = versionRevisionsProperty.SetIsSystem(true) || hasChanges;
                // Only the VersionNumber column has its stored type reset to the enum's DbType;
                // other columns keep a differing stored type.
                if (versionRevisionsProperty.Type != columnType)
                {
                    if (columnHeaderName.Equals(RevisionsTableColumns.VersionNumber.Name(), StringComparison.InvariantCultureIgnoreCase) ||
                        columnHeaderName.Equals(RevisionsTableColumns.VersionNumber.Name(), StringComparison.InvariantCultureIgnoreCase) ||
                        columnHeaderName.Equals(RevisionsTableColumns.VersionNumber.Name(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        versionRevisionsProperty.Type = columnType;
                        hasChanges = true;
                    }
                }
            }
        }

        // OrderId becomes the list position, so three properties get 0, 1 and 2. Parent is reset
        // and IsMoved is cleared, so HasMoved returns false until a property is marked moved
        // again.
        int orderId = 0;

        foreach (var revisionFieldsProperty in Properties)
        {
            revisionFieldsProperty.Parent = this;
            revisionFieldsProperty.OrderId = orderId++;
            revisionFieldsProperty.IsMoved = false;
        }

        return hasChanges;
    }

    /// <summary>
    /// When SaveCopy is null, this != SaveCopy is true because the static Equals returns false for
    /// a null second argument. HasChanges therefore reports true until a save copy exists.
    /// </summary>
    public bool HasChanges()
    {
        return IsFirstVersion ||
               HasDeleted() ||
               HasMoved() ||
               this != SaveCopy ||
               AreTablesMissing();
    }

    /// <summary>
    /// Returns false in every case, so it adds nothing to HasChanges.
    /// </summary>
    public bool AreTablesMissing()
    {
        return false;
    }

    /// <summary>
    /// Returns true at the first non-null property that reports errors; a null list or null entries
    /// give false.
    /// </summary>
    public bool HasErrors()
    {
        if (Properties is null)
        {
            return false;
        }

        foreach (var p in Properties)
        {
            if (p != null && p.HasErrors())
            {
                return true;
            }
        }

        return false;
    }

    public bool HasDeleted()
    {
        // A null list gives false.
        return Properties?.Any(o => o is { IsDeleted: true }) == true;
    }

    public bool HasMoved()
    {
        // Needs a non-null Properties list, because Any is called on it directly.
        return Properties.Any(o => o.IsMoved);
    }

    /// <summary>
    /// The copy is the baseline for HasChanges and Reset. Clone(true) has each property take its
    /// own save copy and holds those copies.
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
    /// Built through the constructor, so an existing shared instance stays in place.
    /// SettingsVersion is then set to the current version, overriding the value AssignFrom copied.
    /// </summary>
    public RevisionFields Clone(bool makeSaveCopy = false)
    {
        var clone = new RevisionFields();

        clone.AssignFrom(this, makeSaveCopy);

        clone.SettingsVersion = ActualSettingsVersion;

        return clone;
    }

    /// <summary>
    /// Replaces Properties with a new list, and Add sets each added item's Parent to this object.
    /// With makeSaveCopy, each source property first renews its own SaveCopy and this object takes
    /// those copies. Otherwise each item is cloned, and null entries are skipped because Add
    /// ignores null.
    /// </summary>
    public void AssignFrom(RevisionFields src, bool makeSaveCopy = false)
    {
        Properties = new List<RevisionFieldsProperty>();

        foreach (var item in src.Properties)
        {
            if (makeSaveCopy)
            {
                item.MakeSaveCopy();
                Add(item.SaveCopy);
            }
            else
            {
                Add(item?.Clone());
            }
        }

        // A null source list stays null and any other list is copied item by item, keeping the
        // null-versus-empty difference that Compare checks.
        HiddenProperties = null;
        if (src.HiddenProperties is not null)
        {
            HiddenProperties = new();
            foreach (string item in src.HiddenProperties)
            {
                HiddenProperties.Add(item);
            }
        }

        SettingsVersion = src.SettingsVersion;
    }

    /// <summary>
    ///     Saves the settings if they have changed.
    /// </summary>
    /// <returns>bool - has changed</returns>
    public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
    {
        try
        {
            // Save checks HasChanges again itself; the return value reports this first check.
            bool hasChanges = HasChanges();
            bool localChanges = false;

            if (hasChanges)
            {
                Save();
            }

            // localChanges is not set in this method, so prjDbChanges keeps the value the caller
            // passed in.
            prjDbChanges = prjDbChanges || localChanges;
            return hasChanges;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    ///     Compares the settings with another settings instance (used by '!=' and '==').
    /// </summary>
    /// <param name="second"></param>
    /// <returns>bool - equal?</returns>
    public bool Compare(RevisionFields second)
    {
        // Properties are compared by position: same count, then at each index the same
        // PropertyGuid and equality under the property type's != operator. The same properties in
        // another order are therefore unequal. Hidden names: both null are equal, one null is
        // unequal, and otherwise the counts must match and each name of this list must appear in
        // the other, in any order, so ["A","B"] equals ["B","A"].
        bool areEqual = true;

        try
        {
            if (second == null)
            {
                areEqual = false;
            }
            else
            {
                if (Properties.Count != second.Properties.Count)
                {
                    areEqual = false;
                }
                else
                {
                    for (int i = 0; i < Properties.Count; i++)
                    {
                        var prop_first = Properties[i];
                        var prop_second = second.Properties[i];

                        if (prop_first.PropertyGuid != prop_second.PropertyGuid)
                        {
                            areEqual = false;
                            break;
                        }

                        if (prop_first != prop_second)
                        {
                            areEqual = false;
                            break;
                        }
                    }
                }

                if (areEqual)
                {
                    if ((HiddenProperties == null && second.HiddenProperties != null) ||
                        (HiddenProperties != null && second.HiddenProperties == null))
                    {
                        areEqual = false;
                    }
                    else
                    {
                        if (HiddenProperties is not null && second.HiddenProperties is not null)
                        {
                            if (HiddenProperties.Count != second.HiddenProperties.Count)
                            {
                                areEqual = false;
                            }
                            else
                            {
                                foreach (var item in HiddenProperties)
                                {
                                    if (!second.HiddenProperties.Contains(item))
                                    {
                                        areEqual = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return areEqual;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    ///     Compares two settings instances (used by '!=' and '==').
    /// </summary>
    /// <param name="first"></param>
    /// <param name="second"></param>
    /// <returns>bool - are equal?</returns>
    public static bool Equals(object first, object second)
    {
        if (first == null && second == null)
        {
            return true;
        }

        if (first == null)
        {
            return false;
        }

        if (second == null)
        {
            return false;
        }

        return ((RevisionFields)first).Compare((RevisionFields)second);
    }

    /// <summary>
    ///     Compares the settings with another object (used by '!=' and '==').
    /// </summary>
    /// <param name="second"></param>
    /// <returns>bool - are equal?</returns>
    public override bool Equals(object second)
    {
        if (second == null)
        {
            return false;
        }

        return second is RevisionFields && Compare((RevisionFields)second);
    }

    public static bool operator ==(RevisionFields first, RevisionFields second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(RevisionFields first, RevisionFields second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    /// Starts at 7, then for each property and each hidden name in list order sets hashCode to
    /// hashCode * 3 XOR the item's hash, using 0 for null items. unchecked lets the multiplication
    /// wrap. One property with hash 5 gives 7 * 3 = 21, and 21 XOR 5 = 16. Reordering items changes
    /// the result.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = 7;

            if (Properties is not null)
            {
                foreach (var p in Properties)
                {
                    hashCode = (hashCode * 3) ^ (p is not null ? p.GetHashCode() : 0);
                }
            }

            if (HiddenProperties is not null)
            {
                foreach (var p in HiddenProperties)
                {
                    hashCode = (hashCode * 3) ^ (p is not null ? p.GetHashCode() : 0);
                }
            }

            return hashCode;
        }
    }

    /// <summary>
    /// Snapshot from the last MakeSaveCopy, not serialized; it is null until the first copy.
    /// </summary>
    [XmlIgnore]
    public RevisionFields SaveCopy { get; set; }

    /// <summary>
    /// With project folder P this gives P\ACPlantTools\PluginUtils; with no folder it stays the
    /// relative ACPlantTools\PluginUtils.
    /// </summary>
    [XmlIgnore]
    static string ProjectVersionsRevisionsSettingsFolder
    {
        get
        {
            string folder = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
            return string.IsNullOrEmpty(folder) ? VersionsRevisionsSettingsFolder : Path.Combine(folder, VersionsRevisionsSettingsFolder);
        }
    }

    [XmlIgnore]
    public static string FileName
    {
        // Recomputed on each read, so it follows the project currently open, and a value assigned
        // through the setter is replaced at the next read.
        get
        {
            _fileName = Path.Combine(ProjectVersionsRevisionsSettingsFolder, VersionsRevisionsSettingsConfigurationFile);
            return _fileName;
        }
        internal set => _fileName = value;
    }

    /// <summary>
    /// Reading returns the computed FileName; writing only sets the backing field.
    /// </summary>
    [XmlIgnore]
    public string InternalFileName
    {
        get => FileName;
        set => _fileName = value;
    }

    /// <summary>
    /// Restores from SaveCopy only when HasChanges is true. A save copy from Load, Save or
    /// MakeSaveCopy must exist first, because without one HasChanges is true and AssignFrom then
    /// reads from null.
    /// </summary>
    public void Reset()
    {
        if (HasChanges())
        {
            AssignFrom(SaveCopy);
        }
    }

    /// <summary>
    ///     Loads the settings from the given or the default file.
    /// </summary>
    /// <returns>a loaded instance of active settings</returns>
    public RevisionFields Load(string versionsRevisionsFileName = null, bool ignoreDefault = false, bool raiseChangedEvent = true)
    {
        RevisionFields revisionFields = null;

        try
        {
            // This clears the flag on the calling object, not on the one returned.
            IsFirstVersion = false;
            string fileNameToLoad = FileName;
            bool fileExists = false;
            bool readFailed = false;

            if (!string.IsNullOrWhiteSpace(versionsRevisionsFileName))
            {
                fileNameToLoad = versionsRevisionsFileName;
            }

            try
            {
                fileExists = FileExists(fileNameToLoad);

                if (fileExists)
                {
                    revisionFields = this.FromXmlFile<RevisionFields>(fileNameToLoad);
                }
                else
                {
                    revisionFields = new RevisionFields();
                }
            }
            catch (Exception ex)
            {
                // An unreadable file is logged and replaced by defaults in memory; the defaults
                // are not written over the existing file.
                Log.Error(ex.Message, ex);
                revisionFields = new RevisionFields();
                readFailed = true;
            }

            if (revisionFields is not null)
            {
                revisionFields.SettingsVersion = ActualSettingsVersion;
                // The loaded object remembers its source path, and Save writes back to that path.
                revisionFields.SettingsFullFileName = fileNameToLoad;
                bool hasMigrationChanges = revisionFields.MigrateLegacyDisplayFields();
                // CheckForSystemProperties is the leftmost term, so it runs even when the file was
                // missing. Migration has already run on the line above.
                bool hasChanges = (revisionFields.CheckForSystemProperties() || !fileExists) || hasMigrationChanges;

                // The save copy is taken first. Save is forced when a system column was added or
                // changed, the file was missing or legacy texts were migrated, but not after a
                // read failure. When not forced, Save writes only if HasChanges still reports a
                // change, for example while IsFirstVersion is true. Its event is suppressed here,
                // since the event is raised below.
                revisionFields.MakeSaveCopy();
                revisionFields.Save(hasChanges && !readFailed, false);
            }

            // With ignoreDefault true, the caller gets a loaded object without replacing Instance
            // and without an event.
            if (!ignoreDefault)
            {
                _instance = revisionFields;

                if (raiseChangedEvent)
                {
                    revisionFields?.RaiseRevisionFieldsPropertyConfigModifiedEvent();
                }
            }

            return revisionFields;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    /// Writes when force is true or HasChanges reports a change. It first removes properties
    /// flagged as deleted, then renumbers so OrderId stays contiguous, writes XML to
    /// SettingsFullFileName, clears IsFirstVersion and takes a new save copy. HasChanges is
    /// therefore false right after a successful save.
    /// </summary>
    public void Save(bool force = false, bool raiseChangedEvent = true)
    {
        string fileName = null;
        bool hasChanges = force || HasChanges();

        try
        {
            if (hasChanges)
            {
                try
                {
                    fileName = SettingsFullFileName;
                    SettingsVersion = ActualSettingsVersion;
                    // ToList builds a separate list, so removing from Properties does not disturb
                    // the sequence being looped over.
                    var listToRemove = Properties.Where(o => o.IsDeleted).ToList();
                    if (listToRemove.Count > 0)
                    {
                        foreach (var property in listToRemove)
                        {
                            Properties.Remove(property);
                        }
                    }

                    CheckForSystemProperties(false);

                    this.ToXmlFile(this, fileName);
                    IsFirstVersion = false;
                    // The fresh save copy matches what was just written to the file.
                    MakeSaveCopy();

                    if (raiseChangedEvent)
                    {
                        RaiseRevisionFieldsPropertyConfigModifiedEvent();
                    }
                }
                catch (Exception ex)
                {
                    // The inner catch logs and rethrows to the outer catch, which logs the same
                    // exception again.
                    Log.Error(ex.Message, ex);
                    throw;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    /// <param name="additionalSettingFiles"></param>
    /// <param name="forDownload"></param>
    /// <returns>bool</returns>
    public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
    {
        return false;
    }

    public override string ToString()
    {
        // Base text followed by HasProperties, the property count (0 for a null list) and
        // IsFirstVersion.
        return $"{base.ToString()} <{HasProperties}>, <{Properties?.Count ?? 0}>, <{IsFirstVersion}>";
    }

    

    /// <summary>
    ///     The event that is broadcast that the configs have changed
    /// </summary>
    public static event EventHandler<RevisionFieldsPropertyConfigModifiedArgs> RevisionFieldsPropertyConfigModified;
    
    /// <summary>
    /// Resolved through LogHelper on each access.
    /// </summary>
    private static ILog Log => LogHelper.Log();

    public void RaiseRevisionFieldsPropertyConfigModifiedEvent()
    {
        // Does nothing without subscribers. A handler's exception is logged and rethrown to the
        // caller of Save or Load.
        try
        {
            RevisionFieldsPropertyConfigModified?.Invoke(this, new RevisionFieldsPropertyConfigModifiedArgs{RevisionFields = this});
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }
}

/// <summary>
/// Carries the RevisionFields object whose change raised the event.
/// </summary>
public class RevisionFieldsPropertyConfigModifiedArgs : EventArgs
{
    public RevisionFields RevisionFields { get; set; }
}
