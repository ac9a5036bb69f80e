/*
 * Switches the language of the shared PlantToolsResources strings and notifies listeners in two
 * phases. SetResourcesLanguage always raises PlantToolsLanguageChanging first. Then, only when the
 * requested language differs from CurrentLanguage, it sets the resource culture through
 * GetLanguageCulture and raises PlantToolsLanguageChanged. Any language other than German resolves
 * to the English culture.
 */
using FenroNor.PlantToolResources.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace FenroNor.PlantToolResources
{
    public static class PlantToolResources
    {
        public static List<Language> SupportedLanguages = new List<Language>() { Language.English, Language.German};

        private static Language _currentLanguage = Language.None;
        public static Language CurrentLanguage => _currentLanguage;
        
        public static event EventHandler<LanguageCultureEventArgs> PlantToolsLanguageChanging;
        public static event EventHandler<LanguageCultureEventArgs> PlantToolsLanguageChanged;

        public static void SetResourcesLanguage(Language language, bool isSettingsChange)
        {
            // Raised even when nothing will change. Culture here is still the old culture, while
            // Language is the requested one.
            PlantToolsLanguageChanging?.Invoke(null, new LanguageCultureEventArgs()
            {
                Culture = PlantToolsResources.Culture,
                Language = language,
                IsSettingsChange = isSettingsChange,
                IsChanging = true
            });

            if (isSettingsChange || _currentLanguage == Language.None || _currentLanguage != language)
            {
                if (_currentLanguage != language)
                {
                    PlantToolsResources.Culture = GetLanguageCulture(language);

                    PlantToolsLanguageChanged?.Invoke(null, new LanguageCultureEventArgs()
                    {
                        Culture = PlantToolsResources.Culture,
                        Language = language,
                        IsSettingsChange = isSettingsChange,
                        IsChanging = false,
                    });
                    // Updated after the Changed handlers run, so a handler that reads
                    // CurrentLanguage still sees the previous value. Example: starting from None,
                    // a German call sets the culture to de and fires Changed; a second German call
                    // fires only Changing.
                    _currentLanguage = language;
                }
            }
        }

        public static CultureInfo GetLanguageCulture(Language language)
        {
            switch (language)
            {
                case Language.German:
                    return new CultureInfo("de");
                default:
                    return new CultureInfo("en");
            }
        }
    }
}
