/*
 * Builds, previews, prints and exports reports from a stored layout for one or more data sets, and
 * opens the modal layout designers. An instance loads the configured layout into _report and adds
 * the project properties as parameters. For Xls and Docx targets it also keeps a serialized copy
 * of that layout so extra report objects can be created per data set. Preview, Print and
 * PrintComparison either merge every data set's pages into _report (all-in-one) or render and
 * output each data set in turn, to a file or a printer. Before each render, BindRevisionSubreport
 * attaches revision history filtered by version rows and an as-of record. The static designer
 * entry points widen script permission only while their dialog is open and reset it to Deny
 * afterwards.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantReporter.Revisions;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Security;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using log4net;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;
using PathVariables = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils.PathVariables;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Dispose closes only the layout stream; the report objects created here are not disposed by
    /// this class.
    /// </summary>
    internal class ReportingFacade : IDisposable
    {
        /// <summary>
        /// The constructor rejects a null or empty collection, so index 0 is valid in every method
        /// that reads it.
        /// </summary>
        private readonly Collection<ReportData> _repDataCol;
        private readonly ReportConfiguration _repConfig;
        /// <summary>
        /// Not readonly because PrintComparison replaces it with a fresh clone for each comparison
        /// in separate-file mode. ExportData, PrintData, ShowSaveFileDialog and CreateCloneReport
        /// all act on whatever object it holds at the time.
        /// </summary>
        private XtraReportTemplate _report;
        /// <summary>
        /// Created only for Xls and Docx targets and filled after DefineParameters has run on
        /// _report. CreateCloneReport loads clones from it without calling DefineParameters again;
        /// for other targets it stays null and clones are rebuilt from the layout string.
        /// </summary>
        private readonly MemoryStream _reportLayoutStream;

        /// <summary>
        /// Name of the revision-history subreport control in report layouts.
        /// Layouts without a control of this name are skipped (see BindRevisionSubreport).
        /// </summary>
        private const string RevisionTableSubreportMarker = "ACP_RevisionTable";

        /// <summary>
        /// The logger is fetched from LogHelper on every access instead of being cached in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Validation runs before any field is set, so a failed check leaves no report loaded. The
        /// steps after it must keep their order: the layout is loaded first, parameters are added
        /// to the loaded report, and only then is the layout snapshot for clones taken.
        /// </summary>
        internal ReportingFacade(Collection<ReportData> repDataCol, ReportConfiguration repConfig)
        {             
            #region Initial validation
            if (repDataCol == null)
            {
                throw new ArgumentNullException("repDataCol");
            }
            if (repDataCol.Count == 0)
            {
                // An empty collection is rejected as well as null, because Preview and Print read
                // element 0 without checking.
                throw new ArgumentException(Resources.Msg_InvalidArgument, "repDataCol");
            }
            if (repConfig == null)
            {
                throw new ArgumentNullException("repConfig");
            }
            #endregion
            _repDataCol = repDataCol;
            _repConfig = repConfig;
            // IsNew is static, so every facade and designer call shares it and the value from the
            // most recent call wins.
            IsNew = repConfig.IsNew;
            _report = new XtraReportTemplate {RequestParameters = false};
            _report.LoadLayoutFromString(_repConfig.ReportLayout);
            DefineParameters(_report);
            // Continuous numbering follows the AllInOne setting here; Print and PrintComparison
            // also force it on whenever pages from more than one data set are merged.
            _report.PrintingSystem.ContinuousPageNumbering = _repConfig.AllInOne;
            // The same reset is applied to every clone in CreateCloneReport.
            _report.PrintingSystem.ProgressReflector = null;

            //Create memory stream for creating clone reports for other document types
            if (_repConfig.TargetType == TargetType.Xls || _repConfig.TargetType == TargetType.Docx)
            {
                _reportLayoutStream = new MemoryStream();
                _report.SaveLayoutToXml(_reportLayoutStream);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Calls the shared Dispose(Boolean) with true, which closes the layout stream.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static rather than per instance: constructors and static entry points all overwrite the
        /// same value.
        /// </summary>
        private static Boolean IsNew { get; set; }
        
        #endregion

        #region Public methods

        /// <summary>
        /// Returns without opening anything when the saved template is not upgraded. Otherwise it
        /// builds a template, optionally attaches the data table, adds project parameters and shows
        /// a modal designer. ShowDialog blocks until the user closes the form, so the permission
        /// reset in finally runs only after designing ends, and it runs even if loading or the
        /// designer throws.
        /// </summary>
        internal static void StartDesigner(DataTable dt, ReportConfiguration repConfig)
        {
            IsNew = repConfig.IsNew;
            if (!repConfig.ReportLayoutTemplate.IsUpgradedAfterSave())
            {
                //Layout template is not compatible. Saving is not allowed.
                return;                
            }
            try
            {
                // SQL scripts in reports run only when the general settings allow them; otherwise
                // script execution is denied for this designer session.
                Manager.SetScriptPermission(Manager.Instance.PRSettings.GeneralSettings.AllowSqlScriptsInReports
                                                ? new ScriptPermissionManager(ExecutionMode.Unrestricted)
                                                : new ScriptPermissionManager(ExecutionMode.Deny));
                var reportTemplate = new XtraReportTemplate { RequestParameters = false };
                // An empty layout is both skipped for loading and used later to decide whether the
                // new-report wizard runs when the form first appears.
                Boolean isReportLayoutEmpty = String.IsNullOrEmpty(repConfig.ReportLayout);
                //do not call LoadReportLayout if layout is empty - LoadLayout fails because layout is not valid totally
                if (!isReportLayoutEmpty)
                {
                    reportTemplate.LoadLayoutFromString(repConfig.ReportLayout);
                }
                // With a null table no data source is set here, and the designer opens with only
                // what the layout itself defines.
                if (dt != null)
                {
                    var dataBldr = new DataTableDictionary(dt);
                    reportTemplate.DataSource = dataBldr;
                }
                DefineParameters(reportTemplate);

                //create designer form
                XRDesignFormExBase designerForm;
                // The Normal setting selects the classic designer form; any other value selects
                // the ribbon form.
                if (Manager.Instance.PRSettings.GeneralSettings.ReportDesigner == PlantProjectConfig.Configs.PRSettings.Enums.ReportDesigner.Normal)
                {
                    designerForm = new XRDesignFormEx();
                }
                else //Ribbon
                {
                    designerForm = new XRDesignRibbonFormEx();
                }
                // The built-in save commands are hidden, so saving goes only through the handler
                // added next, which is given repConfig.
                designerForm.DesignPanel.SetCommandVisibility(ReportCommand.SaveFile, CommandVisibility.None);
                designerForm.DesignPanel.SetCommandVisibility(ReportCommand.SaveAll, CommandVisibility.None);
                designerForm.DesignPanel.AddCommandHandler(new DesignerCommandHandler(designerForm.DesignPanel, repConfig));

                // Only an empty layout gets the wizard; a loaded layout opens as it is.
                if (isReportLayoutEmpty)
                {
                    designerForm.Shown += new EventHandler(OnDesignerForm_Shown);
                }

                designerForm.OpenReport(reportTemplate);
                designerForm.ShowDialog();
            }
            finally
            {
                Manager.SetScriptPermission(new ScriptPermissionManager(ExecutionMode.Deny));
            }
        }

        /// <summary>
        /// Opens the designer for the revision-table subreport layout, filled with the given sample data.
        /// Does nothing when the saved layout template is not compatible with this version.
        /// Saving is handled by <see cref="RevisionTableDesignerCommandHandler"/>.
        /// </summary>
        internal static void StartRevisionTableDesigner(DataTable sampleDt, ReportConfiguration repConfig)
        {
            // Same flow as StartDesigner, but for the revision-table subreport. Default columns
            // come from the same builder BindRevisionSubreport uses at print time, and a saved
            // layout is loaded over them when present. When that layout fails to load, the
            // designer starts from defaults and the failure is logged instead of thrown.
            IsNew = repConfig.IsNew;
            if (!repConfig.RevisionTableLayoutTemplate.IsUpgradedAfterSave())
            {
                //Layout template is not compatible. Saving is not allowed.
                return;                
            }
            try
            {
                Manager.SetScriptPermission(Manager.Instance.PRSettings.GeneralSettings.AllowSqlScriptsInReports
                                                ? new ScriptPermissionManager(ExecutionMode.Unrestricted)
                                                : new ScriptPermissionManager(ExecutionMode.Deny));
                // Default columns: same builder as used at runtime, so the designer surface matches a new report.
                var handler = Manager.Instance.RevisionsHandler;
                var defaultColumns = new System.Collections.Generic.List<RevisionTableColumn>();
                // Without a revisions handler the column list stays empty, and null is then passed
                // to the RevisionTableSubreport constructor.
                if (handler != null)
                {
                    foreach (var col in RevisionTableSubreport.DefaultColumns)
                    {
                        defaultColumns.Add(RevisionTableSubreport.CreateDefaultColumn(col, handler.GetRevisionsTableColumnKey(col)));
                    }
                }
                // An empty list is turned into null, so the constructor receives either real
                // columns or null, never an empty list.
                var reportTemplate = new RevisionTableSubreport(defaultColumns.Count > 0 ? defaultColumns : null);
                var layout = repConfig.RevisionTableLayout;
                // Whitespace-only layouts are treated like missing ones and keep the default
                // surface.
                if (!string.IsNullOrWhiteSpace(layout))
                {
                    try
                    {
                        reportTemplate.LoadLayoutFromString(layout);
                    }
                    catch (Exception ex)
                    {
                        // Saved layout could not be loaded - keep the default surface.
                        Log.Error("[RevTable] failed to load saved revision-table layout for '" + repConfig.Name + "'; starting from the default.", ex);
                        // A new instance is built so the designer starts from the default columns
                        // and not from the object the failed load was applied to.
                        reportTemplate = new RevisionTableSubreport(defaultColumns.Count > 0 ? defaultColumns : null);
                    }
                }
                if (sampleDt != null)
                {
                    // The sample table is bound directly; clearing DataMember makes the table
                    // itself the row source instead of a named member inside it.
                    reportTemplate.DataSource = sampleDt;
                    reportTemplate.DataMember = null;
                }

                XRDesignFormExBase designerForm;
                if (Manager.Instance.PRSettings.GeneralSettings.ReportDesigner == PlantProjectConfig.Configs.PRSettings.Enums.ReportDesigner.Normal)
                {
                    designerForm = new XRDesignFormEx();
                }
                else //Ribbon
                {
                    designerForm = new XRDesignRibbonFormEx();
                }
                designerForm.DesignPanel.SetCommandVisibility(ReportCommand.SaveFile, CommandVisibility.None);
                designerForm.DesignPanel.SetCommandVisibility(ReportCommand.SaveAll, CommandVisibility.None);
                // New-report commands are hidden as well, so the user edits only the opened
                // subreport; saving is left to the handler added next.
                designerForm.DesignPanel.SetCommandVisibility(ReportCommand.NewReport, CommandVisibility.None);
                designerForm.DesignPanel.SetCommandVisibility(ReportCommand.NewReportWizard, CommandVisibility.None);
                designerForm.DesignPanel.AddCommandHandler(new RevisionTableDesignerCommandHandler(designerForm.DesignPanel, repConfig));

                designerForm.OpenReport(reportTemplate);
                designerForm.ShowDialog();
            }
            finally
            {
                Manager.SetScriptPermission(new ScriptPermissionManager(ExecutionMode.Deny));
            }
        }

        /// <summary>
        /// Only the data source is carried over from the given report, plus freshly added project
        /// parameters; its layout, bands and controls are not copied.
        /// </summary>
        internal static XtraReport CreateNewReport(XtraReport report)
        {
            var resultReport = new XtraReportTemplate {RequestParameters = false};
            resultReport.DataSource = report.DataSource;
            DefineParameters(resultReport);
            return resultReport;
        }

        /// <summary>
        /// Builds a standalone report from the configuration the same way the constructor does, but
        /// without a data source, revision binding or layout stream. The caller owns and disposes
        /// the returned object.
        /// </summary>
        internal static XtraReport GetReportFromConfiguration(ReportConfiguration repConfig)
        {
            IsNew = repConfig.IsNew;
            var report = new XtraReportTemplate {RequestParameters = false};
            report.LoadLayoutFromString(repConfig.ReportLayout);
            DefineParameters(report);
            report.PrintingSystem.ContinuousPageNumbering = repConfig.AllInOne;
            return report;
        }

        /// <summary>
        /// Every data set's revision subreport is bound before its document is built. With several
        /// data sets, _report renders set 0 and each further set renders in its own clone, whose
        /// pages are appended. For example, three sets give set 0's pages followed by set 1's and
        /// set 2's in a single preview.
        /// </summary>
        internal void Preview()
        {
            _report.DataSource = _repDataCol[0].DataTable;
            BindRevisionSubreport(_report, _repDataCol[0].ScopeGuid);
            if (_repDataCol.Count == 1)
            {
                _report.CreateDocument(true);
                _report.ShowPreviewDialog();
            }
            else if (_repDataCol.Count > 1)
            {                
                _report.DataSource = _repDataCol[0].DataTable;
                BindRevisionSubreport(_report, _repDataCol[0].ScopeGuid);
                _report.CreateDocument();
                // A clone is needed for each further set because one report object holds one
                // generated document; rendering a second set into _report would replace the first
                // set's pages.
                for (Int32 i = 1; i < _repDataCol.Count; i++)
                {
                    XtraReportTemplate cloneReport = CreateCloneReport();
                    cloneReport.DataSource = _repDataCol[i].DataTable;
                    BindRevisionSubreport(cloneReport, _repDataCol[i].ScopeGuid);
                    cloneReport.CreateDocument();
                    _report.Pages.AddRange(cloneReport.Pages);
                }
                _report.ShowPreviewDialog();
            }
        }

        /// <summary>
        /// Returns null when the options dialog or the save dialog is cancelled in all-in-one mode,
        /// and String.Empty for a printer target in that mode. In separate mode it returns the
        /// exported paths joined by ';', for example "a.pdf;b.pdf". A printer target in separate
        /// mode returns an empty string, and a cancel there keeps the paths already exported.
        /// </summary>
        internal String Print()
        {
            // The export options dialog is offered only for file targets; for a printer target the
            // print dialog is handled by PrintData instead.
            if (_repConfig.ShowPrintOptions
                && _repConfig.TargetType != TargetType.Printer
                && ShowExportOptionsDialog() == DialogResult.Cancel)
            {
                return null;
            }
            // All-in-one: every data set is merged into one document and output once, named from
            // the first data set's variables.
            if (_repConfig.AllInOne)
            {
                _report.DataSource = _repDataCol[0].DataTable;
                BindRevisionSubreport(_report, _repDataCol[0].ScopeGuid);
                _report.CreateDocument();
                if (_repDataCol.Count > 1)
                {
                    for (var i = 1; i < _repDataCol.Count; i++)
                    {
                        XtraReportTemplate cloneReport = CreateCloneReport();
                        cloneReport.DataSource = _repDataCol[i].DataTable;
                        BindRevisionSubreport(cloneReport, _repDataCol[i].ScopeGuid);
                        cloneReport.CreateDocument();
                        _report.Pages.AddRange(cloneReport.Pages);
                    }
                    // Forced on for merged output so page numbers run through all data sets rather
                    // than restarting in each appended part.
                    _report.PrintingSystem.ContinuousPageNumbering = true;
                }
                if (_repConfig.TargetType == TargetType.Printer)
                {
                    PrintData(_repConfig.ShowPrintOptions);
                    return String.Empty;
                }

                // An empty result here means no path is configured, and ExportData then asks for
                // one with the save dialog.
                String exportFilePath = PrepareExportFilePath(_repDataCol[0].Variables);
                try
                {
                    ExportData(ref exportFilePath);
                    // The path is passed by reference, so LinkGeneratedReport and the return value
                    // see whatever path ExportData and PackageGeneratedReport leave in it.
                    PackageGeneratedReport(ref exportFilePath, _repDataCol[0]);
                    LinkGeneratedReport(exportFilePath, _repDataCol[0]);
                    return exportFilePath;
                }
                catch (OperationCanceledException)
                {
                    // Kliknieto Anuluj na dialogu sciezki zapisu - raportu nie ma, callera trzeba zasygnalizowac (null = anulowano).
                    return null;
                }
            }

            // Separate mode reuses _report for every data set: rebinding it and calling
            // CreateDocument replaces the previous set's document before that set is output.
            String exportedFileNames = String.Empty;
            for (var i = 0; i < _repDataCol.Count; i++)
            {
                _report.DataSource = _repDataCol[i].DataTable;
                BindRevisionSubreport(_report, _repDataCol[i].ScopeGuid);
                _report.CreateDocument();
                if (_repConfig.TargetType == TargetType.Printer)
                {
                    // Only the first data set may show the print dialog; later sets are printed
                    // directly without it.
                    PrintData(_repConfig.ShowPrintOptions && i == 0);
                    continue;
                }

                // Only cancellation is caught. A PRException from path preparation or export
                // propagates and ends the whole call, and the paths collected so far are lost.
                try
                {
                    String exportFilePath = PrepareExportFilePath(_repDataCol[i].Variables);
                    ExportData(ref exportFilePath);
                    PackageGeneratedReport(ref exportFilePath, _repDataCol[i]);
                    LinkGeneratedReport(exportFilePath, _repDataCol[i]);
                    // The separator is added only between entries, so a single export returns just
                    // its path with no leading ';'.
                    if (!String.IsNullOrEmpty(exportedFileNames))
                    {
                        exportedFileNames += ";";
                    }
                    exportedFileNames += exportFilePath;
                }
                catch (OperationCanceledException)
                {
                    // Kliknieto Anuluj na dialogu sciezki zapisu - przerywamy calosc (reszta danych bez sensu, bo
                    // uzytkownik zrezygnowal), ale nie rzucamy wyjatku, zeby nie zasmiecac logu falszywymi bledami.
                    break;
                }
            }
            return exportedFileNames;
        }

        private void PackageGeneratedReport(ref String exportFilePath, ReportData reportData)
        {
        }

        private void PackageGeneratedReport(ref String exportFilePath, ComparisonData comparisonData)
        {
        }

        private void LinkGeneratedReport(String exportFilePath, ReportData reportData)
        {
        }

        private void LinkGeneratedReport(String exportFilePath, ComparisonData comparisonData)
        {
        }

        private static Boolean IsHiddenCommandLineMode()
        {
            foreach (var arg in Environment.GetCommandLineArgs())
            {
                if (String.Equals(arg, "/HIDDEN", StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns String.Empty for a printer target or when no export path is configured; the
        /// empty result makes ExportData ask the user. Otherwise the configured pattern is resolved
        /// with the data set's variables into a folder (paths[0]) and a file name (paths[1]), and
        /// the folder is created if missing. For example, folder "Out", name "Pump" and extension
        /// ".pdf" give "Out\Pump.pdf".
        /// </summary>
        private String PrepareExportFilePath(PathVariables vars)
        {
            #region Export file does not exist 

            if (_repConfig.TargetType == TargetType.Printer)
            {
                return String.Empty;
            }
            if (String.IsNullOrEmpty(_repConfig.ExportFilePath))
            {
                return String.Empty;
            }
            // The current image format is passed because an Image target's extension depends on
            // it.
            String extension = TargetTypeUtils.GetTargetExtension(_repConfig.TargetType, _report.ExportOptions.Image.Format);
            String[] paths = vars.ResolvePath(_repConfig.ExportFilePath, extension);
            var exportFileFolder = paths[0];
            var exportFileName = paths[1];
            // The extension is appended here, so the name returned by ResolvePath is expected
            // without it.
            exportFileName += extension;
            // Each folder-creation failure becomes a PRException with its own message.
            // DirectoryNotFoundException and PathTooLongException derive from IOException, so
            // their catches must stay above the IOException catch or they would never be reached.
            if (!Directory.Exists(exportFileFolder))
            {
                try
                {
                    Directory.CreateDirectory(exportFileFolder);
                }
                catch (ArgumentException argEx)
                {
                    throw new PRException(String.Format(Resources.Msg_InvalidDirectory, exportFileFolder), argEx);
                }
                catch (UnauthorizedAccessException uaEx)
                {
                    throw new PRException(Resources.Msg_SavePermissionRequired, uaEx);
                }
                catch (PathTooLongException tlEx)
                {
                    throw new PRException(Resources.Msg_PathTooLong, tlEx);
                }
                catch (DirectoryNotFoundException nfEx)
                {
                    throw new PRException(String.Format(Resources.Msg_PathNotFound, exportFileFolder), nfEx);
                }
                catch (IOException ioEx)
                {
                    throw new PRException(Resources.Msg_ErrorDuringFileSaving, ioEx);
                }
            }

            return Path.Combine(exportFileFolder, exportFileName);
            #endregion
        }

        /// <summary>
        /// Same output flow and return values as Print, but each item is an old/new table pair that
        /// ComparisonPrinter prepares into a report. In separate mode each pair gets a fresh clone,
        /// which then replaces _report, so export and print act on that clone. Script permission is
        /// widened only around CreateDocument in that mode and reset to Deny afterwards, even on
        /// failure.
        /// </summary>
        internal string PrintComparison(System.Collections.Generic.List<ComparisonData> comparisonDataList, System.Collections.Generic.List<string> primaryKeyColumns, FormattingOptions formatting)
        {
            if (_repConfig.ShowPrintOptions
                && _repConfig.TargetType != TargetType.Printer
                && ShowExportOptionsDialog() == DialogResult.Cancel)
            {
                return null;
            }

            // For Xls and Xlsx output the text export mode is set to Text before any clone is
            // made, so CreateCloneReport copies this setting to every clone.
            if (_repConfig.TargetType == TargetType.Xls)
            {
                _report.ExportOptions.Xls.TextExportMode = TextExportMode.Text;
            }
            if (_repConfig.TargetType == TargetType.Xlsx)
            {
                _report.ExportOptions.Xlsx.TextExportMode = TextExportMode.Text;
            }

            // One printer, holding the key columns and formatting, is reused for every pair.
            var printer = new ComparisonPrinter(primaryKeyColumns, formatting);

            if (_repConfig.AllInOne)
            {
                // In all-in-one mode the first pair is prepared into _report itself and later
                // pairs go into clones whose pages are appended.
                printer.Prepare(_report, false, comparisonDataList[0].OldTable, comparisonDataList[0].NewTable);
                _report.CreateDocument();
                if (comparisonDataList.Count > 1)
                {
                    for (var i = 1; i < comparisonDataList.Count; i++)
                    {
                        XtraReportTemplate cloneReport = CreateCloneReport();
                        printer.Prepare(cloneReport, false, comparisonDataList[i].OldTable, comparisonDataList[i].NewTable);
                        cloneReport.CreateDocument();
                        _report.Pages.AddRange(cloneReport.Pages);
                    }
                    // As in Print, numbering is forced continuous only when pages from several
                    // pairs were merged.
                    _report.PrintingSystem.ContinuousPageNumbering = true;
                }
                if (_repConfig.TargetType == TargetType.Printer)
                {
                    PrintData(_repConfig.ShowPrintOptions);
                    return String.Empty;
                }

                String exportFilePath = PrepareExportFilePath(comparisonDataList[0].Variables);
                try
                {
                    ExportData(ref exportFilePath);
                    PackageGeneratedReport(ref exportFilePath, comparisonDataList[0]);
                    LinkGeneratedReport(exportFilePath, comparisonDataList[0]);
                    return exportFilePath;
                }
                catch (OperationCanceledException)
                {
                    return null;
                }
            }

            String exportedFileNames = String.Empty;
            for (var i = 0; i < comparisonDataList.Count; i++)
            {
                // Each clone copies ExportOptions from the current _report, so options chosen in
                // the dialog carry forward from one pair to the next.
                XtraReportTemplate cloneReport = CreateCloneReport();
                printer.Prepare(cloneReport, false, comparisonDataList[i].OldTable, comparisonDataList[i].NewTable);
                // From here on _report is this pair's clone; ExportData, PrintData and the next
                // CreateCloneReport all read it.
                _report = cloneReport;
                try
                {
                    Manager.SetScriptPermission(Manager.Instance.PRSettings.GeneralSettings.AllowSqlScriptsInReports
                                                    ? new ScriptPermissionManager(ExecutionMode.Unrestricted)
                                                    : new ScriptPermissionManager(ExecutionMode.Deny));
                    _report.CreateDocument();
                }
                finally
                {
                    Manager.SetScriptPermission(new ScriptPermissionManager(ExecutionMode.Deny));
                }
                if (_repConfig.TargetType == TargetType.Printer)
                {
                    // As in Print, only the first pair may show the print dialog.
                    PrintData(_repConfig.ShowPrintOptions && (i == 0));
                    continue;
                }

                try
                {
                    String exportFilePath = PrepareExportFilePath(comparisonDataList[i].Variables);
                    ExportData(ref exportFilePath);
                    PackageGeneratedReport(ref exportFilePath, comparisonDataList[i]);
                    LinkGeneratedReport(exportFilePath, comparisonDataList[i]);
                    if (!String.IsNullOrEmpty(exportedFileNames))
                    {
                        exportedFileNames += ";";
                    }
                    exportedFileNames += exportFilePath;
                }
                catch (OperationCanceledException)
                {
                    // Patrz analogiczny komentarz w metodzie Print() powyzej - anulowanie eksportu/zapisu nie jest bledem.
                    break;
                }
            }
            return exportedFileNames;
        }

        #endregion
        #region Private methods

        /// <summary>
        /// The clone's layout comes from the saved stream when there is one, otherwise from the
        /// layout string. With neither, the clone has no layout. Export options and page-numbering
        /// mode are copied from the current _report, so settings chosen in the options dialog apply
        /// to every clone.
        /// </summary>
        private XtraReportTemplate CreateCloneReport()
        {
            var report = new XtraReportTemplate {RequestParameters = false};
            if (_reportLayoutStream != null)
            {
                // The stream is rewound so that every clone reads the whole layout.
                _reportLayoutStream.Position = 0;
                report.LoadLayout(_reportLayoutStream);
            }
            else if (!String.IsNullOrEmpty(_repConfig.ReportLayout))
            {
                report.LoadLayoutFromString(_repConfig.ReportLayout);
                // Only this branch adds parameters; the stream branch loads a layout that was
                // saved from _report after DefineParameters had run.
                DefineParameters(report);
            }
            report.ExportOptions.Assign(_report.ExportOptions);
            report.PrintingSystem.ContinuousPageNumbering = _report.PrintingSystem.ContinuousPageNumbering;
            report.PrintingSystem.ProgressReflector = null;
            return report;
        }

        /// <summary>
        /// Optional scope GUID for the revision-history subreport. When set, it replaces the
        /// record's scope for printing; null keeps the record's scope.
        /// </summary>
        internal String RevisionHistoryScopeGuidOverride { get; set; }

        /// <summary>
        /// Optional revision-record guid. When set, the revision subreport shows only changes at or
        /// before that record's timestamp; null shows the full history.
        /// </summary>
        internal String RevisionHistoryAsOfRecordGuid { get; set; }

        /// <summary>
        /// Binds the report's revision-history subreport to the revision data of the given scope,
        /// passing it through the version and as-of filters. Failures are logged and never block printing.
        /// </summary>
        private void BindRevisionSubreport(XtraReport report, String scopeGuid)
        {
            // Works in guarded steps that each return quietly: revision tables switched off, no
            // subreport named by RevisionTableSubreportMarker, or no revisions handler. Any
            // exception is logged and swallowed, so printing continues with the subreport left in
            // whatever state it had reached.
            try
            {
                if (report == null || !_repConfig.IncludeRevisionTable)
                {
                    return;
                }
                // The search is recursive, so the subreport is found in any band or nested
                // container, not just at the top level.
                var subreport = report.FindControl(RevisionTableSubreportMarker, true) as XRSubreport;
                if (subreport == null)
                {
                    Log.Debug("[RevTable] subreport 'ACP_RevisionTable' not found in layout.");
                    return; //legacy templates without the revision-history subreport
                }
                var revisionsHandler = Manager.Instance.RevisionsHandler;
                if (revisionsHandler == null)
                {
                    return;
                }
                // Default columns are rebuilt on every bind, so each data set gets its own
                // subreport object.
                var defaultColumns = new System.Collections.Generic.List<RevisionTableColumn>();
                foreach (var col in RevisionTableSubreport.DefaultColumns)
                {
                    defaultColumns.Add(RevisionTableSubreport.CreateDefaultColumn(col, revisionsHandler.GetRevisionsTableColumnKey(col)));
                }
                var subreportReport = new RevisionTableSubreport(defaultColumns);
                var layout = _repConfig.RevisionTableLayout;
                // A blank layout keeps the built-in default; a layout that fails to load is logged
                // and replaced with a fresh default instance.
                if (!string.IsNullOrWhiteSpace(layout))
                {
                    try
                    {
                        subreportReport.LoadLayoutFromString(layout);
                    }
                    catch (Exception ex)
                    {
                        // Saved layout could not be loaded - fall back to the built-in default layout.
                        Log.Error("[RevTable] failed to load saved revision-table layout for '" + _repConfig.Name + "'; using the built-in default.", ex);
                        subreportReport = new RevisionTableSubreport(defaultColumns);
                    }
                }
                // The source is attached before the data, and DataMember and DataSource are set on
                // this same object further down.
                subreport.ReportSource = subreportReport;
                // The scope override replaces the record's scope for this print only.
                string renderScopeGuid = !string.IsNullOrEmpty(RevisionHistoryScopeGuidOverride)
                    ? RevisionHistoryScopeGuidOverride : scopeGuid;
                // The lookup is for one scope only; a null scope is passed as an empty string,
                // which the log line below reports as project-wide.
                var revisionData = revisionsHandler.GetReportRevisionData(_repConfig.Name,
                    new System.Collections.Generic.List<string> { renderScopeGuid ?? string.Empty }, true);
                // The version filter runs first, so the as-of filter searches only the rows left
                // after it. If the boundary record is a version row and versions are excluded, it
                // is not found and no as-of filtering happens.
                revisionData = FilterRevisionVersions(revisionData, revisionsHandler);
                revisionData = FilterRevisionHistoryAsOf(revisionData, revisionsHandler);
                Log.Debug(string.Format("[RevTable] report='{0}' scope='{1}' includeVersions={2} asOf='{3}' rows={4}",
                    _repConfig.Name, renderScopeGuid ?? "project-wide", _repConfig.IncludeVersions,
                    RevisionHistoryAsOfRecordGuid ?? "-", revisionData == null ? "<null>" : revisionData.Rows.Count.ToString()));
                // The filtered table is bound directly as the row source, with no named member
                // inside it.
                subreport.ReportSource.DataMember = null;
                subreport.ReportSource.DataSource = revisionData;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Unless versions are included, drops the rows whose change type is the version-save type.
        /// Returns the data unchanged when the change-type column is missing.
        /// </summary>
        private DataTable FilterRevisionVersions(DataTable revisionTable,
            FenroNor.PlantReporterCommon.Revisions.RevisionsHandler revisionsHandler)
        {
            // With IncludeVersions set, all rows are kept. Otherwise version-save rows are
            // dropped. The result is a new table with the same schema, and the input is left
            // unchanged.
            if (revisionTable == null || _repConfig.IncludeVersions)
            {
                // IncludeVersions set or no data: the input table is returned as it is.
                return revisionTable;
            }

            // A missing column key or a table without that column also returns the input
            // unchanged, so no rows are ever dropped on a schema mismatch.
            string changeTypeColumn = revisionsHandler.GetRevisionsTableColumnKey(RevisionsTableColumns.VersionType);
            if (string.IsNullOrEmpty(changeTypeColumn) || !revisionTable.Columns.Contains(changeTypeColumn))
            {
                return revisionTable;
            }

            string versionName = RevisonTypesExtension.Name(RevisionTypes.Version);
            // Clone copies only the schema, so the loop below decides every row that ends up in
            // the result.
            var filtered = revisionTable.Clone();
            foreach (DataRow row in revisionTable.Rows)
            {
                // Cells are compared as strings, ignoring case. DBNull becomes an empty string and
                // never matches, so such rows are kept.
                if (!string.Equals(Convert.ToString(row[changeTypeColumn]), versionName, StringComparison.OrdinalIgnoreCase))
                {
                    // For example, three rows where one holds the version name in upper case and
                    // two hold other change types leave two rows in the result.
                    filtered.ImportRow(row);
                }
            }
            return filtered;
        }

        /// <summary>
        /// With a revision-record guid set, keeps the rows whose date is at or before the date of the
        /// record with that guid (rows without a readable date are kept). A record not present in the
        /// data, or data without the guid or date column, returns the data unfiltered.
        /// </summary>
        private DataTable FilterRevisionHistoryAsOf(DataTable revisionTable,
            FenroNor.PlantReporterCommon.Revisions.RevisionsHandler revisionsHandler)
        {
            // No data or no as-of guid: nothing to filter.
            if (revisionTable == null || string.IsNullOrEmpty(RevisionHistoryAsOfRecordGuid))
            {
                return revisionTable;
            }

            // Both the guid and the date column must exist in the table; otherwise the data is
            // returned unfiltered.
            string recordGuidColumn = revisionsHandler.GetRevisionsTableColumnKey(RevisionsTableColumns.Guid);
            string dateColumn = revisionsHandler.GetRevisionsTableColumnKey(RevisionsTableColumns.DateTime);
            if (string.IsNullOrEmpty(recordGuidColumn) || string.IsNullOrEmpty(dateColumn)
                || !revisionTable.Columns.Contains(recordGuidColumn) || !revisionTable.Columns.Contains(dateColumn))
            {
                return revisionTable;
            }

            // Rows at or before the boundary record's timestamp are kept, including rows with the same timestamp.
            DateTime cutoff = DateTime.MaxValue;
            bool found = false;
            foreach (DataRow row in revisionTable.Rows)
            {
                // Guids are compared as strings ignoring case. A matching row with an unreadable
                // date does not set the cutoff, and the search moves on to later rows.
                if (string.Equals(Convert.ToString(row[recordGuidColumn]), RevisionHistoryAsOfRecordGuid, StringComparison.OrdinalIgnoreCase)
                    && TryGetRowDate(row[dateColumn], out cutoff))
                {
                    found = true;
                    break;
                }
            }
            // A guid that is missing, or present only on rows without a readable date, leaves the
            // data unfiltered.
            if (!found)
            {
                return revisionTable;
            }

            // Second pass over the same rows. For example, with the boundary record at time T2 and
            // rows at T1, T2, T3 plus one row whose date cannot be read, the result keeps T1, T2
            // and the unreadable row.
            var filtered = revisionTable.Clone();
            foreach (DataRow row in revisionTable.Rows)
            {
                // Rows without a readable date are kept on purpose. DateTime comparison ignores
                // Kind, so values are compared by their ticks as parsed.
                if (!TryGetRowDate(row[dateColumn], out DateTime rowDate) || rowDate <= cutoff)
                {
                    filtered.ImportRow(row);
                }
            }
            return filtered;
        }

        /// <summary>
        /// Reads a revision-history row's date cell: a DateTime cell is returned as it is, anything
        /// else is parsed as a culture-independent round-trip string.
        /// </summary>
        private static bool TryGetRowDate(object cell, out DateTime result)
        {
            // A boxed DateTime is returned as stored. DBNull or null turns into an empty string,
            // which fails to parse, so false is returned.
            if (cell is DateTime)
            {
                result = (DateTime)cell;
                return true;
            }
            return TryParseStorageDate(Convert.ToString(cell), out result);
        }

        /// <summary>
        /// Parses a stored timestamp with the invariant culture, keeping its round-trip kind.
        /// </summary>
        private static bool TryParseStorageDate(string value, out DateTime result)
        {
            // The invariant culture makes parsing independent of the user's locale. RoundtripKind
            // keeps a trailing Z or offset as UTC or local Kind instead of converting the value.
            return DateTime.TryParse(value, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.RoundtripKind, out result);
        }

        /// <summary>
        /// Opens the options dialog for the current target type and edits _report.ExportOptions in
        /// place. A printer target or any unlisted type returns DialogResult.None, which callers
        /// treat as "not cancelled" and carry on.
        /// </summary>
        private DialogResult ShowExportOptionsDialog()
        {
            switch (_repConfig.TargetType)
            {
                case TargetType.Pdf:
                    var pdfController = new PdfExportOptionsControllerEx();
                    return pdfController.ShowOptionsDialog(_report.ExportOptions.Pdf);
                case TargetType.Html:
                    var htmlController = new HtmlExportOptionsControllerEx();
                    return htmlController.ShowOptionsDialog(_report.ExportOptions.Html);
                case TargetType.Mht:
                    var mhtController = new MhtExportOptionsControllerEx();
                    return mhtController.ShowOptionsDialog(_report.ExportOptions.Mht);
                case TargetType.Text:
                    var textController = new TextExportOptionsControllerEx();
                    return textController.ShowOptionsDialog(_report.ExportOptions.Text);
                case TargetType.Csv:
                    var csvController = new CsvExportOptionsControllerEx();
                    return csvController.ShowOptionsDialog(_report.ExportOptions.Csv);
                case TargetType.Xls:
                    var xlsController = new XlsExportOptionsControllerEx();
                    return xlsController.ShowOptionsDialog(_report.ExportOptions.Xls);
                case TargetType.Rtf:
                    var rtfController = new RtfExportOptionsControllerEx();
                    return rtfController.ShowOptionsDialog(_report.ExportOptions.Rtf);
                case TargetType.Image:
                    var imageController = new ImageExportOptionsControllerEx();
                    return imageController.ShowOptionsDialog(_report.ExportOptions.Image);
                case TargetType.Xlsx:
                    var xlsxController = new XlsxExportOptionsControllerEx();
                    return xlsxController.ShowOptionsDialog(_report.ExportOptions.Xlsx);
                case TargetType.Docx:
                    var docxController = new DocxExportOptionsControllerEx();
                    return docxController.ShowOptionsDialog(_report.ExportOptions.Docx);
            }
            return DialogResult.None;
        }

        /// <summary>
        /// Settles the final path, then exports. An empty path opens the save dialog. An existing
        /// file with overwrite disabled brings up a yes/no question: Yes overwrites, No opens the
        /// save dialog. Cancelling either save dialog empties the path and throws
        /// OperationCanceledException, which Print and PrintComparison catch. Any export error is
        /// logged and rethrown as a PRException.
        /// </summary>
        private void ExportData(ref String exportFilePath)
        {
            if (_repConfig.TargetType == TargetType.Printer)
            {
                return;
            }

            #region User asks to specify file path

            if (String.IsNullOrEmpty(exportFilePath))
            {
                if (ShowSaveFileDialog(ref exportFilePath) == DialogResult.Cancel)
                {
                    exportFilePath = String.Empty;
                    throw new OperationCanceledException();
                }
            }
            else if (!_repConfig.ExportFileOverwrite && File.Exists(exportFilePath))
            {
                    string _PromptTitle = Resources.Msg_FileAlreadyExists_Overwrite_MainInstruction;
                    var questionMsg1 = String.Format(Resources.Msg_FileAlreadyExists_Overwrite_Content0_Line0, exportFilePath);
                    var questionMsg2 = Resources.Msg_FileAlreadyExists_Overwrite_Content0_Line1;
                    var promptDescriptionLines = new[] { questionMsg1, questionMsg2 };
                    var _PromptMessage = String.Join(Environment.NewLine, promptDescriptionLines);
                    var promptDetails = String.Join("|", new[] { _PromptMessage });
                    const int overwriteQuestionId = 743;

                    // Short-circuit: the save dialog opens only when the answer is No, and a new
                    // path chosen there replaces the original one through the ref parameter.
                    if (GenericDialog.ShowYNQuestion(overwriteQuestionId, _PromptTitle, promptDetails) == DialogResult.No
                        && ShowSaveFileDialog(ref exportFilePath) == DialogResult.Cancel)
                    {
                        exportFilePath = String.Empty;
                        throw new OperationCanceledException();
                    }
            }

            #endregion
            try
            {
                // The switch has no Printer case; that target already returned at the top of the
                // method.
                switch (_repConfig.TargetType)
                {
                    case TargetType.Pdf:
                        _report.ExportToPdf(exportFilePath);
                        break;
                    case TargetType.Html:
                        _report.ExportToHtml(exportFilePath);
                        break;
                    case TargetType.Mht:
                        _report.ExportToMht(exportFilePath);
                        break;
                    case TargetType.Text:
                        _report.ExportToText(exportFilePath);
                        break;
                    case TargetType.Csv:
                        _report.ExportToCsv(exportFilePath);
                        break;
                    case TargetType.Xls:
                        _report.ExportToXls(exportFilePath);
                        break;
                    case TargetType.Rtf:
                        _report.ExportToRtf(exportFilePath);
                        break;
                    case TargetType.Image:
                        _report.ExportToImage(exportFilePath);
                        break;
                    case TargetType.Xlsx:
                        _report.ExportToXlsx(exportFilePath);
                        break;
                    case TargetType.Docx:
                        _report.ExportToDocx(exportFilePath);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[ExportData] - exception catch; exportfile = " + exportFilePath, ex);
                throw new PRException(Resources.Msg_ExportError, ex);
            }
        }

        /// <summary>
        /// Does nothing unless the target is a printer. With showPrintOptions the print dialog is
        /// shown; otherwise the report is sent with Print(""). Any failure is wrapped in a
        /// PRException.
        /// </summary>
        private void PrintData(Boolean showPrintOptions)
        {
            #region Check if prerequisites are fulfilled

            if (_repConfig.TargetType != TargetType.Printer)
            {
                return;
            }
            #endregion
            try
            {
                if (showPrintOptions)
                {
                    _report.PrintDialog();
                }
                else
                {
                    _report.Print("");
                }

            }
            catch (Exception ex)
            {
                throw new PRException(Resources.Msg_PrintError, ex);
            }
        }

        /// <summary>
        /// Seeds the dialog with the current path, or the report name when the path is empty. After
        /// OK it writes the chosen file back through exportFilePath; any other result leaves the
        /// path untouched and is returned to ExportData.
        /// </summary>
        private DialogResult ShowSaveFileDialog(ref String exportFilePath)
        {
            var saveFileDlg = new SaveFileDialog {FileName = !String.IsNullOrEmpty(exportFilePath) ? exportFilePath : _report.Name};
            String filter = String.Empty;
            var filterIndex = 1;
            switch (_repConfig.TargetType)
            {
                case TargetType.Pdf:
                case TargetType.Html:
                case TargetType.Mht:
                case TargetType.Text:
                case TargetType.Csv:
                case TargetType.Xls:
                case TargetType.Rtf:
                case TargetType.Xlsx:
                case TargetType.Docx:
                    // Extension lookup with no image format, since these targets do not depend on
                    // it.
                    String ext = TargetTypeUtils.GetTargetExtension(_repConfig.TargetType, null);
                    // TargetType.Pdf only selects the converter for the enum type; the configured
                    // target is what gets converted to its display name, for example "Name
                    // (*.pdf)|*.pdf".
                    String sFilter = TypeDescriptor.GetConverter(TargetType.Pdf).ConvertToString(_repConfig.TargetType);
                    filter = string.Format("{0} (*{1})|*{2}", sFilter, ext, ext);
                    break;
                // Seven entries in a fixed order; the 1-based FilterIndex preselects the current
                // format and falls back to the first entry (bmp) for any other format.
                case TargetType.Image:
                    filter = Resources.ImageFormat_Bmp + " (*.bmp)|*.bmp|";
                    filter += Resources.ImageFormat_Gif + " (*.gif)|*.gif|";
                    filter += Resources.ImageFormat_Jpg + " (*.jpg)|*.jpg|";
                    filter += Resources.ImageFormat_Png + " (*.png)|*.png|";
                    filter += Resources.ImageFormat_Tiff + " (*.tiff)|*.tiff|";
                    filter += Resources.ImageFormat_Emf + " (*.emf)|*.emf|";
                    filter += Resources.ImageFormat_Wmf + " (*.wmf)|*.wmf";
                    if (_report.ExportOptions.Image.Format == DXImageFormat.Bmp)
                    {
                        filterIndex = 1;
                    }
                    else if (_report.ExportOptions.Image.Format == DXImageFormat.Gif)
                    {
                        filterIndex = 2;
                    }
                    else if (_report.ExportOptions.Image.Format == DXImageFormat.Jpeg)
                    {
                        filterIndex = 3;
                    }
                    else if (_report.ExportOptions.Image.Format == DXImageFormat.Png)
                    {
                        filterIndex = 4;
                    }
                    else if (_report.ExportOptions.Image.Format == DXImageFormat.Tiff)
                    {
                        filterIndex = 5;
                    }
                    else if (_report.ExportOptions.Image.Format == DXImageFormat.Emf)
                    {
                        filterIndex = 6;
                    }
                    else if (_report.ExportOptions.Image.Format == DXImageFormat.Wmf)
                    {
                        filterIndex = 7;
                    }
                    break;
            }
            // Targets missing from the switch get an empty filter and index 1.
            saveFileDlg.Filter = filter;
            saveFileDlg.FilterIndex = filterIndex;
            DialogResult res = saveFileDlg.ShowDialog();
            if (res != DialogResult.OK)
            {
                return res;
            }
            // For images the chosen entry sets the export format; for example, picking the fourth
            // entry selects Png. This relies on the cases below keeping the same order as the
            // filter list.
            if (_repConfig.TargetType == TargetType.Image)
            {
                switch (saveFileDlg.FilterIndex)
                {
                    case 1:
                        _report.ExportOptions.Image.Format = ImageFormat.Bmp;
                        break;
                    case 2:
                        _report.ExportOptions.Image.Format = ImageFormat.Gif;
                        break;
                    case 3:
                        _report.ExportOptions.Image.Format = ImageFormat.Jpeg;
                        break;
                    case 4:
                        _report.ExportOptions.Image.Format = ImageFormat.Png;
                        break;
                    case 5:
                        _report.ExportOptions.Image.Format = ImageFormat.Tiff;
                        break;
                    case 6:
                        _report.ExportOptions.Image.Format = ImageFormat.Emf;
                        break;
                    case 7:
                        _report.ExportOptions.Image.Format = ImageFormat.Wmf;
                        break;
                }
            }
            exportFilePath = saveFileDlg.FileName;
            return res;
        }

        /// <summary>
        /// Adds one report parameter per property of the first project manager's properties. The
        /// name is the category and property name joined by '_', or just the property name when the
        /// category is empty. For example, category "General" and name "Title" give
        /// "General_Title".
        /// </summary>
        private static void DefineParameters(XtraReportTemplate report)
        {
            CategorizedProperties properties = Manager.Instance.CurrentProjectManagers[0].ProjectProperties;
            foreach (CategorizedProperty prop in properties.GetProperties())
            {
                String propName = String.Empty;
                if (!String.IsNullOrEmpty(prop.Category))
                {
                    propName += prop.Category + "_";
                }
                propName += prop.Name;
                report.AddProjectParameter(propName, properties.GetPropertyValue(prop), prop.Description);
            }

        }

        /// <summary>
        /// Called with false it does nothing; with true it closes the layout stream if one was
        /// created.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            if (!disposing)
                return;

            if (_reportLayoutStream != null)
            {
                _reportLayoutStream.Close();
            }
        }

        /// <summary>
        /// Subscribed only for an empty layout. It runs the wizard on the report already open in
        /// the designer, and marks that report as changed when the wizard ends with OK, so the
        /// designer treats the result as unsaved edits.
        /// </summary>
        private static void OnDesignerForm_Shown(object sender, EventArgs e)
        {
            var currentForm = sender as XRDesignFormExBase;
            if (currentForm != null)
            {
                var wizard = new CustomWizard(currentForm.DesignPanel.Report);
                if (wizard.Run() == DialogResult.OK)
                {
                    currentForm.DesignPanel.ReportState = ReportState.Changed;
                }
            }
        }
        #endregion
    }
}
