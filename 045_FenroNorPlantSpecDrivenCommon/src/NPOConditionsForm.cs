/*
 * A modal dialog for editing one condition expression as free text. The caller sets RuleText
 * before showing the dialog, then reads it back when DialogResult is OK; OK is enabled only while
 * the text box is non-empty. A toggle button shows or hides a panel of syntax examples and resizes
 * the form to match. Captions come from resource strings, are applied again whenever the tool
 * language changes, and the language subscription is removed in Dispose. Help opens through the
 * in-app viewer, falling back to the system shell.
 */
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace FenroNor.PlantSpecDrivenCommon
{
    public class NPOConditionsForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Tracks whether the examples panel is shown. It starts false to match the designer's
        /// Visible = false, and only the show/hide button click flips it.
        /// </summary>
        private bool isVisible = false;

        #region Protected properties

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Hidden serialization keeps the designer from writing this text into generated code. Get
        /// and set go straight to the text box, so a value set before ShowDialog appears in the
        /// editor, and after OK it holds the edited text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RuleText
        {
            get
            {
                return this._conditionTextBox.Text;
            }
            set
            {
                this._conditionTextBox.Text = value;
            }
        }
        #endregion Protected properties

        #region Constructors

        public NPOConditionsForm()
        {
            // The event is static, so it keeps this form reachable until Dispose removes the
            // handler. Removing before adding leaves this instance subscribed exactly once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            // This can only be hooked after InitializeComponent creates the text box. Every edit
            // then re-evaluates whether OK is enabled.
            this._conditionTextBox.TextChanged += (s, e) => UpdateOkBtnState();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            m_showHideBtn.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            // isVisible is false here, so this sets the "show" caption and arrow image, hides the
            // examples panel and shrinks the form by 125 pixels from its designed height.
            UpdateShowHideBtn();
        }

        #endregion Constructors

        #region Private methods

        /// <summary>
        /// Only the captions are translated. The operator list, the sample expression and the
        /// accepted property paths are literal text shared by every language.
        /// </summary>
        private void Localize()
        {
            this._NPOConditionPageName.Text = PlantToolsResources.NPOCondition_PageName;
            this._NPORules_DescLbl.Text = PlantToolsResources.NPOCondition_Desc;
            this._conditionsLbl.Text = PlantToolsResources.NPOConditionsForm_ConditionLbl;
            this._cancelBtn.Text = PlantToolsResources.NPOCondition_Cancel;
            this.m_ExamplesLbl.Text = PlantToolsResources.NPOCondition_Info_OperatorsLike + ":" + Environment.NewLine + "AND, OR, NOT, LIKE, IN,()" + Environment.NewLine + Environment.NewLine +
                                                                PlantToolsResources.Example + ":" + Environment.NewLine +
                                                                "[Object.PSD_Key]= 'FL' " + Environment.NewLine +
                                                                "AND ([Object.Port.EndType] = 'FL' " + Environment.NewLine +
                                                                "OR [Object.Port.EndType] = 'WF') " + Environment.NewLine +
                                                                "AND [OppositeObject.Port.EndType] " + Environment.NewLine +
                                                                "IN ('FL', 'WF')";
            this.m_Examples2Lbl.Text = PlantToolsResources.NPOCondition_Info_AcceptedExpression + ":" + Environment.NewLine +
                                       "[Object.PropertyName]" + Environment.NewLine +
                                       "[OppositeObject.PropertyName]" + Environment.NewLine +
                                       "[OppositeObject.Catalog.PropertyName]" + Environment.NewLine +
                                       "[Object.Port.EndType]" + Environment.NewLine +
                                       "[Object.Port.Size]" + Environment.NewLine +
                                       "[OppositeObject.Port.EndType]" + Environment.NewLine +
                                       "[OppositeObject.Port.Size]";
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Disables OK for null or empty text, which also covers clearing the box. The return value
        /// lets the OK click reuse the same check as a guard.
        /// </summary>
        private bool UpdateOkBtnState()
        {
            this._OkBtn.Enabled = !string.IsNullOrEmpty(this._conditionTextBox.Text);

            if (_OkBtn.Enabled)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// RuleText reads this same text box, so this writes the box's current value back to
        /// itself.
        /// </summary>
        private void NPOConditionsForm_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.RuleText))
                _conditionTextBox.Text = this.RuleText;
            else
                _conditionTextBox.Text = "";
        }
        /// <summary>
        /// Showing adds 150 pixels and hiding removes 125, so a show/hide pair grows the form by
        /// 25. For example, a height of 450 becomes 600, then 475.
        /// </summary>
        private void UpdateShowHideBtn()
        {
            // The caption and image are refreshed only when the examples panel has a positive
            // height. Its designed height is 121.
            if (_NPOConditionsExampleBufferedTableLayoutPanel.Height > 0)
            {
                UpdateShowHideBtnImage();

                m_showHideBtn.Text = isVisible ? PlantToolsResources.NPOExample_HideFilterExamplesBtn : PlantToolsResources.NPOExample_ShowFilterExamplesBtn;
            }
            
            // Suspending layout lets the resize and the visibility change be laid out in a single
            // pass when ResumeLayout runs.
            this._NPOConditionsMainBufferedTableLayoutPanel.SuspendLayout();           

            Size = isVisible ? new System.Drawing.Size(Width, Height + 150) : new System.Drawing.Size(Width, Height - 125);

            _NPOConditionsExampleBufferedTableLayoutPanel.Visible = isVisible;
            this._NPOConditionsMainBufferedTableLayoutPanel.ResumeLayout();
        }

        private void UpdateShowHideBtnImage()
        {
            var oldImage = this.m_showHideBtn.ImageOptions.Image;
            this.m_showHideBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(isVisible ? PlantToolsResources.HideArrowsImage : PlantToolsResources.ShowArrowsImage, Color.White);
            // The old image is disposed only after the new one is assigned, so the button never
            // shows a disposed image.
            oldImage?.Dispose();
        }

        #endregion Private methods

        #region Event Handlers

        private void _NPORules_DescLbl_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// On empty text nothing happens and the dialog stays open. Otherwise it closes with OK.
        /// </summary>
        private void _OkBtn_Click(object sender, EventArgs e)
        {
            if (UpdateOkBtnState())
            {
                RuleText = this._conditionTextBox.Text;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// The text box keeps whatever was typed, so callers must check DialogResult rather than
        /// RuleText alone.
        /// </summary>
        private void _cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void m_showHideBtn_Click(object sender, EventArgs e)
        {
            isVisible = !isVisible;
            UpdateShowHideBtn();
        }

        #region Help 

        /// <summary>
        /// The title-bar help button and F1 both end in ShowHelp(). Any exception is logged rather
        /// than allowed to reach the UI.
        /// </summary>
        private void OnNPOConditionsForm_HelpButtonClicked(object sender, CancelEventArgs e)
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
        private void OnNPOConditionsForm_HelpRequested(object sender, HelpEventArgs e)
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
                ShowHelp(PlantToolsResources.PSDNPOConditionsForm_HelpSource);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// If the help viewer throws, the URL is handed to Process.Start. A failure there is
        /// ignored, so no error reaches the user.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(url);
                }
                catch (Exception)
                {                    
                }
            }
        }

        #endregion

        #endregion Event handlers

        #region Windows Form Designer generated code

        private IContainer components = null;
        private DBufferedTableLayoutPanel _NPOConditionsMainBufferedTableLayoutPanel;
        private Label _conditionsLbl;
        private TableLayoutPanel tableLayoutPanel3;
        private DevExpress.XtraEditors.SimpleButton m_showHideBtn;
        private TextBox _conditionTextBox;
        private DBufferedTableLayoutPanel _NPOConditionsExampleBufferedTableLayoutPanel;
        private Label m_Examples2Lbl;
        private Label m_ExamplesLbl;
        private DBufferedTableLayoutPanel dBufferedTableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton _OkBtn;
        private DevExpress.XtraEditors.SimpleButton _cancelBtn;
        private DBufferedPanel dBufferedPanel1;
        private Label _NPORules_DescLbl;
        private Label _NPOConditionPageName;

        /// <summary>
        /// Unsubscribing from the static language event lets the form be collected and stops
        /// Localize from touching disposed labels.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The main grid has six rows: header 60, label 20, text box 50%, toggle button 40,
        /// examples 50%, OK/Cancel 37. The examples panel starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this._NPOConditionsMainBufferedTableLayoutPanel = new DBufferedTableLayoutPanel();
            this._conditionTextBox = new TextBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.m_showHideBtn = new DevExpress.XtraEditors.SimpleButton();
            this._conditionsLbl = new Label();
            this._NPOConditionsExampleBufferedTableLayoutPanel = new DBufferedTableLayoutPanel();
            this.m_ExamplesLbl = new Label();
            this.m_Examples2Lbl = new Label();
            this.dBufferedTableLayoutPanel1 = new DBufferedTableLayoutPanel();
            this._OkBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.dBufferedPanel1 = new DBufferedPanel();
            this._NPORules_DescLbl = new Label();
            this._NPOConditionPageName = new Label();
            this._NPOConditionsMainBufferedTableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this._NPOConditionsExampleBufferedTableLayoutPanel.SuspendLayout();
            this.dBufferedTableLayoutPanel1.SuspendLayout();
            this.dBufferedPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _NPOConditionsMainBufferedTableLayoutPanel
            // 
            this._NPOConditionsMainBufferedTableLayoutPanel.AutoSize = true;
            this._NPOConditionsMainBufferedTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
            this._NPOConditionsMainBufferedTableLayoutPanel.ColumnCount = 2;
            this._NPOConditionsMainBufferedTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._NPOConditionsMainBufferedTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 0F));
            this._NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(this._conditionTextBox, 0, 2);
            this._NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(this.tableLayoutPanel3, 0, 3);
            this._NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(this._conditionsLbl, 0, 1);
            this._NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(this._NPOConditionsExampleBufferedTableLayoutPanel, 0, 4);
            this._NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(this.dBufferedTableLayoutPanel1, 0, 5);
            this._NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(this.dBufferedPanel1, 0, 0);
            this._NPOConditionsMainBufferedTableLayoutPanel.Dock = DockStyle.Fill;
            this._NPOConditionsMainBufferedTableLayoutPanel.Location = new Point(0, 0);
            this._NPOConditionsMainBufferedTableLayoutPanel.Name = "_NPOConditionsMainBufferedTableLayoutPanel";
            this._NPOConditionsMainBufferedTableLayoutPanel.RowCount = 6;
            this._NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            this._NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this._NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this._NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this._NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 37F));
            this._NPOConditionsMainBufferedTableLayoutPanel.Size = new Size(484, 411);
            this._NPOConditionsMainBufferedTableLayoutPanel.TabIndex = 0;
            // 
            // _conditionTextBox
            // 
            this._conditionTextBox.BorderStyle = BorderStyle.None;
            this._conditionTextBox.Dock = DockStyle.Fill;
            this._conditionTextBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._conditionTextBox.Location = new Point(30, 83);
            this._conditionTextBox.Margin = new Padding(30, 3, 30, 3);
            this._conditionTextBox.Multiline = true;
            this._conditionTextBox.Name = "_conditionTextBox";
            this._conditionTextBox.Size = new Size(424, 121);
            this._conditionTextBox.TabIndex = 13;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 74.12141F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.87859F));
            this.tableLayoutPanel3.Controls.Add(this.m_showHideBtn, 0, 0);
            this.tableLayoutPanel3.Location = new Point(3, 210);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Size = new Size(313, 34);
            this.tableLayoutPanel3.TabIndex = 12;
            // 
            // m_showHideBtn
            // 
            this.m_showHideBtn.AutoSize = false;
            this.m_showHideBtn.Dock = DockStyle.Left;
            this.m_showHideBtn.Location = new Point(3, 3);
            this.m_showHideBtn.Name = "m_showHideBtn";
            this.m_showHideBtn.Padding = new Padding(2, 0, 0, 0);
            this.m_showHideBtn.Size = new Size(226, 28);
            this.m_showHideBtn.TabIndex = 38;
            this.m_showHideBtn.Text = " Show filter examples";
            this.m_showHideBtn.Click += new EventHandler(this.m_showHideBtn_Click);
            // 
            // _conditionsLbl
            // 
            this._conditionsLbl.AutoSize = true;
            this._conditionsLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._conditionsLbl.Location = new Point(7, 65);
            this._conditionsLbl.Margin = new Padding(7, 5, 3, 0);
            this._conditionsLbl.Name = "_conditionsLbl";
            this._conditionsLbl.Size = new Size(59, 13);
            this._conditionsLbl.TabIndex = 2;
            this._conditionsLbl.Text = "Conditions:";
            this._conditionsLbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _NPOConditionsExampleBufferedTableLayoutPanel
            // 
            this._NPOConditionsExampleBufferedTableLayoutPanel.AutoSize = true;
            this._NPOConditionsExampleBufferedTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
            this._NPOConditionsExampleBufferedTableLayoutPanel.ColumnCount = 2;
            this._NPOConditionsExampleBufferedTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 47.78555F));
            this._NPOConditionsExampleBufferedTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 52.21445F));
            this._NPOConditionsExampleBufferedTableLayoutPanel.Controls.Add(this.m_ExamplesLbl, 0, 0);
            this._NPOConditionsExampleBufferedTableLayoutPanel.Controls.Add(this.m_Examples2Lbl, 0, 0);
            this._NPOConditionsExampleBufferedTableLayoutPanel.Dock = DockStyle.Fill;
            this._NPOConditionsExampleBufferedTableLayoutPanel.Location = new Point(3, 250);
            this._NPOConditionsExampleBufferedTableLayoutPanel.Name = "_NPOConditionsExampleBufferedTableLayoutPanel";
            this._NPOConditionsExampleBufferedTableLayoutPanel.RowCount = 1;
            this._NPOConditionsExampleBufferedTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this._NPOConditionsExampleBufferedTableLayoutPanel.Size = new Size(478, 121);
            this._NPOConditionsExampleBufferedTableLayoutPanel.TabIndex = 14;
            this._NPOConditionsExampleBufferedTableLayoutPanel.Visible = false;
            // 
            // m_ExamplesLbl
            // 
            this.m_ExamplesLbl.AutoSize = true;
            this.m_ExamplesLbl.Dock = DockStyle.Fill;
            this.m_ExamplesLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_ExamplesLbl.Location = new Point(231, 0);
            this.m_ExamplesLbl.Name = "m_ExamplesLbl";
            this.m_ExamplesLbl.Padding = new Padding(5, 0, 0, 0);
            this.m_ExamplesLbl.Size = new Size(244, 121);
            this.m_ExamplesLbl.TabIndex = 9;
            this.m_ExamplesLbl.Text = "ResXX:Operators like: ...";
            // 
            // m_Examples2Lbl
            // 
            this.m_Examples2Lbl.AutoSize = true;
            this.m_Examples2Lbl.Dock = DockStyle.Fill;
            this.m_Examples2Lbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.m_Examples2Lbl.Location = new Point(3, 0);
            this.m_Examples2Lbl.Name = "m_Examples2Lbl";
            this.m_Examples2Lbl.Size = new Size(222, 121);
            this.m_Examples2Lbl.TabIndex = 8;
            this.m_Examples2Lbl.Text = "ResXX:Accepted expression are: ...";
            // 
            // dBufferedTableLayoutPanel1
            // 
            this.dBufferedTableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.dBufferedTableLayoutPanel1.ColumnCount = 2;
            this.dBufferedTableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55.69106F));
            this.dBufferedTableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 44.30894F));
            this.dBufferedTableLayoutPanel1.Controls.Add(this._OkBtn, 1, 0);
            this.dBufferedTableLayoutPanel1.Controls.Add(this._cancelBtn, 0, 0);
            this.dBufferedTableLayoutPanel1.Location = new Point(235, 377);
            this.dBufferedTableLayoutPanel1.Margin = new Padding(3, 3, 3, 1);
            this.dBufferedTableLayoutPanel1.Name = "dBufferedTableLayoutPanel1";
            this.dBufferedTableLayoutPanel1.RowCount = 1;
            this.dBufferedTableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.dBufferedTableLayoutPanel1.Size = new Size(246, 31);
            this.dBufferedTableLayoutPanel1.TabIndex = 15;
            // 
            // _OkBtn
            // 
            this._OkBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._OkBtn.Location = new Point(141, 3);
            this._OkBtn.Name = "_OkBtn";
            this._OkBtn.Size = new Size(102, 25);
            this._OkBtn.TabIndex = 1;
            this._OkBtn.Text = "OK";
            this._OkBtn.Click += new EventHandler(this._OkBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._cancelBtn.Location = new Point(32, 3);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new Size(102, 25);
            this._cancelBtn.TabIndex = 0;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.Click += new EventHandler(this._cancelBtn_Click);
            // 
            // dBufferedPanel1
            // 
            this.dBufferedPanel1.BorderStyle = BorderStyle.FixedSingle;
            this.dBufferedPanel1.Controls.Add(this._NPORules_DescLbl);
            this.dBufferedPanel1.Controls.Add(this._NPOConditionPageName);
            this.dBufferedPanel1.Dock = DockStyle.Fill;
            this.dBufferedPanel1.Location = new Point(0, 0);
            this.dBufferedPanel1.Margin = new Padding(0);
            this.dBufferedPanel1.Name = "dBufferedPanel1";
            this.dBufferedPanel1.Size = new Size(484, 60);
            this.dBufferedPanel1.TabIndex = 16;
            // 
            // _NPORules_DescLbl
            // 
            this._NPORules_DescLbl.AutoSize = true;
            this._NPORules_DescLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._NPORules_DescLbl.Location = new Point(24, 25);
            this._NPORules_DescLbl.Name = "_NPORules_DescLbl";
            this._NPORules_DescLbl.Size = new Size(155, 13);
            this._NPORules_DescLbl.TabIndex = 1;
            this._NPORules_DescLbl.Text = "Setting conditions for Fasteners";
            // 
            // _NPOConditionPageName
            // 
            this._NPOConditionPageName.AutoSize = true;
            this._NPOConditionPageName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._NPOConditionPageName.Location = new Point(4, 6);
            this._NPOConditionPageName.Name = "_NPOConditionPageName";
            this._NPOConditionPageName.Size = new Size(96, 13);
            this._NPOConditionPageName.TabIndex = 0;
            this._NPOConditionPageName.Text = "NPO Conditions";
            // 
            // NPOConditionsForm
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.AutoSizeMode = AutoSizeMode.GrowOnly;
            this.ClientSize = new Size(484, 411);
            this.Controls.Add(this._NPOConditionsMainBufferedTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(428, 235);
            this.Name = "NPOConditionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "PlantSpecDriven";
            this.TopMost = true;
            this.HelpButtonClicked += new CancelEventHandler(this.OnNPOConditionsForm_HelpButtonClicked);
            this.HelpRequested += new HelpEventHandler(this.OnNPOConditionsForm_HelpRequested);
            this.Load += new EventHandler(this.NPOConditionsForm_Load);
            this._NPOConditionsMainBufferedTableLayoutPanel.ResumeLayout(false);
            this._NPOConditionsMainBufferedTableLayoutPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this._NPOConditionsExampleBufferedTableLayoutPanel.ResumeLayout(false);
            this._NPOConditionsExampleBufferedTableLayoutPanel.PerformLayout();
            this.dBufferedTableLayoutPanel1.ResumeLayout(false);
            this.dBufferedPanel1.ResumeLayout(false);
            this.dBufferedPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
