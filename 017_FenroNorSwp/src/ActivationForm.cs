/*
 * Shows the activation dialog, where the user picks a single license (entered as a serial number)
 * or a network license (entered as a server address) in one shared text box. Each mode keeps its
 * own text in a temporary field, so switching radio buttons brings back what was last typed for
 * that mode. The constructor seeds those fields and the radio state from the LicenseManager, then
 * UpdateControls fills the texts. Activate passes the input to the manager and closes with OK on
 * success. If it throws SwpException, the dialog stays open. Continue closes with Cancel.
 */
using System;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;


namespace FenroNor.Swp
{
  /// <summary>
  /// Activation dialog.
  /// </summary>
  internal class ActivationForm : Form
  {
    #region Private Members
    private readonly LicenseManager       _licMng;

    // Temporary serial number container:
    private          string               _tmpSerialNumber;

    // Temporary server address container:
    private          string               _tmpServerAddress;
    #endregion Private Members

    #region Private Controls
    private          Label                m_runsLeftLbl;
    private          TextBox              m_userInputTextBox;
    private          Label                m_descriptionLbl;
    private          Button               m_activateBtn;
    private          Button               m_continueBtn;
    private          DBufferedTableLayoutPanel
                                          m_tableLayoutPanel;
    private DBufferedPanel m_radioBtnsDBufferedPanel;
    private RadioButton    m_nwLicenseRadioBtn;
    private RadioButton    m_singleLicenseRadBtn;
    private TableLayoutPanel tableLayoutPanel1;
    #endregion Private Controls

    #region Private Properties
    private static ILog Log => LogHelper.Log();
    #endregion Private Properties

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Constructors
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="licMng">
    /// An instance of License manager.
    /// </param>
    internal ActivationForm(LicenseManager licMng)
    {
      _licMng = licMng;

      // Removing the handler before adding it means this form is subscribed to the language event
      // at most once.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

      // Controls must exist before Localize writes texts into them.
      InitializeComponent();
      Localize();

      // The temporary fields are seeded before the radio buttons are set, because setting Checked
      // raises CheckedChanged, which calls UpdateControls and copies these fields into the text
      // box.
      _tmpSerialNumber = _licMng.SingleLicenseSerialNumber;
      _tmpServerAddress = _licMng.NetworkLicenseServerAddress;

      m_nwLicenseRadioBtn.Checked = _licMng.UseNetworkLicense;
      m_singleLicenseRadBtn.Checked = !_licMng.UseNetworkLicense;

      // Covers the case where setting Checked raised no CheckedChanged event, so the controls
      // still get filled.
      UpdateControls();
    }
    #endregion Constructors

    #region Private methods
    /// <summary>
    /// Set localization strings.
    /// </summary>
    private void Localize()
    {
      try
      {
        Text = _licMng.ProductName + " " + PlantToolsResources.Activation;

        if (_licMng.IsTrialMode || _licMng.IsTrialExpiredMode)
        {
          // The count picks the label text. For example, 5 gives the formatted many-days text, 1
          // gives the one-day text, and 0 or a negative number gives the expired text.
          int runsLeft = _licMng.TrialDaysLeft;

          string labelText;

          if (runsLeft > 1)
          {
            labelText = string.Format(PlantToolsResources.TrialDaysLeft, runsLeft);
          }
          else if (runsLeft == 1)
          {
            labelText = PlantToolsResources.TrialOneDayLeft;
          }
          else
          {
            labelText = PlantToolsResources.TrialPeriodExpired;
          }

          m_runsLeftLbl.Text = labelText;
        }
        else
        {
          // Outside trial modes the trial label is hidden rather than filled.
          m_runsLeftLbl.Visible = false;
        }

        // Radio buttons:
        m_singleLicenseRadBtn.Text = PlantToolsResources.SingleLicense;
        m_nwLicenseRadioBtn.Text = PlantToolsResources.NetworkLicense;

        // This re-runs UpdateControls so the button and field texts switch to the new language
        // too. In expired trial mode it may also hide the label text set just above.
        UpdateControls();
      }
      finally
      {
      }
    }

