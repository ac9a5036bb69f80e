using FenroNor.PlantToolResources;

namespace FenroNor.PlantToolsCommon.AutoCADVersions
{
    /// <summary>
    /// One installed AutoCAD (Plant) product in one language: its registry keys and folders.
    /// </summary>
    public class AutocadDefinition
    {
        /// <summary>The version, e.g. AC2026.</summary>
        public AutoCADVersion AutoCADVersion { get; set; }

        /// <summary>The release key, e.g. "R25.1".</summary>
        public string AcadVersion { get; set; }

        /// <summary>The product key, e.g. "ACAD-9101".</summary>
        public string AcadKey { get; set; }

        /// <summary>The language id of the product key, e.g. "409".</summary>
        public string AcadLanguageKey { get; set; }

        /// <summary>The country part of the language, e.g. "en-US".</summary>
        public string AcadCountryKey { get; set; }

        /// <summary>The full registry key of the release.</summary>
        public string AcadRegistryKey { get; set; }

        /// <summary>The full registry key of the product in its language.</summary>
        public string AcadLanguageRegistryKey { get; set; }

        /// <summary>The installation folder.</summary>
        public string AcadLocation { get; set; }

        /// <summary>The language folder of the installation.</summary>
        public string AcadLanguageLocation { get; set; }

        /// <summary>The product language.</summary>
        public Language AcadLanguage { get; set; }

        /// <summary>The Plant add-on's keys and folders (same meaning as the Acad ones).</summary>
        public string PlantKey { get; set; }

        public string PlantLanguageKey { get; set; }

        public string PlantCountryKey { get; set; }

        public string PlantRegistryKey { get; set; }

        public string PlantLanguageRegistryKey { get; set; }

        public string PlantLocation { get; set; }

        public string PlantContentFolder { get; set; }

        public string PlantLanguageLocation { get; set; }

        public Language PlantLanguage { get; set; }
    }
}
