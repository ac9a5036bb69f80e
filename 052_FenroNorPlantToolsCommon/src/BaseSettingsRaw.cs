using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml;
using System.Xml.Serialization;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Base of the settings objects that are stored as XML files: the file they were read from or
    /// are written to, and the version of the settings schema they were written with.
    /// </summary>
    public abstract class BaseSettingsRaw
    {
        protected BaseSettingsRaw()
        {
        }

        /// <summary>
        /// The file (or zip entry) path of the settings; not part of the XML.
        /// </summary>
        [XmlIgnore]
        public string FileName { get; set; }

        /// <summary>
        /// The schema version stamped on the settings when they are written (an element, as
        /// the settings readers look for it).
        /// </summary>
        [XmlElement("SettingsVersion")]
        public int SettingsVersion { get; set; }

        /// <summary>True when these settings were opened read-only (another user holds the lock).</summary>
        [XmlIgnore]
        protected bool readOnly;

        /// <summary>
        /// Reads settings of type <typeparamref name="T"/> from an XML file and remembers the file.
        /// </summary>
        public static T FromXmlFile<T>(string fileName) where T : BaseSettingsRaw
        {
            using (var stream = File.OpenRead(fileName))
            {
                var settings = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                settings.FileName = fileName;
                return settings;
            }
        }

        /// <summary>
        /// Settings kept with a project in this process (its object extension), by project folder
        /// and settings type: loaded once by one module and used by the others.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<Type, BaseSettingsRaw>> _objExt =
            new Dictionary<string, Dictionary<Type, BaseSettingsRaw>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The settings of type <typeparamref name="T"/> kept with the project of <paramref name="projectFolder"/>, or null.</summary>
        public static T GetObjExtSettings<T>(string projectFolder) where T : BaseSettingsRaw
        {
            return projectFolder != null && _objExt.TryGetValue(projectFolder, out var settings)
                && settings.TryGetValue(typeof(T), out var found) ? (T)found : null;
        }

        /// <summary>Keeps <paramref name="settings"/> with the project of <paramref name="projectFolder"/> (null takes them away).</summary>
        public static void SetObjExtSettings<T>(string projectFolder, T settings) where T : BaseSettingsRaw
        {
            if (projectFolder == null)
            {
                return;
            }
            if (settings == null)
            {
                CleanObjExtOfSettings<T>(projectFolder);
                return;
            }
            if (!_objExt.TryGetValue(projectFolder, out var kept))
            {
                _objExt[projectFolder] = kept = new Dictionary<Type, BaseSettingsRaw>();
            }
            kept[typeof(T)] = settings;
        }

        /// <summary>
        /// Takes the settings of type <typeparamref name="T"/> away from the project of
        /// <paramref name="projectFolder"/>, so that they are read anew.
        /// </summary>
        public static void CleanObjExtOfSettings<T>(string projectFolder) where T : BaseSettingsRaw
        {
            if (projectFolder != null && _objExt.TryGetValue(projectFolder, out var kept))
            {
                kept.Remove(typeof(T));
            }
        }

        /// <summary>
        /// The schema version a settings file was written with (the SettingsVersion element
        /// under its root); <paramref name="versionWhenMissing"/> for files written before versions
        /// were stamped. A file from a newer program (version above <paramref name="currentVersion"/>)
        /// throws a <see cref="SettingsException"/> when <paramref name="throwIfNewer"/> is set.
        /// </summary>
        public static int GetVersion(string fileName, int currentVersion, int versionWhenMissing = 1, bool throwIfNewer = true)
        {
            int version = versionWhenMissing;
            var document = new XmlDocument();
            document.Load(fileName);
            XmlNode versionNode = document.DocumentElement?.SelectSingleNode("SettingsVersion");
            if (versionNode != null && !string.IsNullOrWhiteSpace(versionNode.InnerText))
            {
                version = int.Parse(versionNode.InnerText.Trim(), CultureInfo.InvariantCulture);
            }
            if (throwIfNewer && version > currentVersion)
            {
                throw new SettingsException($"The settings file <{fileName}> has version {version}, this program reads up to version {currentVersion}.");
            }
            return version;
        }

        /// <summary>
        /// Copies a settings file of schema version <paramref name="version"/> to
        /// "&lt;name&gt;.V&lt;version&gt;.bak" beside it (before it is migrated) and returns the copy's path.
        /// </summary>
        public static string CreateBakFile(string fileName, int version)
        {
            string bakFileName = GetBakFileName(fileName, version);
            File.Copy(fileName, bakFileName, true);
            return bakFileName;
        }

        /// <summary>The name of the backup of <paramref name="fileName"/> for schema <paramref name="version"/>.</summary>
        public static string GetBakFileName(string fileName, int version)
        {
            return fileName + ".V" + version.ToString(CultureInfo.InvariantCulture) + ".bak";
        }

        /// <summary>
        /// Writes these settings as XML to <see cref="FileName"/>.
        /// </summary>
        public void Save()
        {
            ToXmlFileInternal(this, FileName, false);
        }

        /// <summary>
        /// Writes <paramref name="settings"/> as XML to <paramref name="fileName"/>: into a new
        /// file first, then in place of the old one, which is kept as "&lt;name&gt;.bak". With
        /// <paramref name="setAccessToAll"/> all users may change the file.
        /// </summary>
        protected void ToXmlFileInternal(object settings, string fileName, bool setAccessToAll)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            Directory.CreateDirectory(folder);
            string newFileName = fileName + ".new";
            using (var stream = new FileStream(newFileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                new XmlSerializer(settings.GetType()).Serialize(stream, settings);
            }
            if (File.Exists(fileName))
            {
                File.Copy(fileName, fileName + ".bak", true);
                File.Delete(fileName);
            }
            File.Move(newFileName, fileName);
            FileName = fileName;
            if (setAccessToAll)
            {
                SetAccessToAll(fileName);
            }
        }

        private static void SetAccessToAll(string fileName)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            var security = File.GetAccessControl(fileName);
            security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.Modify, AccessControlType.Allow));
            File.SetAccessControl(fileName, security);
        }
    }
}
