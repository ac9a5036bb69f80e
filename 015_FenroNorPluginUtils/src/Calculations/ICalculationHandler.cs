/*
 * Declares the contract for one calculation handler. It exposes its configuration and settings
 * file names, class and property types, status details and loaded configuration. Callers can
 * initialize it, reload the configuration from the current or a new path, switch its status and
 * record an exception. It is IDisposable.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using System;

namespace FenroNor.PluginUtils.Calculations
{
    public interface ICalculationHandler : IDisposable
    {
        string ConfigurationFileName { get; }
        string SettingsFullFileName { get; }
        string Name { get; }
        ClassType? ConfigurationClassType { get; }
        PropertyType? ConfigurationPropertyType { get; }
        CalculationStatusDetails StatusDetails { get; }
        CalculationConfiguration Configuration { get; }

        void ChangeStatus(CalculationStatus newStatus);
        void Initialize();
        void ReloadConfiguration();
        void ReloadConfiguration(string configurationNewFilePath);
        void SetErrorState(Exception ex);

        string ModuleName { get; }
        string PropertyTypeName { get; }
        /// <summary>
        /// ClassName, PropertyName and Disabled have setters, while the other members here are
        /// read-only.
        /// </summary>
        string ClassName { get; set; }
        string Status { get; }
        string PropertyName { get; set; }
        bool Disabled { get; set; }
        bool IsValid { get; }
    }
}
