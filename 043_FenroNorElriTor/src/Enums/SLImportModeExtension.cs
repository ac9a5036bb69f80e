/*
 * Converts SLImportMode to its localized form label and back. FromLocalizedName accepts only the
 * localized labels. ToSLImportMode also accepts the enum member names "AddUpdate" and
 * "ClearAndImport". Both compare after ToUpper on each side, so case does not matter. Text that
 * matches nothing throws, and a null name fails at the ToUpper call.
 */
using System;

namespace FenroNor.ElriTor.Enums
{
  public static class SLImportModeExtension
  {
    private const string UnknownPropertyErrorFormat = "Unknown class type {0}";

    public static string LocalizedName(this SLImportMode property)
    {
      switch (property)
      {
        case SLImportMode.AddUpdate:
          return PlantToolResources.Resources.PlantToolsResources.SLForm_AddUpdateImportMode;
        case SLImportMode.ClearAndImport:
          return PlantToolResources.Resources.PlantToolsResources.SLForm_ClearImportMode;
        default:
          throw new Exception(string.Format(UnknownPropertyErrorFormat, property));
      }
    }

    public static SLImportMode FromLocalizedName(string name)
    {
      string _name = name.ToUpper();
      if (_name.Equals(PlantToolResources.Resources.PlantToolsResources.SLForm_AddUpdateImportMode.ToUpper()))
      {
        return SLImportMode.AddUpdate;
      }
      else if (_name.Equals(PlantToolResources.Resources.PlantToolsResources.SLForm_ClearImportMode.ToUpper()))
      {
        return SLImportMode.ClearAndImport;
      }
      else
      {
        throw new Exception(string.Format(UnknownPropertyErrorFormat, name));
      }
    }

    /// <summary>
    /// Example: "clearandimport" becomes "CLEARANDIMPORT", which equals
    /// ClearAndImport.ToString().ToUpper() and maps to ClearAndImport. The localized labels are
    /// read in the resource class's current culture, so a label in another language matches only if
    /// it equals the current one.
    /// </summary>
    public static SLImportMode ToSLImportMode(this string name) //convert from *.sl00 files data
    {
      string _name = name.ToUpper();
      if (_name.Equals(SLImportMode.AddUpdate.ToString().ToUpper()) || _name.Equals(PlantToolResources.Resources.PlantToolsResources.SLForm_AddUpdateImportMode.ToUpper()))
      {
        return SLImportMode.AddUpdate;
      }
      else if (_name.Equals(SLImportMode.ClearAndImport.ToString().ToUpper()) || _name.Equals(PlantToolResources.Resources.PlantToolsResources.SLForm_ClearImportMode.ToUpper()))
      {
        return SLImportMode.ClearAndImport;
      }
      else
      {
        throw new Exception(string.Format(UnknownPropertyErrorFormat, name));
      }
    }
  }
}
