/*
 * Pairs a SyncMode with a localized display name, and returns the names of its two properties as
 * strings for code that refers to them by name.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal class SyncModeValue
    {
        public SyncModeValue(SyncMode syncMode)
        {
            Value = syncMode;
        }

        public static string ValueProperty { get { return "Value"; } }
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public SyncMode Value { get; private set; }

        public static string DisplayNameProperty { get { return "DisplayName"; } }
        /// <summary>
        /// Read from the resources on every call, so it follows the current language; a SyncMode
        /// not listed here gives an empty string.
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (Value)
                {
                    case SyncMode.Never:
                        return PlantToolsResources.SyncMode_Never;
                    case SyncMode.OnDrawingOpen:
                        return PlantToolsResources.SyncMode_OnDrawingOpen;
                    case SyncMode.OnInterval:
                        return PlantToolsResources.SyncMode_OnInterval;
                    case SyncMode.OnProjectLoad:
                        return PlantToolsResources.SyncMode_OnProjectLoad;
                    case SyncMode.OnDrawingSave:
                        return PlantToolsResources.SyncMode_OnDrawingSave;
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
