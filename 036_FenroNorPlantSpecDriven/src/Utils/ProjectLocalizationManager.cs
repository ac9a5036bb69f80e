/*
 * Looks up localized display names through the AppStringTableReader given at construction, with
 * one method for each kind of name: plant classes and their properties, drawing properties,
 * project categories and properties, and reports. Each method queries one string table and returns
 * the found text. When the reader reports no match it returns null, so callers need their own
 * fallback.
 */
using FenroNor.ElriTor;
using Autodesk.ProcessPower.Common;

namespace FenroNor.PlantSpecDriven.Utils;

public class ProjectLocalizationManager : IProjectLocalizationManager
{
    /// <summary>
    /// Used by every lookup. The constructor does not check it for null, so a null reader makes
    /// each lookup throw.
    /// </summary>
    private readonly AppStringTableReader _strTableReader;

    public ProjectLocalizationManager(AppStringTableReader reader)
    {
        _strTableReader = reader;
    }

    public string GetClassDisplayName(string className, bool isP3D)
    {
        string localizedString = null;
        // True reads the P3DClass table and false reads the PnIDClass table. A name present only
        // in the other table gives null.
        AppStringTableReader.StringTableType type = isP3D ? AppStringTableReader.StringTableType.P3DClass : AppStringTableReader.StringTableType.PnIDClass;
        if (_strTableReader.FindLocalizedString(type, className, ref localizedString))
        {
            return localizedString;
        }
        return null;
    }

    public string GetClassPropertyDisplayName(string className, string propertyName, bool isP3D)
    {
        string localizedString = null;
        AppStringTableReader.StringTableType type = isP3D ? AppStringTableReader.StringTableType.P3DClass : AppStringTableReader.StringTableType.PnIDClass;
        // The two-key overload looks the property up under its class, in the table chosen by
        // isP3D.
        if (_strTableReader.FindLocalizedString(type, className, propertyName, ref localizedString))
        {
            return localizedString;
        }
        return null;
    }

    public string GetDrawingPropertyDisplayName(string category, string property)
    {
        string localizedString = null;
        // Sheet properties are keyed by category and property name, and a string is returned only
        // when both match.
        if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.SheetProp, category, property, ref localizedString))
        {
            return localizedString;
        }
        return null;
    }

    public string GetProjectCategoryDisplayName(string category)
    {
        string localizedString = null;
        if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.ProjectCategory, category, ref localizedString))
        {
            return localizedString;
        }
        return null;
    }

    public string GetProjectPropertyDisplayName(string property)
    {
        string localizedString = null;
        if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.ProjectProperty, property, ref localizedString))
        {
            return localizedString;
        }
        return null;
    }

    public string GetReportDisplayName(string reportName)
    {
        string localizedString = null;
        if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.Report, reportName, ref localizedString))
        {
            return localizedString;
        }
        return null;
    }
}
