/*
 * Chooses the small icon for a plant project from how it is shared. The project's directory is
 * classified by collaboration type and mapped to an image index, and that index selects either the
 * collaboration image or the vault image. CreateProjectImageCollection builds an image list whose
 * positions match the index constants, so GetImageIndex results can be used directly against it.
 * The collaboration image depends on the configured AutoCAD version and the light or dark color
 * scheme.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using AcPlant = FenroNor.AcPlant;
using AcPlantCommon = FenroNor.ElriTor;
using DevExpress.Utils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Provides basic icons (collaboration and vault) to be used in TreeList controls.
    /// </summary>
    internal static class ProjectIconHelper
    {
        /// <summary>
        /// These are positions in the collection built below, and they hold only while the images
        /// are added in that order.
        /// </summary>
        internal const int CollaborationImageIndex = 0;
        internal const int VaultImageIndex = 1;
        internal const int NoImageIndex = -1;

        internal static ImageCollection CreateProjectImageCollection(IContainer container)
        {
            ImageCollection collection = new ImageCollection(container);
            // Always use non-scaling image since Collaboration folder in EMD has fixed size.
            collection.AddImage(GetCollaborationImage());
            collection.AddImage(PlantToolsResources.PrjVault);
            return collection;
        }

        internal static Image GetCollaborationImage()
        {
            // Autodesk Collaboration become Forma >= 2027
            if(PluginConstants.AutoCADVersion < PlantToolsCommon.AutoCADVersion.AC2027)
            {
                return PlantToolsResources.AutodeskCollaborationCloud_16x16;
            }

            // When IsInsideExe is set, the scheme is derived from the preferred skin name;
            // otherwise it is read from AutoCAD's color scheme.
            var colorScheme = PlantToolsAllModule.AllModuleSettings.IsInsideExe ? AcPlantCommon.ColorSchemeExtension.GetColorSchemeFromSkinName(SkinStyleManager.Instance.PreferedSkin) : FenroNor.AcPlant.AcadColorSchemeUtils.GetAutocadColorScheme();
            if(colorScheme == AcPlantCommon.ColorScheme.Light)
            {
                return PlantToolsResources.Forma_16x16;
            }

            // Any scheme other than Light gets the dark icon.
            return PlantToolsResources.Forma_16x16_Dark;
        }

        internal static Image GetProjectImage(string projectFileOrFolderPath)
        {
            int imageIconIndex = GetImageIndex(projectFileOrFolderPath);
            switch(imageIconIndex)
            {
                // Cases 0 and 1 are the values of CollaborationImageIndex and VaultImageIndex;
                // NoImageIndex and any other value give null.
                case 0:
                    return GetCollaborationImage();

                case 1:
                    return PlantToolsResources.PrjVault;

                default:
                    return null;
            }
        }

        internal static int GetImageIndex(string projectFileOrFolderPath)
        {
            if(string.IsNullOrEmpty(projectFileOrFolderPath))
            {
                return NoImageIndex;
            }

            // A path that is an existing directory is used as is; anything else, such as
            // C:\P\Project.xml, is reduced to its parent, C:\P.
            string projectDirectory = Directory.Exists(projectFileOrFolderPath) ? projectFileOrFolderPath : Path.GetDirectoryName(projectFileOrFolderPath);

            AcPlant.ProjectCollaborationType collaborationType = FenroNor.PlantToolsCommon.Utils.GetProjectCollaborationType(projectDirectory);
            switch(collaborationType)
            {
                case AcPlant.ProjectCollaborationType.ACCCloud:
                    return CollaborationImageIndex;

                case AcPlant.ProjectCollaborationType.Vault:
                    return VaultImageIndex;

                default:
                    return NoImageIndex;
            }
        }
    }
}
