using System.Collections.Generic;
using System.IO;
using Autodesk.ProcessPower.Common;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// The display names of a project's classes, properties, categories and reports: looked up in
    /// the project's own string tables first, then in the default tables installed beside the
    /// plug-in. Every lookup without an entry returns null, so callers decide what to show.
    /// </summary>
    internal class StringTablesManager : IProjectLocalizationManager
    {
        private readonly List<AppStringTableReader> _readers = new List<AppStringTableReader>();

        private StringTablesManager()
        {
        }

        /// <summary>
        /// The tables of <paramref name="projectPath"/> and, where that folder exists, of
        /// <paramref name="defaultTablesPath"/>, for a project of the given standard.
        /// </summary>
        internal static IProjectLocalizationManager Create(string defaultTablesPath, string projectPath, StandardType standard)
        {
            var manager = new StringTablesManager { Standard = standard };
            if (!string.IsNullOrEmpty(projectPath) && Directory.Exists(projectPath))
            {
                manager._readers.Add(new AppStringTableReader(projectPath));
            }
            if (!string.IsNullOrEmpty(defaultTablesPath) && Directory.Exists(defaultTablesPath))
            {
                manager._readers.Add(new AppStringTableReader(defaultTablesPath));
            }
            return manager;
        }

        internal StandardType Standard { get; private set; }

        public string GetClassDisplayName(string className, bool isP3D) =>
            Find(isP3D ? AppStringTableReader.StringTableType.ClassP3D : AppStringTableReader.StringTableType.Class, className, null);

        public string GetClassPropertyDisplayName(string className, string propertyName, bool isP3D) =>
            Find(isP3D ? AppStringTableReader.StringTableType.ClassP3D : AppStringTableReader.StringTableType.Class, className, propertyName);

        public string GetDrawingPropertyDisplayName(string category, string property) =>
            Find(AppStringTableReader.StringTableType.DrawingPropertyName, category, property);

        public string GetProjectCategoryDisplayName(string category) =>
            Find(AppStringTableReader.StringTableType.ProjectCategoryName, category, null);

        public string GetProjectPropertyDisplayName(string property) =>
            Find(AppStringTableReader.StringTableType.ProjectPropertyName, property, null);

        public string GetReportDisplayName(string reportName) =>
            Find(AppStringTableReader.StringTableType.ReportName, reportName, null);

        private string Find(AppStringTableReader.StringTableType type, string name, string subName)
        {
            foreach (AppStringTableReader reader in _readers)
            {
                string value = null;
                bool found = subName == null
                    ? reader.FindLocalizedString(type, name, ref value)
                    : reader.FindLocalizedString(type, name, subName, ref value);
                if (found)
                {
                    return value;
                }
            }
            return null;
        }
    }
}
