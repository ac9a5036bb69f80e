/*
 * An empty class with only a parameterless constructor.
 */
namespace FenroNor.PluginUtils
{
    public class PluginUtil
    {
        #region Method's

        public PluginUtil()
        {

        }

        #endregion
    }
}
