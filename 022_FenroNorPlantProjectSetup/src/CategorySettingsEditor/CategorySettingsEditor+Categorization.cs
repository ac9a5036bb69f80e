/*
 * Lazily loads and caches the editor's categorized property lists for each category type. Each
 * list is fetched from the project accessor on its first request and reused after that.
 */
using System.Collections.Generic;

using FenroNor.PlantProjectConfig.Configs;
using CategoryConfig = FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectConfig.Interfaces;

using log4net;

namespace FenroNor.PlantProjectSetup.CategorySettingsEditor
{
	public partial class CategorySettingsEditor : FenroNor.PlantToolsCommon.XtraFormWithHelpButton, DevExpress.Utils.Serializing.IXtraSerializable
	{
		#region Helper Classes

		private class CategorizedProperties
		{
			readonly IProjectCategorizedPropertyAccessor _prjCategorizedPropsAccessor;
			private readonly Dictionary<CategoryConfig.CategoryType, List<FenroNor.ElriTor.CategorizedProperty>> _properties;
			/// <summary>
			/// Passed to every accessor fetch, so one instance caches lists for only one value of
			/// this flag.
			/// </summary>
			private readonly bool _isFileNameExpr;

			private static ILog Log
			{
				get
				{
					return FenroNor.PlantToolLogger.LogHelper.Log();
				}
			}

			public CategorizedProperties(IProjectCategorizedPropertyAccessor prjCategorizedPropsAccessor, bool isFileNameExpr)
			{
				_prjCategorizedPropsAccessor = prjCategorizedPropsAccessor;
				_properties = new Dictionary<CategoryConfig.CategoryType, List<FenroNor.ElriTor.CategorizedProperty>>();
				_isFileNameExpr = isFileNameExpr;
			}

			public List<FenroNor.ElriTor.CategorizedProperty> this[CategoryConfig.CategoryType key]
			{
				get
				{
					if (_properties.ContainsKey(key))
					{
						return _properties[key];
					}

					// On a cache miss the fetched list is stored even if it is null. The same list
					// instance is then returned on later reads, so any changes a caller makes to
					// it stay in the cache.
					List<FenroNor.ElriTor.CategorizedProperty> properties = _prjCategorizedPropsAccessor.GetProperties(key, _isFileNameExpr);
					_properties[key] = properties;

					return properties;
				}
			}
		}

		#endregion
	}
}
