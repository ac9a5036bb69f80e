using System;

using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.Swp
{
    public static class Swp
    {
		/// <summary>
		/// Alcune DLL non supportano la enum Language e quindi i codici lingua devono essere passati as string.
		/// Viene fatto passare il valore completo e poi si predono i primi 2 caratteri
		/// </summary>
        public static void SetResourcesLanguage( string langCode )
		{
            // Only the first two letters count, so "en-US" and "EN" both choose English. Null,
            // empty, or unlisted codes leave the language unchanged.
            if (!string.IsNullOrEmpty(langCode))
            {
                // A one-character code makes Substring throw ArgumentOutOfRangeException.
                switch (langCode.Substring(0, 2).ToLower())
                {
                    case "en":
                        SetResourcesLanguage(Language.English);
                        break;
                    case "de":
                        SetResourcesLanguage(Language.German);
                        break;
                }
            }
		}
        
        /// <summary>
        /// Opera sulle lingue di PlantToolResources in generale
        /// </summary>
        public static void SetResourcesLanguage(Language language)
        { 
            // Changes the language of the shared resources for every component that uses them.
            PlantToolResources.PlantToolResources.SetResourcesLanguage(language, true);
        }
    }
}
