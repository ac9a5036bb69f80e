/*
 * Builds the default project configuration objects: six document categories, revision definitions
 * for the P&ID, 3D and ortho categories, and the versions/revisions settings derived from them.
 * CreateDefaultVersionsRevisionsSettings drives the flow. It first takes colors, and one
 * versions/revisions entry, from the plant reporter settings file when that file exists. It then
 * adds one entry per loaded category, and falls back to three fixed P&ID, 3D and ortho entries
 * only if no category yields one. Category settings are loaded, or built from defaults, and are
 * saved between OpenZipFile and CloseZipFile calls on SettingsManager. Each entry gets its own
 * clone of the colors, with a back-reference to the owning settings.
 */
using System;

using FenroNor.PlantToolLogger;

using FenroNor.PlantToolResources.Resources;

using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectConfig.Configs.PRSettings;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantProjectConfig.Configs.RevisionSettings;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;

namespace FenroNor.PlantProjectConfig.Utilities
{
	#region  ....Klasse: DefaultConfiguration
	public class DefaultConfiguration
	{
		/// <summary>
		/// Each name is used as a category Name and as its RevisionDefinitionKey; for P&amp;ID, 3D
		/// and ortho it is also the Name of the matching VersionsRevisions entry, so renaming one
		/// changes the link between them.
		/// </summary>
		public const string CategorySettingsNamePid = "P&ID Drawings";
		public const string CategorySettingsNameP3d = "3D Drawings";
		public const string CategorySettingsNameOrtho = "Ortho Drawings";
		public const string CategorySettingsNameIso = "Iso Drawings";
		public const string CategorySettingsNameSpec = "Spec Sheets";
		public const string CategorySettingsNameRelatedFiles = "Related Files";

		/// <summary>
		/// Asks LogHelper for the logger on every access instead of keeping it in a field.
		/// </summary>
		private static log4net.ILog Log
		{
			get { return LogHelper.Log(); }
		}

		/// <summary>
		/// Adds the six default categories in a fixed order: P&amp;ID, 3D, ortho, iso, spec sheets,
		/// related files. fullInMemory is passed on, so the P&amp;ID, 3D and ortho categories also
		/// carry their revision definition; fullFileName may stay null.
		/// </summary>
		public static CategorySettings CreateDefaultCategorySettings(string fullFileName = null, bool fullInMemory = false)
		{
			var categorySettings = new CategorySettings
			{
				SettingsFullFileName = fullFileName
			};

			categorySettings.AddCategory(CreateDefaultPidCategoryConfiguration(fullInMemory));
			categorySettings.AddCategory(CreateDefaultP3dCategoryConfiguration(fullInMemory));
			categorySettings.AddCategory(CreateDefaultOrthoCategoryConfiguration(fullInMemory));
			categorySettings.AddCategory(CreateDefaultIsoCategoryConfiguration(fullInMemory));
			categorySettings.AddCategory(CreateDefaultSpecCategoryConfiguration(fullInMemory));
			categorySettings.AddCategory(CreateDefaultRelatedFilesCategoryConfiguration(fullInMemory));

			return categorySettings;
		}

