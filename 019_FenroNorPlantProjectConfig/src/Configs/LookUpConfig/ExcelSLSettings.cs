/*
 * Defines lookup settings whose values come from one sheet of an Excel workbook, together with a
 * file-backed base class that watches that workbook for changes. GetValues opens the workbook
 * through ExcelDataSource and checks the stored column choices against the sheet's actual headers.
 * It then builds a string-typed DataTable ordered by ColumnOrder. Change tracking works by
 * snapshot: MakeSaveCopy stores a Copy, and HasChanges and HasBaseDefinitionChanges compare the
 * live instance with it. Setting FileNameInternal registers the instance with a FileSystemWatcher
 * shared through static dictionaries keyed by path, and a change event sets IsFileChanged, which
 * CompareBaseDefition checks before any field.
 */
using System.IO;

using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Utilities;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.LookUpConfig;

 /// <summary>
 /// Holds the sheet name, header flag, value and description column names and the two display
 /// lists, while the file path comes from FileSLSettings. The parameterless constructor passes
 /// false, so OnChanged does not build a UdlHelper.
 /// </summary>
 [Serializable]
public class ExcelSLSettings : FileSLSettings
{
    #region Properties

    private static ILog Log => PlantToolLogger.LogHelper.Log();
    #region Structural Properties

    /// <summary>
    /// Gets or sets the sheet name of the Excel spreadsheet.
    /// </summary>
    public string SheetName
    {
        get { return _sheetName; }
        set { _sheetName = value; }
    }

    /// <summary>
    /// Gets or sets whether the Excel sheet/tab contains a header row.
    /// </summary>
    public bool HasHeaderRow
    {
        get { return _hasHeaderRow; }
        set { _hasHeaderRow = value; }
    }
    /// <summary>
    /// Snapshot taken by MakeSaveCopy; while it is null, both HasChanges and
    /// HasBaseDefinitionChanges return true.
    /// </summary>
    private ExcelSLSettings _saveCopy = null;
    private string _sheetName = string.Empty;
    private bool _hasHeaderRow = false;
    private readonly bool _hasErrors;

    #endregion

    #region Column Identifiers

    /// <summary>
    /// The Excel column where the Value is stored.
    /// </summary>
    private string _valueColumnName = string.Empty;

    /// <summary>
    /// Gets or sets the name of the Excel column where the Value is stored.
    /// </summary>
    public string ValueColumnName
    {
        get { return _valueColumnName;}
        set { _valueColumnName = value;}
    }

    public override string GetValueColumnName()
    {
        return ValueColumnName;
    }

    /// <summary>
    /// The Excel column where the description is stored.
    /// </summary>
    private string _descriptionColumnName = string.Empty;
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
    /// ColumnOrder fixes the order of the result table's columns, and Columns is the subset to
    /// show. GetValues emits only columns found in both lists, after the value and description
    /// columns are added to the shown set.
    /// </summary>
    private List<string> _columnOrder = null;
    private List<string> _columns;