    /// <summary>
    /// Current culture has changed handler.
    /// </summary>
    /// <param name="sender">Param not in use.</param>
    /// <param name="e">Param not in use.</param>
    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      try
      {
        Localize();
      }
      finally
      {
      }
    }

    /// <summary>
    /// Update controls.
    /// </summary>
    private void UpdateControls()
    {
      // Writing the text box raises TextChanged, which stores the same value back into the field
      // of the mode already chosen, so no text leaks between modes.
      if (m_nwLicenseRadioBtn.Checked)
      {
        m_activateBtn.Text = PlantToolsResources.AqcuireNwLicenseBtn;
        m_continueBtn.Text = PlantToolsResources.ContinueBtn;
        m_descriptionLbl.Text = PlantToolsResources.ServerAddress;
        m_userInputTextBox.Text = _tmpServerAddress;
        m_userInputTextBox.Enabled = true;
      }
      else
      {
        m_activateBtn.Text = PlantToolsResources.ActivateBtn;
        m_continueBtn.Text = PlantToolsResources.ContinueBtn;
        m_descriptionLbl.Text = PlantToolsResources.SerialNumberLbl;
        m_userInputTextBox.Text = _tmpSerialNumber;
        m_userInputTextBox.Enabled = true;
      }

      // In expired trial mode, manager flags can hide the Continue button and clear the trial
      // label.
      if (_licMng.IsTrialExpiredMode)
      {
        m_continueBtn.Visible = !_licMng.HideContinueButtonOnTrialOver;

        if (_licMng.HideTrialExpiredMessage)
        {
          m_runsLeftLbl.Text = string.Empty;
          m_runsLeftLbl.Visible = false;
        }
      }
    }

    /// <summary>
    /// Continue button handler.
    /// </summary>
    /// <param name="sender">Param not in use.</param>
    /// <param name="e">Param not in use.</param>
    private void OnContinueBtn_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// Activate button handler.
    /// </summary>
    /// <param name="sender">Param not in use.</param>
    /// <param name="e">Param not in use.</param>
    private void OnActivateBtn_Click(object sender, EventArgs e)
    {
      try
      {
        // This call runs before either path, whether or not activation then succeeds.
        LicenseManager.ClearDoNotShowSoonAgainDialog();

        Cursor.Current = Cursors.WaitCursor;

        if (m_nwLicenseRadioBtn.Checked)
        {
          // The typed address is kept before the call, so it is still there if the acquisition
          // throws and the dialog stays open.
          _tmpServerAddress = m_userInputTextBox.Text;
          _licMng.AcquireNetworkLicense(_tmpServerAddress, true);

          // The cursor is reset before the modal info box, so the wait cursor is not shown while
          // the user reads it.
          Cursor.Current = Cursors.Default;
          GenericDialog.ShowInfo(28,
                                 this,
                                 PlantToolsResources.Activation,
                                 PlantToolsResources.Msg_NwActivationOK);
        }
        else
        {
          _tmpSerialNumber = m_userInputTextBox.Text;
          _licMng.Activate(_tmpSerialNumber);

          Cursor.Current = Cursors.Default;
          GenericDialog.ShowInfo(30,
                                 this,
                                 PlantToolsResources.Activation,
                                 PlantToolsResources.Msg_ActivationOK);
        }

        // OK is reached only when activation threw nothing.
        DialogResult = DialogResult.OK;
        Close();
      }
      catch (SwpException ex)
      {
        // Only SwpException is handled here. The failure is logged and reported through the
        // manager with a Disabled status, and the dialog stays open so the user can retry.
        Cursor.Current = Cursors.Default;
        Log.Error(PlantToolsResources.Activation + " failed", ex);
        _licMng.CheckLicenseMessage(false, ProductStatus.Disabled, false, false, false, null, ex, StatusCode.None);
      }
    }

    /// <summary>
    /// "Use single license" radio button value changed handler.
    /// </summary>
    /// <param name="sender">Param not in use.</param>
    /// <param name="e">Param not in use.</param>
    private void OnSingleLicenseRadBtn_CheckedChanged(object sender, EventArgs e)
    {
      UpdateControls();
    }

