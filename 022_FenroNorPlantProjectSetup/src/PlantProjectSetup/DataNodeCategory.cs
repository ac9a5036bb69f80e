/*
 * Reads a project's or drawing's categories and their properties from the Plant project the first
 * time CategoryData is asked for. It keeps them until ResetChanges discards them.
 * CategoryTableName decides which metadata set is read and which database table supplies the
 * column types. Each loaded category and property gets a SaveCopy clone as its baseline. The
 * change check, the error check and ApplyChanges all go through the loaded collection, and they
 * report false when nothing was loaded.
 */
using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// A node of project or drawing properties: its categories and their properties, read from the
    /// project part (CurrentProject) when the page first asks for them, and written back by
    /// ApplyChanges.
    /// </summary>
    public class DataNodeCategory : DataNodeTree
    {
        /// <summary>
        /// Fetched from LogHelper on each use; nothing is cached here.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        private CategoryDataCollection _categoryData;
        private bool _isEnabled = true;

        /// <summary>
        /// The match is exact. Any other table name, null included, takes the drawing branch in
        /// LoadCategories and ColumnType.
        /// </summary>
        public bool IsProjectCategory => CategoryTableName == "PnPProjectCategories";

        public bool IsDrawingCategory => CategoryTableName == "PnPDrawingCategories";

        /// <summary>The categories the page shows (set by the page).</summary>
        public CategoryDataCollection Categories { get; set; }

        /// <summary>The categories of the project part, read on first use.</summary>
        public CategoryDataCollection CategoryData
        {
            get
            {
                // Loads on first read, and again after ResetChanges has set the field to null.
                if (_categoryData == null)
                {
                    _categoryData = LoadCategories();
                }
                return _categoryData;
            }
        }

        private CategoryDataCollection LoadCategories()
        {
            var categories = new CategoryDataCollection { ParentDataNodeCategory = this };
            Project prj = CurrentProject;
            // With no project, the empty collection is still cached by the getter. A project set
            // later is not read until ResetChanges runs.
            if (prj == null)
            {
                return categories;
            }

            var names = new List<KeyValuePair<string, string>>();
            if (IsProjectCategory)
            {
                prj.GetProjectCategoryMetadata().ForEach(c => names.Add(new KeyValuePair<string, string>(c.Name, c.DisplayName)));
            }
            else
            {
                prj.GetDrawingCategoryMetadata().ForEach(c => names.Add(new KeyValuePair<string, string>(c.Name, c.DisplayName)));
            }

            foreach (KeyValuePair<string, string> name in names)
            {
                // OrderId is the count before Add, giving 0, 1, 2 in metadata order. "General" in
                // any letter case is the one category that is not removable, and DisplayName falls
                // back to the name.
                var category = new CategoryData
                {
                    Name = name.Key,
                    DisplayName = name.Value ?? name.Key,
                    OrderId = categories.Count,
                    IsRemovable = !name.Key.Equals("General", StringComparison.OrdinalIgnoreCase)
                };
                categories.Add(category);
                // The clone is taken after Add, so it already has its parent set and serves as the
                // unchanged baseline.
                category.SaveCopy = category.Clone();

                // The cast gives both branches of the conditional a common type.
                IEnumerable<PropertyMetadata> properties = IsProjectCategory
                    ? (IEnumerable<PropertyMetadata>)prj.GetProjectPropertyMetadata(name.Key)
                    : prj.GetDrawingPropertyMetadata(name.Key);
                foreach (PropertyMetadata metadata in properties)
                {
                    // Removable categories get a column name from GetCategoryFieldName(category,
                    // property). General uses the bare property name, and that same name is used
                    // to look up the column type.
                    var property = new PropertyData
                    {
                        Name = metadata.Name,
                        DisplayName = metadata.DisplayName ?? metadata.Name,
                        Description = metadata.Description,
                        ColumnName = category.IsRemovable ? CategorizedPropertyValue.GetCategoryFieldName(name.Key, metadata.Name) : metadata.Name,
                        PropertyType = ColumnType(prj, category.IsRemovable ? CategorizedPropertyValue.GetCategoryFieldName(name.Key, metadata.Name) : metadata.Name),
                        ContentType = "PnPStringType",
                        OrderId = category.Properties.Count,
                        IsRemovable = true,
                        PropertyMetadata = metadata
                    };
                    category.Properties.Add(property);
                    property.SaveCopy = property.Clone();
                }
            }
            return categories;
        }

        /// <summary>The type of the column of the project's or drawings' table (string when it can't be read).</summary>
        private Type ColumnType(Project prj, string columnName)
        {
            try
            {
                // The table is PnPProject for project categories and PnPDrawings otherwise. Any
                // exception falls back to string and is logged at debug level.
                var table = prj.DataLinksManager.GetPnPDatabase().Tables[IsProjectCategory ? "PnPProject" : "PnPDrawings"];
                // A missing table or column also gives string.
                return table?.Columns[columnName]?.ColumnType ?? typeof(string);
            }
            catch (Exception ex)
            {
                Log.Debug($"[ColumnType] {columnName}: {ex.Message}");
                return typeof(string);
            }
        }

        /// <summary>
        /// If the categories were never loaded, the node counts as unchanged and error-free.
        /// </summary>
        public override bool IsChanged() => _categoryData != null && _categoryData.HasChanges;

        public override bool ContainsErrors() => _categoryData != null && _categoryData.HasErrors;

        public override bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            if (_categoryData == null || prj == null)
            {
                return false;
            }
            return _categoryData.ApplyChanges(prj, isLastPrj, ref prjDbChanges, valueSave);
        }

        /// <summary>Drops the edits; the categories are read from the project again when next shown.</summary>
        public override void ResetChanges()
        {
            // Both references are dropped, so the page rebuilds from a fresh read of the project.
            _categoryData = null;
            Categories = null;
        }

        public override bool GetIsEnabled() => _isEnabled;

        public override void SetIsEnabled(bool value) => _isEnabled = value;
    }
}
