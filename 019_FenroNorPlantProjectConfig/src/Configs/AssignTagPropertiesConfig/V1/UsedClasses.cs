/*
 * Holds the assign-tag-properties configuration as two lists of UsedClass entries, PnIdClasses and
 * P3dClasses, and moves it between memory and an XML file under the project folder. FileName
 * rebuilds the path from the current project folder on every read. ToXml writes the object with
 * XmlSerializer, and FromXml reads it back through PTZipFileManager. Compare, both Equals
 * overloads and the == and != operators all end in the same name-matched comparison. The static
 * IsLoading flag and the per-instance comparing and cloning flags together drive IsBaseAction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Xml.Serialization;

using log4net;

using FenroNor.AcPlant;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.ApplicationServices;

namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig.V1
{
    [Serializable]
    [XmlRoot("UsedClasses")]
    public class UsedClasses
    {
        static ILog Log { get { return LogHelper.Log(); } }

        private UsedClasses _saveCopy;

        private static UsedClasses _instance;

        public const string AssignTagPropertiesConfigurationFile = "AssignTagProperties.xml";
        public const string AssignTagPropertiesConfigurationFolder = @"ACPlantTools\PlantExpressTools\ClassesAndProperties";
        public const int ActualSettingsVersion = 1;

        /// <summary>
        /// Shared by every instance: FileName overwrites it on each read, and the InternalFileName
        /// setter writes into it.
        /// </summary>
        private static string _fileName = null;
        /// <summary>
        /// Static, so setting IsLoading anywhere changes IsBaseAction on every instance at once.
        /// </summary>
        private static bool _isLoading = false;
        /// <summary>
        /// Both lists start empty rather than null, so two freshly built instances compare equal;
        /// XmlSerializer also runs this constructor before filling the lists.
        /// </summary>
        public UsedClasses()
        {
            PnIdClasses = new List<UsedClass>();
            P3dClasses = new List<UsedClass>();
        }
        [XmlIgnore]
        public static UsedClasses Instance
        {
            get
            {
                // Created lazily on first access and then reused; FromXml returns a new object and
                // does not replace this one.
                if (_instance == null)
                {
                    _instance = new UsedClasses();
                }
                return _instance;
            }
        }

        [XmlArray("PnIdClasses")]
        [XmlArrayItem("UsedClass")]
        public List<UsedClass> PnIdClasses { get; set; }

        [XmlArray("P3dClasses")]
        [XmlArrayItem("UsedClass")]
        public List<UsedClass> P3dClasses { get; set; }

        private bool _isCloning;

        private bool _isComparing;

        /// <summary>
        /// Returns true only when both lists have the same size and every entry here finds an entry
        /// with the same Name in second that UsedClass's own != reports as equal. Order does not
        /// matter, so [A, B] matches [B, A]. Duplicate names are looked up with FirstOrDefault, so
        /// [A, A] against [A, B] sends both A entries to the same A. A list that is null on both
        /// sides counts as matching; a list that is null on one side only does not.
        /// </summary>
        public bool Compare(UsedClasses second)
        {
            bool retVal;
            // Set before the try so the finally clears it however the method leaves, through an
            // early return or an exception.
            IsComparing = true;

            try
            {
                if (second == null)
                {
                    retVal = false;
                    return retVal;
                }
                if (PnIdClasses != null && second.PnIdClasses != null)
                {
                    if (PnIdClasses.Count != second.PnIdClasses.Count)
                    {
                        retVal = false;
                        return retVal;
                    }

                    foreach (var basePidClass in PnIdClasses)
                    {
                        var pidClass = second.PnIdClasses.FirstOrDefault(o => o.Name.Equals(basePidClass.Name));
                        if (pidClass == null || basePidClass != pidClass)
                        {
                            retVal = false;
                            return retVal;
                        }
                    }
                }
                else if (PnIdClasses == null && second.PnIdClasses != null || PnIdClasses != null && second.PnIdClasses == null)
                {
                    retVal = false;
                    return retVal;
                }

                if (P3dClasses != null && second.P3dClasses != null)
                {
                    if (P3dClasses.Count != second.P3dClasses.Count)
                    {
                        retVal = false;
                        return retVal;
                    }

                    foreach (var baseP3dClass in P3dClasses)
                    {
                        var p3dclass = second.P3dClasses.FirstOrDefault(o => o.Name.Equals(baseP3dClass.Name));
                        if (p3dclass == null || baseP3dClass != p3dclass)
                        {
                            retVal = false;
                            return retVal;
                        }
                    }
                }
                else if (P3dClasses == null && second.P3dClasses != null || P3dClasses != null && second.P3dClasses == null)
                {
                    retVal = false;
                    return retVal;
                }

                retVal = true;
                return retVal;
            }
            finally
            {
                IsComparing = false;
            }

        }

        /// <summary>
        /// Hides object.Equals(object, object), and inside this class the unqualified Equals(first,
        /// second) in the operators binds here. Two nulls are equal and one null is not; a non-null
        /// argument that is not a UsedClasses throws InvalidCastException at the cast.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((UsedClasses)first).Compare((UsedClasses)second);
        }
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return second is UsedClasses && Compare((UsedClasses)second);
        }
        public static bool operator ==(UsedClasses first, UsedClasses second)
        {
            return Equals(first, second);
        }
        public static bool operator !=(UsedClasses first, UsedClasses second)
        {
            return !Equals(first, second);
        }
        /// <summary>
        /// Starts from a seed of 7 and folds in each entry as hash = hash * 3 XOR entryHash, with
        /// PnId entries first and null entries adding 0. With one PnId entry hashing to h, the
        /// result is 21 XOR h. In the default unchecked context the multiplication wraps on
        /// overflow.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 7;
            if (PnIdClasses != null)
            {
                foreach (var usedClass in PnIdClasses)
                {
                    hashcode = (hashcode * 3) ^ (usedClass != null ? usedClass.GetHashCode() : 0);
                }
            }
            if (P3dClasses != null)
            {
                foreach (var usedClass in P3dClasses)
                {
                    hashcode = (hashcode * 3) ^ (usedClass != null ? usedClass.GetHashCode() : 0);
                }
            }
            return hashcode;
        }

        [XmlIgnore]
        public UsedClasses SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }

        [XmlIgnore]
        private static string ProjectProjectAssemblyTagSettingsFolder
        {
            get
            {
                string projectFolder = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(projectFolder))
                {
                    // Without a project folder a relative path is returned, which file APIs
                    // resolve against the process working directory.
                    return AssignTagPropertiesConfigurationFolder;
                }
                else
                {
                    return Path.Combine(projectFolder, AssignTagPropertiesConfigurationFolder);
                }
            }

        }

        [XmlIgnore]
        public static string FileName
        {
            get
            {
                try
                {
                    // Example: project folder X gives
                    // X\ACPlantTools\PlantExpressTools\ClassesAndProperties\AssignTagProperties.xml.
                    _fileName = Path.Combine(ProjectProjectAssemblyTagSettingsFolder, AssignTagPropertiesConfigurationFile);
                }
                catch (Exception)
                {
                    return null;
                }
                return _fileName;
            }
        }

        [XmlIgnore]
        public string InternalFileName
        {
            get { return FileName; }
            set { _fileName = value; }
        }


        [XmlIgnore]
        public bool IsBaseAction { get { return IsComparing || IsLoading || IsCloning; } }

        [XmlIgnore]
        public bool IsComparing { get => _isComparing; set => _isComparing = value; }

        [XmlIgnore]
        public static bool IsLoading { get => _isLoading; set => _isLoading = value; }


        [XmlIgnore]
        internal bool IsCloning { get => _isCloning; set => _isCloning = value; }

        /// <summary>
        /// Writes this object with XmlSerializer, and XmlIgnore members such as SaveCopy and the
        /// flags are left out. A bare file name has an empty directory part, so no folder is
        /// created for it.
        /// </summary>
        public void ToXml(string filePath)
        {
            string dirPath = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dirPath))
            {
                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
            }
            // FileMode.Create truncates an existing file before Serialize runs.
            using (var stream = new FileStream(filePath, FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(UsedClasses));
                serializer.Serialize(stream, this);
            }
        }

        /// <summary>
        /// Returns null when the zip manager, rooted at the current project folder, reports that
        /// filePath does not exist; otherwise it returns what ReadXmlFromZip produces.
        /// </summary>
        public static UsedClasses FromXml(string filePath)
        {
            UsedClasses usedClasses = null;

            PTZipFileManager zipManager = new PTZipFileManager(FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath);
            if (zipManager.FileExists(filePath))
            {
                usedClasses = zipManager.ReadXmlFromZip<UsedClasses>(filePath);

            }


            return usedClasses;
        }


    }
}
