using DevExpress.LookAndFeel;
using FenroNor.PlantToolResources;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The skin the user prefers for all modules. The choice is kept in the registry, so the
    /// dialogs of the other modules (and programs) find it and switch to it when activated.
    /// </summary>
    public sealed class SkinStyleManager
    {
        #region Constants

        private const string RegistryApplication = "General";
        private const string RegistrySection = "Skin";
        private const string RegistryValueName = "SkinName";

        #endregion

        #region Constructors

        private SkinStyleManager()
        {
        }

        #endregion

        #region Properties

        public static SkinStyleManager Instance { get; } = new SkinStyleManager();

        /// <summary>
        /// The preferred skin name; one value shared by every module loaded in the process.
        /// </summary>
        public string PreferedSkin
        {
            get { return AllModuleStaticVariableStorage.PreferredSkinStyle; }
            set { AllModuleStaticVariableStorage.PreferredSkinStyle = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The skin name last stored by any module; null when none was stored.
        /// </summary>
        public static string GetSkinNameFromRegistry()
        {
            return RegistrySettings.LoadSetting(RegistryApplication, RegistrySection, RegistryValueName);
        }

        /// <summary>
        /// Stores the preferred skin for the other modules, applies it to this process and tells
        /// the open dialogs of the change.
        /// </summary>
        public void UpdateSkin(bool isSettingsChange)
        {
            string skin = PreferedSkin;
            if (string.IsNullOrEmpty(skin))
            {
                return;
            }
            RegistrySettings.SaveSetting(RegistryApplication, RegistrySection, RegistryValueName, skin);
            UserLookAndFeel.Default.SetSkinStyle(skin);
            PlantToolSkins.SetSkinStyle(skin, isSettingsChange);
        }

        #endregion
    }
}
