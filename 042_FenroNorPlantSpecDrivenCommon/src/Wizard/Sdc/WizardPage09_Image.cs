/*
 * Shows and edits the image part of the spec-driven link configuration: the image directory, the
 * external image column and the image size. On entry, UpdateControls copies SpecDrivenConfig into
 * the controls and writes the chosen column name back. The two combo-box handlers store each
 * selection in SpecDrivenConfig as soon as it changes. On leave, the image directory is validated
 * and the size is stored again. A ValidationException shows its message and keeps the user on the
 * page.
 */
using System.Collections.Specialized;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using Resources = FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc {
  internal class WizardPage09_Image : LinkConfigWizardPage {
    private DBufferedTableLayoutPanel _tableLayoutPanel;
    private Label _label;
    private ComboBox _externalImageColumnCmbBox;
    private Label _label2;
    private ComboBox _imageSizeCmbBox;
    private Label _pathLbl;
    private Label _imagespathlbl;
    private ErrorProvider _errorProvider;
    private ToolTip _toolTip;

    private static ILog Log => LogHelper.Log();

    public WizardPage09_Image(LinkConfigWizard wizard)
      : base(wizard) {
      // The language event is static, so removing the handler before adding it keeps one
      // subscription, and the Disposed handler removes it so the static event stops referencing
      // this page.
      FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
      Disposed += (s, e) => FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      InitializeComponent();
      // Must run after InitializeComponent, because it writes into labels created there.
      Localize();
    }

    #region WizardPage Members

    /// <summary>
    /// The page never blocks Next through completion; the only way to stay on it is a failed check
    /// in OnLeaveWizardPage.
    /// </summary>
    public override bool IsCompleted { get { return true; } }

    public override string PageName
      => Resources.PlantToolsResources.NameImageConfigTitle;

    public override string PageDescription
      => Resources.PlantToolsResources.NameImageConfigDescription;

    public override string PageTitle
      => Wizard.WizardName + " (" + Resources.PlantToolsResources.SpecDriven + ")";

    public override void OnEnterWizardPage() {
      UpdateControls();
      RaiseCompletedStatusChangedEvent();
    }

    public override bool OnLeaveWizardPage() {
      try {
        ValidateImageDirectory();
        // The size box holds only the strings "32" and "64", so the cast yields one of them, or
        // null when nothing is selected.
        SpecDrivenConfig.ImageSettings.ImageSize = (string)_imageSizeCmbBox.SelectedItem;
      }
      catch (ValidationException e) {
        this.ShowError(e.Message);
        // Returning false keeps the wizard on this page after the error is shown.
        return false;
      }

      return true;
    }
    #endregion

    private void Localize() {
      _pathLbl.Text = Resources.PlantToolsResources.NameDirectory;
      _label.Text = Resources.PlantToolsResources.ImageColumn;
      _label2.Text = Resources.PlantToolsResources.ImageSize;
    }

    private void OnCurrentLanguageChanged(object sender, System.EventArgs e) {
      Localize();
    }

    void ValidateImageDirectory() {
      ConfigUtils.ValidateLinkConfigImageDirectory(SpecDrivenConfig.ImageSettings.ImageDirectoryInternal);
    }

    /// <summary>
    /// Updates the controls state.
    /// </summary>
    void UpdateControls() {
      // The column box is disabled in both branches and again further down; catalog data only
      // decides whether the size box can be used.
      if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled) {
        _externalImageColumnCmbBox.Enabled = false;
        _imageSizeCmbBox.Enabled = false;
      }
      else {
        _externalImageColumnCmbBox.Enabled = false;
        _imageSizeCmbBox.Enabled = true;
      }

      _imagespathlbl.Text = SpecDrivenConfig.ImageSettings.ImageDirectory;
      _toolTip.SetToolTip(_imagespathlbl, SpecDrivenConfig.ImageSettings.ImageDirectoryInternal);

      // Clearing first keeps repeated visits to the page from listing the same column twice.
      _externalImageColumnCmbBox.Items.Clear();

      StringCollection externalColumns = new StringCollection();
      foreach (var item in SpecDrivenConfig.ExternalTableSettings.UsedExternalColumns) {
        externalColumns.Add(item.Key);
        _externalImageColumnCmbBox.Items.Add(item.Key);
      }

      // For example, if the used columns are "Name" and "ContentGeometryTemplate", the latter is
      // selected and stored as the image column; otherwise the stored column name becomes an empty
      // string.
      if (_externalImageColumnCmbBox.Items.Contains("ContentGeometryTemplate")) {
        _externalImageColumnCmbBox.SelectedItem = "ContentGeometryTemplate";
        SpecDrivenConfig.ImageSettings.ImageExternalColumnName = "ContentGeometryTemplate";
        _externalImageColumnCmbBox.Enabled = false;
      }
      else {
        _externalImageColumnCmbBox.SelectedItem = null;
        SpecDrivenConfig.ImageSettings.ImageExternalColumnName = "";
        _externalImageColumnCmbBox.Enabled = false;
      }
      _externalImageColumnCmbBox.Sorted = true;

      // A stored size is selected only if it matches a listed item, so a stored "128" leaves the
      // current selection as it is.
      if (!string.IsNullOrEmpty(SpecDrivenConfig.ImageSettings.ImageSize)) {
        if (_imageSizeCmbBox.Items.Contains(SpecDrivenConfig.ImageSettings.ImageSize)) {
          _imageSizeCmbBox.SelectedItem = SpecDrivenConfig.ImageSettings.ImageSize;
        }
      }
      if (_imageSizeCmbBox.SelectedItem == null) {
        // On a first visit with no matching stored size, this falls back to "32". Setting it
        // raises the size handler, which writes "32" into the settings.
        _imageSizeCmbBox.SelectedItem = "32";
      }
    }

    /// <summary>
    /// Called when [external image column CMB box_ selected index changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    void OnExternalImageColumnCmbBox_SelectedIndexChanged(object sender, System.EventArgs e) {
      StringCollection columns = new StringCollection();
      foreach (var item in SpecDrivenConfig.ExternalTableSettings.UsedExternalColumns) {
        columns.Add(item.Key);
      }

      // The key list is rebuilt on each change, and only a selection that is still a used external
      // column is stored.
      if (columns.Contains(_externalImageColumnCmbBox.SelectedItem.ToString())) {
        SpecDrivenConfig.ImageSettings.ImageExternalColumnName = _externalImageColumnCmbBox.SelectedItem.ToString();
      }

      RaiseCompletedStatusChangedEvent();
    }

    /// <summary>
    /// Called when [image size CMB box_ selected index changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    void OnImageSizeCmbBox_SelectedIndexChanged(object sender, System.EventArgs e) {
      // Stores the size as soon as it changes, so the settings follow the box even if the page is
      // left another way.
      SpecDrivenConfig.ImageSettings.ImageSize = _imageSizeCmbBox.SelectedItem.ToString();

      RaiseCompletedStatusChangedEvent();
    }

    #region Implement Dispose to clean up unmanaged resources.
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        // The error provider and tooltip were created with this container, so disposing it
        // releases them too.
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// The container for all UI components.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Initializes the component.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
      this._label = new System.Windows.Forms.Label();
      this._externalImageColumnCmbBox = new System.Windows.Forms.ComboBox();
      this._label2 = new System.Windows.Forms.Label();
      this._imageSizeCmbBox = new System.Windows.Forms.ComboBox();
      this._pathLbl = new System.Windows.Forms.Label();
      this._imagespathlbl = new System.Windows.Forms.Label();
      this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this._toolTip = new System.Windows.Forms.ToolTip(this.components);
      this._tableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // _tableLayoutPanel
      // 
      this._tableLayoutPanel.ColumnCount = 2;
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.Controls.Add(this._label, 0, 2);
      this._tableLayoutPanel.Controls.Add(this._externalImageColumnCmbBox, 1, 2);
      this._tableLayoutPanel.Controls.Add(this._label2, 0, 3);
      this._tableLayoutPanel.Controls.Add(this._imageSizeCmbBox, 1, 3);
      this._tableLayoutPanel.Controls.Add(this._pathLbl, 0, 0);
      this._tableLayoutPanel.Controls.Add(this._imagespathlbl, 1, 0);
      this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._tableLayoutPanel.Name = "_tableLayoutPanel";
      this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
      this._tableLayoutPanel.RowCount = 6;
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tableLayoutPanel.Size = new System.Drawing.Size(399, 213);
      this._tableLayoutPanel.TabIndex = 2;
      // 
      // _label
      // 
      this._label.AutoSize = true;
      this._label.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._label.Location = new System.Drawing.Point(13, 23);
      this._label.Name = "_label";
      this._label.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
      this._label.Size = new System.Drawing.Size(42, 31);
      this._label.TabIndex = 3;
      this._label.Text = "Image\r\nColumn";
      // 
      // _externalImageColumnCmbBox
      // 
      this._externalImageColumnCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._externalImageColumnCmbBox.Enabled = false;
      this._externalImageColumnCmbBox.FormattingEnabled = true;
      this._externalImageColumnCmbBox.Location = new System.Drawing.Point(61, 26);
      this._externalImageColumnCmbBox.Name = "_externalImageColumnCmbBox";
      this._externalImageColumnCmbBox.Size = new System.Drawing.Size(325, 21);
      this._externalImageColumnCmbBox.Sorted = true;
      this._externalImageColumnCmbBox.TabIndex = 4;
      this._externalImageColumnCmbBox.SelectedIndexChanged += new System.EventHandler(this.OnExternalImageColumnCmbBox_SelectedIndexChanged);
      // 
      // _label2
      // 
      this._label2.AutoSize = true;
      this._label2.Location = new System.Drawing.Point(13, 54);
      this._label2.Name = "_label2";
      this._label2.Padding = new System.Windows.Forms.Padding(0, 2, 0, 5);
      this._label2.Size = new System.Drawing.Size(36, 33);
      this._label2.TabIndex = 5;
      this._label2.Text = "Image\r\nSize";
      // 
      // _imageSizeCmbBox
      // 
      this._imageSizeCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this._imageSizeCmbBox.FormattingEnabled = true;
      this._imageSizeCmbBox.Items.AddRange(new object[] {
            "32",
            "64"});
      this._imageSizeCmbBox.Location = new System.Drawing.Point(61, 57);
      this._imageSizeCmbBox.Name = "_imageSizeCmbBox";
      this._imageSizeCmbBox.Size = new System.Drawing.Size(77, 21);
      this._imageSizeCmbBox.TabIndex = 6;
      this._imageSizeCmbBox.SelectedIndexChanged += new System.EventHandler(this.OnImageSizeCmbBox_SelectedIndexChanged);
      // 
      // _pathLbl
      // 
      this._pathLbl.AutoSize = true;
      this._pathLbl.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._pathLbl.Location = new System.Drawing.Point(13, 10);
      this._pathLbl.Name = "_pathLbl";
      this._pathLbl.Size = new System.Drawing.Size(42, 13);
      this._pathLbl.TabIndex = 0;
      this._pathLbl.Text = "Path:";
      // 
      // _imagespathlbl
      // 
      this._imagespathlbl.AutoSize = true;
      this._imagespathlbl.Location = new System.Drawing.Point(61, 10);
      this._imagespathlbl.Name = "_imagespathlbl";
      this._imagespathlbl.Size = new System.Drawing.Size(0, 13);
      this._imagespathlbl.TabIndex = 9;
      // 
      // _errorProvider
      // 
      this._errorProvider.ContainerControl = this;
      // 
      // WizardPage09_Image
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._tableLayoutPanel);
      this.Name = "WizardPage09_Image";
      this.Size = new System.Drawing.Size(399, 213);
      this._tableLayoutPanel.ResumeLayout(false);
      this._tableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

  }
}
