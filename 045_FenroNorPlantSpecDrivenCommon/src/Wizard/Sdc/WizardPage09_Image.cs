/*
 * Shows the configured image directory, offers a column choice filled from the used external
 * columns, and lets the user pick an image size of 32 or 64. Entering the page runs
 * UpdateControls, which refills the controls from SpecDrivenConfig and writes the chosen column
 * name back into it. Leaving validates the internal image directory and stores the selected size,
 * and a ValidationException keeps the wizard on this page. The constructor subscribes to the
 * language-changed event and Dispose unsubscribes, with Localize relabelling the controls each
 * time.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal class WizardPage09_Image : LinkConfigWizardPage
    {
        private static ILog Log => LogHelper.Log();

        private System.ComponentModel.IContainer components = null;
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private Label _label;
        private ComboBox _externalImageColumnCmbBox;
        private Label _label2;
        private System.Windows.Forms.ComboBox _imageSizeCmbBox;

        private Label _pathLbl;
        private Label _imagespathlbl;
        

        private ErrorProvider _errorProvider;
        private ToolTip _toolTip;


        public WizardPage09_Image(LinkConfigWizard wizard):
            base(wizard)
        {
            // Removing the handler first keeps it from being registered twice for this instance;
            // removing a handler that is not registered does nothing.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;
            InitializeComponent();
            Localize();
        }


        public override bool IsCompleted
        {
            get
            {
                // The page never reports itself incomplete; its only check that can block
                // navigation runs in OnLeaveWizardPage.
                return true;
            }
        }

        public override string PageName
        {
            get
            {
                return PlantToolsResources.NameImageConfigTitle;
            }
        }

        public override string PageDescription
        {
            get
            {
                return PlantToolsResources.NameImageConfigDescription;
            }
        }

        public override string PageTitle
        {
            get
            {
                return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";
            }
        }

        public override void OnEnterWizardPage()
        {
            UpdateControls();
            // This runs after UpdateControls so that listeners see the refilled controls and the
            // column name it has just written.
            RaiseCompletedStatusChangedEvent();
        }

        public override bool OnLeaveWizardPage()
        {
            try
            {
                // This throws ValidationException on a bad directory, so the size assignment below
                // is reached only when validation passes.
                ValidateImageDirectory();

                SpecDrivenConfig.ImageSettings.ImageSize = (string)_imageSizeCmbBox.SelectedItem;
            }

            catch (ValidationException exception)
            {
                // A problem happened in form, cannot leave page
                ShowError(exception.Message);
                // Returning false keeps the wizard on this page after the error is shown.
                return false;
            }
            return true;
        }

        private void Localize()
        {              
            _pathLbl.Text = PlantToolsResources.NameDirectory;

            _label.Text = PlantToolsResources.ImageColumn;
            _label2.Text = PlantToolsResources.ImageSize;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void ValidateImageDirectory()
        {
            ConfigUtils.ValidateLinkConfigImageDirectory(SpecDrivenConfig.ImageSettings.ImageDirectoryInternal);
        }

        private void UpdateControls()
        {
            // Catalog data only decides whether the size combo is enabled; the column combo ends
            // up disabled in every branch of this method, so the column is chosen by the code
            // below and not by the user.
            if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                _externalImageColumnCmbBox.Enabled = false;
                _imageSizeCmbBox.Enabled = false;
                
            }

            else
            {
                _externalImageColumnCmbBox.Enabled = false;
                _imageSizeCmbBox.Enabled = true;
            }

            // The label shows ImageDirectory, while the tooltip shows ImageDirectoryInternal,
            // which is the value that validation checks.
            _imagespathlbl.Text = SpecDrivenConfig.ImageSettings.ImageDirectory;
            _toolTip.SetToolTip(_imagespathlbl, SpecDrivenConfig.ImageSettings.ImageDirectoryInternal);

            _externalImageColumnCmbBox.Items.Clear();
            var localList = new StringCollection();
            foreach (var entry in SpecDrivenConfig.ExternalTableSettings.UsedExternalColumns)
            {
                localList.Add(entry.Key);
                _externalImageColumnCmbBox.Items.Add(entry.Key);
            }

            // If the used external columns include ContentGeometryTemplate, that column is
            // selected and stored; otherwise the stored name becomes an empty string and nothing
            // is selected.
            if (_externalImageColumnCmbBox.Items.Contains("ContentGeometryTemplate"))
            {
                _externalImageColumnCmbBox.SelectedItem = "ContentGeometryTemplate";
                SpecDrivenConfig.ImageSettings.ImageExternalColumnName = "ContentGeometryTemplate";
                _externalImageColumnCmbBox.Enabled = false;
            }

            else
            {
                _externalImageColumnCmbBox.SelectedItem = null;
                SpecDrivenConfig.ImageSettings.ImageExternalColumnName = "";
                _externalImageColumnCmbBox.Enabled = false;
            }

            _externalImageColumnCmbBox.Sorted = true;

            // If the stored size is "64", that entry is selected. If the stored size is empty or
            // not in the list, for example "48", the current selection is kept, and when nothing
            // is selected yet the page falls back to "32".
            if (!String.IsNullOrEmpty(SpecDrivenConfig.ImageSettings.ImageSize)
                && _imageSizeCmbBox.Items.Contains(SpecDrivenConfig.ImageSettings.ImageSize))
            {
                _imageSizeCmbBox.SelectedItem = SpecDrivenConfig.ImageSettings.ImageSize;
            }
            if (_imageSizeCmbBox.SelectedItem == null)
            {
                _imageSizeCmbBox.SelectedItem = "32";
            }
        }

        /// <summary>
        /// The selection is copied into the configuration only when it matches a key of the used
        /// external columns.
        /// </summary>
        private void OnExternalImageColumnCmbBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var localExternalList = new StringCollection();
            foreach (var value in SpecDrivenConfig.ExternalTableSettings.UsedExternalColumns)
            {
                localExternalList.Add(value.Key);
            }

            if (localExternalList.Contains(_externalImageColumnCmbBox.SelectedItem.ToString()))
            {
                SpecDrivenConfig.ImageSettings.ImageExternalColumnName = _externalImageColumnCmbBox.SelectedItem.ToString();
            }

            RaiseCompletedStatusChangedEvent();
        }

        private void OnImageSizeCmbBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The size is stored as soon as it changes, and OnLeaveWizardPage stores it again when
            // the page is left.
            SpecDrivenConfig.ImageSettings.ImageSize = _imageSizeCmbBox.SelectedItem.ToString();
            RaiseCompletedStatusChangedEvent();
        }

        #region Designer stuff

        /// <summary>
        /// Unsubscribing matters here: the event source would otherwise keep a reference to the
        /// page and call Localize on disposed controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The path sits in row 0, the column choice in row 2 and the size in row 3. The size combo
        /// uses DropDownList, so only the listed "32" and "64" can be selected.
        /// </summary>
        private void InitializeComponent()
        {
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

        #endregion
    }
}
