using FenroNor.PlantToolResources;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Chooses the language of the tools' texts: the host's language when the user asked for it
    /// (and the tools support it), otherwise the preferred language, otherwise English. The
    /// choices are kept in <see cref="AllModuleStaticVariableStorage"/>, shared by all modules.
    /// </summary>
    public class LanguageManager
    {
        private static LanguageManager _instance;

        protected LanguageManager()
        {
        }

        public static LanguageManager Instance => _instance ??= new LanguageManager();

        public bool UseAcadLanguage
        {
            get => AllModuleStaticVariableStorage.UseAcadLanguage;
            set => AllModuleStaticVariableStorage.UseAcadLanguage = value;
        }

        public Language PreferredLanguage
        {
            get => AllModuleStaticVariableStorage.PreferredLanguage;
            set => AllModuleStaticVariableStorage.PreferredLanguage = value;
        }

        /// <summary>The language of the host program.</summary>
        public virtual Language AutoCADCurrentLanguage
        {
            get => AllModuleStaticVariableStorage.AcadLanguage;
            set => AllModuleStaticVariableStorage.AcadLanguage = value;
        }

        public Language CurrentLanguage => PlantToolResources.PlantToolResources.CurrentLanguage;

        /// <summary>Switches the texts to the language chosen by the current settings.</summary>
        public void UpdateLanguage(bool isSettingsChange = false)
        {
            Language language = UseAcadLanguage ? AutoCADCurrentLanguage : PreferredLanguage;
            if (!PlantToolResources.PlantToolResources.SupportedLanguages.Contains(language))
            {
                language = Language.English;
            }
            PlantToolResources.PlantToolResources.SetResourcesLanguage(language, isSettingsChange);
        }
    }
}
