using FenroNor.PlantToolsCommon;
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

/// <summary>
/// Describes a behavior of an object whose properties are controlled by the TagCat Properties Palette.
/// </summary>
public interface IObjectPropertyAccessor
{
    /// <summary>
    /// Gets property value of an entity represented by IObjectId.
    /// </summary>
    /// <param name="objId">The object Id.</param>
    /// <param name="propertyName">Name of the property to be obtained.</param>
    /// <returns>Property value.</returns>
    object GetProperty(IObjectId objId, string propertyName);

    /// <summary>
    /// Sets property value of the objects represented by IObjectId.
    /// </summary>
    /// <param name="ids">List of object Ids.</param>
    /// <param name="propertyName">Name of the property to be updated.</param>
    /// <param name="value">New property value.</param>
    void SetProperty(List<IObjectId> ids, string propertyName, object value,
        bool editInPropertiesPaletteInProgress);

    /// <summary>
    /// Gets an acquisition mode of an entity represented by IObjectId.
    /// </summary>
    /// <param name="objId">The object Id.</param>
    /// <param name="propertyName">Name of the property to be obtained.</param>
    /// <returns>AcquisitionMode value.</returns>
    AcquisitionMode GetAcquisitionMode(IObjectId objId, string propertyName);

    /// <summary>
    /// Sets an acquisition mode of the objects represented by IObjectId.
    /// </summary>
    /// <param name="ids">List of object Ids.</param>
    /// <param name="propertyName">Name of the property to be updated.</param>
    /// <param name="acqMode">New acquisition mode.</param>
    void SetAcquisitionMode(List<IObjectId> ids, string propertyName, AcquisitionMode acqMode);

    /// <summary>
    /// Sets a per-object acquisition mode for one property; the dictionary keys rely on IObjectId
    /// equality, so two ids for the same object collapse into one entry.
    /// </summary>
    void SetAcquisitionMode(Dictionary<IObjectId, AcquisitionMode> acquisitionModeIdCollection, string propertyName);
    /// <summary>
    /// Single-object overload; raiseDataChanged lets callers batch several updates and raise the
    /// change once through RaiseChangedEvent.
    /// </summary>
    void SetAcquisitionMode(IObjectId item, string propertyName, AcquisitionMode acqMode, bool raiseDataChanged = true);

    /// <summary>
    /// Raises an event when data has been changed.
    /// </summary>
    void RaiseChangedEvent();
}
