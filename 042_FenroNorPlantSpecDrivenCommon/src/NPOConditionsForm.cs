/*
 * A dialog for editing one condition expression, which it exposes through RuleText and closes with
 * DialogResult OK or Cancel. OK is enabled only while the text box holds at least one character,
 * and TextChanged rechecks it after each edit. The constructor subscribes to the static
 * language-changed event before building controls, and Dispose removes that handler. A toggle
 * button shows or hides a panel of operator and field examples and resizes the form to match. Help
 * requests go to an in-app viewer, with the URL started as a process as a fallback.
 */
#region Using Directives.
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using Resources = FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Security.Policy;
using System.Windows.Forms;

using DevExpress.XtraEditors;
#endregion

namespace FenroNor.PlantSpecDrivenCommon
{
    public class NPOConditionsForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Whether the examples panel is shown. It starts false, which matches the designer setting
        /// the panel's Visible to false.
        /// </summary>
        private bool isVisible;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Gets the logger from LogHelper on every access; no instance is cached here.
        /// </summary>
        private static log4net.ILog Log { get { return LogHelper.Log(); } }
        /// <summary>
        /// Reads and writes the text box directly, so a value set before ShowDialog appears in the
        /// box. Hidden serialization keeps the designer from writing it into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RuleText
        {
            get
            {
                return _conditionTextBox.Text;
            }
            set
            {
                _conditionTextBox.Text = value;
            }
        }
        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope")]
        public NPOConditionsForm()
        {
            // PlantToolsLanguageChanged is static, so it keeps this form reachable until Dispose and
            // reruns Localize on every language switch. Removing the handler before adding it keeps it
            // from being attached twice.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // Must run before the lines below, because each of them uses controls that are created
            // here.
            InitializeComponent();
            // Setting RuleText also raises TextChanged, so the OK button stays in step with text
            // set from outside as well as with typing.
            _conditionTextBox.TextChanged += (s, e) => UpdateOkBtnState();
            SkinColorHelper.ApplySkinColors(this);
            // Replaces the designer's placeholder texts, such as the ResXX example labels, with
            // resource strings.
            Localize();
            m_showHideBtn.ImageOptions.ImageToTextAlignment = ImageAlignToText.LeftCenter;
            // Runs with isVisible false, so the panel is hidden and the form's height is reduced
            // by 125 from the designer size.
            UpdateShowHideBtn();
        }
        /// <summary>
        /// Also rerun by OnCurrentLanguageChanged. Only the headings come from resources. The
        /// operator list and the bracketed field expressions are fixed literals and stay the same
        /// in every language.
        /// </summary>
        private void Localize()
        {
            _NPOConditionPageName.Text = Resources.PlantToolsResources.NPOCondition_PageName;
            _NPORules_DescLbl.Text = Resources.PlantToolsResources.NPOCondition_Desc;
            _conditionsLbl.Text = Resources.PlantToolsResources.NPOConditionsForm_ConditionLbl;
            _cancelBtn.Text = Resources.PlantToolsResources.NPOCondition_Cancel;
            m_ExamplesLbl.Text = Resources.PlantToolsResources.NPOCondition_Info_OperatorsLike + ":" + Environment.NewLine
                               + "AND, OR, NOT, LIKE, IN,()" + Environment.NewLine
                               + Environment.NewLine + Resources.PlantToolsResources.Example + ":" + Environment.NewLine
                               + "[Object.PSD_Key]= 'FL' " + Environment.NewLine
                               + "AND ([Object.Port.EndType] = 'FL' " + Environment.NewLine
                               + "OR [Object.Port.EndType] = 'WF') " + Environment.NewLine
                               + "AND [OppositeObject.Port.EndType] " + Environment.NewLine
                               + "IN ('FL', 'WF')";
            m_Examples2Lbl.Text = Resources.PlantToolsResources.NPOCondition_Info_AcceptedExpression + ":" + Environment.NewLine
                                + "[Object.PropertyName]" + Environment.NewLine
                                + "[OppositeObject.PropertyName]" + Environment.NewLine
                                + "[OppositeObject.Catalog.PropertyName]" + Environment.NewLine
                                + "[Object.Port.EndType]" + Environment.NewLine
                                + "[Object.Port.Size]" + Environment.NewLine
                                + "[OppositeObject.Port.EndType]" + Environment.NewLine
                                + "[OppositeObject.Port.Size]";
        }
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        /// <summary>
        /// Enables OK only for non-null, non-empty text and returns that same state; whitespace
        /// alone counts as non-empty.
        /// </summary>
        private bool UpdateOkBtnState()
        {
            _OkBtn.Enabled = (string.IsNullOrEmpty(_conditionTextBox.Text)) ? false : true;
            if (_OkBtn.Enabled == true)
                return true;
            else
                return false;
        }
        private void NPOConditionsForm_Load(object sender, EventArgs e)
        {
            // RuleText reads the same text box, so both branches leave its content as it already
            // is.
            if (!string.IsNullOrEmpty(RuleText))
            {
                _conditionTextBox.Text = RuleText;
            }
            else
            {
                _conditionTextBox.Text = "";
            }
        }
        private void UpdateShowHideBtn()
        {
            UpdateShowHideBtnImage();

            // The caption names the next action, Hide while the panel is shown and Show while it
            // is hidden.
            m_showHideBtn.Text = isVisible ? Resources.PlantToolsResources.NPOExample_HideFilterExamplesBtn : Resources.PlantToolsResources.NPOExample_ShowFilterExamplesBtn;

            // Suspending layout around the resize and the visibility change lets the table lay out
            // once, not once for each change.
            _NPOConditionsMainBufferedTableLayoutPanel.SuspendLayout();
            // Showing adds 150 to the height and hiding removes 125, each measured from the
            // current height.
            Size = isVisible ? new Size(Width, (Height + 150)) : new Size(Width, (Height - 125));
            _NPOConditionsExampleBufferedTableLayoutPanel.Visible = isVisible;
            _NPOConditionsMainBufferedTableLayoutPanel.ResumeLayout();
        }
        private void UpdateShowHideBtnImage()
        {
            // The previous image is kept so it can be disposed once its replacement is assigned,
            // because each call creates a new transparent bitmap.
            Image img = m_showHideBtn.ImageOptions.Image;
            m_showHideBtn.ImageOptions.Image = isVisible ? SkinColorHelper.MakeTransparentImage(Resources.PlantToolsResources.HideArrowsImage, Color.White) : SkinColorHelper.MakeTransparentImage(Resources.PlantToolsResources.ShowArrowsImage, Color.White);
            img?.Dispose();
        }
        private void _NPORules_DescLbl_Click(object sender, EventArgs e)
        {

        }
        private void _OkBtn_Click(object sender, EventArgs e)
        {
            // Checks again when clicked; with empty text nothing happens and the dialog stays
            // open.
            if (UpdateOkBtnState())
            {
                RuleText = _conditionTextBox.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        private void _cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void m_showHideBtn_Click(object sender, EventArgs e)
        {
            // The flag is flipped first, because UpdateShowHideBtn reads it to choose the caption,
            // image and size.
            isVisible = !isVisible;
            UpdateShowHideBtn();
        }
        #region Help
        /// <summary>
        /// Runs for the title-bar help button; HelpRequested below handles F1. Both go through
        /// ShowHelp and log any exception.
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
                // The help address is a resource string, so it can change with the language.
                ShowHelp(Resources.PlantToolsResources.PSDNPOConditionsForm_HelpSource);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// If the embedded viewer throws, the URL is handed to Process.Start for the shell to open.
        /// If that also throws, the exception is discarded without logging.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {  // Launch help in external browser
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion Help
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Matches the subscription in the constructor; without it the static event would
                // keep calling Localize on a disposed form.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// The main table has six rows: header panel (60), label (20), text box (50%), show/hide
        /// button (40), examples panel (50%) and OK/Cancel (37). The examples panel starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            _NPOConditionsMainBufferedTableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _conditionTextBox = new System.Windows.Forms.TextBox();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            m_showHideBtn = new DevExpress.XtraEditors.SimpleButton();
            _conditionsLbl = new System.Windows.Forms.Label();
            _NPOConditionsExampleBufferedTableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            m_ExamplesLbl = new System.Windows.Forms.Label();
            m_Examples2Lbl = new System.Windows.Forms.Label();
            dBufferedTableLayoutPanel1 = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _OkBtn = new DevExpress.XtraEditors.SimpleButton();
            _cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            dBufferedPanel1 = new PlantToolsCommon.DBufferedPanel();
            _NPORules_DescLbl = new System.Windows.Forms.Label();
            _NPOConditionPageName = new System.Windows.Forms.Label();
            _NPOConditionsMainBufferedTableLayoutPanel.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            _NPOConditionsExampleBufferedTableLayoutPanel.SuspendLayout();
            dBufferedTableLayoutPanel1.SuspendLayout();
            dBufferedPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // _NPOConditionsMainBufferedTableLayoutPanel
            // 
            _NPOConditionsMainBufferedTableLayoutPanel.AutoSize = true;
            _NPOConditionsMainBufferedTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _NPOConditionsMainBufferedTableLayoutPanel.ColumnCount = 2;
            _NPOConditionsMainBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _NPOConditionsMainBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            _NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(_conditionTextBox, 0, 2);
            _NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(tableLayoutPanel3, 0, 3);
            _NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(_conditionsLbl, 0, 1);
            _NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(_NPOConditionsExampleBufferedTableLayoutPanel, 0, 4);
            _NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(dBufferedTableLayoutPanel1, 0, 5);
            _NPOConditionsMainBufferedTableLayoutPanel.Controls.Add(dBufferedPanel1, 0, 0);
            _NPOConditionsMainBufferedTableLayoutPanel.Dock = DockStyle.Fill;
            _NPOConditionsMainBufferedTableLayoutPanel.Location = new Point(0, 0);
            _NPOConditionsMainBufferedTableLayoutPanel.Name = "_NPOConditionsMainBufferedTableLayoutPanel";
            _NPOConditionsMainBufferedTableLayoutPanel.RowCount = 6;
            _NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            _NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            _NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            _NPOConditionsMainBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            _NPOConditionsMainBufferedTableLayoutPanel.Size = new Size(484, 411);
            _NPOConditionsMainBufferedTableLayoutPanel.TabIndex = 0;
            // 
            // _conditionTextBox
            // 
            _conditionTextBox.BorderStyle = BorderStyle.None;
            _conditionTextBox.Dock = DockStyle.Fill;
            _conditionTextBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _conditionTextBox.Location = new Point(30, 83);
            _conditionTextBox.Margin = new Padding(30, 3, 30, 3);
            _conditionTextBox.Multiline = true;
            _conditionTextBox.Name = "_conditionTextBox";
            _conditionTextBox.Size = new Size(424, 121);
            _conditionTextBox.TabIndex = 13;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 74.12141F));
            tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.87859F));
            tableLayoutPanel3.Controls.Add(m_showHideBtn, 0, 0);
            tableLayoutPanel3.Location = new Point(3, 210);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel3.Size = new Size(313, 34);
            tableLayoutPanel3.TabIndex = 12;
            // 
            // m_showHideBtn
            // 
            m_showHideBtn.AutoSize = false;
            m_showHideBtn.Dock = DockStyle.Left;
            m_showHideBtn.Location = new Point(3, 3);
            m_showHideBtn.Name = "m_showHideBtn";
            m_showHideBtn.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            m_showHideBtn.Size = new Size(226, 28);
            m_showHideBtn.TabIndex = 38;
            m_showHideBtn.Text = " Show filter examples";
            m_showHideBtn.Click += m_showHideBtn_Click;
            // 
            // _conditionsLbl
            // 
            _conditionsLbl.AutoSize = true;
            _conditionsLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _conditionsLbl.Location = new Point(7, 65);
            _conditionsLbl.Margin = new System.Windows.Forms.Padding(7, 5, 3, 0);
            _conditionsLbl.Name = "_conditionsLbl";
            _conditionsLbl.Size = new Size(59, 13);
            _conditionsLbl.TabIndex = 2;
            _conditionsLbl.Text = "Conditions:";
            _conditionsLbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _NPOConditionsExampleBufferedTableLayoutPanel
            // 
            _NPOConditionsExampleBufferedTableLayoutPanel.AutoSize = true;
            _NPOConditionsExampleBufferedTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _NPOConditionsExampleBufferedTableLayoutPanel.ColumnCount = 2;
            _NPOConditionsExampleBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47.78555F));
            _NPOConditionsExampleBufferedTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 52.21445F));
            _NPOConditionsExampleBufferedTableLayoutPanel.Controls.Add(m_ExamplesLbl, 0, 0);
            _NPOConditionsExampleBufferedTableLayoutPanel.Controls.Add(m_Examples2Lbl, 0, 0);
            _NPOConditionsExampleBufferedTableLayoutPanel.Dock = DockStyle.Fill;
            _NPOConditionsExampleBufferedTableLayoutPanel.Location = new Point(3, 250);
            _NPOConditionsExampleBufferedTableLayoutPanel.Name = "_NPOConditionsExampleBufferedTableLayoutPanel";
            _NPOConditionsExampleBufferedTableLayoutPanel.RowCount = 1;
            _NPOConditionsExampleBufferedTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _NPOConditionsExampleBufferedTableLayoutPanel.Size = new Size(478, 121);
            _NPOConditionsExampleBufferedTableLayoutPanel.TabIndex = 14;
            _NPOConditionsExampleBufferedTableLayoutPanel.Visible = false;
            // 
            // m_ExamplesLbl
            // 
            m_ExamplesLbl.AutoSize = true;
            m_ExamplesLbl.Dock = DockStyle.Fill;
            m_ExamplesLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            m_ExamplesLbl.Location = new Point(231, 0);
            m_ExamplesLbl.Name = "m_ExamplesLbl";
            m_ExamplesLbl.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            m_ExamplesLbl.Size = new Size(244, 121);
            m_ExamplesLbl.TabIndex = 9;
            m_ExamplesLbl.Text = "ResXX:Operators like: ...";
            // 
            // m_Examples2Lbl
            // 
            m_Examples2Lbl.AutoSize = true;
            m_Examples2Lbl.Dock = DockStyle.Fill;
            m_Examples2Lbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            m_Examples2Lbl.Location = new Point(3, 0);
            m_Examples2Lbl.Name = "m_Examples2Lbl";
            m_Examples2Lbl.Size = new Size(222, 121);
            m_Examples2Lbl.TabIndex = 8;
            m_Examples2Lbl.Text = "ResXX:Accepted expression are: ...";
            // 
            // dBufferedTableLayoutPanel1
            // 
            dBufferedTableLayoutPanel1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            dBufferedTableLayoutPanel1.ColumnCount = 2;
            dBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55.69106F));
            dBufferedTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.30894F));
            dBufferedTableLayoutPanel1.Controls.Add(_OkBtn, 1, 0);
            dBufferedTableLayoutPanel1.Controls.Add(_cancelBtn, 0, 0);
            dBufferedTableLayoutPanel1.Location = new Point(235, 377);
            dBufferedTableLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            dBufferedTableLayoutPanel1.Name = "dBufferedTableLayoutPanel1";
            dBufferedTableLayoutPanel1.RowCount = 1;
            dBufferedTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            dBufferedTableLayoutPanel1.Size = new Size(246, 31);
            dBufferedTableLayoutPanel1.TabIndex = 15;
            // 
            // _OkBtn
            // 
            _OkBtn.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _OkBtn.Location = new Point(141, 3);
            _OkBtn.Name = "_OkBtn";
            _OkBtn.Size = new Size(102, 25);
            _OkBtn.TabIndex = 1;
            _OkBtn.Text = "OK";
            _OkBtn.Click += _OkBtn_Click;
            // 
            // _cancelBtn
            // 
            _cancelBtn.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _cancelBtn.Location = new Point(32, 3);
            _cancelBtn.Name = "_cancelBtn";
            _cancelBtn.Size = new Size(102, 25);
            _cancelBtn.TabIndex = 0;
            _cancelBtn.Text = "Cancel";
            _cancelBtn.Click += _cancelBtn_Click;
            // 
            // dBufferedPanel1
            // 
            dBufferedPanel1.BorderStyle = BorderStyle.FixedSingle;
            dBufferedPanel1.Controls.Add(_NPORules_DescLbl);
            dBufferedPanel1.Controls.Add(_NPOConditionPageName);
            dBufferedPanel1.Dock = DockStyle.Fill;
            dBufferedPanel1.Location = new Point(0, 0);
            dBufferedPanel1.Margin = new System.Windows.Forms.Padding(0);
            dBufferedPanel1.Name = "dBufferedPanel1";
            dBufferedPanel1.Size = new Size(484, 60);
            dBufferedPanel1.TabIndex = 16;
            // 
            // _NPORules_DescLbl
            // 
            _NPORules_DescLbl.AutoSize = true;
            _NPORules_DescLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _NPORules_DescLbl.Location = new Point(24, 25);
            _NPORules_DescLbl.Name = "_NPORules_DescLbl";
            _NPORules_DescLbl.Size = new Size(155, 13);
            _NPORules_DescLbl.TabIndex = 1;
            _NPORules_DescLbl.Text = "Setting conditions for Fasteners";
            // 
            // _NPOConditionPageName
            // 
            _NPOConditionPageName.AutoSize = true;
            _NPOConditionPageName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _NPOConditionPageName.Location = new Point(4, 6);
            _NPOConditionPageName.Name = "_NPOConditionPageName";
            _NPOConditionPageName.Size = new Size(96, 13);
            _NPOConditionPageName.TabIndex = 0;
            _NPOConditionPageName.Text = "NPO Conditions";
            // 
            // NPOConditionsForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(484, 411);
            Controls.Add(_NPOConditionsMainBufferedTableLayoutPanel);
            DoubleBuffered = true;
            Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            HelpButton = true;
            Margin = new System.Windows.Forms.Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(428, 235);
            Name = "NPOConditionsForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "PlantSpecDriven";
            TopMost = true;
            HelpButtonClicked += OnNPOConditionsForm_HelpButtonClicked;
            HelpRequested += OnNPOConditionsForm_HelpRequested;
            Load += NPOConditionsForm_Load;
            _NPOConditionsMainBufferedTableLayoutPanel.ResumeLayout(false);
            _NPOConditionsMainBufferedTableLayoutPanel.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            _NPOConditionsExampleBufferedTableLayoutPanel.ResumeLayout(false);
            _NPOConditionsExampleBufferedTableLayoutPanel.PerformLayout();
            dBufferedTableLayoutPanel1.ResumeLayout(false);
            dBufferedPanel1.ResumeLayout(false);
            dBufferedPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion Windows Form Designer generated code
        /// <summary>
        /// Created in InitializeComponent; none of them may be used before the constructor has
        /// called it.
        /// </summary>
        private DBufferedTableLayoutPanel _NPOConditionsMainBufferedTableLayoutPanel;
        private System.Windows.Forms.Label _conditionsLbl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private SimpleButton m_showHideBtn;
        private System.Windows.Forms.TextBox _conditionTextBox;
        private DBufferedTableLayoutPanel _NPOConditionsExampleBufferedTableLayoutPanel;
        private System.Windows.Forms.Label m_Examples2Lbl;
        private System.Windows.Forms.Label m_ExamplesLbl;
        private DBufferedTableLayoutPanel dBufferedTableLayoutPanel1;
        private SimpleButton _OkBtn;
        private SimpleButton _cancelBtn;
        private DBufferedPanel dBufferedPanel1;
        private System.Windows.Forms.Label _NPORules_DescLbl;
        private System.Windows.Forms.Label _NPOConditionPageName;
    }
}
