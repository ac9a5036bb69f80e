/*
 * Selection-list settings read through an OLE DB connection built from a stored setting.
 * GetConnectionString parses that setting with UdlHelper and the project path variables,
 * ConnectionStringProcessed passes the result through UdlHelper.ApplySqlServerConnectTimeout, and
 * both GetSLValues and TryConnect open their connections from ConnectionStringProcessed.
 * GetSLValues builds a select query through QueryProcessor and maps each result row to an SLValue
 * by column position. Unlike the file-based settings it derives straight from ASLSettings, so it
 * carries no FileName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using FenroNor.ElriTor.Enums;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1
{
  public class UDLSLSettings : ASLSettings
  {

		private string _connectionString;
    private string _name;
    private string _valueColumnName;
    private string _descriptionColumnName;
    private DataSourceEntityType _dataSourceType = DataSourceEntityType.None;

    private static log4net.ILog Log
    {
      get { return LogHelper.Log(); }
    }
		public string ConnectionString
		{
			get { return _connectionString; }
			set { _connectionString = value; }
		}
		/// <summary>
		/// XmlIgnore keeps this derived string out of WriteXml, and it is rebuilt from
		/// ConnectionString on every read.
		/// </summary>
		[XmlIgnore]
		public string ConnectionStringProcessed
		{
			get
			{
				return UdlHelper.ApplySqlServerConnectTimeout(this.GetConnectionString());
			}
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

    public override List<SLValue> GetSLValues()
    {
      List<SLValue> values = new List<SLValue>();

      using (OleDbConnection connection = new OleDbConnection(this.ConnectionStringProcessed))
      {
        try
        {
          connection.Open();

          // Only named columns go into the query, so with no description name each row has one
          // cell and Description stays unset.
          List<string> validColumns = new List<string>();
          if (!String.IsNullOrEmpty(this.ValueColumnName))
            validColumns.Add(this.ValueColumnName);
          if (!String.IsNullOrEmpty(this.DescriptionColumnName))
            validColumns.Add(this.DescriptionColumnName);

          using (OleDbCommand command = new OleDbCommand(QueryProcessor.CreateSelectQuery(connection, this.Name, validColumns.ToArray()), connection))
          {
            using (OleDbDataReader dataReader = command.ExecuteReader())
            {
              if (dataReader != null)
              {
                DataTable dataTable = new DataTable();
                dataTable.Load(dataReader);
                foreach (DataRow row in dataTable.Rows)
                {
                  // Cells are taken by position: the first becomes Value and a second, when
                  // present, becomes Description.
                  SLValue value = new SLValue() { Value = row[0].ToString() };
                  if (row.ItemArray.Length > 1)
                  {
                    value.Description = row[1].ToString();
                  }
                  values.Add(value);
                }
              }
            }
          }
        }
        catch (System.Exception e)
        {
          // Any failure, from opening the connection to reading rows, is shown in an error dialog
          // and logged instead of thrown; the caller gets whatever rows were added before it,
          // possibly none.
          GenericDialog.ShowError(538, PlantToolsResources.ErrorText, e.Message);
          Log.Error(e.Message, e);
        }
      }
      return values;
    }

    /// <summary>
    /// Requires the object name, the value column and the stored connection setting; the connection
    /// itself is not tried here.
    /// </summary>
    public override bool IsValid()
    {
      bool result = true;
      if (String.IsNullOrEmpty(this.Name))
        result = false;
      if (String.IsNullOrEmpty(this.ValueColumnName))
        result = false;
      if (String.IsNullOrEmpty(this.ConnectionString))
        result = false;
      return result;
    }

    /// <summary>
    /// Opens and closes a connection only to test it; unlike GetSLValues it lets any exception
    /// reach the caller.
    /// </summary>
    public void TryConnect()
    {
      using (OleDbConnection connection = new OleDbConnection(this.ConnectionStringProcessed))
      {
        connection.Open();
      }
    }

    /// <summary>
    /// Parses the stored setting on each call; nothing is cached between calls.
    /// </summary>
    public string GetConnectionString()
    {
      return UdlHelper.ParseFile(_connectionString, PathVariablesUtilities.PathVariables);
    }

    public override FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings CloneAs(bool makeSaveCopy = false)
    {
      FenroNor.PlantProjectConfig.Configs.SelectionListSettings.UDLSLSettings clone = new FenroNor.PlantProjectConfig.Configs.SelectionListSettings.UDLSLSettings();
      this.AssignAs(clone, makeSaveCopy);
      return clone;
    }

    /// <summary>
    /// Copies into the parent-namespace UDLSLSettings; the stored setting is copied, not the
    /// resolved connection string.
    /// </summary>
    public override void AssignAs(FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings clone, bool makeSaveCopy = false)
    {
			(clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.UDLSLSettings).ConnectionString = this.ConnectionString.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.UDLSLSettings).Name = this.Name.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.UDLSLSettings).ValueColumnName = this.ValueColumnName.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.UDLSLSettings).DescriptionColumnName = this.DescriptionColumnName.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.UDLSLSettings).DataSourceType = this.DataSourceType;
    }
  }
}
