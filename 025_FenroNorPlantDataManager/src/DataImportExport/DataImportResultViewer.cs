/*
 * Shows the errors collected during a data import in a dialog with a heading, a description and a
 * read-only grid. The constructor stores the result, subscribes to language changes, builds the
 * controls, fills in the localized texts and, when the result has errors, binds them to the grid.
 * Localize runs again on every language change, while each activation of the form copies the skin
 * stored in the registry into the look and feel and recolors the info panel. Dispose removes the
 * language handler that the constructor added.
 */
using DevExpress.XtraBars.Ribbon;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager.DataImportExport
{
  /// <summary>
  /// This class is used for showing the result of data import after it complete. It must have imported any data from Excel or CSV file.
  /// </summary>
  internal class DataImportResultViewer : FenroNor.PlantToolsCommon.XtraFormWithHelpButton
  {
    #region Fields

    /// <summary>
    /// Set once in the constructor and read by Localize on every run, including later runs caused
    /// by a language change.
    /// </summary>
    private DataImportResult _dataImportResult;

    #endregion Fields

    #region Private Properties

    private static log4net.ILog Log
    {
      get { return PlantToolLogger.LogHelper.Log(); }
    }

    #endregion Private Properties

    #region Ctor

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="dataImportResult"> Receives the result of data import, which contains all errors that occurred during importing the data. Or success status if data import is successful. </param>
    public DataImportResultViewer(DataImportResult dataImportResult)
    {
      // This must be assigned before Localize runs, because Localize reads the file name and the
      // Excel/CSV flag from it.
      _dataImportResult = dataImportResult;

      // Removing the handler before adding it keeps this form subscribed only once, and Dispose
      // removes it again.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

      // The controls must exist before Localize and the grid binding below write to them.
      InitializeComponent();
      this.Icon = FenroNor.PlantToolResources.Resources.PlantToolsResources.ApplicationIconPDM;

      Localize();

      this.Activated -= OnImportDataForm_Activated;
      this.Activated += OnImportDataForm_Activated;

      // When there are no errors the grid stays unbound and shows no rows.
      if (dataImportResult.HasErrors == true)
      {
        this._grcDetails.DataSource = dataImportResult.DataImportErrors;

        // If there is any error found is about Csv file, there should not Worksheet name to show.
        if (dataImportResult.AreExcelErrors == false) _gcoDetails_Worksheet.Visible = false;

        // Column widths are fitted only after binding, so they match the error texts that were
        // loaded.
        _grvDetails.BestFitColumns();
      }

      // The close button is both AcceptButton and CancelButton, so Enter and Esc close the dialog
      // from here.
      _closeBtn.Focus();
    }

    #endregion Ctor

    #region Private Methods

    #region Localize

    private void Localize()
    {
      this.Text = PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Title;
      _header.Text = PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Header;

      string descriptionPart1 = string.Empty;

      if (_dataImportResult.AreExcelErrors)
      {
        // Argument {0} is the full path and {1} is the file name only, for example
        // "C:\data\plants.xlsx" and "plants.xlsx". The description label allows HTML strings, so
        // the resource text can turn the path into a link that OnDescription_HyperlinkClick opens.
        descriptionPart1 = string.Format(PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Description1_xlsx, _dataImportResult.DataFileName, Path.GetFileName(_dataImportResult.DataFileName));
      }
      else // The error is in Csv file
      {
        descriptionPart1 = string.Format(PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Description1_csv, _dataImportResult.DataFileName, Path.GetFileName(_dataImportResult.DataFileName));
      }

      // The log file is formatted the same way, with its full path and its bare file name, so the
      // user can open the log from the description.
      string filePath = PlantToolLogger.LogHelper.LogFileName;
      string descriptionPart2 = string.Format(PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Description2, filePath, Path.GetFileName(filePath));

      // The two parts are separated by a blank line.
      _description.Text = descriptionPart1 + Environment.NewLine + Environment.NewLine + descriptionPart2;

      _grpDetails.Text = PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Details;
      _gcoDetails_Description.Caption = PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Column_Description;
      _gcoDetails_Worksheet.Caption = PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Column_Worksheet;
      _gcoDetails_RowIndex.Caption = PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Column_RowIndex;
      _gcoDetails_Property.Caption = PlantToolResources.Resources.PlantToolsResources.DataImport_ErrorsForm_Column_Property;
      _closeBtn.Text = PlantToolResources.Resources.PlantToolsResources.CloseBtn;
    }

    #endregion Localize

    #region Events

    /// <summary>
    /// Rebuilds every visible text in the newly selected language without reopening the dialog.
    /// </summary>
    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }

    #region OnCloseBtn_Click

    /// <summary>
    /// Handles when the close button pressed.
    /// </summary>
    /// <param name="sender"> close button. </param>
    /// <param name="e"> Nothing returns. </param>
    private void OnCloseBtn_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    #endregion OnCloseBtn_Click

    #region OnImportDataForm_Activated

    /// <summary>
    /// Runs on every activation, so a skin change made elsewhere and saved in the registry shows up
    /// when the user comes back to this form.
    /// </summary>
    private void OnImportDataForm_Activated(object sender, EventArgs e)
    {
      string skinNameFromSelfForm = this.LookAndFeel.SkinName;
      string skinNameFromRegistry = PlantToolsCommon.SkinStyleManager.GetSkinNameFromRegistry();

      // The skin is switched only when the registry holds a non-empty name that differs from the
      // current one. This avoids needless refreshes.
      if (!string.IsNullOrEmpty(skinNameFromRegistry) && !skinNameFromSelfForm.Equals(skinNameFromRegistry))
      {
        FenroNor.PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin = skinNameFromRegistry;
        DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(skinNameFromRegistry);
        this.Refresh();
      }

      // The info panel is a plain TableLayoutPanel that the skin does not paint, so its window
      // colors are translated through the active skin by hand.
      DevExpress.Skins.Skin defaultSkin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default);

      _lpInfo.BackColor = defaultSkin.TranslateColor(System.Drawing.SystemColors.Window);
      _lpInfo.ForeColor = defaultSkin.TranslateColor(System.Drawing.SystemColors.WindowText);
    }

    #endregion OnImportDataForm_Activated

    #region OnDescription_HyperlinkClick

    private void OnDescription_HyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
    {
      // UseShellExecute lets the operating system choose the program that opens the link target.
      Process.Start(new ProcessStartInfo(e.Link) { UseShellExecute = true });
    }

    #endregion OnDescription_HyperlinkClick

    #region OnDataImportResultViewer_SizeChanged

    /// <summary>
    /// Handles when the size of the result view form changes.
    /// </summary>
    /// <param name="sender"> The result view. </param>
    /// <param name="e"> Nothing returns. </param>
    private void OnDataImportResultViewer_SizeChanged(object sender, EventArgs e)
    {
      /// When the size of this form is changed, refit the grid columns width for better adapting the size of this form.
      _grvDetails.BestFitColumns();
    }

    #endregion OnDataImportResultViewer_SizeChanged

    #region OnDataImportResultViewer_HelpRequested

    /// <summary>
    /// The F1 key and the title-bar help button both go through ShowHelp.
    /// </summary>
    private void OnDataImportResultViewer_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      ShowHelp();
    }

    #endregion OnDataImportResultViewer_HelpRequested

    #region OnDataImportResultViewer_HelpButtonClicked

    private void OnDataImportResultViewer_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      ShowHelp();
    }

    #endregion OnDataImportResultViewer_HelpButtonClicked

    #region ShowHelp

    /// <summary>
    /// ShowHelp first tries the help viewer and then falls back to opening the help source through
    /// the shell. If both fail, the exception is ignored and the dialog stays open with no message.
    /// </summary>
    private void ShowHelp()
    {
      string helpFile = PlantToolResources.Resources.PlantToolsResources.PDMDataImportResultViewer_HelpSource;

      try
      {
        FenroNor.PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(helpFile);
      }
      catch (Exception)
      {
        try
        {
          Process.Start(new ProcessStartInfo(helpFile) { UseShellExecute = true });
        }
        catch (Exception)
        {
        }
      }
    }

    #endregion ShowHelp

    #endregion Events

    #endregion Private Methods

    #region Form Designer code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"> true if managed resources should be disposed; otherwise, false. </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Removing the handler stops a later language change from calling Localize on a disposed
        // form, and it drops the event's reference to this form.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      }
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
      this._lpInfo = new System.Windows.Forms.TableLayoutPanel();
      this._description = new DevExpress.XtraEditors.LabelControl();
      this._header = new DevExpress.XtraEditors.LabelControl();
      this._closeBtn = new DevExpress.XtraEditors.SimpleButton();
      this._grpDetails = new DevExpress.XtraEditors.GroupControl();
      this._tkpDetails = new System.Windows.Forms.TableLayoutPanel();
      this._grcDetails = new DevExpress.XtraGrid.GridControl();
      this._grvDetails = new DevExpress.XtraGrid.Views.Grid.GridView();
      this._gcoDetails_Description = new DevExpress.XtraGrid.Columns.GridColumn();
      this._gcoDetails_Worksheet = new DevExpress.XtraGrid.Columns.GridColumn();
      this._gcoDetails_RowIndex = new DevExpress.XtraGrid.Columns.GridColumn();
      this._gcoDetails_Property = new DevExpress.XtraGrid.Columns.GridColumn();
      this._tlpMain.SuspendLayout();
      this._lpInfo.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._grpDetails)).BeginInit();
      this._grpDetails.SuspendLayout();
      this._tkpDetails.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._grcDetails)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._grvDetails)).BeginInit();
      this.SuspendLayout();
      // 
      // _tlpMain
      // 
      this._tlpMain.AutoSize = true;
      this._tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tlpMain.ColumnCount = 2;
      this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tlpMain.Controls.Add(this._lpInfo, 0, 0);
      this._tlpMain.Controls.Add(this._closeBtn, 1, 2);
      this._tlpMain.Controls.Add(this._grpDetails, 0, 1);
      this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tlpMain.Location = new System.Drawing.Point(0, 0);
      this._tlpMain.Margin = new System.Windows.Forms.Padding(0);
      this._tlpMain.Name = "_tlpMain";
      this._tlpMain.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
      this._tlpMain.RowCount = 3;
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tlpMain.Size = new System.Drawing.Size(498, 368);
      this._tlpMain.TabIndex = 0;
      // 
      // _lpInfo
      // 
      this._lpInfo.AutoSize = true;
      this._lpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._lpInfo.BackColor = System.Drawing.SystemColors.Window;
      this._lpInfo.ColumnCount = 1;
      this._tlpMain.SetColumnSpan(this._lpInfo, 3);
      this._lpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._lpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._lpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._lpInfo.Controls.Add(this._description, 0, 1);
      this._lpInfo.Controls.Add(this._header, 0, 0);
      this._lpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lpInfo.ForeColor = System.Drawing.SystemColors.WindowText;
      this._lpInfo.Location = new System.Drawing.Point(0, 0);
      this._lpInfo.Margin = new System.Windows.Forms.Padding(0);
      this._lpInfo.Name = "_lpInfo";
      this._lpInfo.Padding = new System.Windows.Forms.Padding(10);
      this._lpInfo.RowCount = 2;
      this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._lpInfo.Size = new System.Drawing.Size(498, 71);
      this._lpInfo.TabIndex = 15;
      // 
      // _description
      // 
      this._description.AllowHtmlString = true;
      this._description.Appearance.Options.UseTextOptions = true;
      this._description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this._description.Dock = System.Windows.Forms.DockStyle.Fill;
      this._description.Location = new System.Drawing.Point(10, 38);
      this._description.Margin = new System.Windows.Forms.Padding(0, 5, 0, 10);
      this._description.Name = "_description";
      this._description.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this._description.Size = new System.Drawing.Size(478, 13);
      this._description.TabIndex = 3;
      this._description.Text = "ResXX:While imports the data of the selected Excel file (xlsx) sheets ...";
      this._description.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.OnDescription_HyperlinkClick);
      // 
      // _header
      // 
      this._header.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._header.Appearance.Options.UseFont = true;
      this._header.Appearance.Options.UseTextOptions = true;
      this._header.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._header.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._header.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
      this._header.Dock = System.Windows.Forms.DockStyle.Fill;
      this._header.Location = new System.Drawing.Point(13, 10);
      this._header.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
      this._header.Name = "_header";
      this._header.Size = new System.Drawing.Size(475, 23);
      this._header.TabIndex = 2;
      this._header.Text = "ResXX:Data Import Error(s)";
      // 
      // _closeBtn
      // 
      this._closeBtn.AutoSize = false;
      this._closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._closeBtn.Dock = System.Windows.Forms.DockStyle.Fill;
      this._closeBtn.Location = new System.Drawing.Point(388, 335);
      this._closeBtn.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
      this._closeBtn.MinimumSize = new System.Drawing.Size(100, 23);
      this._closeBtn.Name = "_closeBtn";
      this._closeBtn.Size = new System.Drawing.Size(100, 23);
      this._closeBtn.TabIndex = 2;
      this._closeBtn.Text = "ResXX:Close";
      this._closeBtn.Click += new System.EventHandler(this.OnCloseBtn_Click);
      // 
      // _grpDetails
      // 
      this._grpDetails.AutoSize = true;
      this._grpDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tlpMain.SetColumnSpan(this._grpDetails, 2);
      this._grpDetails.Controls.Add(this._tkpDetails);
      this._grpDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      this._grpDetails.Location = new System.Drawing.Point(10, 81);
      this._grpDetails.Margin = new System.Windows.Forms.Padding(10);
      this._grpDetails.Name = "_grpDetails";
      this._grpDetails.Padding = new System.Windows.Forms.Padding(5);
      this._grpDetails.Size = new System.Drawing.Size(478, 244);
      this._grpDetails.TabIndex = 16;
      this._grpDetails.Text = "ResXX:The following errors were encountered during import:";
      // 
      // _tkpDetails
      // 
      this._tkpDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tkpDetails.ColumnCount = 1;
      this._tkpDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tkpDetails.Controls.Add(this._grcDetails, 0, 0);
      this._tkpDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tkpDetails.Location = new System.Drawing.Point(7, 28);
      this._tkpDetails.Margin = new System.Windows.Forms.Padding(0);
      this._tkpDetails.Name = "_tkpDetails";
      this._tkpDetails.RowCount = 1;
      this._tkpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tkpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 209F));
      this._tkpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 209F));
      this._tkpDetails.Size = new System.Drawing.Size(464, 209);
      this._tkpDetails.TabIndex = 0;
      // 
      // _grcDetails
      // 
      this._grcDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      this._grcDetails.Location = new System.Drawing.Point(0, 0);
      this._grcDetails.MainView = this._grvDetails;
      this._grcDetails.Margin = new System.Windows.Forms.Padding(0);
      this._grcDetails.Name = "_grcDetails";
      this._grcDetails.Size = new System.Drawing.Size(464, 209);
      this._grcDetails.TabIndex = 2;
      this._grcDetails.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._grvDetails});
      // 
      // _grvDetails
      // 
      this._grvDetails.AutoFillColumn = this._gcoDetails_Description;
      this._grvDetails.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._gcoDetails_Description,
            this._gcoDetails_Worksheet,
            this._gcoDetails_RowIndex,
            this._gcoDetails_Property});
      this._grvDetails.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
      this._grvDetails.GridControl = this._grcDetails;
      this._grvDetails.Name = "_grvDetails";
      this._grvDetails.OptionsBehavior.Editable = false;
      this._grvDetails.OptionsSelection.EnableAppearanceFocusedCell = false;
      // 
      // _gcoDetails_Description
      // 
      this._gcoDetails_Description.Caption = "ResXX:Description";
      this._gcoDetails_Description.FieldName = "Description";
      this._gcoDetails_Description.Name = "_gcoDetails_Description";
      this._gcoDetails_Description.OptionsColumn.AllowEdit = false;
      this._gcoDetails_Description.OptionsColumn.ShowInExpressionEditor = false;
      this._gcoDetails_Description.Visible = true;
      this._gcoDetails_Description.VisibleIndex = 0;
      // 
      // _gcoDetails_Worksheet
      // 
      this._gcoDetails_Worksheet.Caption = "ResXX:Worksheet";
      this._gcoDetails_Worksheet.FieldName = "Worksheet";
      this._gcoDetails_Worksheet.Name = "_gcoDetails_Worksheet";
      this._gcoDetails_Worksheet.OptionsColumn.AllowEdit = false;
      this._gcoDetails_Worksheet.OptionsColumn.ShowInExpressionEditor = false;
      this._gcoDetails_Worksheet.Visible = true;
      this._gcoDetails_Worksheet.VisibleIndex = 1;
      // 
      // _gcoDetails_RowIndex
      // 
      this._gcoDetails_RowIndex.Caption = "ResXX:Row Index";
      this._gcoDetails_RowIndex.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this._gcoDetails_RowIndex.FieldName = "RowIndex";
      this._gcoDetails_RowIndex.Name = "_gcoDetails_RowIndex";
      this._gcoDetails_RowIndex.OptionsColumn.AllowEdit = false;
      this._gcoDetails_RowIndex.OptionsColumn.ShowInExpressionEditor = false;
      this._gcoDetails_RowIndex.Visible = true;
      this._gcoDetails_RowIndex.VisibleIndex = 2;
      // 
      // _gcoDetails_Property
      // 
      this._gcoDetails_Property.Caption = "ResXX:Property";
      this._gcoDetails_Property.FieldName = "PropertyName";
      this._gcoDetails_Property.Name = "_gcoDetails_Property";
      this._gcoDetails_Property.OptionsColumn.AllowEdit = false;
      this._gcoDetails_Property.OptionsColumn.ShowInExpressionEditor = false;
      this._gcoDetails_Property.Visible = true;
      this._gcoDetails_Property.VisibleIndex = 3;
      // 
      // DataImportResultViewer
      // 
      this.AcceptButton = this._closeBtn;
      this.Appearance.Options.UseFont = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._closeBtn;
      this.ClientSize = new System.Drawing.Size(498, 368);
      this.Controls.Add(this._tlpMain);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.HelpButton = true;
      this.IconOptions.ShowIcon = false;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(500, 400);
      this.Name = "DataImportResultViewer";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ResXX:Data import result";
      this.SizeChanged += new System.EventHandler(this.OnDataImportResultViewer_SizeChanged);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnDataImportResultViewer_HelpRequested);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnDataImportResultViewer_HelpButtonClicked);
      this._tlpMain.ResumeLayout(false);
      this._tlpMain.PerformLayout();
      this._lpInfo.ResumeLayout(false);
      this._lpInfo.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._grpDetails)).EndInit();
      this._grpDetails.ResumeLayout(false);
      this._tkpDetails.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._grcDetails)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._grvDetails)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion Form Designer code

    #region Fields

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel _tlpMain;
    private DevExpress.XtraEditors.SimpleButton _closeBtn;
    private System.Windows.Forms.TableLayoutPanel _lpInfo;
    private DevExpress.XtraEditors.LabelControl _description;
    private DevExpress.XtraEditors.LabelControl _header;
    private DevExpress.XtraEditors.GroupControl _grpDetails;
    private System.Windows.Forms.TableLayoutPanel _tkpDetails;
    private DevExpress.XtraGrid.GridControl _grcDetails;
    private DevExpress.XtraGrid.Views.Grid.GridView _grvDetails;
    /// <summary>
    /// These columns bind by FieldName to the Description, Worksheet, RowIndex and PropertyName
    /// members of each import error. The Worksheet column is hidden for CSV imports.
    /// </summary>
    private DevExpress.XtraGrid.Columns.GridColumn _gcoDetails_Description;
    private DevExpress.XtraGrid.Columns.GridColumn _gcoDetails_Worksheet;
    private DevExpress.XtraGrid.Columns.GridColumn _gcoDetails_RowIndex;
    private DevExpress.XtraGrid.Columns.GridColumn _gcoDetails_Property;

    #endregion Fields
  }
}
