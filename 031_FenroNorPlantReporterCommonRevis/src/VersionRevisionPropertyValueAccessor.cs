/*
 * Supplies revision numbering through the project property accessor interface. Both
 * GetNextNumberingValue overloads pass the numbering mode, the current values and the length on to
 * RevisionsFirstVersion.GetNextNumberingValue. The int overload first converts its number into
 * RevNumberingType.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.ElriTor;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public class VersionRevisionPropertyValueAccessor : IDisposable, IProjectCategorizedPropertyAccessor
    {
        /// <summary>
        /// Holds no resources, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Adds nothing to the call, so its result is exactly what RevisionsFirstVersion returns
        /// for the same arguments.
        /// </summary>
        public string GetNextNumberingValue(FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType numberingMode, List<string> currentValues, int numericalLength = 0)
        {
            return RevisionsFirstVersion.GetNextNumberingValue(numberingMode, currentValues, numericalLength);
        }

        public string GetNextNumberingValue(int numberingMode, List<string> currentValues, int numericalLength = 0)
        {
            // Enum.ToObject does not check that the number is a defined RevNumberingType member,
            // so an undefined int is passed on as an enum value with that number.
            return RevisionsFirstVersion.GetNextNumberingValue( (FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType)System.Enum.ToObject(typeof(FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig.RevNumberingType), numberingMode), currentValues, numericalLength);
        }

        public Dictionary<string, string> GetProjectDirectories(CategoryConfig.CategoryType categoryType)
        {
            throw new NotImplementedException();
        }

        public string GetProjectDirectoriesFromFormula(string formulaPath, CategoryConfig.CategoryType categoryType = CategoryConfig.CategoryType.StandardDocument)
        {
            throw new NotImplementedException();
        }

        public string GetProjectDirectoriesWithFormula(string fullPath, CategoryConfig.CategoryType categoryType = CategoryConfig.CategoryType.StandardDocument)
        {
            throw new NotImplementedException();
        }

        public List<CategorizedProperty> GetProperties(CategoryConfig.CategoryType categoryType, bool isFileNameExpr)
        {
            throw new NotImplementedException();
        }

        public string[] GetSelectedCategoryDocuments(CategoryConfig.Category category)
        {
            throw new NotImplementedException();
        }
    }
}
