/*
 * Selection-list settings read from one sheet of a spreadsheet file. GetSLValues checks the
 * resolved file, loads the sheet through ExcelDataSource into a DataTable and turns each row into
 * an SLValue, taking Value and Description from two chosen columns. Those columns are found by
 * header name when the sheet has a header row, and through AANotation otherwise.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using System.Data;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1
{
  public class ExcelSLSettings : FileSLSettings
  {

		private string _sheetName = string.Empty;
		private bool _hasHeaderRow;
		private string _dataColumnName = string.Empty;
		private string _descriptionColumnName = string.Empty;

		public string SheetName
    {
			get { return _sheetName; }
			set { _sheetName = value; }
    }
    public bool HasHeaderRow
    {
			get { return _hasHeaderRow; }
			set { _hasHeaderRow = value; }
    }
		public string DataColumnName
		{
			get { return _dataColumnName; }
			set { _dataColumnName = value; }
		}
		public string DescriptionColumnName
		{
			get { return _descriptionColumnName; }
			set { _descriptionColumnName = value; }
		}

		/// <summary>
		/// Throws ArgumentNullException when the resolved file name is empty and
		/// FileNotFoundException when no file is at that path, before the sheet is opened.
		/// </summary>
		public override List<SLValue> GetSLValues()
    {
      List<SLValue> values = new List<SLValue>();
      if (String.IsNullOrEmpty(this.FileNameProcessed))
        throw new ArgumentNullException("FileName");

      if (!File.Exists(this.FileNameProcessed))
        throw new FileNotFoundException(String.Format(PlantToolsResources.Msg_FileNotFound, this.FileNameProcessed));

      ExcelDataSource excelDataSource = new ExcelDataSource(this.FileNameProcessed);
      DataTable dataTable = excelDataSource.GetSheetData(this.SheetName, this.HasHeaderRow);

      // With a header row, GetSheetData has already taken it as the column names, so every row
      // is a data row.
      for (int i = 0; i < dataTable.Rows.Count; i++)
      {
        SLValue sLValue = new SLValue();

        // With no column names set, Value comes from cell 0 and Description from cell 1; a row
        // with cells A, B, C gives Value A and Description B.
        int valIndex = 0;
        int descIndex = 1;

        if (this.HasHeaderRow)
        {
          // IndexOf returns -1 for a name not in the header, and as no cell index is -1 that field
          // then stays unset in every row.
          if (!String.IsNullOrEmpty(this.DataColumnName))
            valIndex = dataTable.Columns.IndexOf(this.DataColumnName);
          if (!String.IsNullOrEmpty(this.DescriptionColumnName))
            descIndex = dataTable.Columns.IndexOf(this.DescriptionColumnName);
        }
        else
        {
          // Without a header row each name goes through AANotation.FromAANotation, and the result
          // is compared with the zero-based cell index below.
          if (!String.IsNullOrEmpty(this.DataColumnName))
            valIndex = AANotation.FromAANotation(this.DataColumnName);
          if (!String.IsNullOrEmpty(this.DescriptionColumnName))
            descIndex = AANotation.FromAANotation(this.DescriptionColumnName);
        }

                int length = dataTable.Rows[i].ItemArray.Length;
        // Walks every cell and keeps those at the two indexes; if both indexes are equal the same
        // cell fills both fields, and a row shorter than an index leaves that field unset.
        for (int j = 0; j < length; j++)
        {
          if (j == valIndex)
            sLValue.Value = dataTable.Rows[i][j].ToString();
          if (j == descIndex)
            sLValue.Description = dataTable.Rows[i][j].ToString();
        }
        // The row is added even when neither index matched a cell, so its SLValue can carry an
        // unset Value.
        values.Add(sLValue);
      }
      return values;
    }

    /// <summary>
    /// Requires a sheet name and a data column name; the description column stays optional.
    /// </summary>
    public override bool IsValid()
    {
      bool result = true;
      if (String.IsNullOrEmpty(this.SheetName))
        result = false;
      if (String.IsNullOrEmpty(this.DataColumnName))
        result = false;
      return result;
    }

    public override FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings CloneAs(bool makeSaveCopy = false)
    {
      FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ExcelSLSettings clone = new FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ExcelSLSettings();
      this.AssignAs(clone, makeSaveCopy);
      return clone;
    }

    public override void AssignAs(FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings clone, bool makeSaveCopy = false)
    {
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ExcelSLSettings).FileName = this.FileName.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ExcelSLSettings).SheetName = this.SheetName.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ExcelSLSettings).HasHeaderRow = this.HasHeaderRow;
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ExcelSLSettings).DataColumnName = this.DataColumnName.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ExcelSLSettings).DescriptionColumnName = this.DescriptionColumnName.StringCopy();
    }
  }
}
