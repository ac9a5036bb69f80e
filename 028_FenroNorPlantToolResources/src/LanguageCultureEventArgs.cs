/*
 * Carries a language switch to the PlantToolsLanguageChanging and PlantToolsLanguageChanged
 * handlers: target language, culture, whether settings triggered it, and which phase it is.
 */
using System;
using System.Globalization;

namespace FenroNor.PlantToolResources
{
    public class LanguageCultureEventArgs : EventArgs
    {
        public CultureInfo Culture { get; set; }        
        public Language Language { get; set; }
        public bool IsSettingsChange { get; set; }
        public bool IsChanging { get; set; }

        public LanguageCultureEventArgs()
        {
        }
    }
}
