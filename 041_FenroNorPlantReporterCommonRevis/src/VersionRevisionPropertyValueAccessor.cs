/*
 * Implements the categorized property accessor interface for revision numbering only. Both
 * numbering methods forward to RevisionsFirstVersion.GetNextNumberingValue, and each directory,
 * property and document lookup throws NotSupportedException. Dispose has nothing to release.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using Category = FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantProjectConfig.Interfaces;
using System;
using System.Collections.Generic;

namespace FenroNor.PlantReporterCommon.Revisions
{
    public class VersionRevisionPropertyValueAccessor : IDisposable, IProjectCategorizedPropertyAccessor
    {
        public void Dispose()
        {
        }

        public string GetNextNumberingValue(RevNumberingType numberingMode, List<string> currentValues, int numericalLength = 0)
        {
            return RevisionsFirstVersion.GetNextNumberingValue(numberingMode, currentValues, numericalLength);
        }

        /// <summary>
        /// Enum.ToObject converts the integer without checking it, so a number that matches no
        /// RevNumberingType member still reaches the numbering routine unchanged.
        /// </summary>
        public string GetNextNumberingValue(int numberingMode, List<string> currentValues, int numericalLength = 0)
        {
            return RevisionsFirstVersion.GetNextNumberingValue((RevNumberingType)Enum.ToObject(typeof(RevNumberingType), numberingMode), currentValues, numericalLength);
        }

        /// <summary>
        /// Directory lookups are not provided by this accessor; calling any of them throws.
        /// </summary>
        public Dictionary<string, string> GetProjectDirectories(CategoryType categoryType)
        {
            throw new NotSupportedException();
        }

        public string GetProjectDirectoriesFromFormula(string formulaPath, CategoryType categoryType = CategoryType.None)
        {
            throw new NotSupportedException();
        }

        public string GetProjectDirectoriesWithFormula(string fullPath, CategoryType categoryType = CategoryType.None)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Property and document queries also throw, so callers must use this accessor only for
        /// numbering.
        /// </summary>
        public List<CategorizedProperty> GetProperties(CategoryType categoryType, bool isFileNameExpr)
        {
            throw new NotSupportedException();
        }

        public string[] GetSelectedCategoryDocuments(Category category)
        {
            throw new NotSupportedException();
        }
    }
}
