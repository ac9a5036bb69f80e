/*
 * Holds a set of PDM view flags that are stored as XML attributes, and is owned by either a
 * PDMSettingsAPI or a PDMSettingsEXE object. Four flag setters raise a settings-changed event on
 * the API owner, and only when the value really changes. The ShouldSerialize methods let
 * XmlSerializer skip each attribute at its default, or when the owner kind does not use it, and
 * ShouldSerialize tells whether any attribute would be written. Change tracking works as in the
 * drawing settings: a save copy is compared by value through the overloaded operators.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantToolLogger;
using log4net;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings;

[XmlRoot("ViewOptions")]
public class PDMSettingsViewOptions
{
    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("929a1c3b-f81a-4102-80c1-7c6e1cbf23c4");
    private static ILog Log => LogHelper.Log();

    private bool _hideEmptyColumns;
    /// <summary>
    /// These initializers are overridden by the constructor, which sets ShowAllObjects to false. A
    /// new object ends with HideEmptyColumns false, ShowRevisionClouds true, Zoom true and
    /// ShowAllObjects false.
    /// </summary>
    private bool _showRevisionClouds = true;
    private bool _zoom = true;
    private bool _showAllObjects = true;

    public PDMSettingsViewOptions()
    {
        // No owner is set yet, because the owner constructors call this one first, so these
        // assignments raise no change events.
        HideEmptyColumns = false;
        ShowRevisionClouds = true;
        ShowAllObjects = false;
    }

    public PDMSettingsViewOptions(PDMSettingsAPI pdmSettingsAPI) : this()
    {
        PDMSettingsAPI = pdmSettingsAPI;
    }

    public PDMSettingsViewOptions(PDMSettingsEXE pdmSettingsEXE) : this()
    {
        PDMSettingsEXE = pdmSettingsEXE;
    }

    [XmlIgnore]
    public PDMSettingsAPI? PDMSettingsAPI { get; set; }

    [XmlIgnore]
    public PDMSettingsEXE? PDMSettingsEXE { get; set; }

    [XmlAttribute("hideEmptyColumns")]
    public bool HideEmptyColumns
    {
        get => _hideEmptyColumns;
        // The event goes only to an API owner. With an EXE owner or no owner the value changes
        // silently.
        set { if (_hideEmptyColumns != value) { _hideEmptyColumns = value; PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.HideEmptyColumnsFlag); } }
    }

    public bool ShouldSerializeHideEmptyColumns()
    {
        return HideEmptyColumns;
    }

    [XmlAttribute("hideRecordsWithoutChangeHistory")]
    public bool HideRecordsWithoutChangeHistory { get; set; }

    /// <summary>
    /// This attribute is written only for an EXE owner and only when true.
    /// </summary>
    public bool ShouldSerializeHideRecordsWithoutChangeHistory()
    {
        return PDMSettingsEXE != null && HideRecordsWithoutChangeHistory;
    }

    [XmlAttribute("jumpToNewlyCreatedObjects")]
    public bool JumpToNewlyCreatedObjects { get; set; }

    public bool ShouldSerializeJumpToNewlyCreatedObjects()
    {
        return PDMSettingsEXE != null && JumpToNewlyCreatedObjects;
    }

    [XmlAttribute("showRevisionClouds")]
    public bool ShowRevisionClouds
    {
        get => _showRevisionClouds;
        set { if (_showRevisionClouds != value) { _showRevisionClouds = value; PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.ShowRevisionCloudsFlag); } }
    }

    /// <summary>
    /// Written only for an API owner and only when turned off, since true is the default.
    /// </summary>
    public bool ShouldSerializeShowRevisionClouds()
    {
        return PDMSettingsAPI != null && !ShowRevisionClouds;
    }

    [XmlAttribute("zoom")]
    public bool Zoom
    {
        get => _zoom;
        set { if (_zoom != value) { _zoom = value; PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.ZoomFlag); } }
    }

    public bool ShouldSerializeZoom()
    {
        return PDMSettingsAPI != null && !Zoom;
    }

    [XmlAttribute("showAllObjects")]
    public bool ShowAllObjects
    {
        get => _showAllObjects;
        set { if (_showAllObjects != value) { _showAllObjects = value; PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.ShowAllObjectsFlag); } }
    }

    /// <summary>
    /// Written only when false. A new object starts false, so the attribute appears unless it was
    /// set to true.
    /// </summary>
    public bool ShouldSerializeShowAllObjects()
    {
        return !_showAllObjects;
    }

    /// <summary>
    /// True when at least one attribute would be written, following each flag's own rule.
    /// </summary>
    public bool ShouldSerialize()
    {
        return ShouldSerializeHideEmptyColumns() ||
            ShouldSerializeHideRecordsWithoutChangeHistory() ||
            ShouldSerializeJumpToNewlyCreatedObjects() ||
            ShouldSerializeShowRevisionClouds() ||
            ShouldSerializeZoom() ||
            ShouldSerializeShowAllObjects();
    }

    #region Changes and validation
    /// <summary>
    /// With no save copy, the value comparison against null reports a change.
    /// </summary>
    public bool HasChanges()
    {
        bool result = this != SaveCopy;
        if (!result) return AreTablesMissing();
        return result;
    }

    public bool AreTablesMissing()
    {
        return false;
    }

    public bool HasErrors()
    {
        return false;
    }

    [XmlIgnore]
    public PDMSettingsViewOptions? SaveCopy { get; set; }

    public void MakeSaveCopy()
    {
        SaveCopy = Clone(true);
    }

    public bool IsValid() => true;
    #endregion

    #region Clone / Equals / Hash
    public PDMSettingsViewOptions Clone(bool makeSaveCopy = false)
    {
        PDMSettingsViewOptions clone = new PDMSettingsViewOptions();
        clone.AssignFrom(this, makeSaveCopy);
        return clone;
    }

    /// <summary>
    /// Assignment goes through the setters. When this object has an API owner, each flag that
    /// differs raises its change event. A clone has no owner and raises none.
    /// </summary>
    public void AssignFrom(PDMSettingsViewOptions src, bool makeSaveCopy = false)
    {
        try
        {
            HideEmptyColumns = src.HideEmptyColumns;
            ShowRevisionClouds = src.ShowRevisionClouds;
            Zoom = src.Zoom;
            ShowAllObjects = src.ShowAllObjects;
            HideRecordsWithoutChangeHistory = src.HideRecordsWithoutChangeHistory;
            JumpToNewlyCreatedObjects = src.JumpToNewlyCreatedObjects;
        }
        catch (Exception e)
        {
            Log.Error(e.Message, e);
        }
    }

    /// <summary>
    /// Reports HasChanges and leaves prjDbChanges as it was.
    /// </summary>
    public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, System.Collections.Generic.Dictionary<string, object> valueSave)
    {
        bool result = HasChanges();
        var prjDbChanged = false;
        prjDbChanges = prjDbChanges || prjDbChanged;
        return result;
    }

    public bool Compare(PDMSettingsViewOptions second)
    {
        if (second == null) return false;
        // All six flags take part, including the two that only an EXE owner serializes.
        if (HideEmptyColumns != second.HideEmptyColumns ||
            ShowRevisionClouds != second.ShowRevisionClouds ||
            Zoom != second.Zoom ||
            ShowAllObjects != second.ShowAllObjects ||
            HideRecordsWithoutChangeHistory != second.HideRecordsWithoutChangeHistory ||
            JumpToNewlyCreatedObjects != second.JumpToNewlyCreatedObjects)
            return false;
        return true;
    }

    public static bool Equals(object first, object second)
    {
        if (first == null && second == null) return true;
        if (first == null) return false;
        if (second == null) return false;
        return ((PDMSettingsViewOptions)first).Compare((PDMSettingsViewOptions)second);
    }

    public override bool Equals(object? second)
    {
        if (second == null) return false;
        if (second is PDMSettingsViewOptions options)
            return Compare(options);
        return false;
    }

    public static bool operator ==(PDMSettingsViewOptions first, PDMSettingsViewOptions second)
    {
        return PDMSettingsViewOptions.Equals(first, second);
    }

    public static bool operator !=(PDMSettingsViewOptions first, PDMSettingsViewOptions second)
    {
        return !PDMSettingsViewOptions.Equals(first, second);
    }

    /// <summary>
    /// Each flag's bool hash (1 or 0) is folded in as hash*3 XOR value. For the defaults: 7 becomes
    /// 21, 62, 187, 561, 1683 and finally 5049. The flags are mutable, so the hash changes when a
    /// flag is edited.
    /// </summary>
    [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode")]
    public override int GetHashCode()
    {
        int hash = 7;
        hash = hash * 3 ^ HideEmptyColumns.GetHashCode();
        hash = hash * 3 ^ ShowRevisionClouds.GetHashCode();
        hash = hash * 3 ^ Zoom.GetHashCode();
        hash = hash * 3 ^ ShowAllObjects.GetHashCode();
        hash = hash * 3 ^ HideRecordsWithoutChangeHistory.GetHashCode();
        hash = hash * 3 ^ JumpToNewlyCreatedObjects.GetHashCode();
        return hash;
    }
    #endregion
}
