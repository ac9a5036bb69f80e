/*
 * Maps the internal names of classes, properties, drawing properties, project categories and
 * reports to display names. Only the class and class-property lookups take an isP3D flag.
 */
namespace FenroNor.ElriTor
{
  public interface IProjectLocalizationManager
  {
    string GetClassDisplayName(string className, bool isP3D);
    string GetClassPropertyDisplayName(string className, string propertyName, bool isP3D);
    string GetDrawingPropertyDisplayName(string category, string property);
    string GetProjectCategoryDisplayName(string category);
    string GetProjectPropertyDisplayName(string property);
    string GetReportDisplayName(string reportName);
  }
}
