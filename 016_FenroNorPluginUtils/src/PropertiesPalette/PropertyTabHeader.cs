namespace FenroNor.PluginUtils.PropertiesPalette;

/// <summary>
/// Header state of one palette tab: its name plus read-only, active (not greyed), checked and
/// inherited flags.
/// </summary>
public class PropertyTabHeader
{
    #region Fields

    #endregion // Fields

    #region Constructors and destructors

    /// <summary>
    /// Defaults: empty name, editable, inactive, not inherited. IsChecked is the only flag that
    /// starts true.
    /// </summary>
    public PropertyTabHeader()
    {
        this.TabName = string.Empty;
        this.IsReadOnly = false;
        this.IsActive = false;
        this.IsChecked = true;
        this.IsInherited = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyTabHeader"/> class.
    /// </summary>
    /// <param name="tabName">The name of the tab.</param>
    /// <param name="isReadOnly">A value which indicates whether this <see cref="PropertyTabHeader"/> is read-only.</param>
    /// <param name="isActive">A value which indicates whether this <see cref="PropertyTabHeader"/> is active (is not greyed).</param>
    /// <param name="isChecked">A value which indicates whether this <see cref="PropertyTabHeader"/> is 'checked' (selected).</param>
    /// <param name="isInherited">A value which indicates whether this <see cref="PropertyTabHeader"/> is inherited.</param>
    public PropertyTabHeader(string tabName, bool isReadOnly, bool isActive, bool isChecked, bool isInherited)
    {
        this.TabName = tabName;
        IsReadOnly = isReadOnly;
        IsActive = isActive;
        IsChecked = isChecked;
        IsInherited = isInherited;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyTabHeader"/> class (copy constructor).
    /// </summary>
    /// <param name="other">The copy source.</param>
    public PropertyTabHeader(PropertyTabHeader other)
    {
        // Copies all five values; a null source throws NullReferenceException. A new property must
        // also be added here and in both other constructors.
        TabName = other.TabName;
        IsReadOnly = other.IsReadOnly;
        IsActive = other.IsActive;
        IsChecked = other.IsChecked;
        IsInherited = other.IsInherited;
    }

    #endregion // Constructors and destructors

    #region Properties / Indexers
    public string TabName { get; set; }

    /// <summary>
    /// Gets a value which indicates whether this <see cref="PropertyTabHeader"/> is read-only.
    /// </summary>
    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Gets a value which indicates whether this <see cref="PropertyTabHeader"/> is active (is not greyed).
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Gets a value which indicates whether this <see cref="PropertyTabHeader"/> is 'checked' (selected).
    /// </summary>
    public bool IsChecked { get; set; }

    /// <summary>
    /// Gets a value which indicates whether this <see cref="PropertyTabHeader"/> is inherited.
    /// </summary>
    public bool IsInherited { get; set; }

    #endregion // Properties / Indexers
}
