using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

namespace FenroNor.PluginUtils.PropertiesPalette;

/// <summary>
/// Provides data for the PropertyChanged event.
/// </summary>
public class PropertyChangedEventArgs : EventArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyChangedEventArgs"/> class.
    /// </summary>
    /// <param name="commonRow">The <see cref="CommonPropertyRow"/>.</param>
    public PropertyChangedEventArgs(CommonPropertyRow commonRow)
    {
        this.CommonRow = commonRow;
        // Starts as null and is set afterwards only through the public setter, so readers must
        // expect null.
        this.AutocadIdForSelectedRelatedTagOrPid = null;
    }

    /// <summary>
    /// Gets the <see cref="CommonPropertyRow"/> of the <see cref="PropertyChangedEventArgs"/>.
    /// </summary>
    public CommonPropertyRow CommonRow { get; private set; }

    /// <summary>
    /// Gets or sets the AutoCAD id for the selected item in the <see cref="RelatedPropertiesGroup"/> combobox.
    /// </summary>
    public IObjectId? AutocadIdForSelectedRelatedTagOrPid { get; set; }
}
