using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig
{
    /// <summary>
    /// The layout of a report configuration, kept in its own file beside the configuration:
    /// "&lt;name&gt;&lt;BaseExtension&gt;&lt;version&gt;", e.g. "Pumps.layout.23.2", where the version is that of
    /// the report designer that wrote it. A layout written by an older designer is read and saved
    /// again under the current version; one written by a newer designer is left alone.
    /// </summary>
    public class ReportLayoutTemplate
    {
        /// <summary>The report designer version layouts are written with.</summary>
        public const string CurrentDevExpressVersion = "23.2";

        public const string DefaultBaseExtension = ".layout.";

        /// <summary>Matches the version part of a ".layout." file name.</summary>
        public static readonly Regex FileDevExpressVersion = BuildFileVersionRegex(DefaultBaseExtension);

        private static ILog Log => LogHelper.Log();

        private readonly ReportConfiguration _owner;
        private string _reportLayout;
        private bool _loaded;
        private string _loadedVersion;
        private string _savedLayout;

        public ReportLayoutTemplate()
        {
        }

        public ReportLayoutTemplate(ReportConfiguration owner)
        {
            _owner = owner;
        }

        public ReportLayoutTemplate(ReportLayoutTemplate source)
            : this(source, source?._owner)
        {
        }

        /// <summary>A copy of <paramref name="source"/> that belongs to <paramref name="owner"/>.</summary>
        public ReportLayoutTemplate(ReportLayoutTemplate source, ReportConfiguration owner)
        {
            _owner = owner;
            if (source != null)
            {
                BaseExtension = source.BaseExtension;
                IsOptionalLayout = source.IsOptionalLayout;
                ReportLayout = source.ReportLayout;
            }
        }

        /// <summary>".layout." for the report, ".revlayout." for its revision table.</summary>
        public string BaseExtension { get; set; } = DefaultBaseExtension;

        /// <summary>An optional layout (the revision table) may be empty and then has no file.</summary>
        public bool IsOptionalLayout { get; set; }

        public string CurrentDevExpressLayoutVersion => CurrentDevExpressVersion;

        /// <summary>The error of the last failed save, null after a successful one.</summary>
        public string LastSaveError { get; private set; }

        /// <summary>True when the layout file found was written by a newer designer than this one.</summary>
        public bool NewerVersionFound
        {
            get
            {
                EnsureLoaded();
                Version loaded = VersionMayorMinor(_loadedVersion);
                return loaded != null && loaded > VersionMayorMinor(CurrentDevExpressVersion);
            }
        }

        /// <summary>The file the layout is saved to: the current version's file beside the configuration.</summary>
        public string LayoutFullFileName
        {
            get
            {
                string configFile = ConfigurationFile;
                return configFile == null ? null : GetLayoutFileName(configFile, CurrentDevExpressVersion);
            }
        }

        /// <summary>The layout (the designer's XML), read from its file on first use.</summary>
        public string ReportLayout
        {
            get
            {
                EnsureLoaded();
                return _reportLayout;
            }
            set
            {
                _loaded = true;
                _reportLayout = value;
            }
        }

        private string ConfigurationFile =>
            _owner == null ? null : (!string.IsNullOrEmpty(_owner.SettingsFullFileName) ? _owner.SettingsFullFileName : _owner.CalcFileName);

        public ReportLayoutTemplate Clone(bool makeSaveCopy = false)
        {
            var clone = new ReportLayoutTemplate(this, _owner);
            clone._loadedVersion = _loadedVersion;
            clone._savedLayout = makeSaveCopy ? _reportLayout : _savedLayout;
            return clone;
        }

        /// <summary>
        /// Writes the layout to <see cref="LayoutFullFileName"/> when it changed since it was read
        /// or last saved. An empty optional layout has no file. Failures are kept in
        /// <see cref="LastSaveError"/>.
        /// </summary>
        public void Save()
        {
            LastSaveError = null;
            string fileName = LayoutFullFileName;
            if (fileName == null || !_loaded || NewerVersionFound)
            {
                return;
            }
            if (string.IsNullOrEmpty(_reportLayout) && IsOptionalLayout)
            {
                return;
            }
            if (_reportLayout == _savedLayout && _loadedVersion == CurrentDevExpressVersion)
            {
                return;
            }
            try
            {
                File.WriteAllText(fileName, _reportLayout ?? string.Empty);
                _savedLayout = _reportLayout;
                _loadedVersion = CurrentDevExpressVersion;
            }
            catch (Exception ex)
            {
                LastSaveError = $"{fileName}: {ex.Message}";
                Log.Error($"[Save] <{fileName}>", ex);
            }
        }

        /// <summary>
        /// Saves a layout that was read from an older designer's file under the current version.
        /// </summary>
        public void MigrateLayoutIfNeeded(out bool forceSave)
        {
            forceSave = false;
            EnsureLoaded();
            Version loaded = VersionMayorMinor(_loadedVersion);
            if (loaded != null && loaded < VersionMayorMinor(CurrentDevExpressVersion) && !string.IsNullOrEmpty(_reportLayout))
            {
                Save();
                forceSave = LastSaveError == null;
            }
        }

        /// <summary>Matches the version part of a layout file name with the given base extension.</summary>
        public static Regex BuildFileVersionRegex(string baseExtension)
        {
            return new Regex(Regex.Escape(baseExtension) + @"(?<version>\d+(\.\d+)*)$", RegexOptions.IgnoreCase);
        }

        /// <summary>The file extension for layouts of the current designer, e.g. ".layout.23.2".</summary>
        public static string GetReportLayoutExtension(out string version, string baseExtension = DefaultBaseExtension)
        {
            version = CurrentDevExpressVersion;
            return baseExtension + version;
        }

        /// <summary>The search pattern for layout files of any version.</summary>
        public static string GetFindReportLayoutExtension(string baseExtension = DefaultBaseExtension)
        {
            return baseExtension + "*";
        }

        /// <summary>Major.minor of a version text, or null when it is not one.</summary>
        public static Version VersionMayorMinor(string version)
        {
            if (string.IsNullOrWhiteSpace(version) || !Version.TryParse(version.Contains('.') ? version : version + ".0", out Version parsed))
            {
                return null;
            }
            return new Version(parsed.Major, parsed.Minor);
        }

        /// <summary>
        /// The designer version stored in a layout (the "Version" attribute of its root element).
        /// <paramref name="isBinaryLayout"/> tells whether the layout is in the stored form that
        /// carries its version; an empty or unreadable layout gives false and null.
        /// </summary>
        public static string GetLayoutDevExpressVersion(string layout, out bool isBinaryLayout)
        {
            isBinaryLayout = false;
            if (string.IsNullOrWhiteSpace(layout))
            {
                return null;
            }
            try
            {
                string version = XDocument.Parse(layout).Root?.Attribute("Version")?.Value;
                isBinaryLayout = version != null;
                return version;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        /// <summary>
        /// False when the layout file found was written by a newer designer: saving it here would
        /// lose what that designer added, so it must not be edited.
        /// </summary>
        public bool IsUpgradedAfterSave()
        {
            return !NewerVersionFound;
        }

        /// <summary>
        /// The layout file beside a configuration file: with <paramref name="currentVersion"/> the
        /// file of the current designer version, else the newest one found (null when there is
        /// none). <paramref name="layoutFileName"/> is its part after the configuration name, e.g.
        /// "layout.23.2".
        /// </summary>
        public static string GetLayoutFilePath(string configFilePath, out string layoutFileName, bool currentVersion, string baseExtension = DefaultBaseExtension)
        {
            layoutFileName = null;
            if (string.IsNullOrEmpty(configFilePath))
            {
                return null;
            }
            string folder = Path.GetDirectoryName(configFilePath) ?? string.Empty;
            string prefix = Path.GetFileNameWithoutExtension(configFilePath) + baseExtension;
            string version = CurrentDevExpressVersion;
            if (!currentVersion)
            {
                if (!Directory.Exists(folder))
                {
                    return null;
                }
                Regex versionRegex = BuildFileVersionRegex(baseExtension);
                version = Directory.GetFiles(folder, prefix + "*")
                    .Select(file => versionRegex.Match(file).Groups["version"].Value)
                    .Where(v => VersionMayorMinor(v) != null)
                    .OrderByDescending(VersionMayorMinor)
                    .FirstOrDefault();
                if (version == null)
                {
                    return null;
                }
            }
            layoutFileName = baseExtension.Trim('.') + "." + version;
            return Path.Combine(folder, prefix + version);
        }

        private string GetLayoutFileName(string configFile, string version)
        {
            return Path.Combine(Path.GetDirectoryName(configFile) ?? string.Empty,
                Path.GetFileNameWithoutExtension(configFile) + BaseExtension + version);
        }

        /// <summary>Reads the layout of the highest version found beside the configuration file.</summary>
        private void EnsureLoaded()
        {
            if (_loaded)
            {
                return;
            }
            _loaded = true;
            string configFile = ConfigurationFile;
            string folder = configFile == null ? null : Path.GetDirectoryName(configFile);
            if (folder == null || !Directory.Exists(folder))
            {
                return;
            }
            Regex versionRegex = BuildFileVersionRegex(BaseExtension);
            string prefix = Path.GetFileNameWithoutExtension(configFile) + BaseExtension;
            var newest = Directory.GetFiles(folder, prefix + "*")
                .Select(file => new { file, version = versionRegex.Match(file).Groups["version"].Value })
                .Where(o => VersionMayorMinor(o.version) != null)
                .OrderByDescending(o => VersionMayorMinor(o.version))
                .FirstOrDefault();
            if (newest != null)
            {
                _reportLayout = File.ReadAllText(newest.file);
                _savedLayout = _reportLayout;
                _loadedVersion = newest.version;
            }
        }
    }
}
