using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using System;
using System.IO;
using System.Reflection;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// The current Plant project as the PET settings (version 2) see it: the project itself, its
    /// folders, its settings and the settings kept with it in this process (its object extension).
    /// </summary>
    public static class PlantProjectSingleton
    {
        /// <summary>The folder under the project folder that holds the project's Plant Tools settings.</summary>
        private const string ConfigFolderName = "ACPlantTools";

        /// <summary>The host's current project; null when none is open.</summary>
        public static PlantProject PlantProjectDef() => ProjectUtils.GetCurrentPlantProject();

        /// <summary>
        /// The object extension of the current project that holds its PET settings (version 2);
        /// null when no project is open or no settings are kept with it.
        /// </summary>
        public static PETSettingsV2Extension PetSettingsV2Ext()
        {
            string projectFolder = PlantProjectDef().GetCurrentProjectFolder();
            return BaseSettingsRaw.GetObjExtSettings<PETSettingsV2>(projectFolder) == null ? null : new PETSettingsV2Extension(projectFolder);
        }

        /// <summary>The project's folder; null without a project.</summary>
        public static string GetCurrentProjectFolder(this PlantProject project) => project?.ProjectFolderPath;

        /// <summary>The folder of the project's Plant Tools settings (&lt;project&gt;/ACPlantTools); null without a project.</summary>
        public static string GetCurrentConfigPath(this PlantProject project)
        {
            string projectFolder = project.GetCurrentProjectFolder();
            return projectFolder == null ? null : Path.Combine(projectFolder, ConfigFolderName);
        }

        /// <summary>
        /// Reads the settings of type <typeparamref name="T"/> from the file that the type names for
        /// the current project (its static <c>CalcFileName()</c>), or makes default ones for that file
        /// when it doesn't exist yet, and hands them to the type as its current settings (its static
        /// <c>Instance</c>).
        /// </summary>
        public static T LoadSettings<T>(this PlantProject project) where T : BaseSettingsRaw, new()
        {
            Type type = typeof(T);
            string fileName = type.GetMethod("CalcFileName", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null)?.Invoke(null, null) as string;
            T settings = !string.IsNullOrEmpty(fileName) && File.Exists(fileName) ? BaseSettingsRaw.FromXmlFile<T>(fileName) : new T { FileName = fileName };
            type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.SetValue(null, settings);
            return settings;
        }

        /// <summary>
        /// The project's page of files that belong to no Plant part: the Misc part's folder
        /// ("Related Files", where the project lists it, else under the project folder); null without
        /// a project or when the folder doesn't exist.
        /// </summary>
        public static PlantProjectPage GetPageNP(this PlantProject project)
        {
            if (project == null)
            {
                return null;
            }

            string folder = project.ProjectPartDirectories.TryGetValue(ProjectDefinition.MiscProjectFolderName, out FileHelper directory)
                ? directory.FileName
                : Path.Combine(project.ProjectFolderPath, ProjectDefinition.MiscProjectFolderName);
            return Directory.Exists(folder) ? new PlantProjectPage(folder) : null;
        }
    }
}
