/*
 * Shows a modal dialog that lists several catalog part candidates, one row each, and lets the user
 * confirm with Assign or leave with Cancel; the caller reads DialogResult and DoNotShowAgainFlag
 * afterwards. The constructor subscribes to a static language-changed event, builds the designer
 * layout, applies a skin, restores the saved window placement and sets button texts. SetData must
 * be called before the form is shown, because it fills the part table and decides whether Assign
 * is enabled. Placement is written back on closing, and Dispose removes the language handler.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;

namespace FenroNor.PlantSpecDriven
{
    internal class MultiPartSelectionForm : XtraFormWithHelpButton
    {
        private const string MultiPartSelectionFormRegAlias = "MultiPartSelectionForm";
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Written only by the checkbox handler, so it stays false whenever the checkbox is hidden.
        /// </summary>
        public bool DoNotShowAgainFlag = false;

        private IContainer components = null;
        private TableLayoutPanel _lpPartSelection;
        private SimpleButton _assignBtn;
        private SimpleButton _cancelBtn;
        private ObjectDescriptionUserControl _objectDescriptionUserControl;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckEdit _doNotShowAgain_CheckEdit;

        public MultiPartSelectionForm(bool definitelyUseDoNotShowAgainFlag) : base()
        {
            // must be first thing
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // For a new instance the preceding removal finds nothing; it only keeps the handler
            // from being attached twice.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new System.EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);

            InitializeComponent();

            SetCurrentSkin();
            SkinColorHelper.ApplySkinColors(this);

            // Manual positioning lets the loaded location take effect; if loading fails, the form
            // centers on screen instead of the designer's CenterParent.
            StartPosition = FormStartPosition.Manual;
            if (!RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPSD_Name, MultiPartSelectionFormRegAlias, this, @"Software\FenroNor\PlantTools\"))
                StartPosition = FormStartPosition.CenterScreen;

            Icon = PlantToolsResources.ApplicationIconPSD;

            _doNotShowAgain_CheckEdit.Visible = definitelyUseDoNotShowAgainFlag;

            // Runs after InitializeComponent so the "ResXX:" placeholder texts from the designer
            // are replaced.
            Localize();
        }

        void Localize()
        {
            _assignBtn.Text = PlantToolsResources.AssignBtn;
            _cancelBtn.Text = PlantToolsResources.CancelBtn;
            _doNotShowAgain_CheckEdit.Text = PlantToolsResources.VerificationText;
        }

        /// <summary>
        /// Raised by the static event, so an open dialog relabels its controls when the language
        /// changes.
        /// </summary>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// An empty list throws before the layout is touched. Each item becomes a
        /// CatalogDataUserControl in column 0, row i, and all rows share the height equally: 4
        /// items give 25% each.
        /// </summary>
        public void SetData(IObjectDataAccessor objPropertyProvider, IConfigHandler configHandler, PlantObjectId plantObjectId, List<PortFlangeData> list)
        {
            if (list.Count == 0)
                throw new ArgumentException("List empty");
            _lpPartSelection.RowCount = list.Count;
            int c = list.Count;
            double percent = 100;
            if (c > 0)
                percent = 100.0 / c;
            for (int i = 0; i < list.Count; i++)
            {
                PortFlangeData portFlangeData = list[i];

                CatalogDataUserControl catalogDataUserControl = new CatalogDataUserControl()
                {
                    Dock = DockStyle.Fill,
                };

                catalogDataUserControl.SetData(portFlangeData);
                _lpPartSelection.Controls.Add(catalogDataUserControl, 0, i);
                // The designer creates a single 50% row style, so row 0 overwrites it and later
                // rows add new ones; with 3 items row 0 becomes 33.3% and rows 1 and 2 are
                // appended.
                if (_lpPartSelection.RowStyles.Count < i + 1)
                    _lpPartSelection.RowStyles.Add(new RowStyle(SizeType.Percent, (float)percent));
                else
                {
                    _lpPartSelection.RowStyles[i].SizeType = SizeType.Percent;
                    _lpPartSelection.RowStyles[i].Height = (float)percent;
                }
            }

            // dezaktywuj, jeżeli wszystkie elementy mają problem z wynikami
            bool deaktywuj = true;
            foreach (var x in list)
            {
                // One item that is not in error is enough to keep Assign enabled.
                if (x.IsInErrorState == false)
                    deaktywuj = false;
            }
            if (deaktywuj)
                _assignBtn.Enabled = false;

            // The description header is filled only when a provider exists and the id is valid;
            // otherwise it is hidden.
            if (objPropertyProvider != null && plantObjectId.IsValid)
                _objectDescriptionUserControl.SetData(objPropertyProvider, configHandler, plantObjectId);
            else
                _objectDescriptionUserControl.Visible = false;
        }
        
        void OnCancelBtn_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so the placement is saved on Cancel, on Assign and on a
            // title-bar close alike.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        void OnAssignBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        void OnMultiPartSelectionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPSD_Name, MultiPartSelectionFormRegAlias, this, @"Software\FenroNor\PlantTools\");
        }

        private void OnDoNotShowAgain_CheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            DoNotShowAgainFlag = _doNotShowAgain_CheckEdit.Checked;
        }

        private void SetCurrentSkin()
        {
            try
            {
                if (LookAndFeel != null)
                {
                    string skinName;
                    // Outside the standalone exe the skin follows the host application's color
                    // scheme; inside it a fixed skin is used. The skin is set on the shared
                    // default look-and-feel, not just on this form.
                    if (!AllModuleSettings.IsInsideExe)
                    {
                        skinName = AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                    }
                    else
                    {
                        skinName = SkinStyle.DevExpress;
                    }
                    UserLookAndFeel.Default.SetSkinStyle(skinName);

                    Refresh();
                }
            }
            catch(Exception ex) 
            {
                // Errors are only logged, so construction continues with whatever skin was already
                // active.
                Log.Error(ex.Message, ex);
            }
        }

        private void OnMultiPartSelectionForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                // The help button and F1 both end here, and failures are logged instead of
                // reaching the user.
                ShowHelp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnMultiPartSelectionForm_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        internal void ShowHelp()
        {
            try
            {
                ShowHelp(PlantToolsResources.PSDMultiPartSelectionForm_HelpSource);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        internal void ShowHelp(string url)
        {
            try
            {
                // If the built-in viewer fails, the address is handed to the shell; a failure
                // there too is swallowed without a log entry.
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed here, and the static language handler is
            // removed so the closed form is no longer kept alive.
            if (disposing)
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Outer table: row 0 holds the description across all 4 columns, row 1 holds the part
        /// table filling the remaining height, and row 2 holds the checkbox, a stretching spacer
        /// column, Assign and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiPartSelectionForm));
            this._lpPartSelection = new System.Windows.Forms.TableLayoutPanel();
            this._assignBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._objectDescriptionUserControl = new FenroNor.PlantSpecDrivenCommon.ObjectDescriptionUserControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._doNotShowAgain_CheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._doNotShowAgain_CheckEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _lpPartSelection
            // 
            this._lpPartSelection.ColumnCount = 1;
            this.tableLayoutPanel1.SetColumnSpan(this._lpPartSelection, 4);
            this._lpPartSelection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpPartSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpPartSelection.Location = new System.Drawing.Point(0, 31);
            this._lpPartSelection.Margin = new System.Windows.Forms.Padding(0);
            this._lpPartSelection.Name = "_lpPartSelection";
            this._lpPartSelection.RowCount = 1;
            this._lpPartSelection.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpPartSelection.Size = new System.Drawing.Size(511, 254);
            this._lpPartSelection.TabIndex = 0;
            // 
            // _assignBtn
            // 
            this._assignBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._assignBtn.Location = new System.Drawing.Point(272, 290);
            this._assignBtn.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this._assignBtn.Name = "_assignBtn";
            this._assignBtn.Size = new System.Drawing.Size(117, 23);
            this._assignBtn.TabIndex = 1;
            this._assignBtn.Text = "ResXX:Assign";
            this._assignBtn.Click += new System.EventHandler(this.OnAssignBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(394, 290);
            this._cancelBtn.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(117, 23);
            this._cancelBtn.TabIndex = 2;
            this._cancelBtn.Text = "ResXX:Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // _objectDescriptionUserControl
            // 
            this._objectDescriptionUserControl.AutoSize = true;
            this._objectDescriptionUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.SetColumnSpan(this._objectDescriptionUserControl, 4);
            this._objectDescriptionUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._objectDescriptionUserControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._objectDescriptionUserControl.Location = new System.Drawing.Point(0, 0);
            this._objectDescriptionUserControl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._objectDescriptionUserControl.Name = "_objectDescriptionUserControl";
            this._objectDescriptionUserControl.Size = new System.Drawing.Size(511, 26);
            this._objectDescriptionUserControl.TabIndex = 3;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this._doNotShowAgain_CheckEdit, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._objectDescriptionUserControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._assignBtn, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this._cancelBtn, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this._lpPartSelection, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(511, 320);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // _doNotShowAgain_CheckEdit
            // 
            this._doNotShowAgain_CheckEdit.AutoSizeInLayoutControl = true;
            this._doNotShowAgain_CheckEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._doNotShowAgain_CheckEdit.Location = new System.Drawing.Point(0, 290);
            this._doNotShowAgain_CheckEdit.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._doNotShowAgain_CheckEdit.Name = "_doNotShowAgain_CheckEdit";
            this._doNotShowAgain_CheckEdit.Properties.AutoWidth = true;
            this._doNotShowAgain_CheckEdit.Properties.Caption = "ResXX:Do not show this message again";
            this._doNotShowAgain_CheckEdit.Size = new System.Drawing.Size(210, 23);
            this._doNotShowAgain_CheckEdit.TabIndex = 8;
            this._doNotShowAgain_CheckEdit.CheckedChanged += new System.EventHandler(this.OnDoNotShowAgain_CheckEdit_CheckedChanged);
            // 
            // MultiPartSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(531, 340);
            this.Controls.Add(this.tableLayoutPanel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "MultiPartSelectionForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AutoPipe";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMultiPartSelectionForm_FormClosing);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnMultiPartSelectionForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMultiPartSelectionForm_HelpRequested);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._doNotShowAgain_CheckEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
