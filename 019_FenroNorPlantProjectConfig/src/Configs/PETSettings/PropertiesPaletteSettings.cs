namespace FenroNor.PlantProjectConfig.Configs.PETSettings;

/// <summary>
///     Settings for PET properties palette.
/// </summary>
public class PropertiesPaletteSettings
{
    /// <summary>
    /// Baseline that HasChanges and RevertChanges compare against or restore; null until
    /// MakeSaveCopy or Clone(true) sets it.
    /// </summary>
    private PropertiesPaletteSettings _saveCopy;

    #region Private properties, methods

    /// <summary>
    ///     Gets logger.
    /// </summary>
    private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

    #endregion

    #region Public properties

    /// <summary>
    ///     If true, properties palette opens by default with the plugin.
    /// </summary>
    public bool PlantPropertiesPaletteOpen { get; set; } = true;

    /// <summary>
    ///     If true, properties palette closes with ADSK palette when double-click is pressed but closejust once; Before
    ///     open is necessary disable this property; Default value is false.
    /// </summary>
    public bool ADSKPropertiesPaletteClose { get; set; }
    
    /// <summary>
    ///     If true, 'Common' properties in the properties palette are shown by default if it is opened. 
    /// </summary>
    public bool ShowCommonPropertiesByDefault { get; set; } = true;

    /// <summary>
    ///     If true, plant properties palette will open on a double click around the cad window without the 'Ctrl' key;
    ///     Otherwise, user has to press the 'Ctrl' key while in drawing editor. 
    /// </summary>
    public bool ShowPETPropertiesPaletteOnDoubleClick { get; set; }
    

    /// <summary>
    ///     Returns true if current configuration has any changes.
    /// </summary>
    /// <returns>true if current configuration has any changes.</returns>
    public bool HasChanges()
    {
        // The overloaded != compares field values, not references, so a save copy with equal
        // settings counts as unchanged; a null SaveCopy always counts as changed.
        var hasChange = this != SaveCopy;
        // Only asks about missing tables when no setting differs; AreTablesMissing currently
        // always returns false.
        return hasChange ? hasChange : AreTablesMissing();
    }

    /// <summary>
    ///     Returns true if necessary tables are missing for all projects.
    /// </summary>
    public bool AreTablesMissing()
    {
        return false;
    }

    /// <summary>
    ///     Returns true if current config has any error.
    /// </summary>
    /// <returns>true if current config has any error.</returns>
    public bool HasErrors()
    {
        return false;
    }

    /// <summary>
    ///     Creates save copy.
    /// </summary>
    public void MakeSaveCopy()
    {
        // The clone's own SaveCopy is set inside Clone, but it is then replaced here, so this
        // instance's SaveCopy becomes the clone rather than a flat copy.
        SaveCopy = Clone(true);
    }

    /// <summary>
    ///     Returns true if config is valid.
    /// </summary>
    /// <returns>true if config is valid.</returns>
    public bool IsValid()
    {
        return true;
    }