    /// <summary>
    ///  Gets or sets the list of the columns that will be displayed for LookUpPicker
    /// </summary>
    [XmlArray("ColumnsForDisplay"), XmlArrayItem("ColumnName")]
    public List<string> Columns
    {
        get { return _columns; }
        set { _columns = value; }
    }
    public override  List<string> GetColumnsForDisplay()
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
    public List<string> ColumnOrder
    {
        get { return _columnOrder; }
        set { _columnOrder = value; }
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

    #endregion
    #region Methods
    #region Accessible Methods

    /// <summary>
    /// Reads the whole sheet and also rewrites this instance's settings to match it. Columns loses
    /// entries missing from the headers, and ColumnOrder becomes the sheet headers if any entry was
    /// lost. A value or description column that is not among the headers falls back to the first
    /// header. Any exception, including an empty or missing file path, is logged and rethrown.
    /// </summary>
    public override DataTable GetValues()
    {
        DataTable result = null;
        try
        {

            if (string.IsNullOrEmpty(FileNameInternal))
            {
                throw new ArgumentNullException(nameof(FileName));
            }
            if (!File.Exists(FileNameInternal))
            {
                throw new FileNotFoundException(string.Format(PlantToolsResources.Msg_FileNotFound, FileNameInternal));
            }
            ExcelDataSource excelDataSource = new ExcelDataSource(FileNameInternal);
            DataTable sheetData = excelDataSource.GetSheetData(SheetName, HasHeaderRow);
            // Rows of sheetData are later indexed by these header names, so both calls must use
            // the same SheetName and HasHeaderRow.
            List<string> sheetHeaders = excelDataSource.GetHeaders(SheetName, HasHeaderRow);
            List<string> columnsNew = new List<string>();
            bool columnsChanged = false;
            // Example: with Columns [A, X] and headers [A, B, C], X is dropped, so Columns becomes
            // [A] and ColumnOrder becomes [A, B, C]. With ValueColumnName A and
            // DescriptionColumnName B, B joins the shown set and the table gets columns A and B.
            foreach (string column in Columns)
            {
                if (sheetHeaders.Contains(column))
                {
                    columnsNew.Add(column);
                }
                else
                {
                    columnsChanged = true;
                }
            }
            
            // Columns now refers to the same list that the value and description names are
            // appended to below, so those names also end up in Columns.
            Columns = columnsNew;
            if (columnsChanged)
            {
                ColumnOrder = sheetHeaders;
            }

            if (!sheetHeaders.Contains(ValueColumnName))
            {
                // An empty header list makes this index throw ArgumentOutOfRangeException, which
                // the catch logs and rethrows.
                ValueColumnName = sheetHeaders[0];
            }

            List<string> columsToShow = new();
            if (!columnsNew.Contains(ValueColumnName))
            {
                columnsNew.Add(ValueColumnName);
            }

            if (!sheetHeaders.Contains(DescriptionColumnName))
            {
                DescriptionColumnName = sheetHeaders[0];
            }
            if (!columnsNew.Contains(DescriptionColumnName))
            {
                columnsNew.Add(DescriptionColumnName);
            }

            result = new DataTable();
            // A shown column that is absent from ColumnOrder never appears in the table.
            foreach (string column in ColumnOrder)
            {
                if (columnsNew.Contains(column))
                {
                    result.Columns.Add(column,typeof(string));
                    columsToShow.Add(column);
                }
            }
            
            // Each row's cells are collected in columsToShow order, the same order in which the
            // table columns were added, so the object array lines up with the schema.
            foreach (DataRow row in sheetData.Rows)
            {
                DataRow resultRow = result.NewRow();
                List<object> items = new List<object>();
                foreach (string column in columsToShow)
                {
                    if (column == ValueColumnName)
                    {
                        // An empty value cell is filled from the same row's description cell, and
                        // an empty description cell is filled from the value cell. If both are
                        // empty, the cell stays empty.
                        if (string.IsNullOrEmpty(row[column].ToString()))
                        {
                            items.Add(row[DescriptionColumnName]);;
                        }
                        else
                        {
                            items.Add(row[column]);
                        }
                    }
                    else if (column == DescriptionColumnName)
                    {
                        if (string.IsNullOrEmpty(row[column].ToString()))
                        {
                            items.Add(row[ValueColumnName]);
                        }
                        else
                        {
                            items.Add(row[column]);
                        }
                    }
                    else
                    {
                        items.Add(row[column]);
                    }
                    
                }
                result.Rows.Add(items.ToArray());
            }

            return result;
        }
        catch (Exception e)
        {
            Log.Error(e.Message, e);
            throw;
        }
    }
   
    /// <summary>
    /// Goes through the overloaded != operator, so this is a field-by-field Compare against the
    /// snapshot, not a reference test.
    /// </summary>
    public override bool HasChanges()
    {
        return this != _saveCopy;
    }

    public override bool HasErrors()
    {
        return _hasErrors;
    }

    /// <summary>
    /// Returns false once the watched file has changed, because CompareBaseDefition reports a match
    /// as soon as IsFileChanged is set.
    /// </summary>
    public override bool HasBaseDefinitionChanges()
    {
        return !CompareBaseDefition(_saveCopy);
    }

    /// <summary>
    /// sets the source copy to current values in instance.
    /// </summary>
    public void MakeSaveCopy()
    {
        _saveCopy = Copy();
    }

    /// <inheritdoc/>
    public override bool IsValid()
    {
        // A check runs only while the earlier ones have passed. It requires non-empty value and
        // description names, Name, resolved path and sheet name, non-empty Columns and
        // ColumnOrder, and a UiSettings object. Whether the file exists is not checked here.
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
       
        if (valid && string.IsNullOrEmpty(FileNameInternal))
        {
            valid = false;
        }

        if (valid && string.IsNullOrEmpty(SheetName))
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
    /// Returns a blank instance when IsValid fails. Otherwise the lists go into new List instances,
    /// so later edits to the live lists do not reach the copy, and UiSettings goes through its own
    /// Copy method. Assigning FileNameInternal on the new instance also registers it with the
    /// shared watcher.
    /// </summary>
    public ExcelSLSettings Copy()
    {
        if (!IsValid())
        {
            return new ExcelSLSettings();
        }
        return new ExcelSLSettings
        {
            ASLSettingsGuid = this.ASLSettingsGuid,
            Name = this.Name,
            FileNameInternal = this.FileNameInternal,
            SheetName = this.SheetName,
            HasHeaderRow = this.HasHeaderRow,
            DescriptionColumnName = this.DescriptionColumnName,
            ValueColumnName = this.ValueColumnName,
            Columns = new(Columns),
            ColumnOrder = new(ColumnOrder),
            UiSettings = this.UiSettings.Copy()
        };
    }
    /// <summary>
    /// Compares only the fields that define the data source and skips ASLSettingsGuid, Name and
    /// UiSettings. A null argument gives false; once IsFileChanged is true, the result is true
    /// without comparing any field.
    /// </summary>
    public bool CompareBaseDefition(ExcelSLSettings second)
    {
        if (second is null)
        {
            return false;
        }

        if (IsFileChanged)
        {
            return true;
        }
        return this.FileNameInternal == second.FileNameInternal &&
               this.SheetName == second.SheetName &&
               this.HasHeaderRow == second.HasHeaderRow &&
               this.DescriptionColumnName == second.DescriptionColumnName &&
               this.ValueColumnName == second.ValueColumnName &&
               this.Columns.SequenceEqual(second.Columns) &&
               this.ColumnOrder.SequenceEqual(second.ColumnOrder);
    }
    /// <summary>
    /// Full comparison behind ==, != and Equals. A change of the watched file does not count.
    /// </summary>
    public bool Compare(ExcelSLSettings second)
    {
        if (second is null)
        {
            return false;
        }
        return this.ASLSettingsGuid == second.ASLSettingsGuid &&
            this.Name == second.Name &&
            this.FileNameInternal == second.FileNameInternal &&
            this.SheetName == second.SheetName &&
            this.HasHeaderRow == second.HasHeaderRow &&
            this.DescriptionColumnName == second.DescriptionColumnName &&
            this.ValueColumnName == second.ValueColumnName &&
            this.UiSettings == second.UiSettings &&
            this.Columns.SequenceEqual(second.Columns)&&
            this.ColumnOrder.SequenceEqual(second.ColumnOrder);
    }
    public ExcelSLSettings() : base(false) { }
    #endregion Methods 
    #region Operators and Equals and GetHashCode
    /// <summary>
    /// Two nulls are equal and one null is not. Otherwise both arguments are cast to
    /// ExcelSLSettings, so an argument of another type throws InvalidCastException.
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

        return ((ExcelSLSettings)first).Compare((ExcelSLSettings)second);
    }
    /// <summary>
    /// Unlike the static overload, an argument of another type yields false instead of a cast
    /// failure.
    /// </summary>
    public override bool Equals(object second)
    {
        if (second is null)
        {
            return false;
        }
        return second is ExcelSLSettings && this.Compare((ExcelSLSettings)second);
    }

    public static bool operator ==(ExcelSLSettings first, ExcelSLSettings second)
    {
        return Equals(first, second);
    }
    public static bool operator !=(ExcelSLSettings first, ExcelSLSettings second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    /// Starts at 7 and, for each field, multiplies by 3 and XORs in that field's hash; unchecked
    /// lets the multiplication wrap on overflow. Example: the first step computes 21 XOR the Guid's
    /// hash.
    /// </summary>
    public override int GetHashCode()
    {
        //Return a hash that reflects the comparable properties.
        unchecked
        {
            int hash = 7;
            hash = (hash * 3) ^ ASLSettingsGuid.GetHashCode();
            hash = (hash * 3) ^ Name.GetHashCode();
            hash = (hash * 3) ^ FileNameInternal.GetHashCode();
            hash = (hash * 3) ^ SheetName.GetHashCode();
            hash = (hash * 3) ^ HasHeaderRow.GetHashCode();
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

/// <summary>
/// Base for file-backed settings: it holds the resolved path, keeps a FileSystemWatcher on it and
/// sets IsFileChanged when the file is written. This class sets that flag but never resets it.
/// </summary>
[Serializable]
public abstract class FileSLSettings: ASLSettings
{
    private static ILog Log => PlantToolLogger.LogHelper.Log();
    private string _fileNameInternalPrevious = null;
    private string _fileNameInternal;
    /// <summary>
    /// set to true when watched file changes.
    /// </summary>
    private bool _isFileChanged = false;
    /// <summary>
    /// Specifies the time to wait in mS for the timer to elapse, so that we start watching for file changes again.
    /// </summary>
    public static double WaitTimerInterval = 100;

    /// <summary>
    /// static dictionary to hold all instance fileWatchers, because only 1 stream is allowed to watch a file.
    /// </summary>
    static Dictionary<string, FileSystemWatcher> _fileSystemWatcherDict = null;

    /// <summary>
    /// count how many instance have a fileWatcher open.
    /// </summary>
    static Dictionary<FileSystemWatcher, int> _fileSystemWatcherCount = null;
    /// <summary>
    /// This instance's entry in the shared dictionaries; it is null when no path is set or the
    /// path's directory does not exist.
    /// </summary>
    private FileSystemWatcher _fileSystemWatcher;

    private readonly bool _isUdlFile = false;
    public FileSLSettings(bool isUdlFile = false)
    {
        _isUdlFile = isUdlFile;
    }

    #region Properties

    /// <summary>
    /// Gets or sets the file path expressed with the project directory formula.
    /// </summary>
    public string FileName
    {
        // The getter passes FileNameInternal through GetProjectDirectoryWithFormula, and the
        // setter stores the result of GetProjectDirectoryFromFormula via FileNameInternal, which
        // also updates the watcher. XmlSerializer writes FileName, because FileNameInternal is
        // marked XmlIgnore.
        get { return PathVariablesUtilities.GetProjectDirectoryWithFormula(FileNameInternal); }
        set { FileNameInternal = PathVariablesUtilities.GetProjectDirectoryFromFormula(value); }
    }


    [XmlIgnore]
    public string FileNameInternal
    {
        get { return _fileNameInternal; }
        set
        {
            // The old path is kept so that SetFileWatcher can release its watcher. Setting the
            // same path again, ignoring case, leaves the watcher as it is.
            _fileNameInternalPrevious = _fileNameInternal;
            _fileNameInternal = value;
            SetFileWatcher(_fileNameInternal, _fileNameInternalPrevious);
        }
    }
    [XmlIgnore]
    public bool IsFileChanged { get => _isFileChanged; set => _isFileChanged = value; }

    /// <summary>
    /// With a new path, it releases the old registration and then reuses the shared watcher stored
    /// under that exact path string, or creates one on the file's directory filtered to the file
    /// name. It then increments that watcher's count. With an empty path, it unsubscribes,
    /// decrements the count and removes the count entry at zero. If the directory does not exist,
    /// the instance keeps no watcher.
    /// </summary>
    protected void SetFileWatcher(string fileNameNew, string fileNamePrevious)
    {
        if (!string.IsNullOrEmpty(fileNameNew) && !fileNameNew.Equals(fileNamePrevious, StringComparison.CurrentCultureIgnoreCase))
        {
            // The watcher of the previous path is released first.
            SetFileWatcher(null, fileNamePrevious);
            //Check if dictionary is not used by another instance => initialize
            if (_fileSystemWatcherDict == null)
            {
                _fileSystemWatcherDict = new Dictionary<string, FileSystemWatcher>();
            }

            //if this file is already watched by another instance, return FileSystemWatcher of that instance
            if (_fileSystemWatcherDict.ContainsKey(fileNameNew))
            {
                _fileSystemWatcher = _fileSystemWatcherDict[fileNameNew];
                // Removing the handler before adding it stops this instance's handler from being
                // attached twice to a shared watcher.
                _fileSystemWatcher.Changed -= OnChanged;
                _fileSystemWatcher.Changed += OnChanged;
            }
            else
            {
                if (!Directory.Exists(Path.GetDirectoryName(fileNameNew)))
                {
                    return;
                }
                _fileSystemWatcher = new FileSystemWatcher
                {
                    Path = Path.GetDirectoryName(fileNameNew),
                    Filter = Path.GetFileName(fileNameNew),
                    NotifyFilter =
                                            NotifyFilters.FileName | NotifyFilters.DirectoryName |
                                            NotifyFilters.LastWrite
                };
                _fileSystemWatcher.Changed -= OnChanged;
                _fileSystemWatcher.Changed += OnChanged;
                // The watcher raises no events until EnableRaisingEvents is set. Storing it under
                // the path lets later instances on the same path share it.
                _fileSystemWatcher.EnableRaisingEvents = true;
                _fileSystemWatcherDict[fileNameNew] = _fileSystemWatcher;
            }
            //Check if count dictionary is not used by another instance => initialize.
            if (_fileSystemWatcherCount == null)
            {
                _fileSystemWatcherCount = new Dictionary<FileSystemWatcher, int>();
            }

            //if this FileSystemWatcher is already watched by another instance, increment count, if not set to 1
            if (_fileSystemWatcherCount.ContainsKey(_fileSystemWatcher))
            {
                _fileSystemWatcherCount[_fileSystemWatcher]++;
            }
            else
            {
                _fileSystemWatcherCount[_fileSystemWatcher] = 1;
            }

            return;
        }

        //if filename is empty remove watch
        if (string.IsNullOrEmpty(fileNameNew) && _fileSystemWatcher != null)
        {
            _fileSystemWatcher.Changed -= OnChanged;
            //if filesystemwatcher is in list remove 1 count; if no watchers are left, remove it from dictionary.
            if (_fileSystemWatcherCount.ContainsKey(_fileSystemWatcher))
            {
                _fileSystemWatcherCount[_fileSystemWatcher]--;
                if (_fileSystemWatcherCount[_fileSystemWatcher] <= 0)
                {
                    _fileSystemWatcherCount.Remove(_fileSystemWatcher);
                }
            }

            _fileSystemWatcher = null;
        }
    }

    /// <summary>
    /// Sets IsFileChanged, unsubscribes, then starts a timer of WaitTimerInterval ms whose Elapsed
    /// handler resubscribes, so Changed events in that window do not reach this instance. With the
    /// default of 100, writes in the next 100 ms are not handled. Elapsed runs on a thread-pool
    /// thread, because no SynchronizingObject is set.
    /// </summary>
    public void OnChanged(object source, FileSystemEventArgs e)
    {
        IsFileChanged = true;
        _fileSystemWatcher.Changed -= OnChanged;
        if (_isUdlFile)
        {
            UdlHelper udlFile = new UdlHelper(e.FullPath, PathVariablesUtilities.PathVariables);
            string tmp = udlFile.FullDataSourcePath;
        }

        var timer = new System.Timers.Timer { Interval = WaitTimerInterval };
        timer.Elapsed += OnChanged_Timer_Elapsed;
        timer.Start();
    }

    /// <summary>
    /// Stopping prevents the timer, which repeats by default, from firing again and attaching
    /// OnChanged more than once.
    /// </summary>
    internal void OnChanged_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        var timer = sender as System.Timers.Timer;
        timer.Stop();
        _fileSystemWatcher.Changed += OnChanged;
    }
    #endregion
}
