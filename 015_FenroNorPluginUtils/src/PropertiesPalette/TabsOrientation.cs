/*
 * Tab layout choice: Horizontal is zero and Vertical is one.
 */
namespace FenroNor.PluginUtils.PropertiesPalette
{
    public enum TabsOrientation
    {
        Horizontal, Vertical
    }
}
