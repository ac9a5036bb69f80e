/*
 * Helpers that build the calculations configuration folder path under a project path and gather
 * categorized properties from a project and from the drawings of a project part.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using FenroNor.ElriTor;

namespace FenroNor.PlantProjectConfig.Configs.CalculationConfig.Utilities
{
    public static class CalculationsUtils
    {
        public const string ConfigurationsFolder = @"ACPlantTools\PlantExpressTools\Calculations";

        public static string AssembleConfigurationsFolderPath(string projectPath) =>
            Path.Combine(projectPath, ConfigurationsFolder);


        /// <summary>
        /// Collects properties from every drawing and skips drawings that have no property set. It
        /// then keeps one entry per QualifiedName, so when two drawings both carry a property with
        /// the same qualified name, only the first one collected is kept.
        /// </summary>
        public static List<CategorizedProperty> GetDrawingCategorizedProperties(IProjectPart_ projectPart)
        {
            var drawings = projectPart.GetDrawings();

            var allDrawingProperties = new List<CategorizedProperty>();

            foreach (var drawing in drawings)
            {
                var properties = projectPart.GetDrawingProperties(drawing.Id);
                if (properties is not null)
                {
                    allDrawingProperties.AddRange(properties.GetProperties());
                }
            }

            return allDrawingProperties
                .GroupBy(o => o.QualifiedName)
                .ToDictionary(o => o.Key, o => o.First())
                .Values
                .ToList();
        }

        public static List<CategorizedProperty> GetProjectCategorizedProperties(IPlantProject_ plantProject)
        {
            var allProjectProperties = new List<CategorizedProperty>();

            // A null property set yields an empty list, not null.
            var properties = plantProject.GetProjectProperties();
            if (properties is not null)
            {
                allProjectProperties.AddRange(properties.GetProperties());
            }

            return allProjectProperties;
        }
    }
}
