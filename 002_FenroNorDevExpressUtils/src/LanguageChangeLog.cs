using System;
using FenroNor.PlantToolResources;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// Writes every change of the tools' language to the module log.
    /// </summary>
    public static class LanguageChangeLog
    {
        private static bool _added;

        /// <summary>
        /// Subscribes once, however often the modules call it.
        /// </summary>
        public static void AddEventHandler()
        {
            if (_added)
                return;

            _added = true;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnPlantToolsLanguageChanged;
        }

        private static void OnPlantToolsLanguageChanged(object sender, LanguageCultureEventArgs e)
        {
            PlantToolLogger.LogHelper.Log().Info($"Language changed to <{e.Language}> ({e.Culture?.Name}), settings change: {e.IsSettingsChange}");
        }
    }
}
