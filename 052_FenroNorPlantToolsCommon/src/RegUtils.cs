using FenroNor.PlantToolResources;
using Microsoft.Win32;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The AutoCAD version, Plant product and language that registry lookups follow, and the
    /// lookups that depend on them (HKEY_LOCAL_MACHINE\Software\FenroNor\PlantTools\&lt;version&gt;).
    /// </summary>
    public static class RegUtils
    {
        private const string MachineBasePath = "Software\\FenroNor\\PlantTools\\";
        private const string VerticalEnvPathValue = "VerticalEnvPath";

        public static AutoCADVersion AutoCADVersion { get; set; } = AutoCADVersion.Undefined;

        public static PlantType PlantType { get; set; } = PlantType.Undefined;

        public static Language Language { get; set; } = Language.None;

        /// <summary>
        /// The folder of the Plant vertical's environment (templates such as MiscProject.xml) for
        /// the current version, or null when it is not registered.
        /// </summary>
        public static string GetLocalMachineVerticalEnvPath()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(MachineBasePath + AutoCADVersion))
            {
                return key?.GetValue(VerticalEnvPathValue) as string;
            }
        }
    }
}
