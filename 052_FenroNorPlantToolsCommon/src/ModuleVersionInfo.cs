using System;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The update state of one module (e.g. "PR"): its installed version, the version the
    /// update source offers, and the status text shown in the module's status bar.
    /// </summary>
    public class ModuleVersionInfo
    {
        #region Fields

        private string _statusInfo;

        #endregion

        #region Constructors

        public ModuleVersionInfo(string key)
        {
            Key = key;
        }

        #endregion

        #region Events

        /// <summary>Raised when <see cref="StatusInfo"/> changes.</summary>
        public event EventHandler StatusChanged;

        #endregion

        #region Properties

        public string Key { get; }

        public Version InstalledVersion { get; set; }

        /// <summary>The version the update source offers; null when it names none.</summary>
        public Version AvailableVersion { get; set; }

        /// <summary>True when the update source requires the offered version.</summary>
        public bool IsRequired { get; set; }

        /// <summary>True when a newer version is offered.</summary>
        public bool IsUpdateAvailable => AvailableVersion != null && InstalledVersion != null && AvailableVersion > InstalledVersion;

        /// <summary>The status text for the status bar.</summary>
        public string StatusInfo
        {
            get => _statusInfo;
            set
            {
                if (_statusInfo == value)
                {
                    return;
                }
                _statusInfo = value;
                StatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
