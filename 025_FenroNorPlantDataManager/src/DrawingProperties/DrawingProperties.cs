/*
 * Decides why a drawing property must be read-only, wraps pending edits for one drawing, and shows
 * the modal properties dialog. DrawingPropertyRules.ForDrawing reads the project manager settings
 * and the drawing's category configuration once. GetReadOnlyReason then classifies each property
 * against those cached name sets. DrawingPropertiesDialog.Show groups the paired properties, takes
 * each read-only reason from the optional provider, and overlays pending values from the optional
 * DrawingPropertyEditor. It also restores and saves the window placement through the registry. The
 * editor forwards every call to the changes manager together with its fixed drawing GUID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantToolsCommon;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PluginUtils.PropertiesPalette;
using System.Security.Principal;
using FenroNor.PlantToolResources.Resources;
using FenroNor.DataCacheLibrary;
using System.Collections.ObjectModel;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PETSettings;
using Category = FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category;

namespace FenroNor.PlantDataManager.DrawingProperties
{
    public sealed class DrawingPropertyRules
    {
        /// <summary>
        /// Qualified names of the drawing properties that the project manager settings point to,
        /// compared case-insensitively.
        /// </summary>
        private readonly HashSet<string> _projectManagerManagedNames;
        /// <summary>
        /// Column or qualified names that the category's document file name expression refers to.
        /// The set is empty when no category or no matching configuration is found.
        /// </summary>
        private readonly HashSet<string> _fileNameExpressionColumns;

        private static ILog Log { get { return LogHelper.Log(); } }

        private DrawingPropertyRules(
            HashSet<string> fileNameExpressionColumns,
            HashSet<string> projectManagerManagedNames)
        {
            _fileNameExpressionColumns = fileNameExpressionColumns;
            _projectManagerManagedNames = projectManagerManagedNames;
        }

        /// <summary>
        /// Builds both name sets once per drawing, so GetReadOnlyReason can run for every property
        /// without reading settings again. The category name is read from the drawing first because
        /// it selects which file name expression applies.
        /// </summary>
        public static DrawingPropertyRules ForDrawing(CategorizedProperties drawingProperties)
        {
            HashSet<string> projectManagerManagedNames = GetProjectManagerManagedNames();
            string categoryName = ReadCategoryName(drawingProperties);
            HashSet<string> fileNameExpressionColumns = GetFileNameExpressionColumns(categoryName);
            return new DrawingPropertyRules(fileNameExpressionColumns, projectManagerManagedNames);
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. For example, a property whose
        /// column is Title and that is also listed in the project manager settings returns
        /// DrawingTitle, not ManagedByProjectManager. Reordering the checks changes the reason the
        /// dialog shows.
        /// </summary>
        public ReadOnlyReason GetReadOnlyReason(CategorizedProperty property)
        {
            if (property == null)
            {
                return ReadOnlyReason.None;
            }

            // A property already flagged read-only as a system property keeps that reason ahead of
            // every later check.
            if (property.ReadOnly && property.ReadOnlyReason == ReadOnlyReason.SystemProperty)
            {
                return ReadOnlyReason.SystemProperty;
            }

            // The Title and file name expression checks use the column name after
            // SolvePropertyNameInconsistency, while the managed-name check uses the qualified
            // name.
            string normalizedColumnName = PropertyUtils.SolvePropertyNameInconsistency(property.ColumnName);
            if (string.Equals(normalizedColumnName, "Title", StringComparison.OrdinalIgnoreCase))
            {
                return ReadOnlyReason.DrawingTitle;
            }

            // Every property in the PlantTools category counts as managed by the project manager,
            // whatever its name.
            if (_projectManagerManagedNames.Contains(property.QualifiedName) ||
                string.Equals(property.Category, "PlantTools", StringComparison.OrdinalIgnoreCase))
            {
                return ReadOnlyReason.ManagedByProjectManager;
            }

            // The expression may refer to either form of the name, so both forms are tested.
            if (_fileNameExpressionColumns.Contains(normalizedColumnName) ||
                _fileNameExpressionColumns.Contains(property.QualifiedName))
            {
                return ReadOnlyReason.FileNameExpression;
            }

            // Properties that are not visible to the user for the PnPDrawings class are reported
            // as system properties.
            if (!PropertyUtils.IsCategorizedPropertyVisibleToUser("PnPDrawings", property.Category, property.Name))
            {
                return ReadOnlyReason.SystemProperty;
            }

            // Any remaining property that is read-only by its own flag gets the FileNameExpression
            // reason; editable ones get None.
            return property.ReadOnly ? ReadOnlyReason.FileNameExpression : ReadOnlyReason.None;
        }

        /// <summary>
        /// Collects the four configured property names and skips blank ones. Missing settings give
        /// an empty set; an exception is logged and leaves the set as far as it got.
        /// </summary>
        private static HashSet<string> GetProjectManagerManagedNames()
        {
            var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                ProjectManagerSettings settings = SettingsManager.Instance?.PETSettings?.ProjectManagerSettings;
                if (settings == null)
                {
                    return result;
                }

                // The category property itself is included, so the value that selects the file
                // name expression is locked here too.
                AddIfNotEmpty(result, settings.DrawingPropertyCategory);
                AddIfNotEmpty(result, settings.DrawingPropertVersion);
                AddIfNotEmpty(result, settings.DrawingPropertyRevision);
                AddIfNotEmpty(result, settings.DrawingPropertyNodeDisplay);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// Finds the configured category that matches the drawing's category and collects the names
        /// its DocFileNameExpression refers to. A blank category name returns an empty set at once.
        /// Failures are logged and leave the set empty or partly filled.
        /// </summary>
        private static HashSet<string> GetFileNameExpressionColumns(string categoryName)
        {
            var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(categoryName))
            {
                return result;
            }

            try
            {
                Category category = FindConfigCategory(categoryName);
                if (category == null)
                {
                    return result;
                }

                // The evaluator extracts the referenced property names from the expression; a null
                // result is treated as no names.
                List<string> columnNames = CalculatedExpressionEvaluator.GetCategorizedPropertiesInExpression(
                    category.DocFileNameExpression);
                if (columnNames == null)
                {
                    return result;
                }

                foreach (string columnName in columnNames)
                {
                    AddIfNotEmpty(result, columnName);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }

            return result;
        }

        /// <summary>
        /// Linear, case-insensitive search by name that returns the first match. The
        /// null-conditional access means null entries in the list never match.
        /// </summary>
        private static Category FindConfigCategory(string categoryName)
        {
            List<Category> configuredCategories = CategorySettings.Instance?.Categories;
            if (configuredCategories == null)
            {
                return null;
            }

            foreach (Category category in configuredCategories)
            {
                if (string.Equals(category?.Name, categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return category;
                }
            }

            return null;
        }

        /// <summary>
        /// The DrawingPropertyCategory setting names which drawing property holds the category;
        /// this finds that property by qualified name and returns its trimmed value. For example, a
        /// value of " Piping " gives "Piping". A blank setting, no matching property or a blank
        /// value gives null.
        /// </summary>
        private static string ReadCategoryName(CategorizedProperties drawingProperties)
        {
            if (drawingProperties == null)
            {
                return null;
            }

            try
            {
                string explicitProperty = SettingsManager.Instance?.PETSettings?.ProjectManagerSettings?.DrawingPropertyCategory;
                if (string.IsNullOrWhiteSpace(explicitProperty))
                {
                    return null;
                }

                foreach (CategorizedProperty property in drawingProperties.GetProperties())
                {
                    if (string.Equals(property.QualifiedName, explicitProperty, StringComparison.OrdinalIgnoreCase))
                    {
                        string value = drawingProperties.GetPropertyValue(property);
                        return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }

            return null;
        }

        /// <summary>
        /// Values are trimmed before insertion, so " Rev " and "rev" become one entry in these
        /// case-insensitive sets.
        /// </summary>
        private static void AddIfNotEmpty(HashSet<string> set, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                set.Add(value.Trim());
            }
        }
    }

    /// <summary>
    /// Binds one drawing GUID to the changes manager, so callers pass only a column name. It keeps
    /// no state beyond the three references set in the constructor.
    /// </summary>
    public sealed class DrawingPropertyEditor
    {
        private readonly IProjectPartChangesManager _changesManager;
        private readonly string _drawingGuid;
        private readonly Func<ChangeStatus, Color> _statusColorProvider;

        public DrawingPropertyEditor(
            IProjectPartChangesManager changesManager,
            string drawingGuid,
            Func<ChangeStatus, Color> statusColorProvider)
        {
            // All three arguments are required; a null throws at construction rather than at first
            // use.
            _changesManager = changesManager ?? throw new ArgumentNullException(nameof(changesManager));
            _drawingGuid = drawingGuid ?? throw new ArgumentNullException(nameof(drawingGuid));
            _statusColorProvider = statusColorProvider ?? throw new ArgumentNullException(nameof(statusColorProvider));
        }

        /// <summary>
        /// Returns false when no change is pending. A pending null comes back as an empty string
        /// with true, which is distinct from the false returned when nothing is pending.
        /// </summary>
        public bool TryGetPendingValue(string columnName, out string pendingValue)
        {
            pendingValue = null;
            if (!_changesManager.TryGetDrawingPropertyPendingValue(_drawingGuid, columnName, out object value))
            {
                return false;
            }

            pendingValue = value?.ToString() ?? string.Empty;
            return true;
        }

        public ChangeStatus GetChangeStatus(string columnName)
        {
            return _changesManager.GetDrawingPropertyChangeStatus(_drawingGuid, columnName);
        }

        /// <summary>
        /// The colour mapping comes from the caller, not from the changes manager.
        /// </summary>
        public Color GetStatusColor(ChangeStatus status)
        {
            return _statusColorProvider(status);
        }

        public string GetTooltipText(string columnName)
        {
            return _changesManager.GetDrawingPropertyTooltipText(_drawingGuid, columnName);
        }

        public void SetValue(string columnName, string newValue)
        {
            _changesManager.SetDrawingPropertyData(_drawingGuid, columnName, newValue);
        }

        public void Revert(string columnName)
        {
            _changesManager.RevertDrawingPropertyData(_drawingGuid, columnName);
        }
    }

    /// <summary>
    /// Shows the drawing properties dialog and persists its window placement.
    /// </summary>
    internal static class DrawingPropertiesDialog
    {
        private const string CategorizedPropertiesFormRegAlias = "CategorizedPropertiesForm";

        /// <summary>
        /// Builds the group and property items from entProp and shows the form modally, so this
        /// call blocks until the dialog closes. When readOnlyReasonProvider is null, each
        /// property's own ReadOnlyReason is used.
        /// </summary>
        internal static void Show(
            CategorizedProperties entProp,
            Func<CategorizedProperty, ReadOnlyReason> readOnlyReasonProvider = null,
            DrawingPropertyEditor propertyEditor = null,
            EventHandler onPendingChangesChanged = null,
            bool readOnly = false)
        {
            var dialog = new CategorizedPropertiesForm
            {
                Text = PlantToolsResources.PropertiesFormTitle,
                StartPosition = FormStartPosition.Manual,
                PropertyEditor = propertyEditor,
                ReadOnly = readOnly
            };
            if (onPendingChangesChanged != null)
            {
                // Subscribed before the form is shown so that edits made inside the dialog reach
                // the caller.
                dialog.PendingChangesChanged += onPendingChangesChanged;
            }
            // Restore the saved placement; center the form when none is stored.
            if (!RegistrySettings.LoadFormSettings(
                    PlantToolsResources.ApplicationPDM_Name,
                    CategorizedPropertiesFormRegAlias,
                    dialog,
                    "Software\\FenroNor\\PlantTools\\"))
            {
                // The start position is set to Manual first so that a loaded placement is kept;
                // CenterScreen replaces it only when nothing was loaded.
                dialog.StartPosition = FormStartPosition.CenterScreen;
            }
            Collection<CategorizedPropertiesForm.GroupItem> groups = new Collection<CategorizedPropertiesForm.GroupItem>();
            // Each pair maps a category key to one property. Groups are matched by key name with a
            // linear search, so the first key seen for a name supplies that group's display name
            // and tag.
            foreach (var one in entProp.GetPairedProperties())
            {
                CategorizedPropertiesForm.GroupItem foundGroup = null;
                foreach (CategorizedPropertiesForm.GroupItem oneGroup in groups)
                {
                    if (oneGroup.Name == one.Key.Name)
                    {
                        foundGroup = oneGroup;
                        break;
                    }
                }
                if (foundGroup == null)
                {
                    foundGroup = new CategorizedPropertiesForm.GroupItem
                    {
                        Tag = one.Key,
                        DisplayName = one.Key.DisplayName,
                        Name = one.Key.Name
                    };
                    groups.Add(foundGroup);
                }

                // ReadOnly also follows the property's own flag, so a provider that returns None
                // cannot make a read-only property editable.
                ReadOnlyReason reason = readOnlyReasonProvider != null
                    ? readOnlyReasonProvider(one.Value)
                    : one.Value.ReadOnlyReason;
                var prop = new CategorizedPropertiesForm.PropertyItem
                {
                    Name = one.Value.DisplayName,
                    Value = entProp.GetPropertyValue(one.Value),
                    Tag = one.Value,
                    Description = one.Value.Description,
                    ReadOnly = reason != ReadOnlyReason.None || one.Value.ReadOnly,
                    ColumnName = one.Value.ColumnName,
                    ReadOnlyReason = reason,
                    IsPickList = one.Value.IsPickList,
                    PickListName = one.Value.PickListName
                };

                // ProjectValue keeps the stored value before a pending value replaces Value. For
                // example, stored "A" with pending "B" gives ProjectValue "A" and Value "B".
                prop.ProjectValue = prop.Value;
                if (propertyEditor != null && propertyEditor.TryGetPendingValue(one.Value.ColumnName, out string pendingValue))
                {
                    prop.Value = pendingValue;
                }
                foundGroup.Items.Add(prop);
            }

            // Attached before ShowDialog, so the placement is saved whichever way the form is
            // closed.
            dialog.FormClosing += OnCategorizedForm_FormClosing;
            dialog.Groups = groups;
            dialog.ShowDialog();
        }

        // Persist the window placement on close.
        private static void OnCategorizedForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Uses the same alias and registry path as the load, which keeps the save and the
            // restore in step.
            if (sender is Form frm)
            {
                RegistrySettings.SaveFormSettings(
                    PlantToolsResources.ApplicationPDM_Name,
                    CategorizedPropertiesFormRegAlias,
                    frm,
                    "Software\\FenroNor\\PlantTools\\");
            }
        }
    }
}
