namespace FenroNor.PlantSpecDrivenCommon
{
    using FenroNor.ElriTor;
    using FenroNor.ElriTor.ExternalData;
    using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Owns the set of link handlers and shares external data sources among them. Data sources are
    /// reference counted by user object: every GetDataSourceAndRegisterUser call should be matched
    /// by UnregisterDataSourceUser with the same user and file name. CanEnableConfig enforces that
    /// only one handler of each type is enabled at a time, so it should be called before clearing
    /// LinkDisabled. Handlers should be removed through RemoveLinkHandler or RemoveLinkHandlers
    /// rather than by editing LinkHandlers directly.
    /// </summary>
    public interface IConfigsManager
    {
        /// <summary>
        /// Executed if the PID/P3D objectLocation is changed.
        /// </summary>
        event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        /// <summary>
        /// Gets the SpecSheets local folder.
        /// </summary>
        string SpecSheetsFolder { get; }

        /// <summary>
        /// Gets the PlantSpecDriven link configurations folder.
        /// </summary>
        string LinkConfigurationsFolder { get; }

        /// <summary>
        /// Gets the link handlers list.
        /// </summary>
        List<IConfigHandler> LinkHandlers { get; }

        /// <summary>
        /// Indicates whether any config link is active (Equipment, Non Spec Driven or Spec Driven).
        /// </summary>
        bool HasActiveConfigs { get; }

        /// <summary>
        /// Indicates whether the equipment config is active.
        /// </summary>
        bool HasActiveEquipmentConfig { get; }

        /// <summary>
        /// Indicates whether the nozzle config is active.
        /// </summary>
        bool HasActiveNozzleConfig { get; }

        /// <summary>
        /// Indicates whether the spec driven object config is active.
        /// </summary>
        bool HasActiveSpecConfig { get; }

        /// <summary>
        /// Gets the equipment configuration name.
        /// </summary>
        string EquipmentConfigName { get; }

        /// <summary>
        /// Gets the nozzle configuration name.
        /// </summary>
        string NozzleConfigName { get; }

        /// <summary>
        /// Adds a new config link.
        /// </summary>
        /// <param name="type">The new config type</param>
        /// <param name="fullFileName">The config full file name</param>
        /// <returns>The new link instance</returns>
        IConfigHandler AddNewConfig(ConfigurationType type, string fullFileName);

        /// <summary>
        /// Gets the data source and registers the user of it.
        /// </summary>
        /// <param name="user">The user object</param>
        /// <param name="dataSourceFileName">The data source file name</param>
        /// <param name="dataSourceType">The data source type</param>
        /// <returns>The data source</returns>
        ExternalDataSource GetDataSourceAndRegisterUser(object user, string dataSourceFileName, DataSourceType dataSourceType);

        /// <summary>
        /// Removes the user from the data source handler.
        /// </summary>
        /// <param name="user">The user object</param>
        /// <param name="dataSourceFileName">The data source file name</param>
        void UnregisterDataSourceUser(object user, string dataSourceFileName);

        /// <summary>
        /// Reloads the required link handler with the new configuration.
        /// </summary>
        /// <param name="linkHandler">The link handler instance to be reloaded</param>
        /// <param name="newConfigFileName">The new configuration file that will be read</param>
        void ReloadLinkHandler(IConfigHandler linkHandler, string newConfigFileName);

        /// <summary>
        /// Reloads the required link handler with the new configuration.
        /// </summary>
        /// <param name="linkHandler">The link handler instance to be reloaded</param>
        void ReloadLinkHandler(IConfigHandler linkHandler);

        /// <summary>
        /// Removes the required link handler.
        /// </summary>
        /// <param name="linkHandler">The link handler instance to be removed</param>
        void RemoveLinkHandler(IConfigHandler linkHandler);

        /// <summary>
        /// Reloads the link handlers using the configured information.
        /// </summary>
        /// <param name="showErrorMessage">Indicates if an error message should be shown</param>
        void ReloadLinkHandlers(bool showErrorMessage);

        /// <summary>
        /// Removes all the link handlers.
        /// </summary>
        void RemoveLinkHandlers();

        /// <summary>
        /// Verifies if it is valid to enable the link handler (there can only be one type enabled).
        /// </summary>
        /// <param name="handler">The handler that should be enabled</param>
        /// <returns>true if it is valid to enable</returns>
        bool CanEnableConfig(IConfigHandler handler);
    }
}
