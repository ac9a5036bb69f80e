using System.ComponentModel;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    /// <summary>
    /// Data binding object for a SyncMode enum value.
    /// </summary>
    internal class SyncModeValue
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SyncModeValue(SyncMode syncMode)
        {
            // Value is fixed after construction because its setter is private.
            Value = syncMode;
        }

        /// <summary>
        /// Property used when DataBinding.
        /// </summary>
        public static string ValueProperty { get { return "Value"; } }

        /// <summary>
        /// Gets the value provided in the constructor.
        /// </summary>
        public SyncMode Value { get; private set; }

        /// <summary>
        /// Property used when DataBinding.
        /// </summary>
        public static string DisplayNameProperty { get { return "DisplayName"; } }

        /// <summary>
        /// Gets the display name for the Value.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // The text is looked up on every read, so a language change shows on the next
                // access.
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
                }
                // A SyncMode value with no case here displays as an empty string instead of
                // throwing.
                return string.Empty;
            }
        }
    }
}
