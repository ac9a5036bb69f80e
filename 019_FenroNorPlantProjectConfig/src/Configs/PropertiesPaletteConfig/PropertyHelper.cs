/*
 * Keeps copy-and-paste state for the properties palette and reports its changes through one static
 * event; it also offers lookup helpers for palette categories, general drawing properties and
 * property lists. Setting CurrentCopyPasteMode, copying values, and the start and end of a paste
 * each raise CopyPasteModeStorageChanged with a null sender and an argument whose Changed value
 * names the kind of change. A paste spread over several tabs is bracketed by a counter: the first
 * start raises one event, and the end is raised once the counter reaches
 * CopyPasteModePasteValuesMaxTabs. AcadPropertiesExtension builds its name tables once in a static
 * constructor and throws for names or values outside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

public class CopyPasteModeStorage
{
    #region Private properties

    private static log4net.ILog Log => LogHelper.Log();

    private CopyPasteMode _currentCopyPasteMode;

    /// <summary>
    /// Counts paste updates started since the last reset; only the UpdateStarted method increments
    /// it and only the UpdateEnded method sets it back to zero.
    /// </summary>
    private int _copyPasteModePasteValuesUpdateInProgressCount = 0;
    #endregion

    #region public properties

    /// <summary>
    /// Static, so subscribers hear changes from every instance and cannot tell which instance
    /// raised them, since the sender passed is null.
    /// </summary>
    public static event CopyPasteModeStorageEventHandler CopyPasteModeStorageChanged;

    //NONE - DEFAULT

    //COPY_VALUES - THESE PROPERTIES ARE READ-ONLY --> CHECKBOX CHECKED (CHECKBOX = ENABLED)
    public List<string> CopyCheckState { get; set; } = null;

    //PASTE_VALUES - THESE PROPERTIES ARE READ-ONLY --> CHECKBOX CHECKED (CHECKBOX IS DISABLED)
    //SET THIS LIST WHEN COPY IS MADE OR PASTE MODE IS SET
    public Dictionary<string, bool> PasteCheckState { get; set; } = null;

    //READ-ONLY PROPERTIES, WHICH CAN BE FROM
    //MANDATORY
    //CALCULATED
    //RELATED_TITLE_BLOCK
    //TITLE_BLOCK_TEXT
    //RELATED_ELEMENT
    //ELEMENT_PROPERTY_VALUE
    //PARENT_FRAME_PROPERTY_VALUE
    //SET THIS LIST WHEN COPY IS MADE OR PASTE MODE IS SET OR THE OBJECT IS SELECT IN THE CONTROLPANEL
    public List<string> ReadOnlyProperties { get; set; } = null;

    //PROPERTIES AND THEIR ORIGINAL ACQUISITION MODE, WHICH FROM
    //MANDATORY
    //CALCULATED
    //RELATED_TITLE_BLOCK
    //TITLE_BLOCK_TEXT
    //RELATED_ELEMENT
    //ELEMENT_PROPERTY_VALUE
    //PARENT_FRAME_PROPERTY_VALUE
    //SET THIS LIST WHEN COPY IS MADE OR PASTE MODE IS SET OR THE OBJECT IS SELECT IN THE CONTROLPANEL
    public Dictionary<string, AcquisitionMode> AcquisitionModeProperties { get; set; } = null;

    //IDs FROM ORIGINAL COPYED OBJECTS (DBOBJECTS) AND THEIR LIST OF RELATED OBJECTs
    public Dictionary<string, Dictionary<IObjectId, List<IObjectId>>> RelatedIdsPerBaseIdAndProperties { get; set; } = null;

    public void RaiseCopyPasteMode_ModeChanged(CopyPasteMode newCopyPasteMode, CopyPasteMode previousCopyPasteMode)
    {
        CopyPasteModeStorageChanged?.Invoke(null, new CopyPasteModeStorageEventArgs(newCopyPasteMode, previousCopyPasteMode));
    }

    public void RaiseCopyPasteMode_CopyValues()
    {
        CopyPasteModeStorageChanged?.Invoke(null, new CopyPasteModeStorageEventArgs(CopyPasteChangeMode.CopyValues));
    }

    public void RaiseCopyPasteMode_PasteValues(List<IObjectId> objectsList, IObjectPropertyAccessor objectPropertyAccessor)
    {
        CopyPasteModeStorageChanged?.Invoke(null, new CopyPasteModeStorageEventArgs(CopyPasteChangeMode.PasteValues, objectsList, objectPropertyAccessor));
    }

    public int CopyPasteModePasteValuesMaxTabs { get; set; }

    /// <summary>
    /// Starts as an empty dictionary, unlike the other state collections here, which stay null
    /// until assigned.
    /// </summary>
    public Dictionary<string, object> CopyPropertyValues { get; set; } = new Dictionary<string, object>();

    public CopyPasteMode CurrentCopyPasteMode
    {
        get => _currentCopyPasteMode;
        set
        {
            // Assigning the current value again raises nothing; a real change raises one event
            // carrying the new and the previous mode.
            if (_currentCopyPasteMode != value)
            {
                CopyPasteMode previousMode = _currentCopyPasteMode;

                _currentCopyPasteMode = value;

                _currentCopyPasteMode = value;

                RaiseCopyPasteMode_ModeChanged(value, previousMode);
            }
        }
    }

    public void RaiseCopyPasteMode_PasteValues_UpdateStarted()
    {
        // Only the first call of a batch, when the counter is zero, raises
        // PasteValuesUpdateStarted; later calls only count. Three starts from zero raise once and
        // leave the counter at 3.
        if (_copyPasteModePasteValuesUpdateInProgressCount <= 0)
        {
            CopyPasteModeStorageChanged?.Invoke(null, new CopyPasteModeStorageEventArgs(CopyPasteChangeMode.PasteValuesUpdateStarted));
        }

        _copyPasteModePasteValuesUpdateInProgressCount++;
    }

    public void RaiseCopyPasteMode_PasteValues_UpdateEnded()
    {
        //RaiseCopyPasteMode_PasteValues_UpdateEnded() can be called several times from different tabs,
        //but the event CopyPasteModeStorageChanged should only be invoked once,
        //therefore it is raised only when the count reaches CopyPasteModePasteValuesMaxTabs
        if (_copyPasteModePasteValuesUpdateInProgressCount >= CopyPasteModePasteValuesMaxTabs)
        {
            // The counter is never decremented, so the count alone decides. With MaxTabs 3, a
            // count of 2 does nothing, while a count of 3 fires the event and drops the counter to
            // 0. With MaxTabs left at 0, every call fires, even when no start was counted.
            CopyPasteModeStorageChanged?.Invoke(null, new CopyPasteModeStorageEventArgs(CopyPasteChangeMode.PasteValuesUpdateEnded));
            _copyPasteModePasteValuesUpdateInProgressCount = 0;
        }
    }

    #endregion
}

public class CopyPasteModeStorageEventArgs : EventArgs
{
    private static log4net.ILog Log => LogHelper.Log();

    private static int _copyPasteModeStorageEventNumber = 0;

    /// <summary>
    /// Fields not set by the chosen constructor keep their defaults; for example, ObjectsList is
    /// null for a plain mode change.
    /// </summary>
    public CopyPasteModeStorageEventArgs(CopyPasteChangeMode changeMode)
    {
        Changed = changeMode;
    }

    public CopyPasteModeStorageEventArgs(CopyPasteChangeMode changeMode, List<IObjectId> objectsList) : this(changeMode)
    {
        ObjectsList = objectsList;
    }

    public CopyPasteModeStorageEventArgs(CopyPasteChangeMode changeMode, List<IObjectId> objectsList, IObjectPropertyAccessor objectPropertyAccessor) : this(changeMode, objectsList)
    {
        ObjectPropertyAccessor = objectPropertyAccessor;
    }

    /// <summary>
    /// A mode change is always tagged CopyPasteChangeMode.CopyPasteMode and carries both modes, so
    /// handlers can react to the transition.
    /// </summary>
    public CopyPasteModeStorageEventArgs(CopyPasteMode currentCopyPasteMode, CopyPasteMode previousCopyPasteMode) : this(CopyPasteChangeMode.CopyPasteMode)
    {
        CurrentCopyPasteMode = currentCopyPasteMode;
        PreviousCopyPasteMode = previousCopyPasteMode;
    }

    public CopyPasteChangeMode Changed { get; }

    public CopyPasteMode CurrentCopyPasteMode { get; }

    public CopyPasteMode PreviousCopyPasteMode { get; }

    public List<IObjectId> ObjectsList { get; }

    public IObjectPropertyAccessor ObjectPropertyAccessor { get; }

    public int CopyPasteModeStorageEventNumber => _copyPasteModeStorageEventNumber;
}

public static class PaletteConfigurationCategoryExtension
{
    /// <summary>
    /// Gives the tab caption: fixed text for the two plant categories, a localized resource for
    /// drawing and project, and an empty string for any other value.
    /// </summary>
    public static string TabName(this PaletteConfigurationCategory category)
    {
        switch (category)
        {
            case PaletteConfigurationCategory.PnId:
                return "P&ID";
            case PaletteConfigurationCategory.P3d:
                return "P3D";
            case PaletteConfigurationCategory.DrawingProject:
                return PlantToolsResources.DrawingAndProject;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only the two plant categories have a project part name; every other category, DrawingProject
    /// included, yields null, so callers must check.
    /// </summary>
    public static string ProjectPartName(this PaletteConfigurationCategory category)
    {
        switch (category)
        {
            case PaletteConfigurationCategory.PnId:
                return "PnId";
            case PaletteConfigurationCategory.P3d:
                return "Piping";
            default:
                return null;
        }
    }
}

public static class AcadPropertiesExtension
{
    #region private properties

    private const string UnknownPropertyErrorFormat = "Unknown general property {0}";
    private static readonly Dictionary<AcadPropertyType, string> _nameMap;
    private static readonly Dictionary<string, AcadPropertyType> _reverseNameMap;
    private static readonly Dictionary<AcadPropertyType, string> _displayNameMap;
    private static readonly Dictionary<string, AcadPropertyType> _acadPropertyTypesByName;
    #endregion

    static AcadPropertiesExtension()
    {
        // These internal names are what FromName and CheckIfPropertyIsGeneral look up. Each value
        // must be unique, or building _reverseNameMap throws.
        _nameMap = new Dictionary<AcadPropertyType, string>
        {
            { AcadPropertyType.Color, "General_Color" },
            { AcadPropertyType.Layer, "General_Layer" },
            { AcadPropertyType.LineType, "General_LineType" },
            { AcadPropertyType.LineTypeScale, "General_LineTypeScale" },
            { AcadPropertyType.PlotStyle, "General_PlotStyle" },
            { AcadPropertyType.LineWeight, "General_LineWeight" },
            { AcadPropertyType.EntityTransparency, "General_EntityTransparency" },
            { AcadPropertyType.Hyperlink, "General_Hyperlink" },
        };
        _reverseNameMap = _nameMap.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);
        _displayNameMap = new Dictionary<AcadPropertyType, string>
        {
            { AcadPropertyType.Color, PlantToolsResources.Color },
            { AcadPropertyType.Layer, PlantToolsResources.Layer },
            { AcadPropertyType.LineType, PlantToolsResources.Linetype },
            { AcadPropertyType.LineTypeScale, PlantToolsResources.LinetypeScale },
            { AcadPropertyType.PlotStyle, PlantToolsResources.PlotStyle },
            { AcadPropertyType.LineWeight, PlantToolsResources.Lineweight },
            { AcadPropertyType.EntityTransparency, PlantToolsResources.EntityTransparency },
            { AcadPropertyType.Hyperlink, PlantToolsResources.Hyperlink },
        };
        // Calls Name on every enum value, so this line must run after _nameMap is set. An
        // AcadPropertyType member without a _nameMap entry makes the static constructor throw,
        // which shows up as TypeInitializationException on first use of the class.
        _acadPropertyTypesByName = Enum.GetValues(typeof(AcadPropertyType)).Cast<AcadPropertyType>().ToDictionary(prop => prop.Name(), prop => prop);
    }

    public static string Name(this AcadPropertyType property)
    {
        string nameResult;
        if (_nameMap.TryGetValue(property, out nameResult))
        {
            return nameResult;
        }
        // Only members listed in _nameMap have a name; any other value throws a plain Exception.
        throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
    }

    public static string DisplayName(this AcadPropertyType property)
    {
        string nameResult;
        if (_displayNameMap.TryGetValue(property, out nameResult))
        {
            return nameResult;
        }
        throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
    }

    /// <summary>
    /// Exact, case-sensitive lookup. An unknown name throws, and a null name makes the dictionary
    /// throw ArgumentNullException.
    /// </summary>
    public static AcadPropertyType FromName(string name)
    {
        AcadPropertyType propResult;
        if (_reverseNameMap.TryGetValue(name, out propResult))
        {
            return propResult;
        }
        throw new Exception(string.Format(UnknownPropertyErrorFormat, name));
    }

    /// <summary>
    /// Non-throwing counterpart of FromName: returns the matching property type, or null for a name
    /// that is not a general property.
    /// </summary>
    public static AcadPropertyType? CheckIfPropertyIsGeneral(string propertyName)
    {
        AcadPropertyType acadPropertyTypeResult;
        if (_acadPropertyTypesByName.TryGetValue(propertyName, out acadPropertyTypeResult))
        {
            return acadPropertyTypeResult;
        }

        return null;
    }
}

public static class PropertyListExtensions
{
    /// <summary>
    /// Returns the list's own element that satisfies == with the argument, the first if several do,
    /// or null if none does. What counts as a match is decided by the == operator of Property.
    /// </summary>
    public static Property FindProperty(this List<Property> list, Property property)
    {
        foreach (Property propertyItem in list)
        {
            if (propertyItem == property)
            {
                return propertyItem;
            }
        }

        return null;
    }

    /// <summary>
    /// Same test as FindProperty, but yields the position, or -1 when no element matches.
    /// </summary>
    public static int FindPropertyIndex(this List<Property> list, Property property)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == property)
            {
                return i;
            }
        }

        return -1;
    }

}