		/// <summary>
		/// DefaultVersionsRevisionsSettings Erstellen und in <paramref name="categorySettings"/> speichern
		/// </summary>
		public static VersionsRevisionsSettings CreateDefaultVersionsRevisionsSettings(
			string fullFileName,
			VersionsRevisionsSettings versionsRevisionsSettings,
			out CategorySettings categorySettings
			)
		{
			// Like the other factories here, this logs the exception message and rethrows with
			// throw; so callers still see the original exception and stack trace.
			try
			{
				// A null argument is replaced by a new settings object, so the helpers below
				// always receive a non-null settings instance.
				if (versionsRevisionsSettings == null)
				{
					versionsRevisionsSettings = new VersionsRevisionsSettings
					{
						SettingsFullFileName = fullFileName
					};
				}

				// SettingsColors von plantReporter holen, falls verfügbar
				SettingsColors colors = CreateDefaultVersionsRevisionsSettingsFromPlantReporterSettings(versionsRevisionsSettings);

				// SettingsColors von CategorySettings holen, falls verfügbar
				if (!CreateDefaultVersionsRevisionsSettingsFromCategoriesSettings(versionsRevisionsSettings, colors, out categorySettings))
				{
					// ...ansonsten von Void die default 3 VersionsRevisions erzeugen
					CreateDefaultVersionsRevisionsSettingsFromVoid(versionsRevisionsSettings, colors);
				}

                // Set on every successful return, whichever source filled the entries.
                versionsRevisionsSettings.IsFirstVersion = true;

                return versionsRevisionsSettings;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Adds one VersionsRevisions entry, named after the plant reporter application, and
		/// returns that application's colors when its settings file exists. Example: with no file,
		/// no entry is added and the result is new SettingsColors(settings). The returned colors
		/// are the source that the later steps clone for each of their own entries.
		/// </summary>
		public static SettingsColors CreateDefaultVersionsRevisionsSettingsFromPlantReporterSettings(VersionsRevisionsSettings settings)
		{
			SettingsColors colors = null;

			try
			{
				if (settings != null)
				{
					// The file is checked before Load, so a missing file leads to default colors
					// instead of a load attempt.
					var calcFile = PRSettings.CalcFileName;
					if (!string.IsNullOrWhiteSpace(calcFile) && System.IO.File.Exists(calcFile))
					{
						var prSettings = new PRSettings();
						// Load returns the object to use, replacing the placeholder; a null result
						// skips the entry and leads to default colors.
						prSettings = prSettings.Load(null);

						if (prSettings != null)
						{
							var revisionSettings = prSettings.RevisionSettings;

							var revisionData = revisionSettings.RevisionData;
							var versionData = revisionSettings.VersionData;

							// These colors are cloned into this entry and also returned, so the
							// later entries clone the same source.
							colors = revisionSettings.SettingsColors;

							// VersionsRevisions
							var vr = new VersionsRevisions
							{
								Name = PlantToolsResources.ApplicationPR_Name,

								RevisionDefinition = new RevDefinition
								{
									Enabled = revisionSettings.Activated,

									Version = new RevDeclaration
									{
										Automatic = versionData.VersionsAutomatic,
										AutomaticOverrideAllow = false,
										Numerical = versionData.VersionsNumerical,
										Length = versionData.VersionsLength,
										NumberingMode = versionData.VersionsNumberingMode
									},

									Revision = new RevDeclaration
									{
										Automatic = revisionData.RevisionsAutomatic,
										AutomaticOverrideAllow = false,
										Numerical = revisionData.RevisionsNumerical,
										Length = revisionData.RevisionsLength,
										NumberingMode = revisionData.RevisionsNumberingMode
									}
								},
								SettingsColors = colors != null ? colors.Clone(false) : new SettingsColors(),
								IsNewVersionsRevisions = true
							};

							// The clone gets a back-reference to the settings that will own this
							// entry.
							vr.SettingsColors.VersionsRevisionsSettings = settings;

							settings.Add(vr);
						}
					}
				}

				// Reached when settings is null, when the file is missing, when Load returned
				// null, or when the loaded revision settings have null colors.
				if (colors == null)
				{
					colors = new SettingsColors(settings);
				}

				return colors;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns true when at least one category yields a VersionsRevisions entry.
		/// categorySettings is set to null first, so the out value is defined even when settings is
		/// null.
		/// </summary>
		public static bool CreateDefaultVersionsRevisionsSettingsFromCategoriesSettings(
			VersionsRevisionsSettings settings,
			SettingsColors settingsColors,
			out CategorySettings categorySettings
		)
		{
			categorySettings = null;
			bool ret = false;

			try
			{
				if (settings != null)
				{
					// If no category settings can be loaded, the six defaults are built with
					// revision definitions in memory and saved at once.
					categorySettings = CategorySettings.Instance.Load(null, true);

					if (categorySettings == null)
					{
						categorySettings = CreateDefaultCategorySettings(null, true);

						// CloseZipFile runs in finally, so it is called even when OpenZipFile or
						// Save throws.
						try
						{
							SettingsManager.Instance.OpenZipFile();

							categorySettings.Save(false);
						}
						finally
						{
							SettingsManager.Instance.CloseZipFile();
						}
					}

					if (categorySettings != null)
					{
						bool Modified = false;

						var categories = categorySettings.Categories;

						if (categories != null && categories.Count > 0)
						{
							foreach (var category in categories)
							{
								// For each non-null entry that Add returns, the category takes the
								// out flag as RevisionDefinitionEnabled and the entry's Name as
								// RevisionDefinitionKey, and the entry gets its own clone of the
								// colors.
								VersionsRevisions vr = settings.Add(category, out bool categoryRevDefinitionEnabled);

								if (vr != null)
								{
									Modified = true;
									category.RevisionDefinitionEnabled = categoryRevDefinitionEnabled;
									category.RevisionDefinitionKey = vr.Name;

									vr.SettingsColors = settingsColors != null ? settingsColors.Clone(false) : new SettingsColors();
									vr.SettingsColors.VersionsRevisionsSettings = settings;
								}

								// ret turns true once any category yields an entry and then stays
								// true. With a null or empty list it stays false, and the caller
								// falls back to the three fixed entries.
								ret = ret || vr != null;
							}
						}

						// The changed keys and flags are written back only when at least one
						// category was updated.
						if (Modified)
						{
							try
							{
								SettingsManager.Instance.OpenZipFile();
								categorySettings.Save(false);
							}
							finally
							{
								SettingsManager.Instance.CloseZipFile();
							}

							// Clearing the manager's CategorySettings and then reading the
							// property through a discard drops the object held before this save
							// and runs the getter now rather than at the next use.
							SettingsManager.Instance.CategorySettings = null;
							_ = SettingsManager.Instance.CategorySettings;
						}
					}
				}

				return ret;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Adds the fixed P&amp;ID, 3D and ortho entries in that order, each with its own colors
		/// clone linked back to settings. settings must not be null, because Add is called on it
		/// directly.
		/// </summary>
		public static VersionsRevisionsSettings CreateDefaultVersionsRevisionsSettingsFromVoid(VersionsRevisionsSettings settings, SettingsColors settingsColors)
		{
			try
			{
				VersionsRevisions vr = CreateDefaultPidVersionsRevisionsConfiguration(settingsColors);
				vr.SettingsColors.VersionsRevisionsSettings = settings;
				settings.Add(vr);

				vr = CreateDefaultP3dVersionsRevisionsConfiguration(settingsColors);
				vr.SettingsColors.VersionsRevisionsSettings = settings;
				settings.Add(vr);

				vr = CreateDefaultOrthoVersionsRevisionsConfiguration(settingsColors);
				vr.SettingsColors.VersionsRevisionsSettings = settings;
				settings.Add(vr);

				settings.IsFirstVersion = true;

				return settings;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Gives a revision definition only for the P&amp;ID, 3D and ortho types. Example:
		/// CategoryType.Iso reaches default, CategoryTypeExists becomes false and the result is
		/// null; CategoryType.Pid returns the P&amp;ID definition.
		/// </summary>
		public static RevDefinition CreateDefaultRevisionDefinition(CategoryType categoryType)
		{
			RevDefinition revDefinition = null;

			bool CategoryTypeExists = true;

			switch (categoryType)
			{
				case CategoryType.Pid:
					revDefinition = CreateDefaultPidRevisionDefinition();
					break;

				case CategoryType.P3d:
					revDefinition = CreateDefaultP3dRevisionDefinition();
					break;

				case CategoryType.Ortho:
					revDefinition = CreateDefaultOrthoRevisionDefinition();
					break;

				case CategoryType.None:
					CategoryTypeExists = false;
					break;

				default:
					CategoryTypeExists = false;
					break;
			}

			// For a known type whose factory returned null, an empty RevDefinition is returned
			// instead of null.
			if (CategoryTypeExists && revDefinition == null)
			{
				revDefinition = new RevDefinition();
			}

			return revDefinition;
		}

		#region  ....Pid
		/// <summary>
		/// Builds the P&amp;ID category with all detail panels shown, subfolders used and a
		/// project-unique document name. The revision definition is attached only when fullInMemory
		/// is true. The key is set either way, so the category can still be matched to the P&amp;ID
		/// VersionsRevisions entry.
		/// </summary>
		public static Category CreateDefaultPidCategoryConfiguration(bool fullInMemory = false)
		{
			Category category = null;

			category = new Category
			{
				CategoryType = CategoryType.Pid,
				Name = CategorySettingsNamePid,
				ShowProperties = true,
				ShowDetails = true,
				ShowVersions = true,
				ShowWorkHistory = true,
				Enabled = true,
				PathUseSubFolders = true,
				DocNodeExpression = Category.DefaultDocNodeExpression,
				DocFileNameExpression = Category.DefaultFileNameExpression,

				ProjectUniqueDocName = true,
				IsNewCategory = true
			};

			if (fullInMemory)
			{
				category.RevisionDefinition = CreateDefaultPidRevisionDefinition();
			}

			// Starts disabled; CreateDefaultVersionsRevisionsSettingsFromCategoriesSettings may
			// later overwrite both values with what Add returns.
			category.RevisionDefinitionEnabled = false;
			category.RevisionDefinitionKey = CategorySettingsNamePid;

			return category;
		}

		/// <summary>
		/// The whole definition starts disabled. Versions use the Numerical0 mode and revisions
		/// AlphaUpperCase; both are automatic with Length 1. The 3D definition uses the same
		/// values.
		/// </summary>
		public static RevDefinition CreateDefaultPidRevisionDefinition()
		{
			return new RevDefinition
			{
				Enabled = false,
				Version = new RevDeclaration
				{
					Automatic = true,
					AutomaticOverrideAllow = false,
					Numerical = true,
					Length = 1,
					NumberingMode = RevNumberingType.Numerical0
				},

				Revision = new RevDeclaration
				{
					Automatic = true,
					AutomaticOverrideAllow = false,
					Numerical = false,
					Length = 1,
					NumberingMode = RevNumberingType.AlphaUpperCase
				}
			};
		}

		/// <summary>
		/// The colors are cloned so this entry can change its own copy; when they are null, a new
		/// SettingsColors is used. The caller sets the clone's back-reference after this returns.
		/// </summary>
		public static VersionsRevisions CreateDefaultPidVersionsRevisionsConfiguration(SettingsColors settingsColors)
		{
			try
			{
				return new VersionsRevisions
				{
					Name = CategorySettingsNamePid,
					RevisionDefinition = CreateDefaultPidRevisionDefinition(),

					// kann später von xml überschrieben werden
					SettingsColors = settingsColors != null ? settingsColors.Clone(false) : new SettingsColors(),
					IsNewVersionsRevisions = true
				};
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}

		#endregion

		#region  ....P3d
		/// <summary>
		/// Same shape as the P&amp;ID category, with CategoryType.P3d and the 3D name as both name
		/// and key.
		/// </summary>
		public static Category CreateDefaultP3dCategoryConfiguration(bool fullInMemory = false)
		{
			Category category = null;

			category = new Category
			{
				CategoryType = CategoryType.P3d,
				Name = CategorySettingsNameP3d,
				ShowProperties = true,
				ShowDetails = true,
				ShowVersions = true,
				ShowWorkHistory = true,
				Enabled = true,
				PathUseSubFolders = true,
				DocNodeExpression = Category.DefaultDocNodeExpression,
				DocFileNameExpression = Category.DefaultFileNameExpression,

				ProjectUniqueDocName = true,
				IsNewCategory = true
			};

			if (fullInMemory)
			{
				category.RevisionDefinition = CreateDefaultP3dRevisionDefinition();
			}

			category.RevisionDefinitionEnabled = false;
			category.RevisionDefinitionKey = CategorySettingsNameP3d;

			return category;
		}

		public static RevDefinition CreateDefaultP3dRevisionDefinition()
		{
			return new RevDefinition
			{
				Enabled = false,
				Version = new RevDeclaration
				{
					Automatic = true,
					AutomaticOverrideAllow = false,
					Numerical = true,
					Length = 1,
					NumberingMode = RevNumberingType.Numerical0
				},

				Revision = new RevDeclaration
				{
					Automatic = true,
					AutomaticOverrideAllow = false,
					Numerical = false,
					Length = 1,
					NumberingMode = RevNumberingType.AlphaUpperCase
				}
			};
		}

		public static VersionsRevisions CreateDefaultP3dVersionsRevisionsConfiguration(SettingsColors settingsColors)
		{
			try
			{
				return new VersionsRevisions
				{
					Name = CategorySettingsNameP3d,
					RevisionDefinition = CreateDefaultP3dRevisionDefinition(),

					// kann später von xml überschrieben werden
					SettingsColors = settingsColors != null ? settingsColors.Clone(false) : new SettingsColors(),
					IsNewVersionsRevisions = true
				};
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}
		#endregion

		#region  ....Ortho
		/// <summary>
		/// Same shape as the P&amp;ID category, with the ortho type and name.
		/// </summary>
		public static Category CreateDefaultOrthoCategoryConfiguration(bool fullInMemory = false)
		{
			Category category = null;

			category = new Category
			{
				CategoryType = CategoryType.Ortho,
				Name = CategorySettingsNameOrtho,
				ShowProperties = true,
				ShowDetails = true,
				ShowVersions = true,
				ShowWorkHistory = true,
				Enabled = true,
				PathUseSubFolders = true,
				DocNodeExpression = Category.DefaultDocNodeExpression,
				DocFileNameExpression = Category.DefaultFileNameExpression,

				ProjectUniqueDocName = true,
				IsNewCategory = true
			};

			if (fullInMemory)
			{
				category.RevisionDefinition = CreateDefaultOrthoRevisionDefinition();
			}

			category.RevisionDefinitionEnabled = false;
			category.RevisionDefinitionKey = CategorySettingsNameOrtho;

			return category;
		}

		/// <summary>
		/// Returned for CategoryType.Ortho by CreateDefaultRevisionDefinition, and used by the
		/// ortho category and entry factories.
		/// </summary>
		public static RevDefinition CreateDefaultOrthoRevisionDefinition()
		{
			return new RevDefinition
			{
				Enabled = false,
				Version = new RevDeclaration
				{
					Automatic = true,
					Numerical = true,
					Length = 1,
					NumberingMode = RevNumberingType.Numerical0
				},

				Revision = new RevDeclaration
				{
					Automatic = true,
					AutomaticOverrideAllow = false,
					Numerical = false,
					Length = 1,
					NumberingMode = RevNumberingType.AlphaUpperCase
				}
			};
		}

		public static VersionsRevisions CreateDefaultOrthoVersionsRevisionsConfiguration(SettingsColors settingsColors)
		{
			try
			{
				return new VersionsRevisions
				{
					Name = CategorySettingsNameOrtho,
					RevisionDefinition = CreateDefaultOrthoRevisionDefinition(),

					// kann später von xml überschrieben werden
					SettingsColors = settingsColors != null ? settingsColors.Clone(false) : new SettingsColors(),
					IsNewVersionsRevisions = true
				};
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				throw;
			}
		}
		#endregion

		#region  ....Iso
		/// <summary>
		/// Iso drawings get no detail panels, no subfolders, the DefaultDocExpression node
		/// expression, and no revision definition or key.
		/// </summary>
		public static Category CreateDefaultIsoCategoryConfiguration(bool fullInMemory = false)
		{
			Category category = null;

			category = new Category
			{
				CategoryType = CategoryType.Iso,
				Name = CategorySettingsNameIso,
				ShowProperties = false,
				ShowDetails = false,
				ShowVersions = false,
				ShowWorkHistory = false,
				Enabled = true,
				PathUseSubFolders = false,
				DocNodeExpression = Category.DefaultDocExpression,

				IsNewCategory = true
			};

			return category;
		}
		#endregion

		#region  ....Spec
		/// <summary>
		/// Set up like iso drawings apart from the type and the name.
		/// </summary>
		public static Category CreateDefaultSpecCategoryConfiguration(bool fullInMemory = false)
		{
			Category category = null;

			category = new Category
			{
				CategoryType = CategoryType.Spec,
				Name = CategorySettingsNameSpec,
				ShowProperties = false,
				ShowDetails = false,
				ShowVersions = false,
				ShowWorkHistory = false,
				Enabled = true,
				PathUseSubFolders = false,
				DocNodeExpression = Category.DefaultDocExpression,

				IsNewCategory = true
			};

			return category;
		}
		#endregion

		#region  ....RelatedFiles
		/// <summary>
		/// Differs from spec sheets by using subfolders and the DefaultDocExtensionExpression node
		/// expression.
		/// </summary>
		public static Category CreateDefaultRelatedFilesCategoryConfiguration(bool fullInMemory = false)
		{
			Category category = null;

			category = new Category
			{
				CategoryType = CategoryType.RelatedFiles,
				Name = CategorySettingsNameRelatedFiles,
				ShowProperties = false,
				ShowDetails = false,
				ShowVersions = false,
				ShowWorkHistory = false,
				Enabled = true,
				PathUseSubFolders = true,
				DocNodeExpression = Category.DefaultDocExtensionExpression,

				IsNewCategory = true
			};

			return category;
		}
		#endregion

	}
	#endregion

}
