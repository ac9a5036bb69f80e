/*
 * Maps a palette configuration category to a part of the current project, and looks up class
 * definitions in that part's database.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PluginUtils.PropertiesPalette;

namespace FenroNor.PlantDataManager.PropertiesPalette
{
    internal class PaletteConfigurationHandler : PaletteConfigurationBaseHandler
    {
        public override IClassDefinition GetClassDefinition(PaletteConfigurationCategory category, string className)
        {
            IProjectPart_ part = GetProjectPartForCategory(category);

            // Returns null when no part is found, which happens with no open project or an
            // unmatched category.
            return part?.Database.GetClassDefinition(className);
        }

        public override IProjectPart_ GetProjectPartForCategory(PaletteConfigurationCategory category)
        {
            ProjectManager project = Manager.Instance.CurrentProject;

            if (project != null)
            {
                // DrawingProject maps to the part registered under ProjectPartType.Unknown and P3d
                // maps to Piping; any other category gives null.
                if (category == PaletteConfigurationCategory.DrawingProject)
                {
                    return project.GetPartType(ProjectPartType.Unknown).ProjectPart;
                }
                else if (category == PaletteConfigurationCategory.P3d)
                {
                    return project.GetPartType(ProjectPartType.Piping).ProjectPart;
                }
            }

            return null;
        }
    }
}
