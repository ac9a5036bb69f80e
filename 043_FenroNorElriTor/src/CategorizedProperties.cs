/*
 * Abstract, disposable source of categorized properties: subclasses supply the category and
 * property lists and read or write values as strings. The base class adds two lookups, a value by
 * category and property name, and each property paired with its Category object by matching names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenroNor.ElriTor
{
  public abstract class CategorizedProperties : IDisposable
  {
    public abstract void Dispose();
    public abstract Collection<Category> GetCategories();
    public abstract Collection<CategorizedProperty> GetProperties();

    public abstract string GetPropertyValue(CategorizedProperty property);

    public abstract string GetPropertyValue(string columnName);

    /// <summary>
    /// Passes the property name through PropertyUtils before comparing, then returns the value of
    /// the first property whose Category and Name match exactly (case-sensitive), or null when none
    /// matches.
    /// </summary>
    public string GetPropertyValue(string category, string property)
    {
      property = PropertyUtils.SolvePropertyNameInconsistency(property);
      foreach (var categorizedProperty in GetProperties())
        if (categorizedProperty.Category == category && categorizedProperty.Name == property)
          return GetPropertyValue(categorizedProperty);

      return null;
    }

    public abstract void SetPropertyValue(CategorizedProperty property, string newValue);

    public List<KeyValuePair<Category, CategorizedProperty>> GetPairedProperties()
    {
      var categories = GetCategories();
      var properties = GetProperties();
      var result = new List<KeyValuePair<Category, CategorizedProperty>>();

      foreach (var property in properties)
      {
        var category = GetCategory(categories, property.Category);
        // Properties whose Category names no entry from GetCategories are left out of the result.
        if (category != null)
        {
          var keyValuePair = new KeyValuePair<Category, CategorizedProperty>(category, property);
          result.Add(keyValuePair);
        }
      }

      return result;
    }

    private static Category GetCategory(IEnumerable<Category> categories, string name)
    {
      foreach (var category in categories)
        if (category.Name == name)
          return category;

      return null;
    }
  }
}
