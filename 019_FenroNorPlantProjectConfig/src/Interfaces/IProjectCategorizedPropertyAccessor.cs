using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using Category = FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category;
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Interfaces;

/// <summary>
/// Represents the behavior of the object providing access to the categorized properties.
/// </summary>
public interface IProjectCategorizedPropertyAccessor
{
    /// <summary>
    /// Gets categorized properties for specified category type.
    /// </summary>
    /// <param name="categoryType">Category type whose properties are being obtained.</param>
    /// <param name="isFileNameExpr">Return only categorie properties starting with expression "FunctionDescriptor.FileName".</param>
    /// <returns>List of categorized properties.</returns>
    List<CategorizedProperty> GetProperties(CategoryType categoryType, bool isFileNameExpr);

    /// <summary>
    /// Gets the collection of project directories for all categories of the provided type.
    /// </summary>
    /// <param name="categoryType">Category type.</param>
    /// <returns>Collection of project directories for current project</returns>
    Dictionary<string, string> GetProjectDirectories(CategoryType categoryType);

    /// <summary>
    /// Gets the collection of formless paths for all directories and subdirectories for given category.
    /// </summary>
    /// <param name="fullPath">Full path of the templated project directory.</param>
    /// <param name="categoryType">Category type.</param>
    /// <returns>Collection of project directories for current project</returns>
    string GetProjectDirectoriesWithFormula(string fullPath, CategoryType categoryType = CategoryType.None);

    /// <summary>
    /// Expand variables in the formula formless directory path.
    /// </summary>
    /// <param name="formulaPath">The directory path containing formulas.</param>
    /// <param name="categoryType">Type of the category to be used.</param>
    /// <returns>Directory path with resolved variables.</returns>
    string GetProjectDirectoriesFromFormula(string formulaPath, CategoryType categoryType = CategoryType.None);

    /// <summary>
    /// Gets the paths of all of the selected surveyed or related files for the given category.
    /// </summary>
    string[] GetSelectedCategoryDocuments(Category category);

    /// <summary>
    /// Returns the next number padded with zeros if neeeded.
    /// </summary>
    /// <param name="numberingMode">Mode of numbering.</param>
    /// <param name="currentValues">Current tag values.</param>
    /// <param name="numericalLength">Maximal length of the numerical value.</param>
    string GetNextNumberingValue(int numberingMode, List<string> currentValues, int numericalLength = 0);
}
