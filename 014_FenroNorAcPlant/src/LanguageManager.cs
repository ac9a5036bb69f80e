using FenroNor.PlantToolResources;
using System.Globalization;

namespace FenroNor.AcPlant
{
    /// <summary>
    /// The language manager inside the host program: the host's language is taken from the
    /// culture the host runs in.
    /// </summary>
    public class LanguageManager : PlantToolsCommon.LanguageManager
    {
        private static LanguageManager _instance;

        private LanguageManager()
        {
        }

        public static new LanguageManager Instance => _instance ??= new LanguageManager();

        public override Language AutoCADCurrentLanguage
        {
            get => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? Language.German : Language.English;
            set => base.AutoCADCurrentLanguage = value;
        }
    }
}
