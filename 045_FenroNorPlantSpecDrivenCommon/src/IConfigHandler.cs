namespace FenroNor.PlantSpecDrivenCommon
{
    using System;

    using FenroNor.ElriTor;
    using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
    using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;

    /// <summary>
    /// Contract for one link configuration and the link built from it. It raises
    /// ObjectLocationChanged and is disposable, so an owner that drops a handler should dispose it.
    /// The Is*Link flags and LinkType describe the loaded configuration; LinkType is nullable, so
    /// code must allow for a handler whose type is not set. LinkDisabled reads inverted: true turns
    /// the link off. The ReloadLinkConfig overloads are meant for the owning manager only.
    /// </summary>
    public interface IConfigHandler : IDisposable
    {
        /// <summary>
        /// Executed if the PID/P3D objectLocation is changed.
        /// </summary>
        event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        /// <summary>
        /// Returns the file name used for storing this linkHandler.
        /// </summary>
        string LinkConfigFileName { get; }

        /// <summary>
        ///  Gets the name of this instance.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the specDrivenLink status.
        /// </summary>
        ConfigurationStatus ConfigStatus { get; }

        /// <summary>
        /// Indicates wether any link operation is running.
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// Gets or sets if the link is disabled. True means OFF, false means IS ON.
        /// </summary>
        bool LinkDisabled { get; set; }

        /// <summary>
        /// Gets the link type.
        /// </summary>
        ConfigurationType? LinkType { get; }

        /// <summary>
        /// Gets the BaseLink instance for this instance manager.
        /// </summary>
        IBaseLink BaseLink { get; }

        /// <summary>
        /// Gets true if this is a nozzle link.
        /// </summary>
        bool IsNozzleLink { get; }

        /// <summary>
        /// Gets true if this is an equipment link.
        /// </summary>
        bool IsEquipmentLink { get; }

        /// <summary>
        /// Gets true if this is an spec driven object link.
        /// </summary>
        bool IsSpecLink { get; }

        /// <summary>
        /// Gets true if this is an non spec driven object link.
        /// </summary>
        bool IsNonSpecLink { get; }

        /// <summary>
        /// Gets the instance configuration.
        /// </summary>
        SpecDrivenBaseConfiguration Configuration { get; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Reloads the configuration from the current link configuration file.
        /// Should only be called by the owner of this link.
        /// </summary>
        void ReloadLinkConfig();

        /// <summary>
        /// Loads a new link configuration and uses that to initialize the base link and reset measure data and analyzner investigator.
        /// Should only be called by the owner of this link.
        /// </summary>
        /// <param name="configNewFileName">The new configuration file that will be read.</param>
        void ReloadLinkConfig(string configNewFileName);
    }
}
