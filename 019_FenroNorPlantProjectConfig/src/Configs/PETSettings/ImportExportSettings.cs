/*
 * Holds an import error handling mode, a CSV separator string, a default selection list string and
 * a list of excluded pipe specs. It uses the same snapshot pattern as the other settings classes:
 * MakeSaveCopy stores a copy in SaveCopy, and HasChanges compares against it through the == and !=
 * operators, which end in Compare. Unlike the others, Compare also writes second's three scalar
 * values into this object once they match, and it compares the spec lists without regard to order.
 */
using System;
using System.Xml.Serialization;
using log4net;
using System.Collections.Generic;
using System.Linq;

using FenroNor.PlantProjectConfig.Configs.PETSettings.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    public class ImportExportSettings
    {
        private static ILog Log { get { return LogHelper.Log(); } }                      // Application log

        public ImportErrorHandling ImportErrorHandling
        {
            get { return _importErrorHandling; }
            set { _importErrorHandling = value; }
        }

        public string CsvSeparator
        {
            get { return _csvSeparator; }
            set { _csvSeparator = value; }
        }

        public string DefaultSelectionList
        {
            get { return _defaultSelectionList; }
            set { _defaultSelectionList = value; }
        }

        /// <summary>
        /// Starts as an empty list, so a new object and one holding an empty list compare equal,
        /// while a null list matches only another null list.
        /// </summary>
        private List<string> _excludedfromPipeSpecs = new List<string>();
        /// <summary>
        /// Can be set to null, and AssignFrom copies null through. Compare treats a null list as
        /// equal only to another null list.
        /// </summary>
        public List<string> excludedfromPipeSpecs
        {
            get { return _excludedfromPipeSpecs; }
            set { _excludedfromPipeSpecs = value; }
        }

        /// <summary>
        /// True when the values differ from SaveCopy or SaveCopy is null. AreTablesMissing adds
        /// nothing, because it returns false.
        /// </summary>
        public bool HasChanges()
        {
            bool hasChanges = this != SaveCopy;
            return !hasChanges ? AreTablesMissing() : hasChanges;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public ImportExportSettings Clone(bool makeSaveCopy = false)
        {
            ImportExportSettings clone = new ImportExportSettings();
            try
            {
                clone.AssignFrom(this, makeSaveCopy);
                if (makeSaveCopy)
                {
                    clone.SaveCopy = new ImportExportSettings();
                    clone.SaveCopy.AssignFrom(this, false);
                }
                return clone;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Builds a new list for excludedfromPipeSpecs, so later edits to either object's list do
        /// not reach the other. Items keep their order.
        /// </summary>
        public void AssignFrom(ImportExportSettings src, bool makeSaveCopy = false)
        {
            try
            {
                this.ImportErrorHandling = src.ImportErrorHandling;
                this.CsvSeparator = src.CsvSeparator.StringCopy();
                this.DefaultSelectionList = src.DefaultSelectionList.StringCopy();

                if (src.excludedfromPipeSpecs != null)
                {
                    excludedfromPipeSpecs = new List<string>();
                    foreach (string spec in src.excludedfromPipeSpecs)
                    {
                        excludedfromPipeSpecs.Add(spec);
                    }
                }
                else
                    excludedfromPipeSpecs = null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns HasChanges; prjDbChanges leaves with the value it came in with.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, System.Collections.Generic.Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool tableUpdates = false;
            prjDbChanges = prjDbChanges || tableUpdates;
            return hasChanges;
        }

        /// <summary>
        /// Checks the three scalar values first, comparing strings with ordinal ==, then the lists.
        /// Lists match when they have the same Count and every item of second is found in this
        /// list, so ["A","B"] and ["B","A"] are equal.
        /// </summary>
        public bool Compare(ImportExportSettings second)
        {
            if (second is null) return false;

            if (this.ImportErrorHandling != second.ImportErrorHandling ||
                this.CsvSeparator != second.CsvSeparator ||
                this.DefaultSelectionList != second.DefaultSelectionList)
                return false;

            // Runs only after the three values matched. It writes second's values into this
            // object, so Compare, and any == or != that calls it, assigns to the left-hand object.
            this.ImportErrorHandling = second.ImportErrorHandling;
            this.CsvSeparator = second.CsvSeparator.StringCopy();
            this.DefaultSelectionList = second.DefaultSelectionList.StringCopy();

            if (this.excludedfromPipeSpecs == null || second.excludedfromPipeSpecs == null)
                return this.excludedfromPipeSpecs == second.excludedfromPipeSpecs;

            if (this.excludedfromPipeSpecs.Count != second.excludedfromPipeSpecs.Count)
                return false;

            foreach (string spec in second.excludedfromPipeSpecs)
            {
                if (!this.excludedfromPipeSpecs.Contains(spec))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Two nulls are equal; otherwise both arguments are cast, so an argument of another type
        /// throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second is null) return false;

            return ((ImportExportSettings)first).Compare((ImportExportSettings)second);
        }

        public override bool Equals(object second)
        {
            if (second is null) return false;

            return second is ImportExportSettings ? this.Compare((ImportExportSettings)second) : false;
        }

        public static bool operator ==(ImportExportSettings first, ImportExportSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ImportExportSettings first, ImportExportSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Starts at 7, then for each value multiplies by 3 and XORs: the three scalars first, then
        /// each spec in list order. A null list adds nothing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashcode = 7;
                hashcode = hashcode * 3 ^ this.ImportErrorHandling.GetHashCode();
                hashcode = hashcode * 3 ^ (this.CsvSeparator?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ (this.DefaultSelectionList?.GetHashCode() ?? 0);
                if (excludedfromPipeSpecs != null)
                {
                    foreach (string spec in excludedfromPipeSpecs)
                    {
                        hashcode = hashcode * 3 ^ (spec?.GetHashCode() ?? 0);
                    }
                }

                return hashcode;
            }
        }

        [XmlIgnore]
        public ImportExportSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        private ImportExportSettings _saveCopy;
        /// <summary>
        /// The backing fields start at the enum's default value 0 and at null strings.
        /// </summary>
        private ImportErrorHandling _importErrorHandling;
        private string _csvSeparator;
        private string _defaultSelectionList;
    }
}
