/*
 * Looks up localized display names for classes, class properties, drawing properties, project
 * categories, project properties and reports. Each lookup goes through the project's string table
 * reader with the table type that fits it. Every method returns the string the reader finds, or
 * null on a miss, so callers supply their own fallback.
 */
using Autodesk.ProcessPower.Common;

namespace FenroNor.PlantLink
{
    internal class ProjectLocalizationManager : FenroNor.ElriTor.IProjectLocalizationManager
    {
        /// <summary>
        /// Set once by the constructor and never replaced; every lookup goes through this reader.
        /// </summary>
        readonly AppStringTableReader _strTableReader;

        public ProjectLocalizationManager(AppStringTableReader reader) { _strTableReader = reader;}

        public string GetClassDisplayName(string className, bool isP3D)
        {
            string displayName = null;

            // The isP3D flag selects the ClassP3D table instead of Class, so one class name can
            // resolve to different text for 3D and P&ID parts.
            var strTableType = isP3D ? AppStringTableReader.StringTableType.ClassP3D : AppStringTableReader.StringTableType.Class;
            if (_strTableReader.FindLocalizedString(strTableType, className, ref displayName))
            {
                return displayName;
            }

            // A miss returns null rather than the class name; GetTableDisplayName in
            // ProjectManager turns that null into a metadata or raw-name fallback.
            return null;
        }

        public string GetClassPropertyDisplayName(string className, string propertyName, bool isP3D)
        {
            string displayName = null;

            var strTableType = isP3D ? AppStringTableReader.StringTableType.ClassP3D : AppStringTableReader.StringTableType.Class;
            // Uses the two-key overload, class name plus property name, against the same table
            // that GetClassDisplayName picks.
            if (_strTableReader.FindLocalizedString(strTableType, className, propertyName, ref displayName))
            {
                return displayName;
            }

            return null;
        }

        public string GetDrawingPropertyDisplayName(string category, string property)
        {
            string displayName = null;

            var strTableType = AppStringTableReader.StringTableType.DrawingPropertyName;
            // Both branches yield DrawingPropertyName, so the entry is found by category and
            // property in that one table.
            if (_strTableReader.FindLocalizedString(string.IsNullOrEmpty(category)? strTableType: strTableType, category, property, ref displayName))
            {
                return displayName;
            }

            return null;
        }

        public string GetProjectCategoryDisplayName(string category)
        {
            string displayName = null;

            if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.ProjectCategoryName, category, ref displayName))
            {
                return displayName;
            }

            return null;
        }

        public string GetProjectPropertyDisplayName(string property)
        {
            string displayName = null;

            if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.ProjectPropertyName, property, ref displayName))
            {
                return displayName;
            }

            return null;
        }

        public string GetReportDisplayName(string reportName)
        {
            string displayName = null;

            if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.ReportName, reportName, ref displayName))
            {
                return displayName;
            }

            return null;
        }
    }
}
