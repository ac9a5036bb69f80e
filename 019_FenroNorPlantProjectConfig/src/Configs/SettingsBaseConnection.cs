/*
 * Abstract settings base that adds an update-check flag, a language and connection settings to
 * SettingsBase; the language and connection settings each raise their own per-instance event when
 * they change.
 */
using FenroNor.PlantToolResources;
using System;
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs
{
    public abstract class SettingsBaseConnection : SettingsBase
    {
        /// <summary>
        /// Passes the id, the full file name and the fixed value 1 to SettingsBase.
        /// </summary>
        public SettingsBaseConnection(Guid settingsId, string settingsFullFileName)
            : base(settingsId, settingsFullFileName, 1)
        {
        }

        #region properties

        static ILog Log => LogHelper.Log();

        public bool AutomaticUpdateCheck { get; set; } = true;

        private Language _language = Language.None;
        public Language Language
        {
            get => _language;
            set
            {
                // Setting the current value again raises no LanguageChanged.
                if (value == _language)
                {
                    return;
                }
                _language = value;
                LanguageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler LanguageChanged;

        // Connection settings
        ConnectionSettings _connectionSettings = new ConnectionSettings();
        public ConnectionSettings ConnectionSettings
        {
            get => _connectionSettings;
            set
            {
                // Uses ConnectionSettings' == operator, so an equal value raises no event. This
                // event is per instance, unlike the static one in PlantToolsSettings.
                if (_connectionSettings == value)
                {
                    return;
                }
                _connectionSettings = value;
                ConnectionSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler ConnectionSettingsChanged;
        #endregion

        #region methods

        /// <summary>
        /// Returns false and leaves the list untouched, whatever forDownload is.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }
        #endregion
    }
}
