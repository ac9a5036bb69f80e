using System.Windows.Forms;

using DevExpress.XtraEditors;

using log4net;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Interfaces;
using LookUpConfig = FenroNor.PlantProjectConfig.Configs.LookUpConfig;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
    /// <summary>
    /// A lookup settings control; callers are expected to check IsValid before using GetSettings.
    /// </summary>
    internal interface ISettingsControl
    {
        /// <summary>
        /// Indicates if the current settings are valid.
        /// </summary>
        /// <returns>True if the current settings are valid.</returns>
        bool IsValid();

        /// <summary>
        /// Assemble the configuration of a ASL based on the user's input.
        /// </summary>
        /// <returns>An ASL settings of the corresponding format.</returns>
        LookUpConfig.ASLSettings GetSettings();
    }
}
