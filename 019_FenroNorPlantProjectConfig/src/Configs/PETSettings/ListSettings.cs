/*
 * Holds four list configuration settings: a folder under the machine-wide application data folder,
 * a project-relative folder, a custom folder and a path type string. Like the other settings
 * classes, it keeps a snapshot in SaveCopy. HasChanges, Equals, the == and != operators and
 * GetHashCode all work from the same four strings, with equality going through Compare.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using log4net;

using FenroNor.AcPlant;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;


namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    public class ListSettings
    {
        /// <summary>
        /// The defaults are path type "Project", a general folder under
        /// Environment.SpecialFolder.CommonApplicationData, a project folder value beginning with a
        /// backslash, and an empty custom folder.
        /// </summary>
        private string _listConfigurationPathType = "Project";
        /// <summary>
        /// Resolved each time an object is constructed, including the objects Clone creates before
        /// AssignFrom overwrites the value.
        /// </summary>
        private string _listConfigGeneralPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FenroNor\PlantTools\PlantExpressTools\ListConfigurations");
        private string _listConfigProjectPath = @"\ACPlantTools\PlantExpressTools\ListConfigurations";
        private string _listConfigCustomPath = string.Empty;

        private static ILog Log { get { return LogHelper.Log(); } }                      // Application log

        public string GeneralListConfigurationPath
        {
            get { return _listConfigGeneralPath; }
            set { _listConfigGeneralPath = value; }
        }

        public string ProjectListConfigurationPath
        {
            get { return _listConfigProjectPath; }
            set { _listConfigProjectPath = value; }
        }

        public string CustomListConfigurationPath
        {
            get { return _listConfigCustomPath; }
            set { _listConfigCustomPath = value; }
        }

        public string ListConfiguratioPathType
        {
            get { return _listConfigurationPathType; }
            set { _listConfigurationPathType = value; }
        }

        /// <summary>
        /// A value that differs from SaveCopy, or a null SaveCopy, means a change.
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

        /// <summary>
        /// The snapshot gets its own SaveCopy holding the same values, so it reports no changes
        /// itself.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public ListSettings Clone(bool makeSaveCopy = false)
        {
            ListSettings clone = new ListSettings();
            try
            {
                clone.AssignFrom(this, makeSaveCopy);
                if (makeSaveCopy)
                {
                    clone.SaveCopy = new ListSettings();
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
        /// Copies all four strings from src.
        /// </summary>
        public void AssignFrom(ListSettings src, bool makeSaveCopy = false)
        {
            try
            {
                this.GeneralListConfigurationPath = src.GeneralListConfigurationPath.StringCopy();
                this.ProjectListConfigurationPath = src.ProjectListConfigurationPath.StringCopy();
                this.CustomListConfigurationPath = src.CustomListConfigurationPath.StringCopy();
                this.ListConfiguratioPathType = src.ListConfiguratioPathType.StringCopy();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, System.Collections.Generic.Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool tableUpdates = false;
            prjDbChanges = prjDbChanges || tableUpdates;
            return hasChanges;
        }

        /// <summary>
        /// All four strings are compared with ordinal ==, so a path that differs only in letter
        /// case or by a trailing backslash counts as a change.
        /// </summary>
        public bool Compare(ListSettings second)
        {
            if (second is null) return false;

            return (this.GeneralListConfigurationPath == second.GeneralListConfigurationPath) &&
                   (this.ProjectListConfigurationPath == second.ProjectListConfigurationPath) &&
                   (this.CustomListConfigurationPath == second.CustomListConfigurationPath) &&
                   (this.ListConfiguratioPathType == second.ListConfiguratioPathType);
        }

        /// <summary>
        /// Two nulls are equal and a single null is not. An argument of another type throws
        /// InvalidCastException at the cast.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;
            if (first == null) return false;
            if (second is null) return false;

            return ((ListSettings)first).Compare((ListSettings)second);
        }

        public override bool Equals(object second)
        {
            if (second is null) return false;

            return second is ListSettings ? this.Compare((ListSettings)second) : false;
        }

        public static bool operator ==(ListSettings first, ListSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ListSettings first, ListSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Starts at 21 and XORs the first path's hash, then multiplies by 3 and XORs each of the
        /// other three. With all four values null the steps run 21, 63, 189, 567.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashcode = 7 * 3;
                hashcode = hashcode ^ (this.GeneralListConfigurationPath?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ (this.ProjectListConfigurationPath?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ (this.CustomListConfigurationPath?.GetHashCode() ?? 0);
                hashcode = hashcode * 3 ^ (this.ListConfiguratioPathType?.GetHashCode() ?? 0);
                return hashcode;
            }
        }

        /// <summary>
        /// Snapshot used by HasChanges. XmlIgnore keeps it out of serialized output.
        /// </summary>
        [XmlIgnore]
        public ListSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        private ListSettings _saveCopy;
    }
}
