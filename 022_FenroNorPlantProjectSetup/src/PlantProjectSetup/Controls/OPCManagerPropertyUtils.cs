/*
 * Builds the list of properties a user can choose from for a project. It starts with two fixed
 * file-name entries, then adds the user-visible drawing properties, then the user-visible project
 * properties. For each category in the project's metadata, it checks every property key with
 * PropertyUtils.IsCategorizedPropertyVisibleToUser, then copies the display name and description
 * from the project's property metadata. Nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.ElriTor;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Controls
{
    public static class OPCManagerPropertyUtils
    {
        /// <summary>
        /// Returns the file name properties and the drawing and project properties that are visible to the user.
        /// </summary>
        /// <param name="project">The project to read the property metadata from.</param>
        /// <returns>The list of categorized properties.</returns>
        public static List<CategorizedProperty> GetDrawingAndProjectProperties(Project project) {
            // The order of entries is fixed: the file-name pair first, then drawing properties,
            // then project properties.
            List<CategorizedProperty> list = new List<CategorizedProperty>();
            // Add these two file name properties for drawings.
            CategorizedProperty p1 = new CategorizedProperty("FileName", "FileName", null, null, true, typeof(String));
            p1.Description = PlantToolResources.Resources.PlantToolsResources.PPMModel_GetProperties_CategorizedProperty_FileName;
            list.Add(p1);
            CategorizedProperty p2 = new CategorizedProperty("FileNameWithExtension", "FileNameWithExtension", null, null, true, typeof(String));
            p2.Description = PlantToolResources.Resources.PlantToolsResources.PPMModel_GetProperties_CategorizedProperty_WithExtension;
            list.Add(p2);

            foreach (DrawingCategory drawingCategory in project.GetDrawingCategoryMetadata()) {
                // Only the key of each pair is used; the value is ignored.
                foreach (KeyValuePair<string, string> kvp in project.GetCategoryDetails(CategoryType.Drawing, drawingCategory.Name)) {
                    // "PnPDrawings" selects the drawing table for the visibility check, and hidden
                    // keys are skipped.
                    if (PropertyUtils.IsCategorizedPropertyVisibleToUser(
                        "PnPDrawings",
                        drawingCategory.Name, kvp.Key)) {
                        DrawingProperty dp = project.GetDrawingPropertyMetadata(drawingCategory.Name, kvp.Key);
                        // A visible key with no metadata is skipped, not added with empty text.
                        if (dp != null) {
                            // Every entry is typed as String, whatever the underlying property
                            // holds.
                            CategorizedProperty cp = new CategorizedProperty(kvp.Key, dp.DisplayName, drawingCategory.Name, null, true, typeof(String));
                            cp.Description = dp.Description;
                            list.Add(cp);
                        }
                    }
                }
            }
            foreach (ProjectCategory projectCategory in project.GetProjectCategoryMetadata()) {
                foreach (KeyValuePair<string, string> kvp in project.GetCategoryDetails(CategoryType.Project, projectCategory.Name)) {
                    // This follows the same steps as the drawing loop, but checks against
                    // "PnPProject".
                    if (PropertyUtils.IsCategorizedPropertyVisibleToUser(
                        "PnPProject",
                        projectCategory.Name, kvp.Key)) {
                        ProjectProperty pp = project.GetProjectPropertyMetadata(projectCategory.Name, kvp.Key);
                        if (pp != null) {
                            CategorizedProperty cp = new CategorizedProperty(kvp.Key, pp.DisplayName, projectCategory.Name, null, true, typeof(String));
                            cp.Description = pp.Description;
                            list.Add(cp);
                        }
                    }
                }
            }
            // With no categories or no visible properties, the list holds just the two file-name
            // entries.
            return list;
        }
    }
}
