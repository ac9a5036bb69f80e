/*
 * Keeps a list of named modules with file paths and persists it as XML in a fixed file under the
 * temp folder. Load reads the file, or starts empty when the file is missing, and snapshots the
 * result in SaveCopy. Save writes only when the content differs from that snapshot, then takes a
 * new one. Equality on both classes is by value: ModuleInfo compares Name and FilePath, and the
 * list compares modules matched by Name regardless of order. Copies go through Clone and
 * AssignFrom, which rebuild every module and string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantToolResources
{
    public class UpdateInstallerModules
    {
        public static event EventHandler ModuleVersionInfosChanged;
        /// <summary>
        /// Used as the file name itself, with no extension.
        /// </summary>
        public const string FileId = "74372e74-3ff5-4a80-8adb-89069d138287";
        private static readonly string _fileName = Path.Combine(Path.GetTempPath(), FileId);
        [XmlIgnore]
        public static bool HasProcessStarted { get; set; } = false;
        public UpdateInstallerModules()
        { }

        /// <summary>
        /// The only member XmlSerializer writes. A null list and an empty list both mean no modules
        /// for HasModules and Compare.
        /// </summary>
        public List<ModuleInfo> Modules { get; set; }
        private UpdateInstallerModules _saveCopy;

        public void Add(string name, string filePath)
        {
            if (Modules == null)
            {
                Modules = new List<ModuleInfo>();
            }
            
            // An existing module with the same name, compared case-sensitively, is kept as it is,
            // so a second Add with a new path does not update it.
            var mod = Modules.FirstOrDefault(o => o.Name.Equals(name));
            if (mod == null)
            {
                mod = new ModuleInfo(name, filePath);
                Modules.Add(mod);
            }
        }

        [XmlIgnore()]
        public bool HasModules
        {
            get
            {
                return (Modules != null) && Modules.Count > 0;
            }
        }

        [XmlIgnore()]
        public UpdateInstallerModules SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        [XmlIgnore()]
        public string FileName
        {
            get => _fileName;
        }

        public void MakeSaveCopy()
        {
            // The snapshot is a separate deep copy whose own SaveCopy is null, so snapshots do not
            // chain.
            SaveCopy = Clone(true);
        }

        public UpdateInstallerModules Clone(bool makeSaveCopy = false)
        {
            var newUpdateInstallerModules = new UpdateInstallerModules();
            newUpdateInstallerModules.AssignFrom(this, makeSaveCopy);
            return newUpdateInstallerModules;
        }

        public void AssignFrom(UpdateInstallerModules src, bool makeSaveCopy = false)
        {
            try
            {
                // Modules is cleared first, so an empty source list becomes null here. If cloning
                // fails part way, the exception is swallowed and the list holds only the modules
                // copied so far.
                Modules = null;
                if (src.HasModules)
                {
                    Modules = new List<ModuleInfo>();
                    foreach (ModuleInfo module in src.Modules)
                    {
                        Modules.Add(module.Clone(makeSaveCopy));
                    }
                }
            }
            catch (Exception)
            { }
        }

        public bool Compare(UpdateInstallerModules second)
        {
            if (second is null)
                return false;

            // A null list and an empty list both count as having no modules, so they compare
            // equal.
            if (HasModules != second.HasModules)
                return false;
            if (!HasModules)
                return true;
            if (Modules.Count != second.Modules.Count)
                return false;

            foreach (ModuleInfo item1 in Modules)
            {
                ModuleInfo item2 = second.Modules.FirstOrDefault(o => o.Name.Equals(item1.Name));

                if (item2 == null)
                    return false;

                // Uses ModuleInfo's value operator, so modules with matching names must also have
                // equal file paths.
                if (item1 != item2)
                    return false;
            }
            return true; // they are equal
        }

        /// <summary>
        /// Hides object.Equals(object, object) so that == and != go through a null check before
        /// Compare. Non-null arguments are cast directly and must be UpdateInstallerModules.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if ((first is null) && (second is null))
                return true;

            if (first is null)
                return false;

            if (second is null)
                return false;

            return ((UpdateInstallerModules)first).Compare((UpdateInstallerModules)second);
        }

        public override bool Equals(object second)
        {
            if (second is null)
                return false;

            var secondPts = second as UpdateInstallerModules;

            return (secondPts is null) ? false : Compare(secondPts);
        }

        public static bool operator ==(UpdateInstallerModules first, UpdateInstallerModules second) => Equals(first, second);
        public static bool operator !=(UpdateInstallerModules first, UpdateInstallerModules second) => !Equals(first, second);

        public override int GetHashCode()
        {
            // Starts at 7. For each module, in list order, it multiplies by 3 and xors in the
            // module hash. An empty or null list gives 7.
            int hashCode = unchecked(7);
            if (HasModules)
            {
                foreach (ModuleInfo module in Modules)
                {
                    hashCode = unchecked(hashCode * 3) ^ module.GetHashCode();
                }
            }

            return hashCode;
        }

        public static UpdateInstallerModules Load()
        {
            return FromXmlFile(_fileName);
        }

        /// <summary>
        /// Returns a fresh empty instance when the file is absent and null on any read or
        /// deserialisation error, so callers of Load must check for null.
        /// </summary>
        public static UpdateInstallerModules FromXmlFile(string fileName)
        {
            UpdateInstallerModules toInstance = null;
            try
            {
                if (File.Exists(fileName))
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        XmlSerializer xr = new XmlSerializer(typeof(UpdateInstallerModules));
                        toInstance = xr.Deserialize(fs) as UpdateInstallerModules;
                    }
                }
                else
                {
                    toInstance = new UpdateInstallerModules();
                }
            }
            catch (Exception)
            {
                return null;
            }
            // The snapshot marks the loaded state as saved. Example: a missing file gives Modules
            // null and a snapshot with no modules, so Save writes nothing until Add puts in a
            // module.
            toInstance.MakeSaveCopy();
            return toInstance;
        }

        public bool Save()
        {
            return ToXmlFileInternal(_fileName);
        }

        public bool ToXmlFileInternal(string fileName)
        {
            try
            {
                // Skips writing when the content equals the last snapshot, yet still returns true.
                // FileMode.Create replaces any earlier file.
                if (this != SaveCopy)
                {
                    using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(UpdateInstallerModules));
                        serializer.Serialize(fs, this);
                    }
                    // Refreshed only after a successful write, so a failed write keeps the old
                    // snapshot and the next Save tries again.
                    MakeSaveCopy();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Raised with a null sender, because the event is static.
        /// </summary>
        public static void RaiseModuleVersionInfosChanged()
        {
            ModuleVersionInfosChanged?.Invoke(null, EventArgs.Empty);
        }
    }

    public class ModuleInfo
    {
        [XmlIgnore()]
        public static bool HasProcessStarted { get; set; }

        public ModuleInfo()
        { }

        public ModuleInfo(string name, string filePath)
        {
            Name = name;
            FilePath = filePath;
        }

        private ModuleInfo _saveCopy;

        [XmlAttribute()]
        public string Name { get; set; }
        [XmlAttribute()]
        public string FilePath { get; set; }

        [XmlIgnore()]
        public ModuleInfo SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public ModuleInfo Clone(bool makeSaveCopy = false)
        {
            var newLineInfo = new ModuleInfo();
            newLineInfo.AssignFrom(this, makeSaveCopy);
            return newLineInfo;
        }

        public void AssignFrom(ModuleInfo src, bool makeSaveCopy = false)
        {
            try
            {
                // StringCopy gives the clone its own string instances; null stays null.
                Name = StringCopy(src.Name);
                FilePath = StringCopy(src.FilePath);
            }
            catch (Exception)
            { }
        }

        public bool Compare(ModuleInfo second)
        {
            if (second is null)
                return false;

            // Ordinal, case-sensitive string comparison on both fields.
            if ((Name != second.Name) || (FilePath != second.FilePath))
                return false;

            return true; // they are equal
        }

        public static new bool Equals(object first, object second)
        {
            if ((first is null) && (second is null))
                return true;

            if (first is null)
                return false;

            if (second is null)
                return false;

            return ((ModuleInfo)first).Compare((ModuleInfo)second);
        }

        public override bool Equals(object second)
        {
            if (second is null)
                return false;

            var secondPts = second as ModuleInfo;

            return (secondPts is null) ? false : Compare(secondPts);
        }

        public static bool operator ==(ModuleInfo first, ModuleInfo second) => Equals(first, second);
        public static bool operator !=(ModuleInfo first, ModuleInfo second) => !Equals(first, second);

        /// <summary>
        /// Mixes the Name and FilePath hashes, the same fields Compare checks, so modules that
        /// compare equal also hash equal.
        /// </summary>
        public override int GetHashCode() => ((unchecked(7 * 3) ^ Name?.GetHashCode()) ?? 0) * 3 ^ FilePath?.GetHashCode() ?? 0;


        public static string StringCopy(string value)
        {
            if (value is null)
                return value;
            
            return new string(value.ToCharArray());
        }
    }
}
