/*
 * Looks up localized display names in string tables through AppStringTableReader, using a
 * different table for each kind of name. Every method returns the string found, or null when the
 * lookup fails, so callers must supply their own fallback. For class lookups, the isP3D flag picks
 * the pipe-class table when true and the instrument-class table when false.
 */
using System.Windows.Forms;
using FenroNor.ElriTor;
using Autodesk.ProcessPower.Common;

namespace FenroNor.PlantSpecDriven.Utils
{
    public class ProjectLocalizationManager : IProjectLocalizationManager
    {
        /// <summary>
        /// Given by the caller and used for every lookup; it is never replaced.
        /// </summary>
        private readonly AppStringTableReader _strTableReader;

        public ProjectLocalizationManager(AppStringTableReader reader)
        {
            _strTableReader = reader;
        }

        #region IProjectLocalizationManager members

        public string GetClassDisplayName(string className, bool isP3D)
        {
            string result = null;

            // For example, isP3D false sends the same className to InstrumentClasses instead of
            // PipeClasses.
            var stringTableType = isP3D ? AppStringTableReader.StringTableType.PipeClasses : AppStringTableReader.StringTableType.InstrumentClasses;

            // The reader fills result through ref only when it returns true.
            if (_strTableReader.FindLocalizedString(stringTableType, className, ref result))
            {
                return result;
            }

            return null;
        }

        public string GetClassPropertyDisplayName(string className, string propertyName, bool isP3D)
        {
            string result = null;

            var stringTableType = isP3D ? AppStringTableReader.StringTableType.PipeClasses : AppStringTableReader.StringTableType.InstrumentClasses;

            // Matches on the className and propertyName pair, not on propertyName alone.
            if (_strTableReader.FindLocalizedString(stringTableType, className, propertyName, ref result))
            {
                return result;
            }

            return null;
        }

        public string GetDrawingPropertyDisplayName(string category, string property)
        {
            string result = null;

            // The category and the property together form the key in the DrawingProperties table.
            if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.DrawingProperties, category, property, ref result))
            {
                return result;
            }

            return null;
        }

        public string GetProjectCategoryDisplayName(string category)
        {
            string result = null;

            // Group names are looked up in ProjectPropertyGrouping, separate from property names.
            if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.ProjectPropertyGrouping, category, ref result))
            {
                return result;
            }

            return null;
        }

        public string GetProjectPropertyDisplayName(string property)
        {
            string result = null;

            // The property name alone is the key; there is no category qualifier.
            if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.ProjectProperties, property, ref result))
            {
                return result;
            }

            return null;
        }

        public string GetReportDisplayName(string reportName)
        {
            string result = null;

            // Report names are looked up in the Template table.
            if (_strTableReader.FindLocalizedString(AppStringTableReader.StringTableType.Template, reportName, ref result))
            {
                return result;
            }

            return null;
        }

        #endregion

    }
}
