/*
 * Loads lookup values from a named pick list of the current project, reached through the
 * Autodesk.ProcessPower project API for the part chosen by ProjectType. XmlSerializer fills the
 * column fields through ColumnsFromXml and ColumnOrderFromXml. Code reads them through Columns and
 * ColumnOrder, which fall back to a fixed Value/Description list and drop duplicates. GetValues
 * turns each pick list item into a row of string columns ordered by ColumnOrder. MakeSaveCopy
 * stores a Clone that HasChanges and HasBaseDefinitionChanges compare against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.LookUpConfig;
/// <summary>
/// Value and description column names both default to "Value", and PickListType defaults to
/// "Regular".
/// </summary>
[Serializable]
public class ProjectDataSLSettings : ASLSettings
{
    private ProjectDataSLSettings _saveCopy = null;

    /// <summary>
    /// Gets or sets project type -> <see cref="EPnPartName"/>
    /// </summary>
    private string _projectType;

    /// <summary>
    /// Gets or sets project pick list name.
    /// </summary>
    private string _pickListName;

    /// <summary>
    /// Gets or sets pick list type -> <see cref="PnPicklistTypeEnum"/>
    /// </summary>
    private string _pickListType = "Regular";
    private List<string> _columnOrder = null;
    private List<string> _columns = null;

    /// <summary>
    /// The Excel column where the Value is stored.
    /// </summary>
    private string _valueColumnName = "Value";
    /// <summary>
    /// GetValues fills cells by the literal names "Value" and "Description", so these two names
    /// only decide which columns are forced into the shown set.
    /// </summary>
    private string _descriptionColumnName = "Value";

    /// <summary>
    /// Fallback for Columns and ColumnOrder and the list returned by GetTableColumnNames; while a
    /// field is null, the getters hand out this same instance.
    /// </summary>
    readonly List<string> _baseColumnsList = new List<string> { "Value", "Description" };
    /// <summary>
    /// <see cref="IsValid"/>
    /// </summary>
    private readonly bool _hasErrors;
    #region Properties
    /// <summary>
    /// Gets or sets project type -> <see cref="EPnPartName"/>
    /// </summary>
    public string ProjectType { get => _projectType; set => _projectType = value; }
    /// <summary>
    /// Gets or sets project pick list name.
    /// </summary>
    public string PickListName { get => _pickListName; set => _pickListName = value; }
    /// <summary>
    /// Gets or sets pick list type -> <see cref="PnPicklistTypeEnum"/>
    /// </summary>
    public string PickListType { get => _pickListType; set => _pickListType = value; }

    /// <summary>
    /// Gets or sets the name of the Excel column where the Value is stored.
    /// </summary>
    public string ValueColumnName
    {
        get { return _valueColumnName; }
        set { _valueColumnName = value; }
    }

    public override string GetValueColumnName()
    {
        return ValueColumnName;
    }

    /// <summary>
    /// Gets or sets the name of the Excel column where the description is stored.
    /// </summary>
    public string DescriptionColumnName
    {
        get { return _descriptionColumnName; }
        set { _descriptionColumnName = value; }
    }

    public override string GetDescriptionColumnName()
    {
        return DescriptionColumnName;
    }

    /// <summary>
    ///  Gets or sets the list of the columns that will be displayed for LookUpPicker
    /// </summary>
    [XmlArray("ColumnsForDisplay"), XmlArrayItem("ColumnName")]
    public List<string> ColumnsFromXml
    {
        // Raw field access for the serializer, with no default and no de-duplication, so it
        // returns null until a value is assigned or Columns is read.
        get { return _columns; }
        set { _columns = value; }
    }

    /// <summary>
    ///  Gets or sets the list of the columns that will be displayed for LookUpPicker
    /// </summary>
    [XmlIgnore]
    public List<string> Columns
    {
        get
        {
            // A null field is replaced by the base list. Otherwise each read replaces the field
            // with a de-duplicated copy, so every read returns a new list except the one that
            // assigns the base list. Example: a stored [Value, Value, Size] reads as [Value,
            // Size].
            if (_columns == null)
            {
                _columns = _baseColumnsList;
            }
            else
            {
                _columns = _columns.Distinct().ToList();
            }
            return _columns;
        }   
        set
        {
            // The assigned list is copied after de-duplication, so later edits to the caller's
            // list do not affect this instance.
            if (value != null )
            {
                _columns = value.Distinct().ToList();
            }
            else
            {
                _columns = null;
            }
            
        } 
    }

    public override List<string> GetColumnsForDisplay()
    {
        return Columns;
    }

    public override void SetColumnsForDisplay(List<string> columns)
    {
        Columns = columns;
    }

    /// <summary>
    /// Gets or sets the orders of columns to be displayed for LookUpPicker
    /// </summary>
    [XmlArray("ColumnsOrder"), XmlArrayItem("ColumnName")]
    public List<string> ColumnOrderFromXml
    {
        get { return _columnOrder; }
        set { _columnOrder = value; }
    }

    /// <summary>
    /// Gets or sets the orders of columns to be displayed for LookUpPicker
    /// </summary>
    [XmlIgnore]
    public List<string> ColumnOrder
    {
        // Same default and de-duplication rules as Columns, applied to the order list.
        get
        {
            if (_columnOrder == null)
            {
                _columnOrder = _baseColumnsList;
            }
            else
            {
                _columnOrder = _columnOrder.Distinct().ToList();
            }
            return _columnOrder;
        }
        set
        {
            if (value != null)
            {
                _columnOrder = value.Distinct().ToList();
            }
            else
            {
                _columnOrder = null;
            }

        }
    }

    public override List<string> GetColumnsOrder()
    {
        return ColumnOrder;
    }

    public override void SetColumnsOrder(List<string> columnOrder)
    {
        ColumnOrder = columnOrder;
    }
    #endregion
    #region Methods
    #region Accessible Methods

    /// <summary>
    /// Gets constant list 
    /// </summary>
    /// <returns></returns>
    public List<string> GetTableColumnNames()
    {
        // Returns the field itself, not a copy.
        return _baseColumnsList;
    }

    /// <summary>
    /// Throws ArgumentNullException if ProjectType, PickListName or PickListType is empty. Only
    /// "PnId" and "Piping" select a project part; any other type, or a null project from the
    /// lookup, returns null. If the pick list is not in the project, the result has columns but no
    /// rows.
    /// </summary>
    public override DataTable GetValues()
    {
        DataTable result = null;

        if (string.IsNullOrEmpty(ProjectType))
        {
            throw new ArgumentNullException(nameof(ProjectType));
        }

        if (string.IsNullOrEmpty(PickListName))
        {
            throw new ArgumentNullException(nameof(PickListName));
        }

        if (string.IsNullOrEmpty(PickListType))
        {
            throw new ArgumentNullException(nameof(PickListType));
        }

        Project project = null;

        switch (_projectType)
        {
            case "PnId":
                project = AcPlant.Project.ProjectUtils.GetCurrentProjectPnIdPart();
                break;
            case "Piping":
                project = AcPlant.Project.ProjectUtils.GetCurrentProjectPipingPart();
                break;
        }

        if (project != null)
        {
            // Works on a copy of Columns, so adding the value and description names here leaves
            // the stored selection unchanged.
            List<string> columnsNew = new List<string>(Columns);
            List<string> columsToShow = new();
            if (!columnsNew.Contains(ValueColumnName))
            {
                columnsNew.Add(ValueColumnName);
            }
            if (!columnsNew.Contains(DescriptionColumnName))
            {
                columnsNew.Add(DescriptionColumnName);
            }

            result = new DataTable();
            foreach (string column in ColumnOrder)
            {
                // The second check makes sure each column is added only once. Example: ColumnOrder
                // [Description, Value, Size] with Columns [Value] and both names "Value" gives the
                // single column Value.
                if (columnsNew.Contains(column) && !columsToShow.Contains(column))
                {
                    result.Columns.Add(column, typeof(string));
                    columsToShow.Add(column);
                }
            }

            var dbPRoject = project.DataLinksManager.GetPnPDatabase().Tables["PnPProject"];
            PnPPicklistCollection picklists = project.Picklists;

            if (!string.IsNullOrEmpty(PickListName) && picklists.Contains(PickListName))
            {
                foreach (PnPPicklistItem pnPicklistItem in picklists[PickListName])
                {
                    string value = pnPicklistItem.Value;
                    // An item with an empty description uses its value as the description, and the
                    // branches below fill an empty Value cell from the description.
                    string description = string.IsNullOrEmpty(pnPicklistItem.Description) ? pnPicklistItem.Value : pnPicklistItem.Description;
                    List<object> items = new List<object>();

                    foreach (string column in columsToShow)
                    {
                        // Any column other than "Value" or "Description" gets DBNull.Value, so
                        // only those two carry data.
                        if (column == "Value")
                        {
                            if (string.IsNullOrEmpty(value))
                            {
                                items.Add(description); ;
                            }
                            else
                            {
                                items.Add(value);
                            }
                        }
                        else if (column == "Description")
                        {
                            if (string.IsNullOrEmpty(description))
                            {
                                items.Add(value);
                            }
                            else
                            {
                                items.Add(description);
                            }
                        }
                        else
                        {
                            items.Add(DBNull.Value);
                        }
                    }

                    result.NewRow();
                    result.Rows.Add(items.ToArray());
                }
            }
        }
        return result;
    }

    public override bool HasChanges()
    {
        // Calls the instance Equals override, which returns false for a null snapshot, so
        // HasChanges is true until MakeSaveCopy runs.
        return !this.Equals(_saveCopy);
    }

    public override bool HasErrors()
    {
        return _hasErrors;
    }

    public override bool HasBaseDefinitionChanges()
    {
        return !CompareBaseDefition(_saveCopy);
    }

    /// <summary>
    /// sets the source copy to current values in instance.
    /// </summary>
    public void MakeSaveCopy()
    {
        _saveCopy = Clone();
    }

    /// <inheritdoc/>
    public override bool IsValid()
    {
        // PickListType is not checked. Columns and ColumnOrder are read through getters that
        // substitute the base list for null, so those checks fail only for an explicitly empty
        // list.
        bool valid = true;
        if (valid && string.IsNullOrEmpty(ValueColumnName))
        {
            valid = false;
        }

        if (valid && string.IsNullOrEmpty(DescriptionColumnName))
        {
            valid = false;
        }

        if (valid && string.IsNullOrEmpty(Name))
        {
            valid = false;
        }

        if (valid && string.IsNullOrEmpty(ProjectType))
        {
            valid = false;
        }

        if (valid && string.IsNullOrEmpty(PickListName))
        {
            valid = false;
        }

        if (valid)
        {
            if (Columns == null || Columns.Count <= 0)
            {
                valid = false;
            }
        }

        if (valid)
        {
            if (ColumnOrder == null || ColumnOrder.Count <= 0)
            {
                valid = false;
            }
        }
        if (valid && UiSettings == null)
        {
            valid = false;
        }
        return valid;
    }

    /// <summary>
    /// Returns a blank instance when IsValid fails. Otherwise the new lists pass through the
    /// Columns and ColumnOrder setters, which copy them again, and UiSettings goes through its own
    /// Copy method.
    /// </summary>
    public ProjectDataSLSettings Clone()
    {
        if (!IsValid())
        {
            return new ProjectDataSLSettings();
        }
        return new ProjectDataSLSettings
        {
            ASLSettingsGuid = this.ASLSettingsGuid,
            Name = this.Name,
            ProjectType = this.ProjectType,
            PickListName = this.PickListName,
            PickListType = this.PickListType,
            DescriptionColumnName = this.DescriptionColumnName,
            ValueColumnName = this.ValueColumnName,
            Columns = new(Columns),
            ColumnOrder = new(ColumnOrder),
            UiSettings = this.UiSettings.Copy()
        };
    }

    /// <summary>
    /// Compares the pick list source and the column fields, skipping ASLSettingsGuid, Name and
    /// UiSettings. A null argument gives false, so HasBaseDefinitionChanges is true before
    /// MakeSaveCopy.
    /// </summary>
    public bool CompareBaseDefition(ProjectDataSLSettings second)
    {
        if (second is null)
        {
            return false;
        }
        return this.ProjectType == second.ProjectType &&
               this.PickListName == second.PickListName &&
               this.PickListType == second.PickListType &&
               this.DescriptionColumnName == second.DescriptionColumnName &&
               this.ValueColumnName == second.ValueColumnName &&
               this.Columns.SequenceEqual(second.Columns) &&
               this.ColumnOrder.SequenceEqual(second.ColumnOrder);
    }
    /// <summary>
    /// Full comparison behind ==, != and both Equals. Lists are compared element by element through
    /// their getters, so a null field and an explicit [Value, Description] compare equal.
    /// </summary>
    public bool Compare(ProjectDataSLSettings second)
    {
        if (second is null)
        {
            return false;
        }
        return this.ASLSettingsGuid == second.ASLSettingsGuid &&
            this.Name == second.Name &&
            this.ProjectType == second.ProjectType &&
            this.PickListName == second.PickListName &&
            this.PickListType == second.PickListType &&
            this.DescriptionColumnName == second.DescriptionColumnName &&
            this.ValueColumnName == second.ValueColumnName &&
            this.UiSettings == second.UiSettings &&
            this.Columns.SequenceEqual(second.Columns) &&
            this.ColumnOrder.SequenceEqual(second.ColumnOrder);
    }
    #endregion Methods
    #region Operators and Equals and GetHashCode
    /// <summary>
    /// Two nulls are equal and one null is not. Otherwise both arguments are cast to
    /// ProjectDataSLSettings, so an argument of another type throws InvalidCastException.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        if (first is null && second is null)
        {
            return true;
        }
        if (first is null)
        {
            return false;
        }
        if (second is null)
        {
            return false;
        }

        return ((ProjectDataSLSettings)first).Compare((ProjectDataSLSettings)second);
    }
    /// <summary>
    /// Returns false for null or for another type instead of casting.
    /// </summary>
    public override bool Equals(object second)
    {
        if (second is null)
        {
            return false;
        }
        return second is ProjectDataSLSettings && this.Compare((ProjectDataSLSettings)second);
    }

    public static bool operator ==(ProjectDataSLSettings first, ProjectDataSLSettings second)
    {
        return Equals(first, second);
    }
    public static bool operator !=(ProjectDataSLSettings first, ProjectDataSLSettings second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    /// Uses the same scheme seeded with 7, multiplying by 3 and XOR-ing, over the pick list fields.
    /// Columns and ColumnOrder are read through their getters, each of which may replace the stored
    /// list.
    /// </summary>
    public override int GetHashCode()
    {
        //Return a hash that reflects the comparable properties.
        unchecked
        {
            int hash = 7;
            hash = (hash * 3) ^ ASLSettingsGuid.GetHashCode();
            hash = (hash * 3) ^ Name.GetHashCode();
            hash = (hash * 3) ^ ProjectType.GetHashCode();
            hash = (hash * 3) ^ PickListName.GetHashCode();
            hash = (hash * 3) ^ PickListType.GetHashCode();
            hash = (hash * 3) ^ DescriptionColumnName.GetHashCode();
            hash = (hash * 3) ^ ValueColumnName.GetHashCode();
            hash = (hash * 3) ^ Columns.GetHashCode();
            hash = (hash * 3) ^ ColumnOrder.GetHashCode();
            hash = (hash * 3) ^ UiSettings.GetHashCode();
            return hash;
        }
    }
    #endregion Operators and Equals and GetHashCode
    #endregion
}
