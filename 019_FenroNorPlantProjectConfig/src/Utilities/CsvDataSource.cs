/*
 * Loads a delimited text file into a DataTable and names its columns either from the file's first
 * line or with letter names A, B, C and so on. It also records both maps between letter names and
 * first-line field text. GetSheetData reads the whole file on each call and caches the column
 * names. GetHeaders returns that cache and rereads the file only when nothing is cached or the
 * header flag differs from the last read.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace FenroNor.PlantProjectConfig.Utilities
{
  public class CsvDataSource
  {
    private readonly string _filePath;
    private readonly string _separator;
    private List<string> _header;
    /// <summary>
    /// Reset to true on each GetSheetData call, so the next kept line rebuilds the columns and both
    /// maps.
    /// </summary>
    private bool _readHeader = false;
    private bool _hasHeaderRow = false;
    public Dictionary<string, string> AANotationVsName;
    public Dictionary<string, string> NameVsAANotation;

    public CsvDataSource(string path, string csvSeparator)
    {
      _filePath = path;
      _separator = csvSeparator;
      _header = null;
    }

    public DataTable GetSheetData(bool hasHeaderRow = false)
    {
      DataTable retVal = new DataTable();
      _readHeader = true;
      _hasHeaderRow = hasHeaderRow;
      using (StreamReader reader = new StreamReader(_filePath, System.Text.Encoding.Default))
      {
        string line = null;
        var isFirstLineAsHeaderPending = hasHeaderRow;
        string[] values;
        while ((line = reader.ReadLine()) != null)
        {
          if (!string.IsNullOrEmpty(line))
          {
            // Splits on every occurrence of the separator string and keeps empty fields; quote
            // characters get no special treatment.
            values = line.Split(new string[] { _separator }, StringSplitOptions.None);

            if (values != null && values.Length > 0)
            {
              // Blank lines and lines whose first field is empty are skipped entirely, and such a
              // line can't define the columns either.
              if (!string.IsNullOrEmpty(values[0]))
              {
                // The first kept line sets the column set. Fields of a later line beyond it are left
                // out.
                if (_readHeader)
                {
                  _header = new List<string>();
                  AANotationVsName = new Dictionary<string, string>();
                  NameVsAANotation = new Dictionary<string, string>();
                  int i = 0;
                  foreach (string c in values)
                  {
                    if (retVal.Columns.Count <= i)
                    {
                      var aa = AANotation.ToAANotation(i);
                      // Both maps are filled from the first line's fields even without a header
                      // row; if a field text repeats, NameVsAANotation keeps the later letter
                      // name.
                      AANotationVsName[aa] = c;
                      NameVsAANotation[c] = aa;
                      if (hasHeaderRow)
                      {
                        retVal.Columns.Add(c);
                        _header.Add(c);
                      }
                      else
                      {
                        retVal.Columns.Add(aa); _header.Add(aa);
                      }
                    }
                    i++;
                  }
                  _readHeader = false;
                  // With a header row, the naming line is consumed here; without one, it falls
                  // through and is also stored as the first data row.
                  if (hasHeaderRow & isFirstLineAsHeaderPending)
                  { isFirstLineAsHeaderPending = false; continue; }
                }

                retVal.NewRow();
                var rows = new List<object>();
                foreach (string v in values) { if (rows.Count < retVal.Columns.Count) rows.Add(v); }
                // A line with fewer fields than columns leaves its trailing columns at their
                // default DBNull value.
                retVal.Rows.Add(rows.ToArray());
              }
            }
          }
        }
      }
      return retVal;
    }
    public List<string> GetHeaders(bool hasHeaderRow = false)
    {
      if (_header == null || _hasHeaderRow != hasHeaderRow)
      { GetSheetData(hasHeaderRow); }

      return _header;
    }
  }
}
