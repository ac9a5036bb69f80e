/*
 * Holds export settings per table, each made of string lists and a string-to-string map, looked up
 * by table name.
 */
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Utilities
{
  public class ExportDataSetDefinitions {

    public Dictionary<string, ExportDataSheetSetDefinitions> SheetDefinitions { get;set; }
    /// <summary>
    /// Returns null rather than throwing when the name is null, empty or whitespace, when
    /// SheetDefinitions is unset, or when the key is absent; keys match by the dictionary's own
    /// comparer.
    /// </summary>
    public ExportDataSheetSetDefinitions this[string tableName] {
      get {
        ExportDataSheetSetDefinitions rtn = null;
        if(!((string.IsNullOrWhiteSpace( tableName )) || (SheetDefinitions is null) || ( ! SheetDefinitions.ContainsKey( tableName ) ))) {
          rtn = SheetDefinitions[tableName];
        }
        return rtn;
      }
    }
  }

  public class ExportDataSheetSetDefinitions {
    public List<string> DecimalPlaces2 { get; set; }
    public List<string> DecimalPlaces3 { get; set; }
    public List<string> DecimalPlaces4 { get; set; }
    public List<string> DecimalPlaces5 { get; set; }

    public Dictionary<string, string> ColumnBackGround { get; set; }

    public List<string> HideColumns { get; set; }

    public List<string> ProtectColumns { get; set; }
  }
}
