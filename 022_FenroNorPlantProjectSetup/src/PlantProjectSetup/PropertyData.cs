/*
 * Holds one editable property definition for a plant project's project or drawing data, keeps a
 * SaveCopy snapshot of its last applied state, and writes the differences into a Project. Callers
 * edit the fields and the IsNew, IsDeleted and OrderId state. HasChanges and IsMoved compare these
 * with SaveCopy, and ApplyChanges then picks an add, delete, re-order or attribute update. The
 * Apply methods share a ref success flag that each step may set or clear, and they check
 * additions, removals and attribute writes by reading them back. They update SaveCopy and the
 * local flags only when isLastPrj is true, so the same object can be pushed into several projects
 * in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public class PropertyData : IEquatable<PropertyData> 
    {
        /// <summary>
        /// A fresh identity per instance. Clone copies it, so the live object and a cloned snapshot
        /// share one Guid, which Compare requires to match.
        /// </summary>
        private Guid m_propertyDataGuid = Guid.NewGuid();

        /// <summary>
        /// Starts at -1. IsMoved and Compare check it against SaveCopy's value, and
        /// ApplyReArrangeProperty copies it into SaveCopy after the last project.
        /// </summary>
        private int m_orderId = -1;
        private string m_name = null;
        private string m_displayName = null;
        private string m_description = null;
        private string m_defaultValue = null;
        private Type m_propertyType = null;
        private string m_contentType = null;
        private string m_pickListName = null;
        private string m_pickListType = null;
        private bool m_isReadOnly = false;
        private bool m_isHidden = false;
        /// <summary>
        /// Makes IsMoved true even when OrderId equals SaveCopy.OrderId. ApplyReArrangeProperty
        /// clears it once the last project has been re-ordered.
        /// </summary>
        private bool m_isPreviousMoved = false;
        private string m_columnName = null;
        private bool m_isRemovable = false;
        private bool m_isNew = false;
        private bool m_isDeleted = false;
        /// <summary>
        /// Not read by Compare, GetHashCode or any Apply method here.
        /// </summary>
        private bool m_isFreshAdded = false;
        /// <summary>
        /// Snapshot of the last applied state. HasChanges, IsMoved and
        /// ApplyChangedPropertyAttributes compare against it, and the Apply methods bring it up to
        /// date after the last project.
        /// </summary>
        private PropertyData m_saveCopy = null;
        /// <summary>
        /// ParentCategoryData and ParentDataNodeCategory dereference this link, so it must be set
        /// before any Apply method or ColumnDisplayName runs.
        /// </summary>
        private PropertyDataCollection m_parentPropertyDataCollection = null;
        private PropertyMetadata m_propertyMetadata = null;
        private bool m_hasErrors = false;

        #region "Properties"

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public System.Guid PropertyDataGuid
        {
            get { return m_propertyDataGuid; }
            set { m_propertyDataGuid = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int OrderId
        {
            get { return m_orderId; }
            set { m_orderId = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Type PropertyType
        {
            get { return m_propertyType; }
            set { m_propertyType = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public System.String ContentType
        {
            get { return m_contentType; }
            set { m_contentType = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string PickListName
        {
            get { return m_pickListName; }
            set { m_pickListName = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string PickListType
        {
            get { return m_pickListType; }
            set { m_pickListType = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string ColumnName
        {
            get { return m_columnName; }
            set { m_columnName = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string ColumnDisplayName
        {
            get
            {
				// Prefixes the category unless the category is unnamed or is "General" in any
				// letter case. For example, category "Process" and name "Size" give
				// "Process\Size", while category "general" gives just "Size".
				if (!string.IsNullOrEmpty(ParentCategoryData.Name)
					&& !ParentCategoryData.Name.Equals("General", StringComparison.OrdinalIgnoreCase))
                return string.Format("{0}\\{1}", ParentCategoryData.Name, Name);
				return Name;
            }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
            set { m_isReadOnly = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsHidden
        {
            get { return m_isHidden; }
            set { m_isHidden = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsRemovable
        {
            get { return m_isRemovable; }
            set { m_isRemovable = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsNew
        {
            get { return m_isNew; }
            set { m_isNew = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsDeleted
        {
            get { return m_isDeleted; }
            set { m_isDeleted = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsMoved
        {
            get
            {
                // Without a snapshot nothing counts as moved. Otherwise the property is moved when
                // its OrderId differs from the snapshot or IsPreviousMoved is set, except that new
                // or deleted properties never report a move.
                if (SaveCopy != null)
                {
                    if (OrderId != SaveCopy.OrderId || IsPreviousMoved)
                    {
	                    if (!IsNew && !IsDeleted)
	                        return true;
	                }
                }
                return false;
            }
        }       
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsFreshAdded
        {
            get { return m_isFreshAdded; }
            set { m_isFreshAdded = value; }
        }        
        public PropertyData SaveCopy
        {
            get { return m_saveCopy; }
            set { m_saveCopy = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            get
            {
                // This is an exclusive-or of IsNew and IsDeleted: exactly one flag set means there
                // is something to add or delete. Both set cancel out, because a property added and
                // deleted before applying has nothing to do.
                bool has = (!this.IsNew || !this.IsDeleted) && (this.IsNew || this.IsDeleted);
                // When the flags do not decide, != runs Compare against the snapshot. With no
                // snapshot, a property with equal flags reports no changes.
                if (!has && this.SaveCopy != null)
	                has = (this != this.SaveCopy);
                return has;
            }
        }
        public bool HasErrors
        {
            get { return m_hasErrors; }
            set { m_hasErrors = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public PropertyDataCollection ParentPropertyDataCollection
        {
            get { return m_parentPropertyDataCollection; }
            set { m_parentPropertyDataCollection = value; }
        }        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public DataNodeCategory ParentDataNodeCategory
        {
            get { return ParentCategoryData.ParentDataNodeCategory; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public CategoryData ParentCategoryData
        {
            get { return ParentPropertyDataCollection.ParentCategoryData; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public PropertyMetadata PropertyMetadata
        {
            get { return m_propertyMetadata; }
            set { m_propertyMetadata = value; }
        }
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsPreviousMoved
        {
            get { return m_isPreviousMoved; }
            set { m_isPreviousMoved = value; }
        }

        #endregion

        #region "Functions"

        /// <summary>
        /// Copies the definition fields, OrderId and the Guid, but not IsNew, IsDeleted,
        /// IsPreviousMoved, IsFreshAdded, HasErrors, SaveCopy, the parent collection or the
        /// metadata. A clone of an object whose IsNew, IsDeleted and IsPreviousMoved are all false
        /// therefore equals its source under Compare.
        /// </summary>
        public PropertyData Clone()
        {
            PropertyData result = new PropertyData();
            result.Name = this.Name;
            result.DisplayName = this.DisplayName;
            result.Description = this.Description;
            result.ContentType = this.ContentType;
            result.DefaultValue = this.DefaultValue;            
            result.PropertyType = this.PropertyType;
            result.PickListName = this.PickListName;
            result.PickListType = this.PickListType;
            result.IsRemovable = this.IsRemovable;            
            result.IsReadOnly = this.IsReadOnly;
            result.IsHidden = this.IsHidden;
            result.ColumnName = this.ColumnName;
            result.OrderId = this.OrderId;            
            result.PropertyDataGuid = this.PropertyDataGuid;
            return result;
        }

        /// <summary>
        /// Creates the property in the project or drawing property set of prj when it is not there
        /// yet, then writes its column attributes. changesApplied carries the caller's value in and
        /// only ends true when every step succeeded.
        /// </summary>
        public void ApplyNewProperty(Project prj, bool isLastPrj, ref bool changesApplied)
        {
            PropertyMetadata propMetadata = null;
            // Project and drawing properties use separate metadata lookups and add calls. A
            // category of neither kind skips the lookup and leaves changesApplied as passed.
            if (this.ParentDataNodeCategory.IsProjectCategory)
            {
                propMetadata = prj.GetProjectPropertyMetadata(this.ParentCategoryData.Name, this.Name);
                // If the property already exists, changesApplied is left as the caller passed it,
                // so the attribute step below still runs when that value was true.
                if (propMetadata == null)
                {
                    ProjectProperty prop = new ProjectProperty(this.ParentCategoryData.Name, this.Name, this.DisplayName, this.Description);
                    // The add result replaces the incoming flag. The lookup that follows confirms
                    // the property really exists before the flag is trusted.
                    changesApplied = prj.AddProjectProperty(prop);
                    if (changesApplied)
                    {
                        propMetadata = prj.GetProjectPropertyMetadata(this.ParentCategoryData.Name, this.Name);
                        if (propMetadata == null)
                            changesApplied = false;
                    }
                }
            }
            else if (this.ParentDataNodeCategory.IsDrawingCategory)
            {
                propMetadata = prj.GetDrawingPropertyMetadata(this.ParentCategoryData.Name, this.Name);
                if (propMetadata == null)
                {
                    DrawingProperty prop = new DrawingProperty(this.ParentCategoryData.Name, this.Name, this.DisplayName, this.Description);
                    changesApplied = prj.AddDrawingProperty(prop);
                    if (changesApplied)
                    {
                        propMetadata = prj.GetDrawingPropertyMetadata(this.ParentCategoryData.Name, this.Name);
                        if (propMetadata == null)
                            changesApplied = false;
                    }
                }
            }
            // This runs while IsNew is still true, so ApplyChangedPropertyAttributes treats the
            // property as freshly created and writes every attribute instead of only the changed
            // ones.
            if (changesApplied)
                ApplyChangedPropertyAttributes(prj, isLastPrj, ref changesApplied);
                            
            // Local state changes only for the last project, so IsNew stays set while earlier
            // projects in a batch are processed.
            if (changesApplied && isLastPrj)
            {
                this.PropertyMetadata = propMetadata;
                this.IsNew = false;
            }
        }

        /// <summary>
        /// Removes the property from prj if its metadata is found, then looks it up again to
        /// confirm it is gone. If it is already absent, changesApplied is left unchanged.
        /// </summary>
        public void ApplyDeleteProperty(Project prj, bool isLastPrj, ref bool changesApplied)
        {
            PropertyMetadata propMetadata = null;
            if (this.ParentDataNodeCategory.IsProjectCategory)
            {
                propMetadata = prj.GetProjectPropertyMetadata(this.ParentCategoryData.Name, this.Name);
                if (propMetadata != null)
                {
                    // The metadata is cast with as, so a lookup result of another type reaches the
                    // remove call as null.
                    changesApplied = prj.RemoveProjectProperty(propMetadata as ProjectProperty);
                    if (changesApplied)
                    {
                        propMetadata = prj.GetProjectPropertyMetadata(this.ParentCategoryData.Name, this.Name);
                        if (propMetadata != null)
                            changesApplied = false;
                    }
                }
            }
            else if (this.ParentDataNodeCategory.IsDrawingCategory)
            {
                propMetadata = prj.GetDrawingPropertyMetadata(this.ParentCategoryData.Name, this.Name);
                if (propMetadata != null)
                {
                    changesApplied = prj.RemoveDrawingProperty(propMetadata as DrawingProperty);
                    if (changesApplied)
                    {
                        propMetadata = prj.GetDrawingPropertyMetadata(this.ParentCategoryData.Name, this.Name);
                        if (propMetadata != null)
                            changesApplied = false;
                    }
                }
            }

            // Setting IsNew while IsDeleted is still true gives the new-and-deleted pair that
            // HasChanges and Compare treat as nothing to apply.
            if (changesApplied && isLastPrj)
            {
                this.PropertyMetadata = null;
                this.IsNew = true;
            }
        }

        /// <summary>
        /// Re-orders a property by deleting it and adding it again. Beforehand, it stores every
        /// row's current value of its column in valueSave under the column name, as a map from
        /// RowId to value.
        /// </summary>
        public void ApplyReArrangeProperty(Project prj, bool isLastPrj, ref bool changesApplied, Dictionary<string,object> valueSave)
        {
            // saving values of this previous property
            string tableName = null;
            // Project properties live in the "PnPProject" table and drawing properties in
            // "PnPDrawings". For any other category nothing is saved, deleted or added.
            if (this.ParentDataNodeCategory.IsProjectCategory)
            {
                tableName = "PnPProject";
            }
            else if (this.ParentDataNodeCategory.IsDrawingCategory)
            {
                tableName = "PnPDrawings";
            }

            if (!string.IsNullOrEmpty(tableName))
            {
                var values = new Dictionary<int, object>();
                // Select with no arguments yields every row, so each row's RowId gets an entry.
                foreach (PnPRow row in prj.DataLinksManager.GetPnPDatabase().Tables[tableName].Select())
                {
                    object value = null;
                    try
                    {
                        value = row[this.ColumnName];
                    }
                    catch (Exception)
                    {
                        // Ignore any columns that may not exist
                    }
                    // A row whose column could not be read still gets an entry, with a null value.
                    values[row.RowId] = value;
                }
               
                // An existing entry for the same column name is replaced, not merged.
                valueSave[this.ColumnName] = values;

                // The delete must come first. On the last project it sets IsNew, and the following
                // add then rebuilds the column and writes all attributes before clearing IsNew
                // again. If the delete fails, the property still exists, so the add leaves
                // changesApplied false.
                this.ApplyDeleteProperty(prj, isLastPrj, ref changesApplied);
                this.ApplyNewProperty(prj, isLastPrj, ref changesApplied);
            }

            // Syncing OrderId into the snapshot and clearing IsPreviousMoved makes IsMoved false,
            // so a later ApplyChanges will not re-order again.
            if (changesApplied && isLastPrj && this.SaveCopy != null)
            {
                this.SaveCopy.OrderId = this.OrderId;
                this.IsPreviousMoved = false;
            }
        }

        /// <summary>
        /// Writes one column attribute. If the table throws a PnPException, it re-runs category and
        /// property creation with isLastPrj false, so the local flags and SaveCopy stay untouched.
        /// The attribute is not written again here; the caller's read-back decides success.
        /// </summary>
        private void ApplyChangedPropertyAttributesSet(Project prj, PnPTable projectTable, String columnName, String attributeName, String value)
        {
            try
            {
                projectTable.SetColumnAttribute(columnName, attributeName, value);
            }
            catch (PnPException)
            {
                bool isLastPrj = false;
                bool changesApplied = false;
                this.ParentCategoryData.ApplyNewCategory(prj, isLastPrj, ref changesApplied);
                this.ApplyNewProperty(prj, isLastPrj, ref changesApplied);
            }
        }

        /// <summary>
        /// Writes column attributes that differ from SaveCopy, or all of them for a newly created
        /// property. Each write is read back, and any mismatch clears changesApplied. Returns the
        /// names of the attributes written, or null when none were.
        /// </summary>
        public List<string> ApplyChangedPropertyAttributes(Project prj, bool isLastPrj, ref bool changesApplied)
        {
            string tableName = null;
            List<string> applyPropNames = new List<string>();
            // A property flagged both new and deleted is not treated as a new creation.
            bool isNewCreate = (this.IsNew && !this.IsDeleted); 

            if (this.ParentDataNodeCategory.IsProjectCategory)
            {
                tableName = "PnPProject";
            }
            else if (this.ParentDataNodeCategory.IsDrawingCategory)
            {
                tableName = "PnPDrawings";
            }

            // With no known table, changesApplied keeps the caller's value and the method returns
            // null.
            if (!string.IsNullOrEmpty(tableName))
            {
                // This overwrites the caller's value, so the result reflects only the attribute
                // writes below.
                changesApplied = true;
                PnPDatabase db = prj.DataLinksManager.GetPnPDatabase();
                PnPTable projectTable = db.Tables[tableName];
                // The column is only rebuilt for a newly created property or when the type differs
                // from the saved copy; this reads SaveCopy without a null check, so a saved copy
                // must exist before attributes are applied.
                if (isNewCreate || this.PropertyType != this.SaveCopy.PropertyType)
                {
                    PnPColumn projectColumn = projectTable.Columns[this.ColumnName];
                    // The column is replaced only if it is new or its live type really differs. A
                    // type change that the table already has does not cause a rebuild.
                    if (isNewCreate || projectColumn.ColumnType != this.PropertyType)
                    {
                        projectTable.Columns.Remove(projectColumn);
                        // String columns get the database's default string length; other types
                        // pass -1.
                        PnPColumn newProjectColumn = new PnPColumn(this.ColumnName, this.PropertyType, (this.PropertyType == typeof(String)) ? PnPDatabase.DefaultStringValueLength : -1);
                        projectTable.Columns.Add(newProjectColumn);
                        // true.ToString() gives "True", and the read-back compares that exact
                        // text.
                        this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "ISNEWCREATION", true.ToString());
                        if (projectTable.GetColumnAttribute(this.ColumnName, "ISNEWCREATION") == true.ToString())
                            applyPropNames.Add("ISNEWCREATION");
                        else
                            changesApplied = false;
                    }
                }
                // Each attribute block follows the same pattern: write if new or different from
                // SaveCopy, read back, then record the name or clear changesApplied. A null
                // DisplayName only passes if the read-back also returns null.
                if (isNewCreate || this.DisplayName != this.SaveCopy.DisplayName)
                {
                    this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "DISPLAYNAME", this.DisplayName);
                    if (projectTable.GetColumnAttribute(this.ColumnName, "DISPLAYNAME") == this.DisplayName)
                        applyPropNames.Add("DISPLAYNAME");
                    else
                        changesApplied = false;
                }
                if (isNewCreate || this.Description != this.SaveCopy.Description)
                {
                    this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "DESCRIPTION", this.Description);
                    if (projectTable.GetColumnAttribute(this.ColumnName, "DESCRIPTION") == this.Description)
                        applyPropNames.Add("DESCRIPTION");
                    else
                        changesApplied = false;
                }
                if (isNewCreate || this.ContentType != this.SaveCopy.ContentType)
                {
                    this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "TYPE", this.ContentType);
                    if (projectTable.GetColumnAttribute(this.ColumnName, "TYPE") == this.ContentType)
                        applyPropNames.Add("TYPE");
                    else
                        changesApplied = false;
                }
                if (isNewCreate || this.DefaultValue != this.SaveCopy.DefaultValue)
                {
                    this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "VALUE", this.DefaultValue);
                    if (projectTable.GetColumnAttribute(this.ColumnName, "VALUE") == this.DefaultValue)
                        applyPropNames.Add("VALUE");
                    else
                        changesApplied = false;
                }
                if (isNewCreate || this.IsRemovable != this.SaveCopy.IsRemovable)
                {
                    this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "ISREMOVABLE", this.IsRemovable.ToString());

                    // Boolean attributes are parsed back with false as the fallback. An unreadable
                    // value therefore passes only when the property's own flag is false.
                    if (StringUtils.StringToBool(projectTable.GetColumnAttribute(this.ColumnName, "ISREMOVABLE"), false) == this.IsRemovable)
                        applyPropNames.Add("ISREMOVABLE");
                    else
                        changesApplied = false;
                }
                if (isNewCreate || this.IsReadOnly != this.SaveCopy.IsReadOnly)
                {
                    this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "ISREADONLY", this.IsReadOnly.ToString());

                    if (StringUtils.StringToBool(projectTable.GetColumnAttribute(this.ColumnName, "ISREADONLY"), false) == this.IsReadOnly)
                        applyPropNames.Add("ISREADONLY");
                    else
                        changesApplied = false;
                }
                if (isNewCreate || this.IsHidden != this.SaveCopy.IsHidden)
                {
                    this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "ISHIDDEN", this.IsHidden.ToString());

                    if (StringUtils.StringToBool(projectTable.GetColumnAttribute(this.ColumnName, "ISHIDDEN"), false) == this.IsHidden)
                        applyPropNames.Add("ISHIDDEN");
                    else
                        changesApplied = false;
                }
                if (isNewCreate || this.PickListName != this.SaveCopy.PickListName)
                {
                    this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "PICKLISTNAME", this.PickListName);
                    if (projectTable.GetColumnAttribute(this.ColumnName, "PICKLISTNAME") == this.PickListName)
                        applyPropNames.Add("PICKLISTNAME");
                    else
                        changesApplied = false;
                }
                if (isNewCreate || this.PickListType != this.SaveCopy.PickListType)
                {
                    this.ApplyChangedPropertyAttributesSet(prj, projectTable, this.ColumnName, "PICKLISTTYPE", this.PickListType);
                    if (projectTable.GetColumnAttribute(this.ColumnName, "PICKLISTTYPE") == this.PickListType)
                        applyPropNames.Add("PICKLISTTYPE");
                    else
                        changesApplied = false;
                }
                // Changes are committed only when every attempted write verified and at least one
                // was made.
                if (changesApplied && applyPropNames.Count > 0)
                    db.AcceptChanges();
            }

            // Copies the applied attribute fields, Name and ColumnName into the snapshot, but not
            // OrderId or the Guid. Re-ordering keeps its own sync in ApplyReArrangeProperty.
            if (changesApplied && isLastPrj)
            {
				this.SaveCopy.PropertyType = this.PropertyType;
				this.SaveCopy.DisplayName = this.DisplayName;
				this.SaveCopy.Description = this.Description;
				this.SaveCopy.ContentType = this.ContentType;
				this.SaveCopy.DefaultValue = this.DefaultValue;
				this.SaveCopy.IsRemovable = this.IsRemovable;
				this.SaveCopy.IsReadOnly = this.IsReadOnly;
				this.SaveCopy.IsHidden = this.IsHidden;
				this.SaveCopy.PickListName = this.PickListName;
				this.SaveCopy.PickListType = this.PickListType;
				this.SaveCopy.Name = this.Name;
				this.SaveCopy.ColumnName = this.ColumnName;
            }
            return (applyPropNames.Count > 0) ? applyPropNames : null;
        }

        /// <summary>
        /// Runs whichever apply steps the flags call for against one project. Each step gets its
        /// own flag starting at true, and the result is true if at least one step that ran left its
        /// flag true. prjDbChanges accumulates that result across calls.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string,object> valueSave)
        {
            bool changesApplied = false;
            // A property that is both new and deleted reaches none of the first three branches, so
            // it is never written to the project.
            if (this.HasChanges)
            {
                if (this.IsNew && !this.IsDeleted)
                {
                    bool currentChangesApplied = true;
                    this.ApplyNewProperty(prj, isLastPrj, ref currentChangesApplied);
                    changesApplied |= currentChangesApplied; 
                }
                // The flags are read again after the previous step. On the last project, clearing
                // IsNew in ApplyNewProperty can therefore let the re-order branch run in the same
                // call.
                if (this.IsMoved && !this.IsNew && !this.IsDeleted)
                {
                    bool currentChangesApplied = true;
                    this.ApplyReArrangeProperty(prj, isLastPrj, ref currentChangesApplied, valueSave);
                    changesApplied |= currentChangesApplied; 
                }
                if (this.IsDeleted && !this.IsNew)
                {
                    bool currentChangesApplied = true;
                    this.ApplyDeleteProperty(prj, isLastPrj, ref currentChangesApplied);
                    changesApplied |= currentChangesApplied; 
                }
                // HasChanges is evaluated again here, so an attribute update runs only if the
                // snapshot still differs after the earlier steps and the property is neither new,
                // deleted nor moved.
                if (this.HasChanges && !this.IsNew && !this.IsDeleted && !this.IsMoved)
				{
					bool currentChangesApplied = true;
					this.ApplyChangedPropertyAttributes(prj, isLastPrj, ref currentChangesApplied);
                    changesApplied |= currentChangesApplied; 
                }
                prjDbChanges |= changesApplied;
            }
            return changesApplied;
        }

        public void ResetChanges()
        {
        }

        #endregion

        #region "Overrides"

        /// <summary>
        /// For example "PropertyData &lt;guid 'Size'&gt;", with the Guid in its default format.
        /// </summary>
        public override string ToString()
        {
            return "PropertyData <" + this.PropertyDataGuid.ToString() + " '" + this.Name.ToString() + "'>";
        }

        /// <summary>
        /// Compares every definition field, OrderId, IsPreviousMoved and the Guid, ignoring
        /// IsFreshAdded, HasErrors, SaveCopy, the parent collection and the metadata. The flag
        /// clause reads only this object's flags. If IsNew equals IsDeleted, the other object's
        /// flags are ignored; otherwise both flags must match. So a.Compare(b) and b.Compare(a) can
        /// differ.
        /// </summary>
        public bool Compare(PropertyData second)
        {
            // fine for determining if there are changes to apply - "IsNew && IsDeleted" is regarded as no changes
            return ((object)second != null && this.PropertyDataGuid == second.PropertyDataGuid && this.Name == second.Name && this.DisplayName == second.DisplayName && this.Description == second.Description
                && this.PropertyType == second.PropertyType && this.ContentType == second.ContentType && this.DefaultValue == second.DefaultValue
                && this.PickListName == second.PickListName && this.PickListType == second.PickListType
                && this.IsRemovable == second.IsRemovable && this.IsReadOnly == second.IsReadOnly && this.IsHidden == second.IsHidden
                && this.ColumnName == second.ColumnName && this.OrderId == second.OrderId && this.IsPreviousMoved == second.IsPreviousMoved
                && (this.IsNew == this.IsDeleted || (this.IsDeleted == second.IsDeleted && this.IsNew == second.IsNew)));
        }

        /// <summary>
        /// Hides object.Equals(object, object) for calls made through PropertyData. Two nulls are
        /// equal, and one null is unequal.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            // Both arguments are cast directly, so a non-null argument of another type throws
            // InvalidCastException.
            return ((PropertyData)first).Compare((PropertyData)second);
        }
        public bool Equals(PropertyData second)
        {
            if ((object)second == null)
                return false;
            return this.Compare(second);
        }
        /// <summary>
        /// Unlike the static overload, an argument of another type returns false instead of
        /// throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return second is PropertyData ? this.Compare((PropertyData)second) : false;
        }

        /// <summary>
        /// The casts to object route the null checks in Equals through reference comparison. This
        /// keeps the operator from calling itself.
        /// </summary>
        public static bool operator ==(PropertyData first, PropertyData second)
        {
            return PropertyData.Equals((object)first, (object)second);
        }

        public static bool operator !=(PropertyData first, PropertyData second)
        {
            return !PropertyData.Equals((object)first, (object)second);
        }

        /// <summary>
        /// Hashes only fields that Compare always requires to be equal, so objects that compare
        /// equal hash alike. The hash changes whenever one of these fields is edited.
        /// </summary>
        public override int GetHashCode()
        {
            // The unchecked wrapper covers only this constant. The multiplications below run in
            // the project's default overflow context.
            int hash = unchecked(7 * 3);
            hash = hash ^ this.PropertyDataGuid.GetHashCode();
            // * binds tighter than ^, so each step is (hash * 3) ^ fieldHash, and null fields
            // contribute 0.
            hash = hash * 3 ^ (this.Name != null ? this.Name.GetHashCode() : 0);
            hash = hash * 3 ^ (this.DisplayName != null ? this.DisplayName.GetHashCode() : 0);
            hash = hash * 3 ^ (this.Description != null ? this.Description.GetHashCode() : 0);
			hash = hash * 3 ^ ((this.PropertyType != null) ? this.PropertyType.GetHashCode() : 0);
            hash = hash * 3 ^ ((this.ContentType != null) ? this.ContentType.GetHashCode() : 0);
			hash = hash * 3 ^ ((this.DefaultValue != null) ? this.DefaultValue.GetHashCode() : 0);
			hash = hash * 3 ^ ((this.PickListName != null) ? this.PickListName.GetHashCode() : 0);
			hash = hash * 3 ^ ((this.PickListType != null) ? this.PickListType.GetHashCode() : 0);
			hash = hash * 3 ^ this.IsRemovable.GetHashCode();
			hash = hash * 3 ^ this.IsReadOnly.GetHashCode();
			hash = hash * 3 ^ this.IsHidden.GetHashCode();
            hash = hash * 3 ^ (this.ColumnName != null ? this.ColumnName.GetHashCode() : 0);
            hash = hash * 3 ^ this.OrderId.GetHashCode();
            return hash;
        }

        #endregion
    }
}
