/*
 * Shows the results of a link update in a dialog: an optional overall message above a grid of link
 * configurations and their statuses. ShowResults binds the result list and best-fits the columns,
 * and the same best-fit is repeated whenever the grid is resized. A row counts as an error when
 * its result has HasError set and a non-blank detailed description. Such rows get a critical icon
 * in the row indicator and the critical fore color, and hovering over them shows a super tooltip
 * that CalcSize then widens to fit its text. The form follows the application's language and skin
 * through static events, subscribing in the constructor and on activation and unsubscribing on
 * FormClosing and FormClosed. Its layout is loaded from a per-module XML workspace file on Load
 * and saved back on close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using log4net;
using FenroNor.ElriTor;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;

namespace FenroNor.PlantLinkCommon
{
  public class UpdateLinksResultsForm : XtraFormWithHelpButton, IXtraSerializable
  {
    #region Members

    /// <summary>
    /// Read once in the constructor; it picks between the preferred skin and the default DevExpress
    /// skin in SetCurrentSkin and OnResultsForm_Activated, and it decides whether the form
    /// subscribes to skin changes.
    /// </summary>
    private readonly bool _isInsideExe;

    #endregion //Members

    #region logging

    /// <summary>
    /// Resolved through LogHelper on each access; only the tooltip handler writes to it, as a debug
    /// trace of the hovered row.
    /// </summary>
    private static ILog Log { get { return LogHelper.Log(); } }

    #endregion //logging

    #region Public

    /// <summary>
    /// Constructor
    /// </summary>
    public UpdateLinksResultsForm()
    {
      // Removing before adding leaves exactly one subscription to the static language event, and
      // FormClosed removes it again.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

      // Must run before the handler wiring, Localize and the skin call below, because all of them
      // use controls created here.
      InitializeComponent();
      Activated -= OnResultsForm_Activated;
      Activated += OnResultsForm_Activated;

      // Each resize of the grid repeats the column best-fit, so the widths keep following the
      // content.
      _gccResult.SizeChanged += OnResult_SizeChanged;

      Localize();

      // Assigned before SetCurrentSkin, which reads it.
      _isInsideExe = AllModuleSettings.IsInsideExe;

      SetCurrentSkin();
    }

    /// <summary>
    /// Returns a custom border painter bound to the look-and-feel that is active on the
    /// application-wide default.
    /// </summary>
    protected override DevExpress.Skins.XtraForm.FormPainter CreateFormBorderPainter()
    {
      return new CustomFormPainter(this, DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveLookAndFeel);
    }

    void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
    {
      ShowHelp();
    }

    void OnHelpButtonClicked(object sender, CancelEventArgs e)
    {
      ShowHelp();
    }

    /// <summary>
    /// Tries the help viewer with the links help source first; if that throws, it passes the same
    /// string to Process.Start, and any exception from that second attempt is ignored so a help
    /// request does not raise.
    /// </summary>
    private void ShowHelp()
    {
      var helpSource = PlantToolsResources.ID_MENU_PlantDataManager_Links_HelpSource;
      try
      {
        HelpViewer.ShowHelp(helpSource);
      }
      catch (Exception)
      {
        try
        {
          System.Diagnostics.Process.Start(helpSource);
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Set the results to show.
    /// </summary>
    /// <param name="results"></param>
    public void ShowResults(UpdateLinksResult results)
    {
      // A null or empty message hides the label instead of showing an empty line above the grid.
      if (string.IsNullOrEmpty(results.Message))
      {
        _lblOverallStatus.Visible = false;
      }
      else
      {
        _lblOverallStatus.Text = results.Message;
        _lblOverallStatus.Visible = true;
      }
      _gccResult.DataSource = results.Results;

      // Turning ColumnAutoWidth off lets columns keep their best-fit widths instead of being
      // squeezed to the view width, and BestFitMaxRowCount -1 makes the best fit measure every row
      // rather than a sample.
      _gcvResult.OptionsView.ColumnAutoWidth = false;
      _gcvResult.OptionsView.BestFitMaxRowCount = -1;
      _gcvResult.BestFitColumns();
    }

    /// <summary>
    /// Overwrites every visible designer text with the current resource strings; it runs once in
    /// the constructor and again on each language change.
    /// </summary>
    private void Localize()
    {
      Text = PlantToolsResources.Results;
      _gvcLinkConfiguration.Caption = PlantToolsResources.LinkConfiguration;
      _gvcConfigStatus.Caption = PlantToolsResources.Status;
      _btnClose.Text = PlantToolsResources.Close;

      // Embedded Controller
      _gccResult.EmbeddedNavigator.Buttons.First.Hint = PlantToolsResources.EmbeddedNavigator_MoveFirstItem_Hint;
      _gccResult.EmbeddedNavigator.Buttons.Next.Hint = PlantToolsResources.EmbeddedNavigator_MoveNextItem_Hint;
      _gccResult.EmbeddedNavigator.TextStringFormat = PlantToolsResources.EmbeddedNavigator_TextStringFormat;
      _gccResult.EmbeddedNavigator.Buttons.Prev.Hint = PlantToolsResources.EmbeddedNavigator_MovePreviousItem_Hint;
      _gccResult.EmbeddedNavigator.Buttons.Last.Hint = PlantToolsResources.EmbeddedNavigator_MoveLastItem_Hint;
      _gccResult.EmbeddedNavigator.ToolTip = PlantToolsResources.EmbeddedNavigator_Tooltip;
    }
    #endregion

    #region Private
    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }

    private void OnResult_SizeChanged(object sender, EventArgs e)
    {
      _gcvResult.OptionsView.ColumnAutoWidth = false;
      _gcvResult.OptionsView.BestFitMaxRowCount = -1;
      _gcvResult.BestFitColumns();
    }

    private void OnCloseBtn_Click(object sender, EventArgs e)
    {
      Close();
    }

    #region Skin Handling

    void OnCurrentSkinChanged(object sender, SkinEventArgs e)
    {
      SetCurrentSkin();
    }

    /// <summary>
    /// Changes the application-wide default look-and-feel, not just this form. Inside the exe it
    /// uses the preferred skin when one is set, otherwise the DevExpress skin; outside the exe it
    /// always uses the DevExpress skin.
    /// </summary>
    void SetCurrentSkin()
    {
      if (_isInsideExe)
      {
        if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
        {
          DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
        }
        else
        {
          DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
        }
      }
      else
      {
        DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
      }
      Refresh();
    }

    /// <summary>
    /// Unsubscribes first so repeated activations never stack skin handlers. Inside the exe it
    /// re-subscribes after checking the registry; outside it stays unsubscribed and forces the
    /// DevExpress skin.
    /// </summary>
    private void OnResultsForm_Activated(object sender, EventArgs e)
    {
      PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;

      if (_isInsideExe)
      {
        var currentSkinName = LookAndFeel.SkinName;
        var preferedSkinName = SkinStyleManager.GetSkinNameFromRegistry();
        // For example, with current skin "A" and "B" in the registry, B is stored as preferred and
        // applied; an empty registry value or "A" leaves the skin unchanged.
        if (!string.IsNullOrEmpty(preferedSkinName) && !currentSkinName.Equals(preferedSkinName))
        {
          SkinStyleManager.Instance.PreferedSkin = preferedSkinName;
          DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(preferedSkinName);
        }

        PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
      }
      else
      {
        DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
      }
      Refresh();
    }

    /// <summary>
    /// Stops the static skin event from calling into a form that is closing.
    /// </summary>
    private void OnUpdateCalculationsResultsForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
      PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
    }

    #endregion

    /// <summary>
    /// Show the error symbol...
    /// </summary>
    private void OnResult_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
    {
      // Only true row-indicator cells with a valid data row handle are custom-drawn; everything
      // else falls back to default painting.
      if (e.Info.IsRowIndicator && _gcvResult.IsValidRowHandle(e.RowHandle))
      {
        // does the row indicate an error
        var updateLinkResult = (UpdateLinkResult)_gcvResult.GetRow(e.RowHandle);
        // Uses the same error test as RowCellStyle and the tooltip, so the icon, the color and the
        // tooltip always appear on the same rows.
        if (updateLinkResult.HasError && !string.IsNullOrWhiteSpace(updateLinkResult.ErrorDescriptionDetailed))
        {
          // hide normal indicator image
          e.Info.ImageIndex = -1;
          // draw row indicator(with the image hidden)
          e.Painter.DrawObject(e.Info);
          // The bounds shrink by 1 px on each side before the icon is centered: bounds 20x18 at
          // (0,0) become (1,1,18,16), so a 16x16 icon lands at x = 1 + (18-16)/2 = 2 and y = 1 + 0
          // = 1.
          var r = e.Bounds;
          r.Inflate(-1, -1);
          var ErrorImage = DXErrorProvider.GetErrorIconInternal(DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
          var x = r.X + (r.Width - ErrorImage.Width) / 2;
          var y = r.Y + (r.Height - ErrorImage.Height) / 2;
          e.Cache.DrawImageUnscaled(ErrorImage, x, y);
          // Marks the event handled so the default painter does not draw over the icon.
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Color the status column, when there is an error.
    /// </summary>
    private void OnResult_RowCellStyle(object sender, RowCellStyleEventArgs e)
    {
      // This runs for every cell, so all columns of an error row get the critical color. GetRow
      // can return null for handles without a data object, hence the null check.
      var updateLinkResult = (UpdateLinkResult)_gcvResult.GetRow(e.RowHandle);
      if (updateLinkResult != null && updateLinkResult.HasError && !string.IsNullOrWhiteSpace(updateLinkResult.ErrorDescriptionDetailed))
      {
        e.Appearance.ForeColor = DevExpress.LookAndFeel.DXSkinColors.ForeColors.Critical;
      }
    }
    #endregion //Private

    #region Tooltip on the error column in result grid

    /// <summary>
    /// Supplies a tooltip only for a grid cell or row indicator whose row passes the error test; in
    /// every other case e.Info stays unset and no tooltip appears.
    /// </summary>
    void OnResult_Tooltip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      // Check if the hot area belongs to the grid control.
      if (e.SelectedControl == _gccResult)
      {
        ToolTipControlInfo info = null;

        // Retrieve and cast the source view displayed by the grid control
        var view = _gccResult.GetViewAt(e.ControlMousePosition) as GridView;
        if (view != null)
        {
          // Retrieve specific information about the point where the tooltip should be shown
          var hi = view.CalcHitInfo(e.ControlMousePosition);

          // Check whether the cell or the row indicator is hot-tracked.
          if (hi.HitTest == GridHitTest.RowCell || hi.HitTest == GridHitTest.RowIndicator)
          {
            // Obtain the value being displayed in that cell.
            var updateLinkResult = (UpdateLinkResult)_gcvResult.GetRow(hi.RowHandle);
            Log.Debug($"OnResult_Tooltip_GetActiveObjectInfo updateLinkResult: <{updateLinkResult}>");

            if (updateLinkResult != null)
            {
              string errorDescription = null;
              if (updateLinkResult.HasError && !string.IsNullOrWhiteSpace(updateLinkResult.ErrorDescriptionDetailed))
              {
                errorDescription = updateLinkResult.ErrorDescriptionDetailed;
              }
              if (!string.IsNullOrWhiteSpace(errorDescription))
              {
                // Create a custom super tool tip
                var superTip = new SuperToolTip();
                // HTML is enabled so the <b> wrapping added to the description renders as bold.
                superTip.AllowHtmlText = DefaultBoolean.True;
                superTip.FixedTooltipWidth = false;

                // Title Link Configuration name
                var linkConfigName = updateLinkResult.LinkConfigurationName;
                var title = new ToolTipTitleItem();
                title.Text = linkConfigName;
                superTip.Items.Add(title);

                // Error description
                if (!string.IsNullOrWhiteSpace(errorDescription))
                {
                  var error_separator = new ToolTipSeparatorItem();
                  superTip.Items.Add(error_separator);
                  var text = "<b>" + errorDescription + "</b>";

                  // My custom super tool tip contains some standard items
                  // and one more item defined with my custom HTML text.
                  var item2 = new ToolTipItem();
                  item2.Text = text;
                  item2.ImageOptions.Image = PlantToolsResources.SysIcon_Error_16x16;
                  superTip.Items.Add(item2);

                }

                // Create an object that will be used to display the tool tip
                // and assign the custom super tool tip to it. 
                info = new ToolTipControlInfo((hi.HitTest.ToString() + hi.RowHandle.ToString()), errorDescription);
                // The key built just above combines the hit type and the row handle (for example
                // "RowCell5"), so moving across cells of the same row keeps the same tooltip,
                // while moving to another row or to the indicator creates a new one.
                info.ToolTipType = ToolTipType.SuperTip;
                info.SuperTip = superTip;

                // The tool tip have been created. Show it.
                if (info != null)
                {
                  e.Info = info;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets the width to the widest plain ToolTipItem, measured as image width plus text width,
    /// plus DistanceBetweenItems; the height is kept. The exact type check skips the title and
    /// separator items.
    /// </summary>
    void OnResult_Tooltip_CalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
    {
      if (e.ShowInfo.SuperTip == null)
      {
        return;
      }
      int maxImgWidth = 0;
      int maxImgHeight = 0;
      int maxStingWidth = 0;
      int maxWidth = 0;
      Graphics g = CreateGraphics();
      foreach (BaseToolTipItem item in e.ShowInfo.SuperTip.Items)
      {
        if (item.GetType() == typeof(ToolTipItem))
        {
          var item2 = (ToolTipItem)item;

          // Custom tooltip item's image and text.
          Image img = item2.Image;
          if (img != null)
          {
            maxImgWidth = img.Width;
            maxImgHeight += img.Height;
          }

          string text = item2.Text;
          if (text != null)
          {
            // The measured width is rounded to an int; for example a 16 px image and text
            // measuring 240.4 give 256, before DistanceBetweenItems is added.
            maxStingWidth = System.Convert.ToInt32(g.MeasureString(text, e.ShowInfo.Appearance.Font).Width);
          }

          if ((maxImgWidth + maxStingWidth) > maxWidth)
          {
            maxWidth = (maxImgWidth + maxStingWidth);
          }
        }
      }
      e.Size = new Size(maxWidth + e.ShowInfo.SuperTip.DistanceBetweenItems, e.Size.Height);
    }
    #endregion //Tooltip on the error column in result grid

    //############################################################################
    #region IXtraSerializable Members

    [XtraSerializableProperty()]
    public Point Location
    {
      get { return base.Location; }
      // Values that FormPositionUtils does not report as on screen are ignored, so the form keeps
      // its current location and a restored layout cannot move it off-screen.
      set
      {
        // Beware the possibility of setting a location that is no longer on screen...
        if (FormPositionUtils.IsOnScreen(value))
        {
          base.Location = value;
        }
      }
    }

    /// <summary>
    /// Both properties are marked for DevExpress layout serialization; unlike Location, Size is
    /// restored without any check.
    /// </summary>
    [XtraSerializableProperty()]
    public Size Size
    {
      get { return base.Size; }
      set
      {
        base.Size = value;
      }
    }

    /// <summary>
    /// The four IXtraSerializable callbacks are empty; only the two marked properties take part in
    /// serialization.
    /// </summary>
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

    #region Analytics
    private string WorkspaceModulKey
    {
      get
      {
        // Gives each host its own layout file, depending on whether the plant data manager exe is
        // loaded.
        return (AllModuleSettings.IsPlantDataManagerEXELoaded) ? "PDM_EXE" : "PET";
      }
    }

    private string WorkspaceFilePath
    {
      // For example, with the exe loaded and Name "UpdateLinksResultsForm", the file is
      // PDM_EXE.UpdateLinksResultsForm.xml in GeneralWorkspaceManagerPath.
      get { return Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, WorkspaceModulKey + "." + Name + ".xml"); }
    }

    private void OnUpdateLinkResultsForm_Load(object sender, EventArgs e)
    {
      // The layout is applied only when loading succeeds, so without a saved file the designer
      // layout stays in place.
      if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true))
        _workspaceManager.ApplyWorkspace("Compact");
    }

    private void OnUpdateLinkResultsForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
    {
      // Captures the current layout, creates the directory if it does not exist, then writes the
      // file that Load reads next time.
      _workspaceManager.CaptureWorkspace("Compact", false);
      Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
      _workspaceManager.SaveWorkspace("Compact", WorkspaceFilePath, true);
      // The caller shows the dialog once and does not dispose it, so the event is left on close.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Owns the tooltip controller and the workspace manager; Dispose releases it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
      this._btnClose = new DevExpress.XtraEditors.SimpleButton();
      this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
      this._lblOverallStatus = new DevExpress.XtraEditors.LabelControl();
      this._gccResult = new DevExpress.XtraGrid.GridControl();
      this._gcvResult = new DevExpress.XtraGrid.Views.Grid.GridView();
      this._gvcConfigStatus = new DevExpress.XtraGrid.Columns.GridColumn();
      this._rcMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
      this._gvcLinkConfiguration = new DevExpress.XtraGrid.Columns.GridColumn();
      this._ttcResult = new DevExpress.Utils.ToolTipController(this.components);
      this._workspaceManager = new DevExpress.Utils.WorkspaceManager(this.components);
      this._tlpMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._gccResult)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcvResult)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._rcMemoEdit)).BeginInit();
      this.SuspendLayout();
      // 
      // _btnClose
      // 
      this._btnClose.Dock = System.Windows.Forms.DockStyle.Fill;
      this._btnClose.Location = new System.Drawing.Point(430, 375);
      this._btnClose.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
      this._btnClose.MinimumSize = new System.Drawing.Size(100, 23);
      this._btnClose.Name = "_btnClose";
      this._btnClose.Size = new System.Drawing.Size(100, 23);
      this._btnClose.TabIndex = 1;
      this._btnClose.Text = "ResXX:Close";
      this._btnClose.Click += new System.EventHandler(this.OnCloseBtn_Click);
      // 
      // _tlpMain
      // 
      this._tlpMain.ColumnCount = 2;
      this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tlpMain.Controls.Add(this._btnClose, 1, 2);
      this._tlpMain.Controls.Add(this._lblOverallStatus, 0, 0);
      this._tlpMain.Controls.Add(this._gccResult, 0, 1);
      this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tlpMain.Location = new System.Drawing.Point(10, 10);
      this._tlpMain.Name = "_tlpMain";
      this._tlpMain.RowCount = 3;
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tlpMain.Size = new System.Drawing.Size(530, 398);
      this._tlpMain.TabIndex = 2;
      // 
      // _lblOverallStatus
      // 
      this._tlpMain.SetColumnSpan(this._lblOverallStatus, 2);
      this._lblOverallStatus.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lblOverallStatus.Location = new System.Drawing.Point(0, 0);
      this._lblOverallStatus.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
      this._lblOverallStatus.Name = "_lblOverallStatus";
      this._lblOverallStatus.Size = new System.Drawing.Size(530, 13);
      this._lblOverallStatus.TabIndex = 3;
      this._lblOverallStatus.Text = "ResXX:Status";
      // 
      // _gccResult
      // 
      this._tlpMain.SetColumnSpan(this._gccResult, 2);
      this._gccResult.Dock = System.Windows.Forms.DockStyle.Fill;
      this._gccResult.EmbeddedNavigator.Buttons.Append.Visible = false;
      this._gccResult.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
      this._gccResult.EmbeddedNavigator.Buttons.Edit.Visible = false;
      this._gccResult.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
      this._gccResult.EmbeddedNavigator.Buttons.First.Hint = "ResXX:Move first";
      this._gccResult.EmbeddedNavigator.Buttons.Last.Hint = "ResXX:Move last";
      this._gccResult.EmbeddedNavigator.Buttons.Next.Hint = "ResXX:Move next";
      this._gccResult.EmbeddedNavigator.Buttons.NextPage.Visible = false;
      this._gccResult.EmbeddedNavigator.Buttons.Prev.Hint = "ResXX:Move previous";
      this._gccResult.EmbeddedNavigator.Buttons.PrevPage.Visible = false;
      this._gccResult.EmbeddedNavigator.Buttons.Remove.Visible = false;
      this._gccResult.EmbeddedNavigator.TextStringFormat = "ResXX:{0} of {1}";
      this._gccResult.EmbeddedNavigator.ToolTip = "ResXX:Current position";
      this._gccResult.Location = new System.Drawing.Point(0, 16);
      this._gccResult.MainView = this._gcvResult;
      this._gccResult.Margin = new System.Windows.Forms.Padding(0);
      this._gccResult.Name = "_gccResult";
      this._gccResult.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._rcMemoEdit});
      this._gccResult.Size = new System.Drawing.Size(530, 349);
      this._gccResult.TabIndex = 4;
      this._gccResult.ToolTipController = this._ttcResult;
      this._gccResult.UseEmbeddedNavigator = true;
      this._gccResult.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gcvResult});
      // 
      // _gcvResult
      // 
      this._gcvResult.AutoFillColumn = this._gvcConfigStatus;
      this._gcvResult.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._gvcLinkConfiguration,
            this._gvcConfigStatus});
      this._gcvResult.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
      this._gcvResult.GridControl = this._gccResult;
      this._gcvResult.Name = "_gcvResult";
      this._gcvResult.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
      this._gcvResult.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
      this._gcvResult.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.Inplace;
      this._gcvResult.OptionsDetail.EnableDetailToolTip = true;
      this._gcvResult.OptionsView.BestFitMode = DevExpress.XtraGrid.Views.Grid.GridBestFitMode.Full;
      this._gcvResult.OptionsView.RowAutoHeight = true;
      this._gcvResult.OptionsView.ShowGroupPanel = false;
      this._gcvResult.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gvcLinkConfiguration, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gvcConfigStatus, DevExpress.Data.ColumnSortOrder.Ascending)});
      this._gcvResult.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnResult_CustomDrawRowIndicator);
      this._gcvResult.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnResult_RowCellStyle);
      // 
      // _gvcConfigStatus
      // 
      this._gvcConfigStatus.AppearanceCell.Options.UseTextOptions = true;
      this._gvcConfigStatus.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
      this._gvcConfigStatus.AppearanceHeader.Options.UseTextOptions = true;
      this._gvcConfigStatus.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
      this._gvcConfigStatus.Caption = "ResXX:Status";
      this._gvcConfigStatus.ColumnEdit = this._rcMemoEdit;
      this._gvcConfigStatus.FieldName = "Status";
      this._gvcConfigStatus.Name = "_gvcConfigStatus";
      this._gvcConfigStatus.OptionsColumn.AllowEdit = false;
      this._gvcConfigStatus.OptionsColumn.AllowFocus = false;
      this._gvcConfigStatus.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
      this._gvcConfigStatus.Visible = true;
      this._gvcConfigStatus.VisibleIndex = 1;
      // 
      // _rcMemoEdit
      // 
      this._rcMemoEdit.AllowFocused = false;
      this._rcMemoEdit.Name = "_rcMemoEdit";
      this._rcMemoEdit.ReadOnly = true;
      this._rcMemoEdit.WordWrap = false;
      // 
      // _gvcLinkConfiguration
      // 
      this._gvcLinkConfiguration.AppearanceCell.Options.UseTextOptions = true;
      this._gvcLinkConfiguration.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
      this._gvcLinkConfiguration.AppearanceHeader.Options.UseTextOptions = true;
      this._gvcLinkConfiguration.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
      this._gvcLinkConfiguration.Caption = "ResXX:Link Configuration";
      this._gvcLinkConfiguration.ColumnEdit = this._rcMemoEdit;
      this._gvcLinkConfiguration.FieldName = "LinkConfigurationName";
      this._gvcLinkConfiguration.Name = "_gvcLinkConfiguration";
      this._gvcLinkConfiguration.OptionsColumn.AllowEdit = false;
      this._gvcLinkConfiguration.OptionsColumn.AllowFocus = false;
      this._gvcLinkConfiguration.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
      this._gvcLinkConfiguration.Visible = true;
      this._gvcLinkConfiguration.VisibleIndex = 0;
      // 
      // _ttcResult
      // 
      this._ttcResult.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnResult_Tooltip_GetActiveObjectInfo);
      this._ttcResult.CalcSize += new DevExpress.Utils.ToolTipControllerCalcSizeEventHandler(this.OnResult_Tooltip_CalcSize);
      // 
      // _workspaceManager
      // 
      this._workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
      this._workspaceManager.SaveTargetControlSettings = true;
      this._workspaceManager.TargetControl = this;
      this._workspaceManager.TransitionType = pushTransition1;
      // 
      // UpdateLinksResultsForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(550, 418);
      this.Controls.Add(this._tlpMain);
      this.HelpButton = true;
      this.IconOptions.ShowIcon = false;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(560, 450);
      this.Name = "UpdateLinksResultsForm";
      this.Padding = new System.Windows.Forms.Padding(10);
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ResXX:Results";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnUpdateCalculationsResultsForm_FormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnUpdateLinkResultsForm_FormClosed);
      this.Load += new System.EventHandler(this.OnUpdateLinkResultsForm_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnHelpButtonClicked);
      this._tlpMain.ResumeLayout(false);
      this._tlpMain.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._gccResult)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcvResult)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._rcMemoEdit)).EndInit();
      this.ResumeLayout(false);
    }

    private DevExpress.XtraEditors.SimpleButton _btnClose;
    private System.Windows.Forms.TableLayoutPanel _tlpMain;
    private DevExpress.XtraEditors.LabelControl _lblOverallStatus;
    /// <summary>
    /// The grid that ShowResults binds to; _gcvResult below is its only view.
    /// </summary>
    private DevExpress.XtraGrid.GridControl _gccResult;
    private DevExpress.XtraGrid.Views.Grid.GridView _gcvResult;
    private DevExpress.XtraGrid.Columns.GridColumn _gvcLinkConfiguration;
    private DevExpress.XtraGrid.Columns.GridColumn _gvcConfigStatus;
    private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit _rcMemoEdit;
    /// <summary>
    /// Tooltip controller of the grid; its GetActiveObjectInfo and CalcSize events build and size
    /// the error tooltips.
    /// </summary>
    private DevExpress.Utils.ToolTipController _ttcResult;
    /// <summary>
    /// Targets the form itself and stores its layout under the name "Compact".
    /// </summary>
    private DevExpress.Utils.WorkspaceManager _workspaceManager;

    #endregion

  }
}