    /// <summary>
    /// "Use network license" radio button value changed handler.
    /// </summary>
    /// <param name="sender">Param not in use.</param>
    /// <param name="e">Param not in use.</param>
    private void OnNwLicenseRadioBtn_CheckedChanged(object sender, EventArgs e)
    {
      UpdateControls();
    }

    /// <summary>
    /// User input text box text value changed handler.
    /// </summary>
    /// <param name="sender">Param not in use.</param>
    /// <param name="e">Param not in use.</param>
    private void OnUserInputTextBox_TextChanged(object sender, EventArgs e)
    {
      // Each edit goes to the field of the current mode, so each mode restores its own last input.
      if (m_nwLicenseRadioBtn.Checked)
      {
        _tmpServerAddress = m_userInputTextBox.Text;
      }
      else
      {
        _tmpSerialNumber = m_userInputTextBox.Text;
      }
    }
    #endregion Private methods

    #region InitializeComponent
    #region Private Methods
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed.</param>
    protected override void Dispose(bool disposing)
    {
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
            this.m_activateBtn = new System.Windows.Forms.Button();
            this.m_continueBtn = new System.Windows.Forms.Button();
            this.m_tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this.m_descriptionLbl = new System.Windows.Forms.Label();
            this.m_userInputTextBox = new System.Windows.Forms.TextBox();
            this.m_runsLeftLbl = new System.Windows.Forms.Label();
            this.m_radioBtnsDBufferedPanel = new FenroNor.PlantToolsCommon.DBufferedPanel();
            this.m_nwLicenseRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_singleLicenseRadBtn = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel.SuspendLayout();
            this.m_radioBtnsDBufferedPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_activateBtn
            // 
            this.m_activateBtn.AutoSize = false;
            this.m_activateBtn.Location = new System.Drawing.Point(13, 5);
            this.m_activateBtn.Margin = new System.Windows.Forms.Padding(5);
            this.m_activateBtn.Name = "m_activateBtn";
            this.m_activateBtn.Size = new System.Drawing.Size(123, 23);
            this.m_activateBtn.TabIndex = 3;
            this.m_activateBtn.Text = "Activate";
            this.m_activateBtn.UseVisualStyleBackColor = true;
            this.m_activateBtn.Click += new System.EventHandler(this.OnActivateBtn_Click);
            // 
            // m_continueBtn
            // 
            this.m_continueBtn.AutoSize = false;
            this.m_continueBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_continueBtn.Location = new System.Drawing.Point(146, 5);
            this.m_continueBtn.Margin = new System.Windows.Forms.Padding(5);
            this.m_continueBtn.Name = "m_continueBtn";
            this.m_continueBtn.Size = new System.Drawing.Size(145, 23);
            this.m_continueBtn.TabIndex = 4;
            this.m_continueBtn.Text = "Continue without activation";
            this.m_continueBtn.UseVisualStyleBackColor = true;
            this.m_continueBtn.Click += new System.EventHandler(this.OnContinueBtn_Click);
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_tableLayoutPanel.ColumnCount = 2;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Controls.Add(this.m_descriptionLbl, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_userInputTextBox, 1, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_runsLeftLbl, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_radioBtnsDBufferedPanel, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 0, 3);
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(20, 10);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.RowCount = 4;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(305, 155);
            this.m_tableLayoutPanel.TabIndex = 5;
            // 
            // m_descriptionLbl
            // 
            this.m_descriptionLbl.AutoSize = true;
            this.m_descriptionLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_descriptionLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_descriptionLbl.Location = new System.Drawing.Point(3, 71);
            this.m_descriptionLbl.Margin = new System.Windows.Forms.Padding(3, 15, 3, 0);
            this.m_descriptionLbl.Name = "m_descriptionLbl";
            this.m_descriptionLbl.Size = new System.Drawing.Size(73, 51);
            this.m_descriptionLbl.TabIndex = 2;
            this.m_descriptionLbl.Text = "Serial Number";
            // 
            // m_userInputTextBox
            // 
            this.m_userInputTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_userInputTextBox.Location = new System.Drawing.Point(82, 71);
            this.m_userInputTextBox.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.m_userInputTextBox.Name = "m_userInputTextBox";
            this.m_userInputTextBox.Size = new System.Drawing.Size(220, 20);
            this.m_userInputTextBox.TabIndex = 1;
            this.m_userInputTextBox.TextChanged += new System.EventHandler(this.OnUserInputTextBox_TextChanged);
            // 
            // m_runsLeftLbl
            // 
            this.m_runsLeftLbl.AutoSize = true;
            this.m_runsLeftLbl.BackColor = System.Drawing.Color.Transparent;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_runsLeftLbl, 2);
            this.m_runsLeftLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_runsLeftLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_runsLeftLbl.Location = new System.Drawing.Point(3, 0);
            this.m_runsLeftLbl.Name = "m_runsLeftLbl";
            this.m_runsLeftLbl.Size = new System.Drawing.Size(299, 16);
            this.m_runsLeftLbl.TabIndex = 0;
            this.m_runsLeftLbl.Text = "10 days left in trial period!";
            // 
            // m_radioBtnsDBufferedPanel
            // 
            this.m_radioBtnsDBufferedPanel.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_radioBtnsDBufferedPanel, 2);
            this.m_radioBtnsDBufferedPanel.Controls.Add(this.m_nwLicenseRadioBtn);
            this.m_radioBtnsDBufferedPanel.Controls.Add(this.m_singleLicenseRadBtn);
            this.m_radioBtnsDBufferedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_radioBtnsDBufferedPanel.Location = new System.Drawing.Point(3, 19);
            this.m_radioBtnsDBufferedPanel.Name = "m_radioBtnsDBufferedPanel";
            this.m_radioBtnsDBufferedPanel.Size = new System.Drawing.Size(299, 34);
            this.m_radioBtnsDBufferedPanel.TabIndex = 3;
            // 
            // m_nwLicenseRadioBtn
            // 
            this.m_nwLicenseRadioBtn.AutoSize = true;
            this.m_nwLicenseRadioBtn.Location = new System.Drawing.Point(157, 14);
            this.m_nwLicenseRadioBtn.Name = "m_nwLicenseRadioBtn";
            this.m_nwLicenseRadioBtn.Size = new System.Drawing.Size(105, 17);
            this.m_nwLicenseRadioBtn.TabIndex = 1;
            this.m_nwLicenseRadioBtn.TabStop = true;
            this.m_nwLicenseRadioBtn.Text = "Network License";
            this.m_nwLicenseRadioBtn.UseVisualStyleBackColor = true;
            this.m_nwLicenseRadioBtn.CheckedChanged += new System.EventHandler(this.OnNwLicenseRadioBtn_CheckedChanged);
            // 
            // m_singleLicenseRadBtn
            // 
            this.m_singleLicenseRadBtn.AutoSize = true;
            this.m_singleLicenseRadBtn.Location = new System.Drawing.Point(14, 14);
            this.m_singleLicenseRadBtn.Name = "m_singleLicenseRadBtn";
            this.m_singleLicenseRadBtn.Size = new System.Drawing.Size(90, 17);
            this.m_singleLicenseRadBtn.TabIndex = 0;
            this.m_singleLicenseRadBtn.TabStop = true;
            this.m_singleLicenseRadBtn.Text = "Single license";
            this.m_singleLicenseRadBtn.UseVisualStyleBackColor = true;
            this.m_singleLicenseRadBtn.CheckedChanged += new System.EventHandler(this.OnSingleLicenseRadBtn_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.m_tableLayoutPanel.SetColumnSpan(this.tableLayoutPanel1, 2);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.m_activateBtn, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_continueBtn, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 122);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(305, 33);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // ActivationForm
            // 
            this.AcceptButton = this.m_activateBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_continueBtn;
            this.ClientSize = new System.Drawing.Size(337, 177);
            this.Controls.Add(this.m_tableLayoutPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Activation";
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.m_radioBtnsDBufferedPanel.ResumeLayout(false);
            this.m_radioBtnsDBufferedPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

    }
    #endregion
    #endregion
  }
}
