/*
 * Opens the tag assignment dialog for a palette object on the current project's active part and
 * returns true only if the user confirms with OK.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PluginUtils.PropertiesPalette;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    internal class OpenTag : IOpenTag
    { 

        public bool OpenAssignTagDialog(IObjectId id) 
        {
            // With no open project, no dialog is shown and false is returned.
            if (Manager.Instance.CurrentProject == null)
                return false;
            return TagUIUtils.LaunchTagDialog(Manager.Instance.CurrentProject.ActivePart, ((PropertiesPaletteObjectId)id).Id) == DialogResult.OK;
        }
    }
}
