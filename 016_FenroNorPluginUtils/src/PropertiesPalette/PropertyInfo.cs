using FenroNor.PlantToolsCommon;

using System.Drawing;

namespace FenroNor.PluginUtils.PropertiesPalette;

/// <summary>
/// One property entry for the palette: name and value, how the value is acquired, and how it is
/// edited (plain text or picklist).
/// </summary>
public class PropertyInfo
{
    #region Fields

    #endregion // Fields

    #region Constructors and destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyInfo"/> class.
    /// </summary>
    public PropertyInfo()
    {
        // Defaults give an editable plain string entry with no picklist. IsSystem stays false,
        // both colors stay Color.Empty, and Tooltip is not set.
        this.PropertyName = string.Empty;
        this.PropertyValue = string.Empty;
        this.AcquisitionMode = AcquisitionMode.None;
        this.AcquisitionSource = string.Empty;
        this.IsReadOnly = false;
        this.IsTag = false;
        this.IsPickList = false;
        // Starts as an empty list rather than null, so it can be enumerated without a check.
        this.PickListValues = new List<KeyValuePair<string, string>>();
        this.DataType = typeof(System.String);
        // An empty picklist item is offered by default, and input is not limited to the picklist
        // items.
        this.ShowEmptyPickListItem = true;
        this.RestrictToPickListItems = false;
    }
    #endregion // Constructors and destructors

    #region Properties / Indexers

    /// <summary>
    /// Gets or sets the <see cref="PropertyName"/> of the <see cref="PropertyInfo"/>.
    /// </summary>
    public string PropertyName { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="PropertyValue"/> of the <see cref="PropertyInfo"/>.
    /// </summary>
    public string PropertyValue { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="AcquisitionMode"/> of the <see cref="PropertyInfo"/>.
    /// </summary>
    public AcquisitionMode AcquisitionMode { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="AcquisitionSource"/> of the <see cref="PropertyInfo"/>.
    /// </summary>
    public string AcquisitionSource { get; set; }

    /// <summary>
    /// Gets or sets a value which indicates whether this <see cref="PropertyInfo"/> is readonly.
    /// </summary>
    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="PropertyInfo"/> is a GCS attribute.
    /// </summary>
    public bool IsSystem { get; set; }

    /// <summary>
    /// Gets or sets a value which indicates whether this <see cref="PropertyInfo"/> is a tag.
    /// </summary>
    public bool IsTag { get; set; }

    /// <summary>
    /// Gets or sets a value which indicates whether this <see cref="PropertyInfo"/> has a picklist.
    /// </summary>
    public bool IsPickList { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="PickListValues"/>.
    /// </summary>
    public List<KeyValuePair<string, string>> PickListValues { get; set; }

    /// <summary>
    /// Gets or sets the <see cref="RestrictToPickListItems"/>.
    /// </summary>
    public bool RestrictToPickListItems { get; set; }

    /// <summary>
    /// Gets or sets a value which indicates whether an empty picklist item should be shown.
    /// </summary>
    public bool ShowEmptyPickListItem { get; set; }

    /// <summary>
    /// Gets or sets the DataType of the <see cref="PropertyInfo"/>.
    /// </summary>
    public Type DataType { get; set; }

    /// <summary>
    /// Gets or sets the backcolor of the <see cref="PropertyInfo"/>.
    /// </summary>
    public System.Drawing.Color BackColor { get; set; }

    /// <summary>
    /// Gets or sets the font color of the <see cref="PropertyInfo"/>.
    /// </summary>
    public System.Drawing.Color FontColor { get; set; }

    /// <summary>
    /// Gets or sets the Tooltip of the <see cref="PropertyInfo"/>.
    /// </summary>
    public string Tooltip { get; set; }

    #endregion // Properties / Indexers

    #region Methods

    /// <inheritdoc/>
    public override string ToString()
    {
        // Example output: "FenroNor.PluginUtils.PropertiesPalette.PropertyInfo, <Tag>, <P-101>,
        // <System.String>".
        return $"{base.ToString()}, <{this.PropertyName}>, <{this.PropertyValue}>, <{this.DataType}>";
    }
    #endregion // Methods
}
