using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using FenroNor.PlantToolsCommon.AutoCADVersions;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Maps AutoCAD release numbers (R24.3, as the host and the project files give them) to
    /// <see cref="AutoCADVersion"/>s, names them, and says which project versions a version opens.
    /// </summary>
    public static class AutoCADVersionHelper
    {
        #region Fields

        /// <summary>Release number (major.minor) of each version.</summary>
        private static readonly Dictionary<AutoCADVersion, Version> ReleaseNumbers = new Dictionary<AutoCADVersion, Version>
        {
            { AutoCADVersion.AC2009, new Version(17, 2) },
            { AutoCADVersion.AC2010, new Version(18, 0) },
            { AutoCADVersion.AC2011, new Version(18, 1) },
            { AutoCADVersion.AC2012, new Version(18, 2) },
            { AutoCADVersion.AC2013, new Version(19, 0) },
            { AutoCADVersion.AC2014, new Version(19, 1) },
            { AutoCADVersion.AC2015, new Version(20, 0) },
            { AutoCADVersion.AC2016, new Version(20, 1) },
            { AutoCADVersion.AC2017, new Version(21, 0) },
            { AutoCADVersion.AC2018, new Version(22, 0) },
            { AutoCADVersion.AC2019, new Version(23, 0) },
            { AutoCADVersion.AC2020, new Version(23, 1) },
            { AutoCADVersion.AC2021, new Version(24, 0) },
            { AutoCADVersion.AC2022, new Version(24, 1) },
            { AutoCADVersion.AC2023, new Version(24, 2) },
            { AutoCADVersion.AC2024, new Version(24, 3) },
            { AutoCADVersion.AC2025, new Version(25, 0) },
            { AutoCADVersion.AC2026, new Version(25, 1) },
            { AutoCADVersion.AC2027, new Version(25, 2) },
        };

        #endregion

        #region Properties

        /// <summary>The oldest version the tools support.</summary>
        public static AutoCADVersion MinSupportedAutocadVersion => AutoCADVersion.AC2022;

        /// <summary>The newest version the tools support.</summary>
        public static AutoCADVersion MaxSupportedAutocadVersion => AutoCADVersion.AC2027;

        #endregion

        #region Public methods

        /// <summary>The version of a host release number (e.g. 25.1 gives AC2026); Undefined when unknown.</summary>
        public static AutoCADVersion GetVersionFromMajor(Version version)
        {
            if (version == null)
            {
                return AutoCADVersion.Undefined;
            }
            foreach (KeyValuePair<AutoCADVersion, Version> entry in ReleaseNumbers)
            {
                if (entry.Value.Major == version.Major && entry.Value.Minor == Math.Max(0, version.Minor))
                {
                    return entry.Key;
                }
            }
            return AutoCADVersion.Undefined;
        }

        /// <summary>
        /// The version a project was saved with, from the project's version strings ("25" and
        /// "1", or "25.1", or "R25.1").
        /// </summary>
        public static AutoCADVersion GetProjectVersion(string majorVersion, string minorVersion)
        {
            Version version = ParseRelease(majorVersion, minorVersion);
            return GetVersionFromMajor(version);
        }

        /// <summary>
        /// True when a program set to <paramref name="settingsVersion"/> can open a project saved
        /// with release <paramref name="projectMajorVersion"/>: the project is not newer than the
        /// program's version and within the supported versions.
        /// </summary>
        public static bool IsProjectVersionSupported(AutoCADVersion settingsVersion, string projectMajorVersion)
        {
            Version project = ParseRelease(projectMajorVersion, null);
            if (project == null)
            {
                return false;
            }
            Version min = ReleaseNumbers[MinSupportedAutocadVersion];
            if (project.Major < min.Major)
            {
                return false;
            }
            if (ReleaseNumbers.TryGetValue(settingsVersion, out Version current))
            {
                return project.Major <= current.Major;
            }
            return project.Major <= ReleaseNumbers[MaxSupportedAutocadVersion].Major;
        }

        /// <summary>The name shown to users, e.g. "AutoCAD Plant 3D 2026".</summary>
        public static string GetAutoCADVersionDisplayName(AutoCADVersion version)
        {
            int year = (int)version;
            return year > 2000 ? "AutoCAD Plant 3D " + year.ToString(CultureInfo.InvariantCulture) : version.ToString();
        }

        /// <summary>
        /// Parses a version given by name ("AC2026"), year ("2026") or release ("R25.1"); Undefined when none fits.
        /// </summary>
        public static AutoCADVersion GetAutoCADVersionFromString(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return AutoCADVersion.Undefined;
            }
            string value = text.Trim();
            if (Enum.TryParse(value, true, out AutoCADVersion parsed) && Enum.IsDefined(typeof(AutoCADVersion), parsed))
            {
                return parsed;
            }
            string digits = new string(value.Where(char.IsDigit).ToArray());
            if (digits.Length == 4 && int.TryParse(digits, out int year) && Enum.IsDefined(typeof(AutoCADVersion), year))
            {
                return (AutoCADVersion)year;
            }
            return GetVersionFromMajor(ParseRelease(value, null));
        }

        /// <summary>
        /// The newest supported version installed on this machine, else the newest supported one.
        /// </summary>
        public static AutoCADVersion GetPreferedAutoCADVersion()
        {
            AutoCADVersion installed = InstalledAutocadPlantVersions.GetInstalledVersions()
                .Select(d => d.AutoCADVersion)
                .Where(v => v >= MinSupportedAutocadVersion && v <= MaxSupportedAutocadVersion)
                .DefaultIfEmpty(AutoCADVersion.Undefined)
                .Max();
            return installed == AutoCADVersion.Undefined ? MaxSupportedAutocadVersion : installed;
        }

        /// <summary>
        /// The version folder of the shared libraries for the running AutoCAD (e.g.
        /// "...\Libraries\2026"); the folder itself when no AutoCAD runs this process.
        /// </summary>
        public static string GetGlobalLibAutoCADVersionSubPath(string generalDllPath)
        {
            AutoCADVersion running = GetVersionFromMajor(GetHostVersion());
            if (running == AutoCADVersion.Undefined)
            {
                return generalDllPath;
            }
            return Path.Combine(generalDllPath, ((int)running).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>The release number of a version (e.g. 25.1 for AC2026); null for none.</summary>
        public static Version GetReleaseNumber(AutoCADVersion version)
        {
            return ReleaseNumbers.TryGetValue(version, out Version release) ? release : null;
        }

        #endregion

        #region Private methods

        private static Version ParseRelease(string major, string minor)
        {
            if (string.IsNullOrWhiteSpace(major))
            {
                return null;
            }
            string text = major.Trim().TrimStart('R', 'r');
            if (!text.Contains(".") && !string.IsNullOrWhiteSpace(minor))
            {
                text += "." + minor.Trim();
            }
            string[] parts = text.Split('.');
            if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int majorNumber))
            {
                return null;
            }
            int minorNumber = 0;
            if (parts.Length > 1)
            {
                int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out minorNumber);
            }
            return new Version(majorNumber, minorNumber);
        }

        /// <summary>
        /// The release number of the CAD host this process runs in, read from its application
        /// class when loaded (this library does not reference the host).
        /// </summary>
        internal static Version GetHostVersion()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type application = assembly.GetType("Autodesk.AutoCAD.ApplicationServices.Core.Application", false);
                PropertyInfo versionProperty = application?.GetProperty("Version", BindingFlags.Public | BindingFlags.Static);
                if (versionProperty != null)
                {
                    return versionProperty.GetValue(null) as Version;
                }
            }
            return null;
        }

        #endregion
    }
}
