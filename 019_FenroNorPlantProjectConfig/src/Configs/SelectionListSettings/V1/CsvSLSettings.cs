/*
 * Selection-list settings read from a delimited text file: GetSLValues resolves the configured
 * file name, checks that the file exists and hands it, with the separator and header flag, to
 * SLCsvReader, whose list it returns unchanged.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;


namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1
{
  public class CsvSLSettings : FileSLSettings
  {

    private string _csvSeparator = string.Empty;
	private bool _hasHeaderRow;
    public string CsvSeparator
    {
      get { return _csvSeparator; }
      set { _csvSeparator = value; }
    }
    public bool HasHeaderRow
    {
      get { return _hasHeaderRow; }
      set { _hasHeaderRow = value; }
    }

    /// <summary>
    /// Throws rather than returning an empty list: ArgumentNullException when the resolved name is
    /// empty, FileNotFoundException when no file is at that path.
    /// </summary>
    public override List<SLValue> GetSLValues()
    {
      List<SLValue> values = new List<SLValue>();
      if (String.IsNullOrEmpty(this.FileNameProcessed))
        throw new ArgumentNullException("FileName");

      if (!File.Exists(this.FileNameProcessed))
        throw new FileNotFoundException(String.Format(PlantToolsResources.Msg_FileNotFound, this.FileNameProcessed));


      SLCsvReader reader = new SLCsvReader(this.FileNameProcessed, this.CsvSeparator);
      values = reader.ReadValues(this.HasHeaderRow);

      return values;
    }

    /// <summary>
    /// Only the separator is checked here; an empty file name still passes and fails later in
    /// GetSLValues.
    /// </summary>
    public override bool IsValid()
    {
      return !String.IsNullOrEmpty(this.CsvSeparator);
    }

    public override FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings CloneAs(bool makeSaveCopy = false)
    {
      FenroNor.PlantProjectConfig.Configs.SelectionListSettings.CsvSLSettings clone = new FenroNor.PlantProjectConfig.Configs.SelectionListSettings.CsvSLSettings();
      this.AssignAs(clone, makeSaveCopy);
      return clone;
    }

    /// <summary>
    /// Copies into the CsvSLSettings of the parent namespace; the cast uses as, so a clone of any
    /// other type becomes null and the first assignment throws NullReferenceException.
    /// </summary>
    public override void AssignAs(FenroNor.PlantProjectConfig.Configs.SelectionListSettings.ASLSettings clone, bool makeSaveCopy = false)
    {
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.CsvSLSettings).FileName = this.FileName.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.CsvSLSettings).CsvSeparator = this.CsvSeparator.StringCopy();
      (clone as FenroNor.PlantProjectConfig.Configs.SelectionListSettings.CsvSLSettings).HasHeaderRow = this.HasHeaderRow;
    }
  }
}
