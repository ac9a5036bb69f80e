/*
 * Selection-list settings read from a table or view in an SQLite database file. GetSLValues builds
 * the list of columns to read, asks DataHandlerSQLite, opened on the resolved file name, for those
 * columns of the named object and maps each returned row to an SLValue by column name.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Data.OleDb;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using FenroNor.ElriTor.Enums;


namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1
{
  public partial class SQLiteSLSettings : FileSLSettings
  {
    private string _name;
    private string _valueColumnName;
    private string _descriptionColumnName;
    private DataSourceEntityType _dataSourceType = DataSourceEntityType.None;
    private static log4net.ILog Log
    {
      get { return LogHelper.Log(); }
    }
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }
    public string ValueColumnName
    {
      get { return _valueColumnName; }
      set { _valueColumnName = value; }
    }
    public string DescriptionColumnName
    {
      get { return _descriptionColumnName; }
      set { _descriptionColumnName = value; }
    }
    public DataSourceEntityType DataSourceType
    {
      get { return _dataSourceType; }
      set { _dataSourceType = value; }
    }
    /// <summary>
    /// Reads the value column (and the description column, when one is named) of the table or
    /// view from the database file, one SLValue per row.
    /// </summary>
    public override List<SLValue> GetSLValues()
    {
      List<SLValue> slValues = new List<SLValue>();
      // The value column always comes first, even when its name is empty; an empty name is
      // rejected only by IsValid.
      List<string> columnNames = new List<string> { ValueColumnName };
      // The description column is added only when named, so a list of two names later means a
      // description is read.
      if (!String.IsNullOrEmpty(DescriptionColumnName))
        columnNames.Add(DescriptionColumnName);

      System.Data.DataTable table = new FenroNor.PlantProjectConfig.DataHandler.DataHandlerSQLite(FileNameProcessed).GetValues(Name, columnNames);
      // A null table gives an empty list rather than an exception.
      if (table != null)
      {
        foreach (System.Data.DataRow row in table.Rows)
        {
          // Cells are read by name, so column order in the returned table does not matter: with
          // ValueColumnName "Tag" and DescriptionColumnName "Desc", a row Tag=P-101, Desc=Pump
          // gives Value P-101 and Description Pump.
          SLValue value = new SLValue { Value = row[ValueColumnName].ToString() };
          if (columnNames.Count > 1)
            value.Description = row[DescriptionColumnName].ToString();
          slValues.Add(value);
        }
      }
      return slValues;
    }


    /// <summary>
    /// Needs a table or view name and a value column; the file name and description column are not
    /// checked here.
    /// </summary>
    public override bool IsValid()
    {
      bool result = true;
      if (String.IsNullOrEmpty(this.Name))
        result = false;
      if (String.IsNullOrEmpty(this.ValueColumnName))
        result = false;
      return result;
    }

    public override FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings CloneAs(bool makeSaveCopy = false)
    {
      FenroNor.PlantProjectConfig.Configs.SelectionListSettings.SQLiteSLSettings clone = new FenroNor.PlantProjectConfig.Configs.SelectionListSettings.SQLiteSLSettings();
      this.AssignAs(clone, makeSaveCopy);
      return clone;
    }

    /// <summary>
    /// Copies into the parent-namespace SQLiteSLSettings, DataSourceType included; a clone of
    /// another type makes the as cast null and the first assignment throws NullReferenceException.
    /// </summary>
    public override void AssignAs(FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings clone, bool makeSaveCopy = false)
    {
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.SQLiteSLSettings).FileName = this.FileName.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.SQLiteSLSettings).Name = this.Name.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.SQLiteSLSettings).ValueColumnName = this.ValueColumnName.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.SQLiteSLSettings).DescriptionColumnName = this.DescriptionColumnName.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.SQLiteSLSettings).DataSourceType = this.DataSourceType;
    }
  }
}