    /// <summary>
    ///     Make clone of this object.
    /// </summary>
    /// <returns>Clone of this object.</returns>
    public PropertiesPaletteSettings Clone(bool makeSaveCopy = false)
    {
        var newPropertiesPaletteSettings = new PropertiesPaletteSettings();

        try
        {
            // AssignFrom ignores makeSaveCopy, so only the four settings are copied here; the save
            // copy is built separately below.
            newPropertiesPaletteSettings.AssignFrom(this, makeSaveCopy);

            if (makeSaveCopy)
            {
                // A fresh instance is built for the save copy so that later edits to the clone do
                // not change its baseline.
                newPropertiesPaletteSettings.SaveCopy = new PropertiesPaletteSettings();
                newPropertiesPaletteSettings.SaveCopy.AssignFrom(this);
            }

            return newPropertiesPaletteSettings;
        }
        catch (System.Exception ex)
        {
            // Logs and rethrows so the caller still sees the failure; the clone is never
            // half-returned.
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    ///     Assign from other object of the same type.
    /// </summary>
    /// <param name="src">Source object to assign from.</param>
    /// <param name="makeSaveCopy">If true, also saves created save instance.</param>
    public void AssignFrom(PropertiesPaletteSettings src, bool makeSaveCopy = false)
    {
        try
        {
            PlantPropertiesPaletteOpen = src.PlantPropertiesPaletteOpen;
            ADSKPropertiesPaletteClose = src.ADSKPropertiesPaletteClose;
            ShowCommonPropertiesByDefault = src.ShowCommonPropertiesByDefault;
            ShowPETPropertiesPaletteOnDoubleClick = src.ShowPETPropertiesPaletteOnDoubleClick;
        }
        catch (System.Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    ///     Reverts changes. Uses save copy to overwrite current settings.
    /// </summary>
    public void RevertChanges()
    {
        try
        {
            // With no save copy, reverting falls back to the property defaults: palette open and
            // common properties shown, the two other flags false.
            if (SaveCopy != null)
                AssignFrom(SaveCopy);
            else
                AssignFrom(new PropertiesPaletteSettings());
        }
        catch (System.Exception ex)
        {
            Log.Error(ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    ///     Applies changes changes made in loaded project.
    /// </summary>
    /// <param name="prj">ADSK project to apply changes to.</param>
    /// <param name="valueSave">A dictionary for multiple objects in APC.</param>
    /// <returns>true if there were any changes.</returns>
    public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges,
        System.Collections.Generic.Dictionary<string, object> valueSave)
    {
        // Returns false early when nothing differs, so prjDbChanges is left untouched.
        var hasChange = HasChanges();

        if (!hasChange) return false;

        var hasTablesMissing = false;

        // Only ORs into prjDbChanges, so a true value set by earlier projects is never cleared
        // here.
        prjDbChanges |= hasTablesMissing;
        
        return hasChange;
    }

    /// <summary>
    ///     Compares two instances of this class.
    /// </summary>
    /// <param name="second">Second instance of this class.</param>
    /// <returns>If instances are equal, returns true. Otherwise returns false.</returns>
    public bool Compare(PropertiesPaletteSettings second)
    {
        // Cast to object so the null check uses reference equality and does not recurse into the
        // overloaded ==.
        if ((object)second == null) return false;

        return PlantPropertiesPaletteOpen == second.PlantPropertiesPaletteOpen && ADSKPropertiesPaletteClose == second.ADSKPropertiesPaletteClose && ShowCommonPropertiesByDefault == second.ShowCommonPropertiesByDefault && ShowPETPropertiesPaletteOnDoubleClick == second.ShowPETPropertiesPaletteOnDoubleClick;
    }

    /// <summary>
    ///     Compares two instances of this class.
    /// </summary>
    /// <param name="first">First instance.</param>
    /// <param name="second">Second instance.</param>
    /// <returns>If instances are equal, returns true. Otherwise returns false.</returns>
    public static bool Equals(object first, object second)
    {
        // Both null counts as equal, matching the default reference semantics for == on two nulls.
        if (first == null && second == null) return true;

        if (first == null) return false;

        if (second == null) return false;

        // The direct casts throw InvalidCastException if either argument is not a
        // PropertiesPaletteSettings.
        return ((PropertiesPaletteSettings)first).Compare((PropertiesPaletteSettings)second);
    }

    /// <summary>
    ///     Compares two instances of this class.
    /// </summary>
    /// <param name="second">Other instance of this class.</param>
    /// <returns>True if instances are equal, false otherwise.</returns>
    public override bool Equals(object second)
    {
        if (second == null) return false;

        return second is PropertiesPaletteSettings other && Compare(other);
    }

    /// <summary>
    ///     Compares two instances of this class.
    /// </summary>
    /// <param name="first">First instance.</param>
    /// <param name="second">Second instance.</param>
    /// <returns>If instances are equal, returns true. Otherwise returns false.</returns>
    public static bool operator ==(PropertiesPaletteSettings first, PropertiesPaletteSettings second)
    {
        return Equals(first, second);
    }

    /// <summary>
    ///     Compares two instances of this class.
    /// </summary>
    /// <param name="first">First instance.</param>
    /// <param name="second">Second instance.</param>
    /// <returns>If instances are not equal, returns true. Otherwise returns false.</returns>
    public static bool operator !=(PropertiesPaletteSettings first, PropertiesPaletteSettings second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    ///     Gets hash code.
    /// </summary>
    /// <returns>Hash code.</returns>
    public override int GetHashCode()
    {
        // Mixes the same four flags that Compare checks, so equal instances hash equally; for
        // example all-false gives ((((21^0)*3^0)*3^0)*3^0) = 567.
        return (((unchecked(7 * 3) ^ PlantPropertiesPaletteOpen.GetHashCode()) * 3 ^
                 ADSKPropertiesPaletteClose.GetHashCode()) * 3 ^ ShowCommonPropertiesByDefault.GetHashCode()) * 3 ^ ShowPETPropertiesPaletteOnDoubleClick.GetHashCode();
    }

    #endregion    
    /// <summary>
    /// Excluded from XML so the baseline is not written out with the settings or nested into
    /// itself.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public PropertiesPaletteSettings SaveCopy
    {
        get => _saveCopy;
        set => _saveCopy = value;
    }
}
