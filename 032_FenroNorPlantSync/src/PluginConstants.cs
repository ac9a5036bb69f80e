/*
 * Supplies the fixed plant type and AutoCAD version values that other code, such as the icon
 * choice, compares against.
 */
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSync
{
    internal static class PluginConstants
    {
        public static PlantType PlantType
        {
            get { return PlantType.P3dPlant; }
        }

        public static AutoCADVersion AutoCADVersion
        {
            get { return AutoCADVersion.AC2027; }
        }
    }
}
