using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Interfaces;

/// <summary>
/// Category list plus path helpers; the trailing underscore names belong to this interface as they
/// stand and differ from the IProjectCategorizedPropertyAccessor members with similar purposes. A
/// formula path holds variables that GetProjectDirectoryFromFormula_ expands, and
/// GetProjectDirectoryWithFormula_ turns a full path back into that form.
/// </summary>
public interface ICategorySettings
{
    /// <summary>
    /// Categories.
    /// </summary>
    List<Category> Categories { get; set; }

    /// <summary>
    /// Gets the collection of formless paths for all directories and subdirectories for given category.
    /// </summary>
    /// <param name="fullPath">Full path of the templated project directory.</param>
    /// <param name="categoryType">Category type.</param>
    /// <returns>Collection of project directories for current project</returns>
    string GetProjectDirectoryWithFormula_(string fullPath, CategoryType categoryType);

    /// <summary>
    /// Gets the collection of project directories for all categories of the provided type.
    /// </summary>
    /// <param name="categoryType">Category type.</param>
    /// <returns>Collection of project directories for current project</returns>
    Dictionary<string, string> GetCurrentProjectFolders_(CategoryType categoryType);

    /// <summary>
    /// Expand variables in the formula formless directory path.
    /// </summary>
    /// <param name="formulaPath">The directory path containing formulas.</param>
    /// <param name="categoryType">Type of the category to be used.</param>
    /// <returns>Directory path with resolved variables.</returns>
    string GetProjectDirectoryFromFormula_(string formulaPath, CategoryType categoryType = CategoryType.None);

    /// <summary>
    /// Gets the default document path of the specified document for all categories of the specified type.
    /// </summary>
    /// <param name="categoryType">Category type.</param>
    /// <param name="asFormula">Gets the document path as a formless formula.</param>
    /// <returns>Relative document path.</returns>
    string GetDefaultDocumentPath_(CategoryType categoryType, bool asFormula);
}
