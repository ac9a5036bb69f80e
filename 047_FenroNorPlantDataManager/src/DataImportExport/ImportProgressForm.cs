/*
 * Runs a spreadsheet or CSV data import behind a small modal progress dialog and supplies the
 * helpers around it. The form waits until it is first activated, then runs the Excel or CSV
 * importer on a background task, giving the importer the form itself. Step can be called from any
 * thread because it posts label and progress-bar updates through the context captured when the
 * form was built. When the import finishes, the form refreshes the owning main form, closes, and
 * shows any import errors in a viewer owned by that main form. The static helpers resolve plant
 * object ids, check the 255-character value limit, show the length-limit warning and list workbook
 * sheet names. RowModel collects cells by column index and writes them as one Open XML row.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using FenroNor.AcPlant;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using log4net;
using FenroNor.PlantToolResources.Resources;
using FenroNor.ElriTor;
using DevExpress.XtraTreeList.Nodes;
using System.Data;
using System.Xml.Linq;

namespace FenroNor.PlantDataManager.DataImportExport
{
    class ImportProgressForm : XtraForm
    {
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// The extension picks the importer: a path ending in ".xlsx" in any letter case goes to
        /// the Excel importer, and anything else goes to the CSV importer.
        /// </summary>
        private string _importFilePath = string.Empty;
        /// <summary>
        /// Only the five-argument constructor sets this and the next three fields; otherwise they
        /// keep null, true and -1 and are passed to the Excel importer as they are.
        /// </summary>
        private SpreadsheetDocument _spreadsheet;
        private List<string> _selectedSheets;
        private bool _importAllSheets = true;
        private int _sheetCount = -1;

        /// <summary>
        /// Captured in the field initializer, so the form must be constructed on the UI thread for
        /// Step to post its updates there.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.ProgressBarControl _progressBar;
        private DevExpress.XtraEditors.LabelControl _lblStatus;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;

        public ImportProgressForm(string importFilePath)
        {
            // Removing the handler before adding it keeps this instance subscribed at most once to
            // the language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            Icon = PlantToolsResources.ApplicationIconPDM;

            this._importFilePath = importFilePath;
            this.StatusLbl.Text = PlantToolsResources.MSG_Importing + importFilePath;

            // Only the minimum and the step size are set here, so each Step call advances the bar
            // by one from zero.
            this.ProgressBar.Properties.Minimum = 0;
            this.ProgressBar.Properties.Step = 1;
            Localize();

            // The preferred skin is applied to the application-wide default look and feel only
            // when it is non-empty; the progress bar is then pinned to the DevExpress skin either
            // way.
            if (!string.IsNullOrEmpty(AcPlant.SkinStyleManager.Instance.PreferedSkin))
            {
                UserLookAndFeel.Default.SetSkinStyle(AcPlant.SkinStyleManager.Instance.PreferedSkin);
            }

            ProgressBar.LookAndFeel.SetSkinStyle(SkinStyle.DevExpress);
        }

        /// <summary>
        /// Chains to the one-argument constructor first, so the UI setup is done before the Excel
        /// sheet selection is stored.
        /// </summary>
        public ImportProgressForm(string importFilePath, SpreadsheetDocument spreadsheet, List<string> selectedSheets, bool importAllSheets, int sheetCount) : this(importFilePath)
        {
            _spreadsheet = spreadsheet;
            _selectedSheets = selectedSheets;
            _importAllSheets = importAllSheets;
            this._sheetCount = sheetCount;
        }


        public static ProjectManager CurrentProject
        { get { return Manager.Instance.CurrentProject; } }

        public ProgressBarControl ProgressBar
        {
            get { return _progressBar; }
        }

        public LabelControl StatusLbl
        {
            get { return _lblStatus; }
        }

        public SynchronizationContext SynchronizationContext
        {
            get { return _synchronizationContext; }
        }

        private void Localize()
        {
            Text = PlantToolsResources.ProgressForm_Title;
        }


        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Walks the tree depth-first, exploring each child before descending into it; the passed
        /// node itself is not explored.
        /// </summary>
        public void SetNodeCount(TreeListNode treeNode)
        {
            foreach (TreeListNode childNode in treeNode.Nodes)
            {
                ViewHandler.ExploreNode(childNode);
                SetNodeCount(childNode);
            }
        }

        /// <summary>
        /// Post is asynchronous, so a background caller never waits for the UI; detailText is
        /// captured by the lambda and applied when the UI thread runs it.
        /// </summary>
        public void Step(string detailText)
        {
            this._synchronizationContext.Post(_ =>
            {
                this.ProgressBar.PerformStep();
                this.StatusLbl.Text = detailText;
            }, null);
        }

        /// <summary>
        /// Hooking Activated here rather than starting work in Load means the import begins only
        /// after the dialog is actually shown.
        /// </summary>
        private void OnImportProgressForm_Load(object sender, EventArgs e)
        {
            Activated += OnImportProgressUI_Activated;
        }

        /// <summary>
        /// An async void event handler, so every exception must be caught inside it or it would
        /// escape to the message loop.
        /// </summary>
        private async void OnImportProgressUI_Activated(object sender, EventArgs e)
        {
            // Hides the close box so the user cannot close the dialog while the import runs.
            CloseBox = false;

            try
            {
                // Unsubscribing first stops a later re-activation, such as focus returning after a
                // message box, from starting a second import.
                Activated -= OnImportProgressUI_Activated;

                this.StatusLbl.Text = PlantToolsResources.ImportProgress_Prepare;
                // Pumps messages so the "prepare" text is painted before the importer is built.
                Application.DoEvents();

                List<string> dwgGuids = null;

                DataImportResult dataImportResult = null;

                if (_importFilePath.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
                {
                    ImportFromExcel importFromExcel = new ImportFromExcel(this, _importFilePath, this._spreadsheet, _selectedSheets, _importAllSheets, this._sheetCount);

                    // Offload heavy work to background thread
                    await Task.Run(() => importFromExcel.Import(out dwgGuids));

                    dataImportResult = importFromExcel.DataImportResult;
                }
                else
                {
                    ImportFromCsv importFromCsv = new ImportFromCsv(this, _importFilePath);

                    // Offload heavy work to background thread
                    await Task.Run(() => importFromCsv.Import(out dwgGuids));

                    dataImportResult = importFromCsv.DataImportResult;
                }

                // The form can be disposed while the background task is awaited; in that case the
                // owner refresh and the OK result are skipped, and only Close still runs.
                if (!IsDisposed)
                {
                    this.StatusLbl.Text = PlantToolsResources.ImportProgress_UpdatingData;
                    Application.DoEvents();
                    (Owner as MainForm)?.FinalizeImportRefresh();  // We update UI elements in the main thread ASAP

                    // With no exception, DialogResult becomes OK only when the form is still
                    // alive.
                    DialogResult = DialogResult.OK;
                }

                // The progress form is closed before the error viewer opens, and the viewer is
                // parented to Owner rather than to the closing form.
                Close();

                if (dataImportResult != null && dataImportResult.HasErrors)
                {
                    using (var errorsViewer = new DataImportResultViewer(dataImportResult))
                    {
                        errorsViewer.ShowDialog(Owner);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, whether from an importer or the refresh, is shown and logged and
                // the form is closed without setting DialogResult to OK.
                GenericDialog.ShowError(111, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the status label above the progress bar in a borderless layout group, makes the
        /// form a fixed 449 by 65 dialog without minimize or maximize, and wires the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this._progressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this._lblStatus = new DevExpress.XtraEditors.LabelControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this._progressBar);
            this.layoutControl1.Controls.Add(this._lblStatus);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(449, 65);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(12, 32);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(425, 18);
            this._progressBar.StyleController = this.layoutControl1;
            this._progressBar.TabIndex = 5;
            // 
            // _lblStatus
            // 
            this._lblStatus.Location = new System.Drawing.Point(12, 12);
            this._lblStatus.Name = "_lblStatus";
            this._lblStatus.Size = new System.Drawing.Size(31, 13);
            this._lblStatus.StyleController = this.layoutControl1;
            this._lblStatus.TabIndex = 4;
            this._lblStatus.Text = "Status";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(449, 65);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this._lblStatus;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(429, 17);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this._progressBar;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 17);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 5, 2);
            this.layoutControlItem2.Size = new System.Drawing.Size(429, 28);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // ImportProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(449, 65);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportProgressForm";
            this.Text = "Progress";
            this.Load += new System.EventHandler(this.OnImportProgressForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);
        }

    }

    class ImportUtils
    {
        static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// If either input is null, returns PlantObjectId.Null without querying the project, and
        /// dwgGuid stays null; otherwise the current project's lookup fills dwgGuid.
        /// </summary>
        public static PlantObjectId GetPlantObjectId(string objGuid, string objTypeString, out string dwgGuid)
        {
            dwgGuid = null;

            if (objGuid == null || objTypeString == null)
                return PlantObjectId.Null;

            return ImportProgressForm.CurrentProject.PlantProject.GetPlantObjectId(objGuid, out dwgGuid,
                objTypeString);
        }

        /// <summary>
        /// Stops at the first NewValue whose text exceeds 255 characters; for example, 256
        /// characters returns true and 255 does not. Null values are skipped.
        /// </summary>
        public static bool IsInvalidDataToBeImported(List<KeyValuePair<string, List<ExcelCellInfo>>> resultsList)
        {
            foreach (var each in resultsList)
            {
                var valuesByColumn = each.Value;

                foreach (var excelCellInfo in valuesByColumn)
                {
                    var newValue = excelCellInfo.NewValue;
                    if (newValue != null && newValue.ToString().Length > 255)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks every cell, column by column; DBNull cells render as empty text and so never
        /// exceed the limit.
        /// </summary>
        public static bool IsInvalidDataToBeImported(DataTable dt)
        {
            foreach (DataColumn column in dt.Columns)
            {
                foreach (var row in dt.Rows)
                {
                    var value = ((DataRow)row)[column];
                    if (value != null && value.ToString().Length > 255)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the user's choice from an Abort, Retry and Ignore warning built from the
        /// localized caption, content and expanded lines.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowPropertyValueExceedsLengthLimitDialog()
        {
            var caption = PlantToolsResources.PDM_PropertyValueExceedsLengthLimitDialog_MainInstruction;
            var contents = string.Join(Environment.NewLine, new List<string>() {
                PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Content0,
                PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Content1
            });

            var expandedContents = string.Join(Environment.NewLine, new List<string>() {
                PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Expand0,
                PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Expand1,
                PlantToolsResources.PDMImport_PropertyValueExceedsLengthLimitDialog_Expand2
            });

            return GenericDialog.ShowGenericDialog(
                1166,
                (short)-1,
                null,
                "PlantDataManager",
                caption,
                contents,
                GenericDialogButtons.Abort_Retry_Ignore,
                GenericDialogIcons.Warning,
                expandedContents, 
                null,
                GenericDialogIcons.UseMessage);
        }

        /// <summary>
        /// Returns null, with an error dialog and a log entry, when the stream cannot be opened as
        /// a workbook or the workbook has no sheets; in those cases sheetCount stays -1.
        /// </summary>
        public static List<string> GetSpreadsheets(FileStream fileStream, out SpreadsheetDocument spreadsheet, out int sheetCount, IWin32Window owner = null)
        {
            spreadsheet = null;
            sheetCount = -1;

            List<String> sheetNames = null;

            try
            {
                try
                {
                    // Opened read-only (false), and the document is handed back through the out
                    // parameter for later use.
                    spreadsheet = SpreadsheetDocument.Open(fileStream, false);
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(112, owner, PlantToolResources.Resources.PlantToolsResources.ErrorText, PlantToolResources.Resources.PlantToolsResources.MSG_FailedToImport + ex.Message, ex);
                    Log.Error(ex.Message, ex);
                    return null;
                }

                // Check if any sheets
                if (!(spreadsheet.WorkbookPart.Workbook.Descendants<Sheet>().Any()))
                    throw new Exception("No worksheet found in Excel");

                // Counts the same Sheet elements that are listed below, so sheetCount always
                // equals sheetNames.Count on success; names come in workbook order.
                sheetCount = spreadsheet.WorkbookPart.Workbook.Descendants<Sheet>().Count();

                sheetNames = new List<string>();
                foreach (Sheet s in spreadsheet.WorkbookPart.Workbook.Descendants<Sheet>())
                {
                    sheetNames.Add(s.Name);
                }

                return sheetNames;
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(112, owner, PlantToolResources.Resources.PlantToolsResources.ErrorText, PlantToolResources.Resources.PlantToolsResources.MSG_FailedToImport + ex.Message, ex);
                Log.Error(ex.Message, ex);
                return null;
            }
        }

    }

    sealed class RowModel
    {
        /// <summary>
        /// One shared empty Row serves only as the element template for WriteStartElement; each
        /// row's attributes are passed separately.
        /// </summary>
        private static readonly Row _row = new Row();
        /// <summary>
        /// Marks a row hidden with hidden="1"; it is shared because it never changes.
        /// </summary>
        private static readonly OpenXmlAttribute _hiddenRowAttribute = new OpenXmlAttribute("hidden", null, "1");
        private readonly Dictionary<int, CellModel> _cells;
        /// <summary>
        /// Stays 0 until a column named "PnPID" is added, so GetRowIdCell then returns the column-0
        /// cell, or null if there is none.
        /// </summary>
        private int _rowIdColumnIndex = 0;

        public RowModel(int index)
        {
            this.Index = index;
            _cells = new Dictionary<int, CellModel>();
        }

        public int Index { get; }

        /// <summary>
        /// A second cell for the same column index replaces the first, and if several columns are
        /// named "PnPID", the last one added sets the row-id index.
        /// </summary>
        public void AddCell(ColumnModel column, string value, uint? styleIndex = 5, string cellFormula = "")
        {
            this._cells[column.Index] = new CellModel(this, column, value, styleIndex, cellFormula); // we overwrite already existing cell
            if (column.Name == "PnPID")
            {
                _rowIdColumnIndex = column.Index;
            }
        }

        public CellModel GetRowIdCell()
        {
            return _cells.TryGetValue(_rowIdColumnIndex, out var value) ? value : null;
        }

        public CellModel GetCellByColumn(ColumnModel column)
        {
            return this._cells.TryGetValue(column.Index, out var value) ? value : null;
        }

        /// <summary>
        /// Writes a row element with r set to Index; for example, Index 1 yields r="1" hidden="1",
        /// and every other row gets only r.
        /// </summary>
        public void Write(OpenXmlWriter writer)
        {
            List<OpenXmlAttribute> attributes = new List<OpenXmlAttribute>
            {
                new OpenXmlAttribute("r", null, $"{Index}")
            };

            // If this is the first row, add hidden attribute to it
            if (Index == 1)
            {
                attributes.Add(_hiddenRowAttribute);
            }

            writer.WriteStartElement(_row, attributes);
            this.WriteCells(writer);
            writer.WriteEndElement();
        }

        private void WriteCells(OpenXmlWriter writer)
        {
            var cells = this.GetCells();
            foreach (var each in cells)
            {
                each.Write(writer);
            }
        }

        /// <summary>
        /// Sorting by column index is needed because dictionary order is not guaranteed, while a
        /// worksheet row lists its cells in ascending column order.
        /// </summary>
        private List<CellModel> GetCells()
        {
            return new List<CellModel>(this._cells.Values.OrderBy(o => o.Column.Index));
        }

    }

}
