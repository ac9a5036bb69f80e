/*
 * Shows a dialog that hosts the calculations user control for one project and calculations
 * manager, and keeps its texts, skin and saved layout in step with the host application. The
 * constructor subscribes to the static language-changed event and to Activated, localizes the
 * texts, picks a skin and then hands the project to the user control. Skin tracking is switched on
 * at each activation only when running inside the executable, and it is switched off on close. The
 * window's location and size are read from a per-form workspace XML file on load and written back
 * on close.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PluginUtils.Calculations;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PlantDataManager.Calculations;

public class CalculationsForm : XtraFormWithHelpButton, IXtraSerializable
{
    /// <summary>
    /// Read once in the constructor. It decides whether the skin follows the host's preferred or
    /// registry skin, or is fixed to the DevExpress style.
    /// </summary>
    private readonly bool _isInsideExe;
    private IContainer components;

    #region Controls

    private CalculationsUserControl _calculationsUserControl;
    private TableLayoutPanel _tlpMain;
    private SimpleButton _closeBtn;
    private WorkspaceManager _workspaceManager;

    #endregion Controls
    #region Logging

    private static ILog Log
    {
        get { return LogHelper.Log(); }
    }

    #endregion Logging

    public CalculationsForm(IPlantProject_ project, ICalculationsManager calculationsMng)
    {
        // Removing the handler before adding it leaves exactly one subscription on this static
        // event. Dispose removes it again, so the event does not keep the form alive.
        FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

        InitializeComponent();

        Activated -= OnCalculationsForm_Activated;
        Activated += OnCalculationsForm_Activated;

        Localize();

        // This must be set before SetCurrentSkin, which reads it.
        _isInsideExe = AllModuleSettings.IsInsideExe;
        SetCurrentSkin();
        _calculationsUserControl.SetCurrentProject(project, calculationsMng);
    }

    private void Localize()
    {
        Text = PlantToolsResources.Calculations;
        _closeBtn.Text = PlantToolsResources.Close;

        _calculationsUserControl.Localize();
    }

    private void OnCloseBtn_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
        Localize();
    }

    private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
    {
        SetCurrentSkin();
    }

    /// <summary>
    /// Inside the executable, the preferred skin is used when one is set, with DevExpress as the
    /// fallback. Outside the executable, DevExpress is always used.
    /// </summary>
    private void SetCurrentSkin()
    {
        if (_isInsideExe)
        {
            if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
            {
                UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
                UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
            }
            else
            {
                UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
                UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
            }
        }
        else
        {
            UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
            UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
        }

        Refresh();
    }

    /// <summary>
    /// This runs on every activation, so the skin handler is detached first to keep subscriptions
    /// from piling up. Inside the executable, a non-empty registry skin that differs from the
    /// current one becomes the preferred skin and is applied.
    /// </summary>
    private void OnCalculationsForm_Activated(object sender, EventArgs e)
    {
        PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;

        if (_isInsideExe)
        {
            string skinName = LookAndFeel.SkinName;
            string skinName_Registry = SkinStyleManager.GetSkinNameFromRegistry();

            if (!string.IsNullOrEmpty(skinName_Registry) && !skinName.Equals(skinName_Registry))
            {
                SkinStyleManager.Instance.PreferedSkin = skinName_Registry;
                UserLookAndFeel.Default.SetSkinStyle(skinName_Registry);
            }

            PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
        }
        else
        {
            UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
        }

        Refresh();
    }

    #region IXtraSerializable

    [XtraSerializableProperty]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Point Location
    {
        get => base.Location;
        set
        {
            // A position that is on no screen is ignored, so a restored layout cannot move the
            // form out of view and the centered start position stays.
            if (FormPositionUtils.IsOnScreen(value))
            {
                base.Location = value;
            }
        }
    }

    [XtraSerializableProperty]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Size Size
    {
        get => base.Size;
        set => base.Size = value;
    }

    public void OnEndDeserializing(string restoredVersion)
    {
    }

    public void OnEndSerializing()
    {
    }

    public void OnStartDeserializing(LayoutAllowEventArgs e)
    {
    }

    public void OnStartSerializing()
    {
    }

    #endregion

    private string WorkspaceModulKey
    {
        get { return "PDM_EXE"; }
    }

    private string WorkspaceFilePath
    {
        // For a form named CalculationsForm, this gives PDM_EXE.CalculationsForm.xml in the
        // general workspace folder.
        get { return Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, WorkspaceModulKey + "." + Name + ".xml"); }
    }

    private void OnCalculationsForm_Load(object sender, EventArgs e)
    {
        // The Compact workspace is applied only when the file loaded, so a missing file keeps the
        // designer layout.
        if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true))
        {
            _workspaceManager.ApplyWorkspace("Compact");
        }
    }

    private void OnCalculationsForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;

        // The folder may not exist before the first save, so it is created here. CreateDirectory
        // does nothing when the folder already exists.
        _workspaceManager.CaptureWorkspace("Compact", false);
        Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
        _workspaceManager.SaveWorkspace("Compact", WorkspaceFilePath, true);
    }

    private void OnCalculationsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        ShowHelp();
    }

    private void OnCalculationsForm_HelpButtonClicked(object sender, CancelEventArgs e)
    {
        ShowHelp();
    }

    /// <summary>
    /// The built-in help viewer is tried first. On any failure, the same source is opened through
    /// the shell, and a second failure is swallowed, so asking for help never throws.
    /// </summary>
    private void ShowHelp()
    {
        string helpSourceParam = PlantToolsResources.PDMCalculations_HelpSource;

        try
        {
            HelpViewer.ShowHelp(helpSourceParam);
        }
        catch (Exception)
        {
            try
            {
                Process.Start(new ProcessStartInfo(helpSourceParam) { UseShellExecute = true });
            }
            catch (Exception)
            {
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        }

        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The user control spans both columns of the first row, the close button sits in the second
    /// column of the last row, and the workspace manager targets this form itself.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
        _tlpMain = new TableLayoutPanel();
        _calculationsUserControl = new CalculationsUserControl();
        _closeBtn = new SimpleButton();
        _workspaceManager = new WorkspaceManager(components);
        _tlpMain.SuspendLayout();
        SuspendLayout();
        // 
        // _tlpMain
        // 
        _tlpMain.AutoSize = true;
        _tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _tlpMain.ColumnCount = 2;
        _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _tlpMain.ColumnStyles.Add(new ColumnStyle());
        _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
        _tlpMain.Controls.Add(_calculationsUserControl, 0, 0);
        _tlpMain.Controls.Add(_closeBtn, 1, 2);
        _tlpMain.Dock = DockStyle.Fill;
        _tlpMain.Location = new Point(10, 10);
        _tlpMain.Name = "_tlpMain";
        _tlpMain.RowCount = 3;
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
        _tlpMain.RowStyles.Add(new RowStyle());
        _tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        _tlpMain.Size = new Size(530, 398);
        _tlpMain.TabIndex = 13;
        // 
        // _calculationsUserControl
        // 
        _calculationsUserControl.AutoSize = true;
        _calculationsUserControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _tlpMain.SetColumnSpan(this._calculationsUserControl, 2);
        _calculationsUserControl.Dock = DockStyle.Fill;
        _calculationsUserControl.Location = new Point(0, 0);
        _calculationsUserControl.Margin = new Padding(0);
        _calculationsUserControl.MinimumSize = new Size(400, 250);
        _calculationsUserControl.Name = "_calculationsUserControl";
        _calculationsUserControl.Size = new Size(530, 360);
        _calculationsUserControl.TabIndex = 12;
        // 
        // _closeBtn
        // 
        _closeBtn.AutoSize = false;
        _closeBtn.DialogResult = DialogResult.Cancel;
        _closeBtn.Dock = DockStyle.Fill;
        _closeBtn.Location = new Point(430, 375);
        _closeBtn.Margin = new Padding(10, 10, 0, 0);
        _closeBtn.MinimumSize = new Size(100, 23);
        _closeBtn.Name = "_closeBtn";
        _closeBtn.Size = new Size(100, 23);
        _closeBtn.TabIndex = 13;
        _closeBtn.Text = "ResXX:Close";
        _closeBtn.Click += OnCloseBtn_Click;
        // 
        // _workspaceManager
        // 
        _workspaceManager.AllowTransitionAnimation = DefaultBoolean.True;
        _workspaceManager.SaveTargetControlSettings = true;
        _workspaceManager.TargetControl = this;
        _workspaceManager.TransitionType = pushTransition1;
        // 
        // CalculationsForm
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(550, 418);
        Controls.Add(_tlpMain);
        FormBorderEffect = DevExpress.XtraEditors.FormBorderEffect.Shadow;
        HelpButton = true;
        IconOptions.ShowIcon = false;
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(560, 450);
        Name = "CalculationsForm";
        Padding = new Padding(10);
        ShowInTaskbar = false;
        SizeGripStyle = SizeGripStyle.Show;
        StartPosition = FormStartPosition.CenterParent;
        Text = "ResXX:Calculations";
        FormClosed += OnCalculationsForm_FormClosed;
        Load += OnCalculationsForm_Load;
 HelpRequested += OnCalculationsForm_HelpRequested;
HelpButtonClicked += OnCalculationsForm_HelpButtonClicked;
_tlpMain.ResumeLayout(false);
        _tlpMain.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
