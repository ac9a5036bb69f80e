/*
 * Shows the shared SpecDrivenClassLink.FailedBranchSymbolInserts list in a read-only X/Y/Z grid,
 * and a double-click on a row zooms the drawing to that entry. The dialog is tied to the document
 * passed at construction and closes itself when a different document becomes active. On closing it
 * restores the views it changed, detaches its handlers and clears the shared list, so the list
 * must be refilled before another dialog is built.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.Geometry;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PlantSpecDriven.Controls;

public class FailedBranchSymbolInsertsDlg : XtraFormWithHelpButton
{
    private static ILog Log => LogHelper.Log();

    /// <summary>
    /// Set after a row double-click zooms; tells the closing handler that views were moved and must
    /// be restored.
    /// </summary>
    private bool _hasChangedView = false;

    /// <summary>
    /// The document active when the dialog opened; activating any other document closes the dialog.
    /// </summary>
    private Autodesk.AutoCAD.ApplicationServices.Document _currentActiveDocument;

    private System.ComponentModel.IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private TableLayoutPanel _buttonLayoutPanel;
    private SimpleButton _btnClose;
    private Panel m_plInfo;
    private TableLayoutPanel _lpInfo;
    private LabelControl _description;
    private LabelControl _header;
    private GroupControl groupControl1;
    private DevExpress.XtraGrid.GridControl _grFailedList;
    private DevExpress.XtraGrid.Views.Grid.GridView _gvFailedList;
    private DevExpress.XtraGrid.Columns.GridColumn _gridColumnX;
    private DevExpress.XtraGrid.Columns.GridColumn _gridColumnY;
    private DevExpress.XtraGrid.Columns.GridColumn _gridColumnZ;

    public FailedBranchSymbolInsertsDlg(Autodesk.AutoCAD.ApplicationServices.Document currentActiveDocument)
    {
        // Removing before adding keeps exactly one subscription even if the handler was already
        // attached.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
        _currentActiveDocument = currentActiveDocument;
        InitializeComponent();

        Localize();
        // BestFit runs after binding so the widths match the actual coordinates, and
        // ColumnAutoWidth is off, so these widths are kept.
        _grFailedList.DataSource = SpecDrivenClassLink.FailedBranchSymbolInserts;
        _gridColumnX.BestFit();
        _gridColumnY.BestFit();
        _gridColumnZ.BestFit();
        Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentActivationChanged -= OnDocumentActivationChangedEvent;
        Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentActivationChanged += OnDocumentActivationChangedEvent;
    }

    private void Localize()
    {


        Text = PlantToolsResources.ApplicationPSD_Name;
        IconOptions.Icon = PlantToolsResources.ApplicationIconPSD;
        _btnClose.Text = PlantToolsResources.Close;
        _description.Text = PlantToolsResources.FailedBranchSymbolInsertsDlg_Info_Description;
        _header.Text = PlantToolsResources.FailedBranchSymbolInsertsDlg_Info_Header;
        groupControl1.Text = PlantToolsResources.FailedBranchSymbolInsertsDlg_GroupControl;
        _gridColumnX.Caption = "X";
        _gridColumnY.Caption = "Y";
        _gridColumnZ.Caption = "Z";
    }


    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
        Localize();
    }

    private void OnBtnClose_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Declared with new rather than override, so TopMost and cursor centring apply only when Show
    /// is called through this dialog's type, not through a Form reference.
    /// </summary>
    public new void Show()
    {
        TopMost = true;
        CommonUiUtils.CenterToCursor(this);
        base.Show();
    }

    public void OnDocumentActivationChangedEvent(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentActivationChangedEventArgs e)
    {
        // Runs on every activation change; switching back to the stored document leaves the dialog
        // open.
        if (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument != _currentActiveDocument)
        {
            Close();
        }
    }

    private void OnFailedBranchSymbolInsertsDlg_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (_hasChangedView)
        {
            // Several rows can share one document, so Distinct restores each view once; three
            // failures in two drawings give two RestoreView calls.
            foreach (var doc in SpecDrivenClassLink.FailedBranchSymbolInserts.Select(s => s.CurrentDocument).Distinct().ToList())
            {
                ProjectUtils.RestoreView(doc);
            }
        }
        Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentActivationChanged -= OnDocumentActivationChangedEvent;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        // Cleared last because the restore loop above still reads the list.
        SpecDrivenClassLink.FailedBranchSymbolInserts = null;
    }

    private void OnFailedList_DoubleClick(object sender, EventArgs e)
    {
        var view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
        // MousePosition is in screen coordinates, so it is converted to grid client space first;
        // clicks on headers or empty space fail InRow/InRowCell and do nothing.
        System.Drawing.Point p = view.GridControl.PointToClient(System.Windows.Forms.Control.MousePosition);
        var info = view.CalcHitInfo(p);
        if (info.InRow || info.InRowCell)
        {
            BranchSymbolPlacer item = view.GetRow(info.RowHandle) as BranchSymbolPlacer;
            if (item != null)
            {
                // Zooms to the entity only while it still exists; an invalid or erased symbol
                // falls back to the stored position and zoom length.
                if (item.BranchSymbol.IsValid && !item.BranchSymbol.IsErased && !item.BranchSymbol.IsEffectivelyErased)
                {
                    ProjectUtils.ZoomToObject(item.CurrentDocument, item.BranchSymbol, true, true);
                }
                else
                {
                    ProjectUtils.ZoomToPoint(item.CurrentDocument, item.Position, item.ZoomLength);
                }
                _hasChangedView = true;
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        tableLayoutPanel1 = new TableLayoutPanel();
        _buttonLayoutPanel = new TableLayoutPanel();
        _btnClose = new SimpleButton();
        m_plInfo = new Panel();
        _lpInfo = new TableLayoutPanel();
        _description = new LabelControl();
        _header = new LabelControl();
        groupControl1 = new GroupControl();
        _grFailedList = new DevExpress.XtraGrid.GridControl();
        _gvFailedList = new DevExpress.XtraGrid.Views.Grid.GridView();
        _gridColumnX = new DevExpress.XtraGrid.Columns.GridColumn();
        _gridColumnY = new DevExpress.XtraGrid.Columns.GridColumn();
        _gridColumnZ = new DevExpress.XtraGrid.Columns.GridColumn();
        tableLayoutPanel1.SuspendLayout();
        _buttonLayoutPanel.SuspendLayout();
        m_plInfo.SuspendLayout();
        _lpInfo.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)groupControl1).BeginInit();
        groupControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_grFailedList).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_gvFailedList).BeginInit();
        SuspendLayout();
        // tableLayoutPanel1
        tableLayoutPanel1.ColumnCount = 1;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.Controls.Add(_buttonLayoutPanel, 0, 2);
        tableLayoutPanel1.Controls.Add(m_plInfo, 0, 0);
        tableLayoutPanel1.Controls.Add(groupControl1, 0, 1);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        tableLayoutPanel1.Margin = new Padding(0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 3;
        tableLayoutPanel1.RowStyles.Add(new RowStyle());
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle());
        tableLayoutPanel1.Size = new System.Drawing.Size(450, 443);
        tableLayoutPanel1.TabIndex = 0;
        // _buttonLayoutPanel
        _buttonLayoutPanel.AutoSize = true;
        _buttonLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _buttonLayoutPanel.ColumnCount = 3;
        _buttonLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _buttonLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _buttonLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        _buttonLayoutPanel.Controls.Add(_btnClose, 2, 0);
        _buttonLayoutPanel.Dock = DockStyle.Fill;
        _buttonLayoutPanel.Location = new System.Drawing.Point(10, 404);
        _buttonLayoutPanel.Margin = new Padding(10, 0, 10, 10);
        _buttonLayoutPanel.Name = "_buttonLayoutPanel";
        _buttonLayoutPanel.RowCount = 1;
        _buttonLayoutPanel.RowStyles.Add(new RowStyle());
        _buttonLayoutPanel.Size = new System.Drawing.Size(430, 29);
        _buttonLayoutPanel.TabIndex = 7;
        // _btnClose
        _btnClose.DialogResult = DialogResult.Abort;
        _btnClose.Location = new System.Drawing.Point(352, 3);
        _btnClose.Name = "_btnClose";
        _btnClose.Size = new System.Drawing.Size(75, 23);
        _btnClose.TabIndex = 0;
        _btnClose.Text = "ResXX:Close";
        _btnClose.Click += OnBtnClose_Click;
        // m_plInfo
        m_plInfo.AutoSize = true;
        m_plInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        m_plInfo.BackColor = System.Drawing.Color.White;
        m_plInfo.Controls.Add(_lpInfo);
        m_plInfo.Dock = DockStyle.Fill;
        m_plInfo.Location = new System.Drawing.Point(0, 0);
        m_plInfo.Margin = new Padding(0);
        m_plInfo.Name = "m_plInfo";
        m_plInfo.Size = new System.Drawing.Size(450, 71);
        m_plInfo.TabIndex = 6;
        // _lpInfo
        _lpInfo.AutoSize = true;
        _lpInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _lpInfo.ColumnCount = 1;
        _lpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _lpInfo.Controls.Add(_description, 0, 1);
        _lpInfo.Controls.Add(_header, 0, 0);
        _lpInfo.Dock = DockStyle.Fill;
        _lpInfo.Location = new System.Drawing.Point(0, 0);
        _lpInfo.Name = "_lpInfo";
        _lpInfo.Padding = new Padding(10);
        _lpInfo.RowCount = 2;
        _lpInfo.RowStyles.Add(new RowStyle());
        _lpInfo.RowStyles.Add(new RowStyle());
        _lpInfo.Size = new System.Drawing.Size(450, 71);
        _lpInfo.TabIndex = 0;
        // _description
        _description.Appearance.Options.UseTextOptions = true;
        _description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
        _description.AutoSizeMode = LabelAutoSizeMode.Vertical;
        _description.Dock = DockStyle.Fill;
        _description.Location = new System.Drawing.Point(10, 38);
        _description.Margin = new Padding(0, 5, 0, 10);
        _description.Name = "_description";
        _description.Padding = new Padding(10, 0, 0, 0);
        _description.Size = new System.Drawing.Size(430, 13);
        _description.TabIndex = 3;
        _description.Text = "ResXX:For some reasons branch symbols are not connected ...";
        // _header
        _header.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        _header.Appearance.Options.UseFont = true;
        _header.Appearance.Options.UseTextOptions = true;
        _header.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
        _header.Dock = DockStyle.Fill;
        _header.Location = new System.Drawing.Point(13, 10);
        _header.Margin = new Padding(3, 0, 10, 0);
        _header.Name = "_header";
        _header.Size = new System.Drawing.Size(417, 23);
        _header.TabIndex = 2;
        _header.Text = "ResXX:Branch Symbols Not Connected";
        // groupControl1
        groupControl1.AutoSize = true;
        groupControl1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        groupControl1.Controls.Add(_grFailedList);
        groupControl1.Dock = DockStyle.Fill;
        groupControl1.Location = new System.Drawing.Point(10, 81);
        groupControl1.Margin = new Padding(10);
        groupControl1.Name = "groupControl1";
        groupControl1.Padding = new Padding(3);
        groupControl1.Size = new System.Drawing.Size(430, 313);
        groupControl1.TabIndex = 8;
        groupControl1.Text = "ResXX:Insertion points to check";
        // _grFailedList
        _grFailedList.Dock = DockStyle.Fill;
        _grFailedList.Location = new System.Drawing.Point(5, 23);
        _grFailedList.MainView = _gvFailedList;
        _grFailedList.Name = "_grFailedList";
        _grFailedList.Size = new System.Drawing.Size(420, 285);
        _grFailedList.TabIndex = 0;
        _grFailedList.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { _gvFailedList });
        // _gvFailedList
        _gvFailedList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { _gridColumnX, _gridColumnY, _gridColumnZ });
        _gvFailedList.GridControl = _grFailedList;
        _gvFailedList.Name = "_gvFailedList";
        _gvFailedList.OptionsSelection.EnableAppearanceFocusedCell = false;
        _gvFailedList.OptionsView.ColumnAutoWidth = false;
        _gvFailedList.OptionsView.ShowGroupPanel = false;
        _gvFailedList.DoubleClick += OnFailedList_DoubleClick;
        // _gridColumnX
        _gridColumnX.Caption = "ResXX:X";
        _gridColumnX.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        _gridColumnX.FieldName = "Position.X";
        _gridColumnX.Name = "_gridColumnX";
        _gridColumnX.OptionsColumn.AllowEdit = false;
        _gridColumnX.OptionsColumn.AllowFocus = false;
        _gridColumnX.OptionsColumn.AllowMove = false;
        _gridColumnX.OptionsColumn.AllowShowHide = false;
        _gridColumnX.OptionsColumn.ReadOnly = true;
        _gridColumnX.Visible = true;
        _gridColumnX.VisibleIndex = 0;
        // _gridColumnY
        _gridColumnY.Caption = "ResXX:Y";
        _gridColumnY.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        _gridColumnY.FieldName = "Position.Y";
        _gridColumnY.Name = "_gridColumnY";
        _gridColumnY.OptionsColumn.AllowEdit = false;
        _gridColumnY.OptionsColumn.AllowFocus = false;
        _gridColumnY.OptionsColumn.AllowMove = false;
        _gridColumnY.OptionsColumn.AllowShowHide = false;
        _gridColumnY.OptionsColumn.ReadOnly = true;
        _gridColumnY.Visible = true;
        _gridColumnY.VisibleIndex = 1;
        // _gridColumnZ
        _gridColumnZ.Caption = "ResXX:Z";
        _gridColumnZ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        _gridColumnZ.FieldName = "Position.Z";
        _gridColumnZ.Name = "_gridColumnZ";
        _gridColumnZ.OptionsColumn.AllowEdit = false;
        _gridColumnZ.OptionsColumn.AllowFocus = false;
        _gridColumnZ.OptionsColumn.AllowMove = false;
        _gridColumnZ.OptionsColumn.AllowShowHide = false;
        _gridColumnZ.OptionsColumn.ReadOnly = true;
        _gridColumnZ.Visible = true;
        _gridColumnZ.VisibleIndex = 2;
        // FailedBranchSymbolInsertsDlg
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(450, 443);
        Controls.Add(tableLayoutPanel1);
        HelpButton = true;
        Name = "FailedBranchSymbolInsertsDlg";
        Text = "ResXX:FailedBranchSymbolInsertsDlg";
        FormClosing += OnFailedBranchSymbolInsertsDlg_FormClosing;
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        _buttonLayoutPanel.ResumeLayout(false);
        m_plInfo.ResumeLayout(false);
        m_plInfo.PerformLayout();
        _lpInfo.ResumeLayout(false);
        _lpInfo.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)groupControl1).EndInit();
        groupControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_grFailedList).EndInit();
        ((System.ComponentModel.ISupportInitialize)_gvFailedList).EndInit();
        ResumeLayout(false);
    }
}
