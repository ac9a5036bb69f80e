using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FenroNor.PlantToolResources;
using Microsoft.Win32;

namespace FenroNor.PlantToolsCommon.AutoCADVersions
{
    /// <summary>
    /// The AutoCAD Plant products installed on this machine, read from the registry
    /// (HKLM\SOFTWARE\Autodesk\AutoCAD\R&lt;release&gt;\ACAD-&lt;product&gt;:&lt;language&gt;, value
    /// "AcadLocation"), one definition per version and language.
    /// </summary>
    public class InstalledAutocadPlantVersions : IEnumerable<AutocadDefinition>
    {
        #region Constants

        private const string AutoCADKey = @"SOFTWARE\Autodesk\AutoCAD";
        private const string LocationValue = "AcadLocation";
        private const string PlantFolderName = "PLNT3D";

        #endregion

        #region Fields

        private readonly List<AutocadDefinition> _definitions;

        #endregion

        #region Constructors

        public InstalledAutocadPlantVersions()
        {
            _definitions = GetInstalledVersions();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The product of <paramref name="version"/> in <paramref name="language"/>; with
        /// <see cref="Language.None"/> or when that language is not installed, the first of the version.
        /// </summary>
        public AutocadDefinition this[AutoCADVersion version, Language language]
        {
            get
            {
                // Registry order decides which product comes first.
                List<AutocadDefinition> ofVersion = _definitions.Where(d => d.AutoCADVersion == version).ToList();
                // Null when the version is not installed at all.
                return ofVersion.FirstOrDefault(d => d.AcadLanguage == language) ?? ofVersion.FirstOrDefault();
            }
        }

        /// <summary>The number of installed products.</summary>
        public int Count => _definitions.Count;

        #endregion

        #region Public methods

        /// <summary>Reads the installed products from the registry.</summary>
        public static List<AutocadDefinition> GetInstalledVersions()
        {
            var result = new List<AutocadDefinition>();
            try
            {
                using (RegistryKey autocad = Registry.LocalMachine.OpenSubKey(AutoCADKey, false))
                {
                    if (autocad == null)
                    {
                        return result;
                    }
                    foreach (string release in autocad.GetSubKeyNames())
                    {
                        // Release keys that map to no known version are skipped.
                        AutoCADVersion version = AutoCADVersionHelper.GetProjectVersion(release, null);
                        if (version == AutoCADVersion.Undefined)
                        {
                            continue;
                        }
                        using (RegistryKey releaseKey = autocad.OpenSubKey(release, false))
                        {
                            // Only product keys that start with "ACAD-" count, in any letter case.
                            foreach (string product in releaseKey.GetSubKeyNames().Where(n => n.StartsWith("ACAD-", StringComparison.OrdinalIgnoreCase)))
                            {
                                using (RegistryKey productKey = releaseKey.OpenSubKey(product, false))
                                {
                                    string location = productKey?.GetValue(LocationValue) as string;
                                    // A product without an install location is left out.
                                    if (!string.IsNullOrEmpty(location))
                                    {
                                        result.Add(CreateDefinition(version, release, product, location));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // No registry access: nothing installed.
            }
            return result;
        }

        public IEnumerator<AutocadDefinition> GetEnumerator()
        {
            return _definitions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Private methods

        private static AutocadDefinition CreateDefinition(AutoCADVersion version, string release, string product, string location)
        {
            // E.g. "ACAD-A:409" gives key "ACAD-A" and language key "409". Without a colon the
            // language key is empty.
            string[] parts = product.Split(':');
            string languageKey = parts.Length > 1 ? parts[1] : string.Empty;
            CultureInfo culture = GetCulture(languageKey);
            // Only German maps to German. Every other language, an unknown one, or none maps to
            // English.
            Language language = culture?.TwoLetterISOLanguageName == "de" ? Language.German : Language.English;
            string releaseKey = $@"HKEY_LOCAL_MACHINE\{AutoCADKey}\{release}";
            // Per-language folders are the install and Plant folders extended by the culture name,
            // e.g. "en-US".
            string plantLocation = Path.Combine(location, PlantFolderName);
            return new AutocadDefinition
            {
                AutoCADVersion = version,
                AcadVersion = release,
                AcadKey = parts[0],
                AcadLanguageKey = languageKey,
                AcadCountryKey = culture?.Name,
                AcadRegistryKey = releaseKey,
                AcadLanguageRegistryKey = releaseKey + "\\" + product,
                AcadLocation = location,
                AcadLanguageLocation = culture == null ? location : Path.Combine(location, culture.Name),
                AcadLanguage = language,
                PlantKey = parts[0],
                PlantLanguageKey = languageKey,
                PlantCountryKey = culture?.Name,
                PlantRegistryKey = releaseKey,
                PlantLanguageRegistryKey = releaseKey + "\\" + product,
                PlantLocation = plantLocation,
                PlantContentFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Autodesk", "AutoCAD Plant 3D " + (int)version + " Content"),
                PlantLanguageLocation = culture == null ? plantLocation : Path.Combine(plantLocation, culture.Name),
                PlantLanguage = language,
            };
        }

        private static CultureInfo GetCulture(string languageKey)
        {
            // The language key is a hexadecimal LCID, e.g. "409" is 0x409 = 1033 = en-US. A key
            // that does not parse, or an unknown LCID, gives null, and the language folders then
            // fall back to the plain locations.
            if (int.TryParse(languageKey, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int lcid))
            {
                try
                {
                    return CultureInfo.GetCultureInfo(lcid);
                }
                catch (CultureNotFoundException)
                {
                    return null;
                }
            }
            return null;
        }

        #endregion
    }
}
