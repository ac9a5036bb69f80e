using System;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using log4net;
using NSdc = FenroNor.PlantSpecDrivenCommon;
using FenroNor.ElriTor.ExternalData;

namespace FenroNor.PlantSpecDrivenCommon
{
    /// <summary>
    /// Holds one link configuration file together with its runtime link, and is reloaded when the
    /// file changes or is renamed.
    /// </summary>
    public interface IConfigHandler : IDisposable
    {
        #region Events

        /// <summary>
        /// The ProjectHandler triggers this event when a P&ID symbol has been clicked in 3D, highlighting the corresponding PID
        /// This event is handled by the PidInterface
        /// </summary>
        event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        #endregion

        #region Public members

        string LinkConfigFileName { get; }
        string Name { get;  }
        ConfigurationStatus ConfigStatus { get; }

        bool IsBusy { get; }
        /// <summary>
        /// Settable, so a handler can be switched off while it stays loaded.
        /// </summary>
        bool LinkDisabled { get; set; }
        /// <summary>
        /// Nullable, because the type is unknown until a configuration file has been read.
        /// </summary>
        ConfigurationType? LinkType { get; }
        /// <summary>
        /// The live link object that does the P&amp;ID to 3D work for this configuration.
        /// </summary>
        IBaseLink BaseLink { get; }
        bool IsNozzleLink { get; }
        bool IsEquipmentLink { get; }
        bool IsSpecLink { get; }
        bool IsNonSpecLink { get; }

        /// <summary>
        /// This only returns the contents of the link config file itself. All other fields are not available. 
        /// </summary>
        SpecDrivenBaseConfiguration Configuration { get; }
        #endregion

     
        /// <summary>
        /// Must run before BaseLink and ConfigStatus carry meaningful values.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Reload the link config file if it has been changed.
        /// </summary>
        void ReloadLinkConfig();

        /// <summary>
        /// Reload the link config using the new configFileName. 
        /// </summary>
        /// <param name="configNewFileName">The new name.</param>
        void ReloadLinkConfig(string configNewFileName); 
    }

}
