/*
 * Describes a selection list whose values come from one sheet of a spreadsheet file, and turns
 * that sheet into SLValue items. GetSLValues resolves the file through the inherited
 * FileNameProcessed, reads the sheet with ExcelDataSource, and picks a value column and a
 * description column, either by header name or through FromAANotation. MakeSaveCopy stores a Clone
 * as SaveCopy, and HasChanges later compares the live object against it. Clone, AssignFrom,
 * Compare and CalcHashCode all cover the same five settings: file name, sheet, header flag and the
 * two column names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Utilities;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
  public class ExcelSLSettings : FileSLSettings
  {
    #region Log
    private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }
    #endregion

    #region Properties
    /// <summary>
    /// the sheet name 
    /// </summary>
    [XmlAttribute]
    public string SheetName 
    { 
      get { return this._sheetName; } 
      set { this._sheetName = value; }
    }

    /// <summary>
    /// indicates if the selection list has header or not
    /// </summary>
    [XmlAttribute]
    public bool HasHeaderRow 
    { 
      get { return this._hasHeaderRow; } 
      set { this._hasHeaderRow = value; }
    }

    /// <summary>
    /// Name of the column where the values for the SL will be take
    /// </summary>
    public string DataColumnName
    {
      // This has no XmlAttribute, so XmlSerializer writes it as an element. With a header row it
      // is looked up among the column names; without one it is converted by FromAANotation.
      get { return _dataColumnName; }
      set { _dataColumnName = value; }
    }

    /// <summary>
    /// Name of the column where the descriptions for the SL will be take, empty when same as
    /// value column
    /// </summary>
    public string DescriptionColumnName
    {
      // When empty, GetSLValues uses column index 1, the second column, whether or not there is a
      // header row.
      get { return _descriptionColumnName; }
      set { _descriptionColumnName = value; }
    }
    #endregion

    #region ASLSettings Overrides

    /// <summary>
    /// Fetches the values from the data provider with the information from the SL settings
    /// specified
    /// </summary>
    /// <returns>List of SLValues</returns>
    public override List<SLValue> GetSLValues()
    {
      var slValues = new List<SLValue>();

      // FileNameProcessed is the stored name with path variables resolved. An empty result throws
      // ArgumentNullException naming FileName, and a path with no file throws
      // FileNotFoundException, so the caller gets an exception rather than an empty list.
      if (String.IsNullOrEmpty(FileNameProcessed))
        throw new ArgumentNullException("FileName");

      if (!File.Exists(FileNameProcessed))
        throw new FileNotFoundException(string.Format(PlantToolResources.Resources.PlantToolsResources.Msg_FileNotFound, FileNameProcessed));

            var dataSource = new FenroNor.PlantProjectConfig.Utilities.ExcelDataSource(FileNameProcessed);
            var dt = dataSource.GetSheetData(SheetName, HasHeaderRow);

      // Rows are walked by index. With a header row, GetSheetData has already taken the header
      // text as the column names, so every row is a data row.
      for (int i = 0; i < dt.Rows.Count; i++)
      {
        SLValue slValue = new SLValue();

        // By default the first column is the value and the second the description. Example:
        // HasHeaderRow true, DataColumnName "Code" as the third header and DescriptionColumnName
        // empty give dataColumnIndex 2 and descriptionColumnIndex 1.
        int dataColumnIndex = 0;
        int descriptionColumnIndex = 1;

        if (HasHeaderRow)
        {
          // Columns.IndexOf returns -1 for a name the table lacks. No j equals -1, so that field
          // stays as a new SLValue has it.
          if (!string.IsNullOrEmpty(DataColumnName))
            dataColumnIndex = dt.Columns.IndexOf(DataColumnName);

          if (!string.IsNullOrEmpty(DescriptionColumnName))
            descriptionColumnIndex = dt.Columns.IndexOf(DescriptionColumnName);
        }
        else
        {
          // Without a header row there are no names to look up, so the configured names are turned
          // into positions by FromAANotation.
          if (!string.IsNullOrEmpty(DataColumnName))
            dataColumnIndex = DataColumnName.FromAANotation();

          if (!string.IsNullOrEmpty(DescriptionColumnName))
            descriptionColumnIndex = DescriptionColumnName.FromAANotation();
        }

        // Each cell is tested against both indexes, so when both point at one column that cell
        // fills Value and Description alike. An index at or past colCount leaves its field unset.
        int colCount = dt.Rows[i].ItemArray.Length;
        for (int j = 0; j < colCount; j++)
        {
          if (j == dataColumnIndex)
            slValue.Value = dt.Rows[i][j].ToString();

          if (j == descriptionColumnIndex)
            slValue.Description = dt.Rows[i][j].ToString();
        }

        // Every row yields one entry, including rows with empty cells; a DBNull cell gives an
        // empty string through ToString.
        slValues.Add(slValue);
      }

      return slValues;
     }

    /// <summary>
    /// Adds FileNameInternal, creating the list when the caller passes null, and returns true only
    /// when a name was added. An empty name leaves the list untouched, and duplicates are not
    /// checked.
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

    /// <summary>
    /// XmlIgnore keeps the snapshot out of the serialized settings; it lives only in memory after
    /// MakeSaveCopy.
    /// </summary>
    [XmlIgnore]
    public ExcelSLSettings SaveCopy
    {
      get { return _saveCopy; }
      set { _saveCopy = value; }
    }

    public override bool HasChanges()
    {
      // Compares against the snapshot from MakeSaveCopy, which is null until one is taken. When no
      // difference shows, AreTablesMissing decides, and here it returns false, so the comparison
      // alone sets the result.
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
      // Clone builds a fresh object through AssignFrom. The copy's own SaveCopy stays null because
      // AssignFrom does not set it.
      this.SaveCopy = this.Clone(true) as ExcelSLSettings;
    }

    public override bool IsValid()
    {
      bool valid = true;

      // Every check runs even after an earlier one fails, so AddError collects all problems in one
      // pass. The file test uses FileNameInternal, and DescriptionColumnName is not required.
      if (!File.Exists(this.FileNameInternal))
      {
        this.AddError(String.Format(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_FileDoesNotExist, FileNameInternal, FileName));
        valid = false;
      }

      if (String.IsNullOrEmpty(this.SheetName))
      {
        this.AddError(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_SheetNameNotSet);
        valid = false;
      }

      if (String.IsNullOrEmpty(this.DataColumnName))
      {
        this.AddError(PlantToolResources.Resources.PlantToolsResources.SLSettings_Error_DataColumnNameNotSet);
        valid = false;
      }

      return valid;
    }

    public override ASLSettings Clone(bool makeSaveCopy = false)
    {
      ExcelSLSettings retSettings = new ExcelSLSettings();
      retSettings.AssignFrom(this, makeSaveCopy);
      return retSettings;
    }

    public override void AssignFrom(ASLSettings source, bool makeSaveCopy = false)
    {
      ExcelSLSettings slSettings = source as ExcelSLSettings;
      // The FileName setter in FileSLSettings rewrites both the stored name and FileNameInternal.
      // The source is cast with as, so it has to be an ExcelSLSettings.
      FileName = slSettings.FileName.StringCopy();
      SheetName = slSettings.SheetName.StringCopy();
      HasHeaderRow = slSettings.HasHeaderRow;
      DataColumnName = slSettings.DataColumnName.StringCopy();
      DescriptionColumnName = slSettings.DescriptionColumnName.StringCopy();
    }

    public override void AssignFrom(V1.ASLSettings source, bool makeSaveCopy = false)
    {
      // Same copy as above, taken from the V1 settings class, so settings held in that layout can
      // be carried into this one.
      V1.ExcelSLSettings slSettings = source as V1.ExcelSLSettings;
      FileName = slSettings.FileName.StringCopy();
      SheetName = slSettings.SheetName.StringCopy();
      HasHeaderRow = slSettings.HasHeaderRow;
      DataColumnName = slSettings.DataColumnName.StringCopy();
      DescriptionColumnName = slSettings.DescriptionColumnName.StringCopy();
    }

    public override bool Compare(ASLSettings second)
    {
      // Null or a different runtime type never counts as equal. The string fields are compared by
      // value, so two null names match, but a null name and an empty one do not.
      if (ReferenceEquals(second, null))
        return false;

      if (GetType() != second.GetType())
        return false;

      ExcelSLSettings firstSLSettings = this;
      ExcelSLSettings secondSLSettings = second as ExcelSLSettings;

      if (!ReferenceEquals(firstSLSettings, null))
      {
        if (firstSLSettings.FileName != secondSLSettings.FileName ||
            firstSLSettings.SheetName != secondSLSettings.SheetName ||
            firstSLSettings.HasHeaderRow != secondSLSettings.HasHeaderRow ||
            firstSLSettings.DataColumnName != secondSLSettings.DataColumnName ||
            firstSLSettings.DescriptionColumnName != secondSLSettings.DescriptionColumnName)
          return false;
      }

      return true;
    }

    public override int CalcHashCode()
    {
      int hash = 7;
      ExcelSLSettings slSettings = this;

      // Each step multiplies the running value by 3 and XORs in the next field's hash; a null
      // string counts as 0 and the bool as 1 or 0. Example with every string null and HasHeaderRow
      // false: 21, 63, 189, 567, 1701.
      return ((((hash * 3 ^
        ((slSettings.FileName != null)?slSettings.FileName.GetHashCode():0)) * 3 ^
        ((slSettings.SheetName != null) ? slSettings.SheetName.GetHashCode() : 0)) * 3 ^
        slSettings.HasHeaderRow.GetHashCode()) * 3 ^
        ((slSettings.DataColumnName != null) ? slSettings.DataColumnName.GetHashCode() : 0)) * 3 ^
        ((slSettings.DescriptionColumnName != null) ? slSettings.DescriptionColumnName.GetHashCode() : 0);
    }
    #endregion

    #region Data Members
    /// <summary>
    /// The strings start empty rather than null for a newly built object.
    /// </summary>
    private string _sheetName = String.Empty;
    private bool _hasHeaderRow = false;
    private string _dataColumnName = String.Empty;
    private string _descriptionColumnName = String.Empty;
    private ExcelSLSettings _saveCopy;
    #endregion
  }
}
