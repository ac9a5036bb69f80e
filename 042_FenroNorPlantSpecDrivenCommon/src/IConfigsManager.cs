using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using log4net;
using NSdc = FenroNor.PlantSpecDrivenCommon;

namespace FenroNor.PlantSpecDrivenCommon
{
    /// <summary>
    /// Manages all isntances of ConfigHandlers for one project.
    /// The instance then handles all fields exclusive to LinkConfig class.
    /// </summary>
    public interface IConfigsManager 
    {
        #region Events
        /// <summary>
        /// The handlers triggers this event when a P&ID symbol or pipe object has been clicked in 3D, highlighting the corresponding PID
        /// This event is handled by the PidInterface
        /// </summary>
        event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        #endregion

        #region Config File Management
        /// <summary>
        /// Folder paths shared by every handler in the project.
        /// </summary>
        string SpecSheetsFolder { get; }

        string LinkConfigurationsFolder { get; }

        /// <summary>
        /// Contains one handler per loaded link configuration file.
        /// </summary>
        List<NSdc.IConfigHandler> LinkHandlers { get; }

        /// <summary>
        /// The three flags that follow back up the rule in CanEnableConfig that only one
        /// configuration of each type may be active at a time.
        /// </summary>
        bool HasActiveConfigs { get; }

        bool HasActiveEquipmentConfig { get; }

        bool HasActiveNozzleConfig { get; }

        bool HasActiveSpecConfig { get; }

        string EquipmentConfigName { get; }

        string NozzleConfigName { get; }

        /// <summary>
        /// Makes a handler for the given file and type and adds it to LinkHandlers.
        /// </summary>
        NSdc.IConfigHandler AddNewConfig(ConfigurationType type, string fullFileName);

        /// <summary>
        /// Data sources are shared between users: each caller registers itself here and must later
        /// call UnregisterDataSourceUser with the same file name.
        /// </summary>
        ExternalDataSource GetDataSourceAndRegisterUser(object user, string dataSourceFileName, DataSourceType dataSourceType);

        void UnregisterDataSourceUser(object user, string dataSourceFileName);

        /// <summary>
        /// Reload a Config Handler with a new config file.
        /// </summary>
        /// <param name="linkHandler">The required IConfigHandler to reload.</param>
        /// <param name="newConfigFileName">The new config file where from we are to reload.</param>
        void ReloadLinkHandler(NSdc.IConfigHandler linkHandler, string newConfigFileName);

        /// <summary>
        /// Reload a Config Handler with an existing config file.
        /// </summary>
        /// <param name="linkHandler">The required IConfigHandler to reload.</param>
        void ReloadLinkHandler(NSdc.IConfigHandler linkHandler);

        /// <summary>
        /// Remove the reqested IConfigHandler and dispose of it.
        /// </summary>
        /// <param name="linkHandler">The required IConfigHandler to remove.</param>
        void RemoveLinkHandler(NSdc.IConfigHandler linkHandler);

        /// <summary>
        /// Reloads every handler; showErrorMessage decides whether failures are reported to the
        /// user.
        /// </summary>
        void ReloadLinkHandlers(bool showErrorMessage);

        /// <summary>
        /// Removes every handler; RemoveLinkHandler says a removed handler is disposed.
        /// </summary>
        void RemoveLinkHandlers();

        /// <summary>
        /// Checks if the requgested IConfigHandler can be enabled or if an other link configation of the same type is already active.
        /// </summary>
        /// <param name="handler">The required IConfigHandler to look for.</param>
        /// <returns>True if enabling the requested IConfigHandler is not conflicting with other IConfigHandlers.</returns>
        bool CanEnableConfig(NSdc.IConfigHandler handler);

        #endregion
    }
}
