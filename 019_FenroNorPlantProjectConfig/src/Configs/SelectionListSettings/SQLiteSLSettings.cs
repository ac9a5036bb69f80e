/*
 * Describes a selection list read from a table or view in a SQLite database file, and converts the
 * rows into SLValue items. GetSLValues hands the resolved file name, Name and the requested column
 * names to DataHandlerSQLite, then reads each returned row by column name. SaveCopy, HasChanges,
 * Clone, AssignFrom, Compare and CalcHashCode follow the same snapshot-and-compare pattern as
 * ExcelSLSettings. They cover the file name, Name, both column names and DataSourceType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using System.Data.SQLite;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
  public class SQLiteSLSettings : FileSLSettings
  {
    #region Log
    private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }
    #endregion

        /// <summary>
        /// A public parameterless constructor lets XmlSerializer and Clone create instances.
        /// </summary>
        public SQLiteSLSettings() 
    {
    }

    #region Properties

    /// <summary>
    /// Name of the data source table or view
    /// </summary>
    [XmlAttribute]
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// tells if the data source is a DB table or a view
    /// </summary>
    [XmlAttribute]
    public DataSourceEntityType DataSourceType
    {
      get { return _dataSourceType; }
      set { _dataSourceType = value; }
    }

    /// <summary>
    /// Name of the data source Value column
    /// </summary>
    public string ValueColumnName
    {
      get { return _valueColumnName; }
      set { _valueColumnName = value; }
    }

    /// <summary>
    /// Name of the data source Description column, should be empty when no whished
    /// description
    /// </summary>
    public string DescriptionColumnName
    {
      // GetSLValues adds this column to the request only when it is set, but IsValid reports an
      // error when it is empty.
      get { return _descriptionColumnName; }
      set { _descriptionColumnName = value; }
    }

    #endregion

    #region ASLSettings implementation

    /// <summary>
    /// Reads the value column (and the description column, when one is named) of the table or
    /// view from the database file, one SLValue per row.
    /// </summary>
    public override List<SLValue> GetSLValues()
    {
      List<SLValue> slValues = new List<SLValue>();
      // The value column always comes first in the request, even when empty; the description is
      // appended only when named. Example: "Code" and "Text" ask for ["Code", "Text"], while an
      // empty description asks for ["Code"] and leaves Description unset.
      List<string> columnNames = new List<string> { ValueColumnName };
      if (!String.IsNullOrEmpty(DescriptionColumnName))
        columnNames.Add(DescriptionColumnName);

      System.Data.DataTable table = new FenroNor.PlantProjectConfig.DataHandler.DataHandlerSQLite(FileNameProcessed).GetValues(Name, columnNames);
      // A null table gives an empty list rather than an exception.
      if (table != null)
      {
        foreach (System.Data.DataRow row in table.Rows)
        {
          SLValue value = new SLValue { Value = row[ValueColumnName].ToString() };
          // A count above one means a description column was requested, so its cell is read by
          // name.
          if (columnNames.Count > 1)
            value.Description = row[DescriptionColumnName].ToString();
          slValues.Add(value);
        }
      }
      return slValues;
    }

    /// <summary>
    /// Same as the Excel settings: FileNameInternal is added to the list, which is created when
    /// null, and the method returns true only when a name was added.
    /// </summary>
    public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    {
      bool settingFilesAdded = false;
      if (!String.IsNullOrEmpty(FileNameInternal))
      {
        if (additionalSettingFiles == null)
          additionalSettingFiles = new List<string>();
        additionalSettingFiles.Add(FileNameInternal);
        settingFilesAdded = true;
      }
      return settingFilesAdded;
    }

    #endregion

    #region ASLSettings Members

    [XmlIgnore]
    public SQLiteSLSettings SaveCopy
    {
      get { return _saveCopy; }
      set { _saveCopy = value; }
    }

    public override bool HasChanges()
    {
      // Compares against the snapshot from MakeSaveCopy; AreTablesMissing always answers false
      // here, so only the comparison can report changes.
      bool hasChanges = (this != SaveCopy);

      if (!hasChanges)
        hasChanges = AreTablesMissing();

      return hasChanges;
    }

    public override bool AreTablesMissing()
    {
      return false;
    }

    public override void MakeSaveCopy()
    {
      // The snapshot is a Clone, whose own SaveCopy is left null by AssignFrom.
      this.SaveCopy = this.Clone(true) as SQLiteSLSettings;
    }

    public override bool IsValid()
    {
      bool valid = true;

      // All four checks run, so every missing setting is reported at once. Unlike ExcelSLSettings,
      // the description column is required here.
      if (!File.Exists(this.FileNameInternal))
      {
        this.AddError(String.Format(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_FileDoesNotExist, FileNameInternal, FileName));
        valid = false;
      }

      if (String.IsNullOrEmpty(this.Name))
      {
        this.AddError(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_TableOrViewNameNotSet);
        valid = false;
      }

      if (String.IsNullOrEmpty(this.ValueColumnName))
      {
        this.AddError(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_ValueColumnNameNotSet);
        valid = false;
      }

      if (String.IsNullOrEmpty(this.DescriptionColumnName))
      {
        this.AddError(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_DescriptionColumnNameNotSet);
        valid = false;
      }

      return valid;
    }

    public override ASLSettings Clone(bool makeSaveCopy = false)
    {
      SQLiteSLSettings retSettings = new SQLiteSLSettings();
      retSettings.AssignFrom(this, makeSaveCopy);
      return retSettings;
    }

    public override void AssignFrom(ASLSettings source, bool makeSaveCopy = false)
    {
      SQLiteSLSettings slSettings = source as SQLiteSLSettings;
      // The FileName setter refreshes FileNameInternal as well. The source is cast with as and has
      // to be a SQLiteSLSettings.
      FileName = slSettings.FileName.StringCopy();
      Name = slSettings.Name.StringCopy();
      ValueColumnName = slSettings.ValueColumnName.StringCopy();
      DescriptionColumnName = slSettings.DescriptionColumnName.StringCopy();
      DataSourceType = slSettings.DataSourceType;
    }

    public override void AssignFrom(V1.ASLSettings source, bool makeSaveCopy = false)
    {
      // Carries settings from the V1 SQLite class into this one, field by field.
      V1.SQLiteSLSettings slSettings = source as V1.SQLiteSLSettings;
      FileName = slSettings.FileName.StringCopy();
      Name = slSettings.Name.StringCopy();
      ValueColumnName = slSettings.ValueColumnName.StringCopy();
      DescriptionColumnName = slSettings.DescriptionColumnName.StringCopy();
      DataSourceType = slSettings.DataSourceType;
    }

    public override bool Compare(ASLSettings second)
    {
      // Null or another runtime type is never equal. Otherwise the four strings and the enum must
      // all match; strings are compared by value.
      if (ReferenceEquals(second, null))
        return false;

      if (GetType() != second.GetType())
        return false;

      SQLiteSLSettings firstSLSettings = this;
      SQLiteSLSettings secondSLSettings = second as SQLiteSLSettings;

      if (!ReferenceEquals(firstSLSettings, null))
      {
        if (firstSLSettings.FileName != secondSLSettings.FileName ||
            firstSLSettings.Name != secondSLSettings.Name ||
            firstSLSettings.ValueColumnName != secondSLSettings.ValueColumnName ||
            firstSLSettings.DescriptionColumnName != secondSLSettings.DescriptionColumnName ||
            firstSLSettings.DataSourceType != secondSLSettings.DataSourceType)
          return false;
      }

      return true;
    }

    public override int CalcHashCode()
    {
      int hash = 7;
      SQLiteSLSettings slSettings = this;

      // Same multiply-by-3-and-XOR chain as ExcelSLSettings, ending with the enum's hash. With
      // every string null the chain reaches 1701 before that final XOR.
      return ((((hash * 3 ^
        ((slSettings.FileName != null) ? slSettings.FileName.GetHashCode() : 0)) * 3 ^
        ((slSettings.Name != null) ? slSettings.Name.GetHashCode() : 0)) * 3 ^
        ((slSettings.ValueColumnName != null) ? slSettings.ValueColumnName.GetHashCode() : 0)) * 3 ^
        ((slSettings.DescriptionColumnName != null) ? slSettings.DescriptionColumnName.GetHashCode() : 0)) * 3 ^
        slSettings.DataSourceType.GetHashCode();
    }
    #endregion

    #region Data Members
    /// <summary>
    /// Unlike the Excel settings, these strings start as null. Compare and CalcHashCode handle
    /// null, and IsValid reports it as not set.
    /// </summary>
    private string _name;
    private DataSourceEntityType _dataSourceType = DataSourceEntityType.Table;
        private string _valueColumnName;
        private string _descriptionColumnName;
        private SQLiteSLSettings _saveCopy;
        #endregion
    }
}
