/*
 * Shared static support for the bolt Excel export and import: it picks the workbook path through
 * file dialogs, collects per-row import validation messages, and refreshes a wait form while rows
 * are processed. GetExcelFilePath stores the chosen path in _excelFilePath and, per bolt kind, in
 * _lastExcelFilePath. The Validate methods report through AddImportError into _importErrors,
 * _importErrorGuids and _importErrorIsError. ShowImportErrors hands those dictionaries and
 * _excelFilePath to the error dialog, and CleanErrors empties them for the next run.
 * StartImportCounter and StopImportCounter bracket a run; meanwhile the caller updates RowNo and
 * MaxRows, which the timer prints into the wait form.
 */
namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport
{
    using FenroNor.PlantProjectConfig;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources.Resources;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Timers;
    using System.Windows.Forms;
    using Timer = System.Timers.Timer;

    public class ExcelExImportBase
    {
        private static ILog Log => LogHelper.Log();

        internal static readonly string XLSXLockKey = "<XLSX_LOCK_KEY>";

        /// <summary>
        /// Path of the workbook last chosen in either dialog; ShowImportErrors passes it to the
        /// error dialog. A cancelled import dialog resets it to null.
        /// </summary>
        internal static string _excelFilePath = null;

        /// <summary>
        /// Last path chosen per bolt kind, keyed by the isBoltLength flag (true for bolt length,
        /// false for bolt part). It is created lazily on the first GetExcelFilePath call.
        /// </summary>
        internal static Dictionary<bool, string> _lastExcelFilePath = null;

        /// <summary>
        /// Messages per spreadsheet row number. It stays null until the first non-blank message,
        /// which is how ShowImportErrors knows there is nothing to show.
        /// </summary>
        private static Dictionary<int, List<string>> _importErrors = null;

        /// <summary>
        /// Guid per "row|message" key, created by GetErrorGuid.
        /// </summary>
        private static Dictionary<string, Guid> _importErrorGuids = new Dictionary<string, Guid>();

        /// <summary>
        /// Per message Guid, whether the message counts as an error (true) or only as a warning
        /// (false).
        /// </summary>
        private static Dictionary<Guid, bool> _importErrorIsError = new Dictionary<Guid, bool>();

        private static Timer ATimer { get; set; } = null;

        public static string WaitFormExportCaption => PlantToolsResources.ExcelExImportBase_WaitForm_Export_Caption;

        public static string WaitFormImportCaption => PlantToolsResources.ExcelExImportBase_WaitForm_Import_Caption;

        public static string WaitFormExportHintCollecting => PlantToolsResources.ExcelExImportBase_WaitForm_Export_Collecting;

        public static string WaitFormExportHintFormating => PlantToolsResources.ExcelExImportBase_WaitForm_Export_Formating;

        public static string WaitFormExportHintWriting => PlantToolsResources.ExcelExImportBase_WaitForm_Export_Writing;

        public static string WaitFormImportHintReading => PlantToolsResources.ExcelExImportBase_WaitForm_Import_Reading;

        public static string WaitFormImportHintUpdating => PlantToolsResources.ExcelExImportBase_WaitForm_Import_Updating;

        /// <summary>
        /// Timer period in milliseconds, so the wait form text refreshes about ten times a second.
        /// </summary>
        private const double _waitFormRefreshInterval = 100.0d;

        /// <summary>
        /// Row currently processed and total row count; the import loop sets them and OnTimedEvent
        /// only reads them.
        /// </summary>
        public static int RowNo { get; set; } = 0;

        public static int MaxRows { get; set; } = 0;

        public static DevExpress.XtraSplashScreen.SplashScreenManager ExportWaitFormManager { get; set; } = null;

        /// <summary>
        /// Returns the chosen full path, or null when the user cancels. The suggested file comes
        /// first from the last path of the same kind. Otherwise it is BoltLength.xlsx or
        /// BoltPart.xlsx in the folder of the other kind's last path, falling back to the folder of
        /// the internal bolt catalog setting. Example: with no bolt-length entry and a bolt-part
        /// entry of F\BoltPart.xlsx, a bolt-length call suggests F\BoltLength.xlsx.
        /// </summary>
        public static string GetExcelFilePath(bool isBoltLength, bool isImport)
        {
            var filter = $"{PlantToolsResources.ExcelFilePath_Filter_Excel} (*.xlsx)|*.xlsx";
            var fileName = $"{(isBoltLength ? "BoltLength" : "BoltPart")}.xlsx";

            var defaultBoltCatalogPath = Path.GetDirectoryName(SettingsManager.Instance.BoltCalculationData.Settings.BoltCatalogInternal);
            string excelFilePath = null;
            if (_lastExcelFilePath == null)
            {
                _lastExcelFilePath = new Dictionary<bool, string>();
            }

            if (_lastExcelFilePath.ContainsKey(isBoltLength))
            {
                excelFilePath = _lastExcelFilePath[isBoltLength];
            }

            if (string.IsNullOrWhiteSpace(excelFilePath))
            {
                var boltCatalogPath = defaultBoltCatalogPath;
                // Reuses the folder the user last picked for the other bolt kind, so both
                // workbooks default to the same place.
                if (_lastExcelFilePath.ContainsKey(!isBoltLength) && !string.IsNullOrWhiteSpace(_lastExcelFilePath[!isBoltLength]))
                {
                    boltCatalogPath = Path.GetDirectoryName(_lastExcelFilePath[!isBoltLength]);
                }

                excelFilePath = Path.Combine(boltCatalogPath, fileName);
            }

            if (isImport)
            {
                using (var openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Title = PlantToolsResources.ExcelExImportBase_SelectImportFile;
                    openFileDialog.Filter = filter;
                    openFileDialog.FilterIndex = 1;
                    // The open dialog requires an existing file, while the save dialog further
                    // down allows a new file but prompts before overwriting.
                    openFileDialog.CheckFileExists = true;
                    openFileDialog.CheckPathExists = true;
                    openFileDialog.RestoreDirectory = true;
                    openFileDialog.Multiselect = false;
                    openFileDialog.FileName = Path.GetFileName(excelFilePath);
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(excelFilePath);
                    openFileDialog.SupportMultiDottedExtensions = true;
                    // Offers the catalog folder and the temp folder as shortcuts in the dialog's
                    // side bar.
                    openFileDialog.CustomPlaces.Add(defaultBoltCatalogPath);
                    openFileDialog.CustomPlaces.Add(Path.GetTempPath());
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        excelFilePath = openFileDialog.FileName;
                    }
                    else
                    {
                        // A cancelled import also clears the shared path, so no older file name
                        // reaches the error dialog. A cancelled export leaves _excelFilePath as it
                        // was.
                        _excelFilePath = null;
                        excelFilePath = null;
                    }
                }
            }
            else
            {
                using (var openFileDialog = new SaveFileDialog())
                {
                    openFileDialog.Title = PlantToolsResources.ExcelExImportBase_SelectExportFile;
                    openFileDialog.Filter = filter;
                    openFileDialog.FilterIndex = 1;
                    openFileDialog.CheckFileExists = false;
                    openFileDialog.CheckPathExists = true;
                    openFileDialog.RestoreDirectory = true;
                    openFileDialog.FileName = Path.GetFileName(excelFilePath);
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(excelFilePath);
                    openFileDialog.OverwritePrompt = true;
                    openFileDialog.SupportMultiDottedExtensions = true;
                    openFileDialog.CustomPlaces.Add(defaultBoltCatalogPath);
                    openFileDialog.CustomPlaces.Add(Path.GetTempPath());
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        excelFilePath = openFileDialog.FileName;
                    }
                    else
                    {
                        excelFilePath = null;
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(excelFilePath))
            {
                // Only a confirmed choice is remembered, both as the current path and as the
                // default for the next call of the same kind.
                _lastExcelFilePath[isBoltLength] = _excelFilePath = excelFilePath;
                return excelFilePath;
            }

            return null;
        }

        /// <summary>
        /// Blank text is ignored, and the same text on the same row is stored once. On a repeat,
        /// the error flag of the first report is kept, because the flag is written only when the
        /// text is new.
        /// </summary>
        public static void AddImportError(int rowNo, string errorText, bool isError = false)
        {
            if (!string.IsNullOrWhiteSpace(errorText))
            {
                if (_importErrors == null)
                {
                    _importErrors = new Dictionary<int, List<string>>();
                }

                List<string> rowErrorList = null;
                if (_importErrors.ContainsKey(rowNo))
                {
                    rowErrorList = _importErrors[rowNo];
                }
                else
                {
                    // Creates the row's list and stores it in one step, so the Add below fills the
                    // list held by the dictionary.
                    _importErrors[rowNo] = rowErrorList = new List<string>();
                }

                if (!rowErrorList.Contains(errorText))
                {
                    rowErrorList.Add(errorText);

                    var guid = GetErrorGuid(rowNo, errorText);
                    _importErrorIsError[guid] = isError;
                }
            }
        }

        /// <summary>
        /// Maps row and text to a stable Guid through the key "row|text", for example "12|Weight is
        /// empty". With isGet false a missing key gets a new Guid. With isGet true the key must
        /// already exist, or the indexer throws KeyNotFoundException.
        /// </summary>
        public static Guid GetErrorGuid(int rowNo, string errorText, bool isGet = false)
        {
            var identifier = $"{rowNo}|{errorText}";
            if (!isGet && !_importErrorGuids.ContainsKey(identifier))
            {
                _importErrorGuids[identifier] = Guid.NewGuid();
            }

            return _importErrorGuids[identifier];
        }

        /// <summary>
        /// Replaces all three error stores. Without this call, messages from an earlier import
        /// would appear again in the next ShowImportErrors.
        /// </summary>
        public static void CleanErrors()
        {
            _importErrors = null;
            _importErrorGuids = new Dictionary<string, Guid>();
            _importErrorIsError = new Dictionary<Guid, bool>();
        }

        /// <summary>
        /// Returns false when the cell is DBNull, empty or whitespace and records a "column empty"
        /// message. Otherwise it returns the incoming retVal unchanged, so chained calls keep a
        /// failure from earlier checks.
        /// </summary>
        public static bool ValidateString(int rowNo, DataRow dataRow, string property, bool retVal, bool isError = true)
        {
            var dataValue = dataRow[property];
            if (string.IsNullOrWhiteSpace((dataValue == System.DBNull.Value) ? null : dataValue.ToString()))
            {
                retVal = false;
                AddImportError(rowNo, string.Format(PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnEmpty, property), isError);
            }

            return retVal;
        }

        /// <summary>
        /// Converts the cell; a value that does not convert is an import error of its row.
        /// </summary>
        private static bool TryConvert<T>(int rowNo, object dataValue, string property, Func<object, T> convert, bool isError, out T val)
        {
            try
            {
                val = convert(dataValue);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                // Only format, cast and overflow failures are caught and turned into a row message
                // prefixed with the column name; any other exception reaches the caller.
                AddImportError(rowNo, $"{property}: {ex.Message}", isError);
                val = default;
                return false;
            }
        }

        /// <summary>
        /// DBNull always fails and records an empty-column message flagged by isEmptyError. A value
        /// that does not convert returns false at once, flagged by isEmptyError as well. equalCheck
        /// requires val &gt; 0; otherwise val must only be at least 0. Example: 0 fails with
        /// equalCheck and passes without it, and -1 fails both. A range violation lowers retVal
        /// only when isCheckError is true; otherwise it is kept as a warning.
        /// </summary>
        public static bool ValidateDouble(int rowNo, DataRow dataRow, string property, bool equalCheck, bool retVal, bool isEmptyError, bool isCheckError)
        {
            var dataValue = dataRow[property];
            if (dataValue == System.DBNull.Value)
            {
                retVal = false;
                AddImportError(rowNo, string.Format(PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnEmpty, property), isEmptyError);
            }
            else
            {
                if (!TryConvert(rowNo, dataValue, property, Convert.ToDouble, isEmptyError, out double val))
                {
                    return false;
                }

                if (equalCheck)
                {
                    if (val <= 0)
                    {
                        AddImportError(rowNo, string.Format(PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnSmallerOrEqual, property), isCheckError);
                        if (isCheckError)
                        {
                            retVal = false;
                        }
                    }
                }
                else
                {
                    if (val < 0)
                    {
                        AddImportError(rowNo, string.Format(PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnSmallerThan, property), isCheckError);
                        if (isCheckError)
                        {
                            retVal = false;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Same rules as ValidateDouble, but with Convert.ToInt32. A value such as 2.5 is rounded
        /// by the conversion instead of being rejected, and a value outside the Int32 range is
        /// reported through the overflow message.
        /// </summary>
        public static bool ValidateInt(int rowNo, DataRow dataRow, string property, bool equalCheck, bool retVal, bool isEmptyError, bool isCheckError)
        {
            var dataValue = dataRow[property];
            if (dataValue == System.DBNull.Value)
            {
                retVal = false;
                AddImportError(rowNo, string.Format(PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnEmpty, property), isEmptyError);
            }
            else
            {
                if (!TryConvert(rowNo, dataValue, property, Convert.ToInt32, isEmptyError, out int val))
                {
                    return false;
                }

                if (equalCheck)
                {
                    if (val <= 0)
                    {
                        AddImportError(rowNo, string.Format(PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnSmallerOrEqual, property), isCheckError);
                        if (isCheckError)
                        {
                            retVal = false;
                        }
                    }
                }
                else
                {
                    if (val < 0)
                    {
                        AddImportError(rowNo, string.Format(PlantToolsResources.ExcelExImportBase_WaitForm_ImportError_ColumnSmallerThan, property), isCheckError);
                        if (isCheckError)
                        {
                            retVal = false;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Opens the modal error dialog only if at least one message was added since the last
        /// CleanErrors.
        /// </summary>
        public static void ShowImportErrors()
        {
            if (_importErrors != null)
            {
                using (var exportErrorDialog = new ExportToExcelValidationErrors(_excelFilePath, _importErrors, _importErrorGuids, _importErrorIsError))
                {
                    exportErrorDialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Elapsed fires every 100 ms on a thread-pool thread because AutoReset is true, until
        /// StopImportCounter is called.
        /// </summary>
        public static void StartImportCounter()
        {
            ATimer = new Timer
            {
                Interval = _waitFormRefreshInterval
            };
            ATimer.Elapsed += OnTimedEvent;
            ATimer.AutoReset = true;
            ATimer.Enabled = true;
        }

        public static void StopImportCounter()
        {
            if (ATimer != null)
            {
                ATimer.Stop();
                // Clearing the reference lets the next StartImportCounter create a new timer.
                ATimer = null;
            }
        }

        /// <summary>
        /// Writes "row of total" progress through WaitFormImportHintUpdating, with RowNo and
        /// MaxRows as format arguments {0} and {1}. It does nothing when no wait form manager is
        /// set.
        /// </summary>
        private static void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (ExportWaitFormManager != null)
            {
                ExportWaitFormManager.SetWaitFormDescription(string.Format(WaitFormImportHintUpdating, RowNo, MaxRows));
            }
        }
    }
}
