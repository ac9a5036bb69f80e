/*
 * Shows the per-item outcome of an update-calculations run in a read-only grid, with an optional
 * overall message above it and a Close button below. The constructor builds the controls, hooks
 * language, resize and activation events, localizes the texts and applies the skin. A caller then
 * passes an UpdateCalculationsResult to ShowResults, which binds its Results list to the grid. The
 * grid handlers share one test (HasError plus a non-blank ErrorDescriptionDetailed) to mark a row
 * with an indicator icon, a critical text colour and a tooltip. Load restores and FormClosed saves
 * the window layout through a workspace XML file, while Activated and FormClosing add and remove
 * the skin-change subscription.
 */
using System.IO;
using System.Windows.Forms;
using log4net;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace FenroNor.PluginUtils.Calculations
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;

    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.Utils.Drawing;
    using DevExpress.Utils.Serializing;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using FenroNor.PlantToolResources.Resources;
    
    /// <summary>
    /// Implements IXtraSerializable so the Location and Size properties marked
    /// XtraSerializableProperty are included when the workspace manager captures this form; the
    /// four serialization callbacks do nothing.
    /// </summary>
    public class UpdateCalculationsResultsForm : XtraFormWithHelpButton, IXtraSerializable
    {
        #region Private fields

        /// <summary>
        /// Calls LogHelper.Log() on every read instead of caching the logger in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Set once in the constructor from AllModuleSettings.IsInsideExe; when false, every skin
        /// path forces the DevExpress style and the form never subscribes to skin changes.
        /// </summary>
        private readonly bool _isInsideExe;

        #endregion

        #region Construction

        public UpdateCalculationsResultsForm()
        {
            // Removing before adding keeps at most one subscription on the static event, which
            // holds a reference to this form until Dispose removes it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Must run before any control field is used, because the following lines and Localize
            // dereference _gccResult, _gcvResult and the columns.
            InitializeComponent();

            // Has to be after InitializeComponent() - otherwise InitializeComponent() removes it.
            Activated -= CalculationsForm_Activated;
            Activated += CalculationsForm_Activated;

            // Re-runs best fit whenever the grid is resized, so column widths follow the available
            // space.
            _gccResult.SizeChanged += OnResult_SizeChanged;

            // Replaces the placeholder texts set by InitializeComponent with localized resource
            // strings.
            Localize();

            // Has to be read before SetCurrentSkin, which branches on it.
            _isInsideExe = PlantToolsAllModule.AllModuleSettings.IsInsideExe;
            SetCurrentSkin();
        }

        #endregion

        #region Private methods

        protected override DevExpress.Skins.XtraForm.FormPainter CreateFormBorderPainter()
        {
            // Supplies the custom border painter bound to the global active look and feel, so the
            // frame follows skin changes made through UserLookAndFeel.Default.
            return new CustomFormPainter(this, UserLookAndFeel.Default.ActiveLookAndFeel);
        }

        /// <summary>
        /// Handler for the standard Windows HelpRequested event
        /// This handler gets called when the user presses F1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Handler for the help button clicked event. 
        /// This handler gets called when the user clicks the help buttton.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            // Setup HelpSource in Resource file
            string helpSource = PlantToolResources.Resources.PlantToolsResources.PDMCalculations_HelpSource;

            // Tries the integrated help viewer first; if it throws, the same help source string is
            // handed to the shell through Process.Start, and if that also fails the error is
            // swallowed, so F1 or the help button never raises an exception.
            try
            {
                HelpViewer.ShowHelp(helpSource);
            }
            catch (Exception)
            {
                // Try the OS way
                try
                {
                    Process.Start(helpSource);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Show the results in this form
        /// </summary>
        /// <param name="results"></param>
        public void ShowResults(UpdateCalculationsResult results)
        {
            // A null or empty message hides the label, letting the AutoSize first row of _tlpMain
            // collapse so the grid gets the space; a null results argument throws here.
            if (string.IsNullOrEmpty(results.Message))
            {
                _lblOverallStatus.Visible = false;
            }
            else
            {
                _lblOverallStatus.Text = results.Message;
                _lblOverallStatus.Visible = true;
            }

            // The grid handlers cast each row back to UpdateCalculationResult, so Results must
            // hold objects of that type.
            _gccResult.DataSource = results.Results;
            // With auto width off, columns may grow wider than the view and the grid scrolls
            // horizontally; a BestFitMaxRowCount of -1 makes best fit measure every row rather
            // than a sample.
            _gcvResult.OptionsView.ColumnAutoWidth = false;
            _gcvResult.OptionsView.BestFitMaxRowCount = -1;
            _gcvResult.BestFitColumns();
        }

        /// <summary>
        /// Localize dialog resources
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.Results;
            _btnClose.Text = PlantToolsResources.Close;
            // Fixed placeholder that ShowResults replaces whenever a message is supplied.
            _lblOverallStatus.Text = "Status";

            _gvcProjectPart.Caption = PlantToolsResources.ProjectPart;
            _gvcClassName.Caption = PlantToolsResources.Calculations_ClassName;
            _gvcPropertyName.Caption = PlantToolsResources.Calculations_PropertyName;
            _gvcConfigStatus.Caption = PlantToolsResources.Status;

            // The navigator hints and its "{0} of {1}" position format also come from resources so
            // they follow language changes.
            _gccResult.EmbeddedNavigator.Buttons.First.Hint = PlantToolsResources.EmbeddedNavigator_MoveFirstItem_Hint;
            _gccResult.EmbeddedNavigator.Buttons.Next.Hint = PlantToolsResources.EmbeddedNavigator_MoveNextItem_Hint;
            _gccResult.EmbeddedNavigator.TextStringFormat = PlantToolsResources.EmbeddedNavigator_TextStringFormat;
            _gccResult.EmbeddedNavigator.Buttons.Prev.Hint = PlantToolsResources.EmbeddedNavigator_MovePreviousItem_Hint;
            _gccResult.EmbeddedNavigator.Buttons.Last.Hint = PlantToolsResources.EmbeddedNavigator_MoveLastItem_Hint;
            _gccResult.EmbeddedNavigator.ToolTip = PlantToolsResources.EmbeddedNavigator_Tooltip;
        }

        /// <summary>
        /// Handler raised when user changes the default language
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Re-localizes while the form is open; the subscription lives until Dispose.
            Localize();
        }

        /// <summary>
        /// Hander raised when the result grid is resized.
        /// Best fit the result columns for an optimal view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnResult_SizeChanged(object sender, EventArgs e)
        {
            // Same settings as in ShowResults, repeated because best fit runs on each resize,
            // possibly before any data is bound.
            _gcvResult.OptionsView.ColumnAutoWidth = false;
            _gcvResult.OptionsView.BestFitMaxRowCount = -1;
            _gcvResult.BestFitColumns();
        }

        /// <summary>
        /// Handler raised when the user clicks the close button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseBtn_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close makes a ShowDialog caller receive OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handler raised when user changes the skin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        /// <summary>
        /// Set current skin
        /// </summary>
        private void SetCurrentSkin()
        {
            // Inside the executable the stored preferred skin is used, falling back to the
            // DevExpress style when none is stored; outside it the DevExpress style is always
            // applied.
            if (_isInsideExe)
            {
                // No skin selected yet.
                if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
                {
                    UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
                }
                else
                {
                    UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
                }
            }
            else
            {
                UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
            }

            // Repaints the form so the newly applied skin is visible at once.
            Refresh();
        }

        /// <summary>
        /// Hander raised every time the dialog is activated
        /// If run inside PlantDataManager.exe then check if user 
        /// has changed the skin using the backstage option 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalculationsForm_Activated(object sender, EventArgs e)
        {
            // Unsubscribe in case of this form is already activated
            PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;

            if (_isInsideExe)
            {
                string currentActiveSkinName = LookAndFeel.SkinName;
                string skinNameInRegistry = SkinStyleManager.GetSkinNameFromRegistry();

                // Only a non-empty registry value that differs from the active skin is applied;
                // for example, active skin A and registry value B make B the preferred skin and
                // switch the global look and feel to it.
                if (!string.IsNullOrEmpty(skinNameInRegistry) && !currentActiveSkinName.Equals(skinNameInRegistry))
                {
                    SkinStyleManager.Instance.PreferedSkin = skinNameInRegistry;
                    UserLookAndFeel.Default.SetSkinStyle(skinNameInRegistry);
                }

                PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
            }
            else
            {
                UserLookAndFeel.Default.SetSkinStyle(SkinStyle.DevExpress);
            }
            Refresh();
        }

        /// <summary>
        /// Handler for the FormClosing event.
        /// Do not save any settings here. Saving settings here will destroy the current skin.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUpdateCalculationsResultsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the skin handler is removed here; the language handler is removed in Dispose.
            PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
        }

        #region Result grid events

        /// <summary>
        /// Event handler is called for each row while drawing its cells.
        /// We use it for coloring indicator column's cell according to row status.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnResult_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Custom drawing is limited to indicator cells of valid row handles; all other cells
            // keep default painting.
            if (e.Info.IsRowIndicator && _gcvResult.IsValidRowHandle(e.RowHandle))
            {
                UpdateCalculationResult row = (UpdateCalculationResult)_gcvResult.GetRow(e.RowHandle);
                if (row != null)
                {
                    // Show an image to the row indicator region.
                    if (row.HasError && !string.IsNullOrWhiteSpace(row.ErrorDescriptionDetailed))
                    {
                        // Clearing the image index lets the default painter draw the indicator
                        // background without its own glyph before the error icon is drawn over it.
                        e.Info.ImageIndex = -1;
                        e.Painter.DrawObject(e.Info);

                        Rectangle r = e.Bounds;
                        r.Inflate(-1, -1);

                        Image image = DXErrorProvider.GetErrorIconInternal(DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                        // Centres the icon in the bounds shrunk by one pixel: bounds at (0,100)
                        // sized 40x20 become (1,101) sized 38x18, so a 16x16 icon lands at x = 1 +
                        // (38 - 16) / 2 = 12, y = 101 + (18 - 16) / 2 = 102.
                        int x = r.X + ((r.Width - image.Width) / 2);
                        int y = r.Y + ((r.Height - image.Height) / 2);
                        e.Cache.DrawImageUnscaled(image, x, y);

                        // Marks the event handled so the default painter does not draw over the
                        // icon.
                        e.Handled = true;
                    }
                }
            }
        }

        private void OnResult_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Uses the same error test as the indicator and tooltip handlers; all three must
            // change together to stay consistent.
            UpdateCalculationResult row = (UpdateCalculationResult)_gcvResult.GetRow(e.RowHandle);
            if (row != null && row.HasError && !string.IsNullOrWhiteSpace(row.ErrorDescriptionDetailed))
            {
                e.Appearance.ForeColor = DXSkinColors.ForeColors.Critical;
            }
        }

        #region Tooltip

        private void OnResult_Tooltip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Only tooltips for the result grid are handled, and only when the mouse is over the
            // row indicator area.
            if (e.SelectedControl == _gccResult)
            {
                ToolTipControlInfo info = null;
                GridView view = _gccResult.GetViewAt(e.ControlMousePosition) as GridView;
                if (view != null)
                {
                    GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);
                    if (hitInfo.HitTest == GridHitTest.Indicator || hitInfo.HitTest == GridHitTest.IndicatorRow)
                    {
                        UpdateCalculationResult row = (UpdateCalculationResult)_gcvResult.GetRow(hitInfo.RowHandle);
                        if (row != null)
                        {
                            string descriptionDetailed = null;
                            if (row.HasError && !string.IsNullOrWhiteSpace(row.ErrorDescriptionDetailed))
                            {
                                descriptionDetailed = row.ErrorDescriptionDetailed;
                            }

                            if (!string.IsNullOrWhiteSpace(descriptionDetailed))
                            {
                                // The title joins the row's class and property names, for example
                                // "Pump / Flow".
                                string tipTitle = row.ClassName + " / " + row.PropertyName;
                                SuperToolTip superTip = new SuperToolTip()
                                {
                                    AllowHtmlText = DefaultBoolean.True,
                                    FixedTooltipWidth = false,
                                };
                                ToolTipTitleItem title = new ToolTipTitleItem()
                                {
                                    Text = tipTitle,
                                };
                                superTip.Items.Add(title);

                                if (!string.IsNullOrWhiteSpace(descriptionDetailed))
                                {
                                    ToolTipSeparatorItem separator = new ToolTipSeparatorItem();
                                    superTip.Items.Add(separator);

                                    // The description is wrapped in bold tags, which render
                                    // because the super tip has AllowHtmlText enabled.
                                    string html = "<b>" + descriptionDetailed + "</b>";
                                    ToolTipItem detail1 = new ToolTipItem()
                                    {
                                        Text = html,
                                        ImageOptions = { Image = PlantToolsResources.SysIcon_Error_16x16 },
                                    };
                                    superTip.Items.Add(detail1);
                                }

                                // The object key joins the hit-test kind and row handle, for
                                // example "IndicatorRow5", so each row gets a distinct key; the
                                // plain description is passed as the text alongside the super tip.
                                info = new ToolTipControlInfo(hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString(), descriptionDetailed);
                                info.ToolTipType = ToolTipType.SuperTip;
                                info.SuperTip = superTip;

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
        /// Widens the tooltip to the widest plain ToolTipItem (image width plus measured text
        /// width) plus the spacing between items, keeping the height the controller computed;
        /// tooltips without a super tip keep their default size.
        /// </summary>
        private void OnResult_Tooltip_CalcSize(object sender, ToolTipControllerCalcSizeEventArgs e)
        {
            if (e.ShowInfo.SuperTip == null)
            {
                return;
            }

            int imageWidth = 0;
            int imageHeight = 0;
            int textWidth = 0;
            int maxWidth = 0;

            using (Graphics g = CreateGraphics())
            {
                // There is no way to get the tooltip width until it's shown, 
                // so I used my MeasureString method instead. 
                foreach (BaseToolTipItem item in e.ShowInfo.SuperTip.Items)
                {
                    // An exact type check, so only plain ToolTipItem entries are measured and the
                    // title and separator items are skipped.
                    if (item.GetType() == typeof(ToolTipItem))
                    {
                        ToolTipItem itoolTip = (ToolTipItem)item;
                        Image image = itoolTip.Image;
                        if (image != null)
                        {
                            imageWidth = image.Width;
                            imageHeight = imageHeight + image.Height;
                        }

                        string text = itoolTip.Text;
                        if (text != null)
                        {
                            // Measures with the tooltip's own font and rounds to whole pixels; for
                            // example a 16-pixel image and a 200-pixel text give a width of 216
                            // before spacing is added.
                            textWidth = Convert.ToInt32(g.MeasureString(text, e.ShowInfo.Appearance.Font).Width);
                        }

                        if (imageWidth + textWidth > maxWidth)
                        {
                            maxWidth = imageWidth + textWidth;
                        }
                    }
                }
            }

            // Only the width is replaced; the height keeps the value the controller already
            // computed.
            e.Size = new Size(maxWidth + e.ShowInfo.SuperTip.DistanceBetweenItems, e.Size.Height);
        }

        #endregion
        #endregion
        #endregion

        #region IXtraSerializable implementation

        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point Location
        {
            get => base.Location;
            set
            {
                // A restored position that FormPositionUtils.IsOnScreen rejects is ignored, so the
                // form keeps its current position instead of moving there.
                if (FormPositionUtils.IsOnScreen(value))
                {
                    base.Location = value;
                }
            }
        }

        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size Size
        {
            get => base.Size;
            // Passes straight through; WinForms still enforces the 560x450 MinimumSize set in
            // InitializeComponent.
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

        #region Save dialog size

        /// <summary>
        /// Get the key of the workspace-dataset.
        /// </summary>
        private string WorkspaceModulKey => PlantToolsAllModule.AllModuleSettings.IsPlantDataManagerEXELoaded ? "PDM_EXE" : "PET";

        /// <summary>
        /// Get the path of the workspace-file.
        /// </summary>
        private string WorkspaceFilePath => Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, WorkspaceModulKey + "." + Name + ".xml");

        /// <summary>
        /// Load windows appearance from workspace manager.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUpdateCalculationsResultsForm_Load(object sender, EventArgs e)
        {
            // Load the specified workspace from the specified path.
            if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath, true))
            {
                // The layout is applied only when loading succeeded; the file path is the
                // workspace folder plus key, form name and ".xml", for example
                // "PET.UpdateCalculationsResultsForm.xml".
                _workspaceManager.ApplyWorkspace("Compact");
            }
        }

        /// <summary>
        /// Save windows appearance in workspace manager.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUpdateCalculationsResultsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Captures the current layout under the same "Compact" name used by Load, then creates
            // the workspace folder if needed (an existing folder is left as is) so saving the file
            // cannot fail for a missing directory.
            _workspaceManager.CaptureWorkspace("Compact", false);
            // Save the workspace and all the registered data to the specified path.
            Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
            _workspaceManager.SaveWorkspace("Compact", WorkspaceFilePath, true);
        }

        #endregion


        #region Designer section

        /// <summary> 
        /// Required designer variable. 
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SimpleButton _btnClose;
        private TableLayoutPanel _tlpMain;
        private LabelControl _lblOverallStatus;
        /// <summary>
        /// Hosts the result grid; its SizeChanged event drives best fit and its ToolTipController
        /// is _ttcResult.
        /// </summary>
        private GridControl _gccResult;
        /// <summary>
        /// Main view whose CustomDrawRowIndicator and RowCellStyle events are wired to the
        /// error-marking handlers.
        /// </summary>
        private GridView _gcvResult;
        private GridColumn _gvcProjectPart;
        private GridColumn _gvcClassName;
        private GridColumn _gvcPropertyName;
        private GridColumn _gvcConfigStatus;
        /// <summary>
        /// Read-only memo editor shared by all four columns so multi-line values fit rows with
        /// RowAutoHeight.
        /// </summary>
        private RepositoryItemMemoEdit _rcMemoEdit;
        /// <summary>
        /// Raises GetActiveObjectInfo and CalcSize, which build and size the error tooltip.
        /// </summary>
        private DevExpress.Utils.ToolTipController _ttcResult;
        /// <summary>
        /// Targets the form itself with SaveTargetControlSettings on, so the form's Location and
        /// Size are part of the captured layout.
        /// </summary>
        private DevExpress.Utils.WorkspaceManager _workspaceManager;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The static language event would otherwise keep this disposed form reachable and
                // keep calling Localize on it.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }

            if (disposing && (this.components != null))
            {
                // Disposes the tooltip controller and workspace manager, both created with this
                // container.
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            this._rcMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this._gvcProjectPart = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gvcClassName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gvcPropertyName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gvcConfigStatus = new DevExpress.XtraGrid.Columns.GridColumn();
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
            this._btnClose.AutoSize = false;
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
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tlpMain.Controls.Add(this._btnClose, 1, 2);
            this._tlpMain.Controls.Add(this._lblOverallStatus, 0, 0);
            this._tlpMain.Controls.Add(this._gccResult, 0, 1);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(10, 10);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.RowCount = 3;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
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
            // 
            // 
            // 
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
            this._gvcProjectPart,
            this._gvcClassName,
            this._gvcPropertyName,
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
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gvcProjectPart, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gvcClassName, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gvcPropertyName, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gvcConfigStatus, DevExpress.Data.ColumnSortOrder.Ascending)});
            this._gcvResult.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnResult_CustomDrawRowIndicator);
            this._gcvResult.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnResult_RowCellStyle);
            // 
            // _gvcConfigStatus
            // 
            this._gvcConfigStatus.AppearanceCell.Options.UseTextOptions = true;
            this._gvcConfigStatus.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._gvcConfigStatus.AppearanceHeader.Options.UseTextOptions = true;
            this._gvcConfigStatus.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._gvcConfigStatus.Caption = "ResXX:Status";
            this._gvcConfigStatus.ColumnEdit = this._rcMemoEdit;
            this._gvcConfigStatus.FieldName = "Status";
            this._gvcConfigStatus.Name = "_gvcConfigStatus";
            this._gvcConfigStatus.OptionsColumn.AllowEdit = false;
            this._gvcConfigStatus.OptionsColumn.AllowFocus = false;
            this._gvcConfigStatus.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gvcConfigStatus.Visible = true;
            this._gvcConfigStatus.VisibleIndex = 3;
            // 
            // _rcMemoEdit
            // 
            this._rcMemoEdit.AllowFocused = false;
            this._rcMemoEdit.Name = "_rcMemoEdit";
            this._rcMemoEdit.ReadOnly = true;
            this._rcMemoEdit.WordWrap = false;
            // 
            // _gvcProjectPart
            // 
            this._gvcProjectPart.AppearanceCell.Options.UseTextOptions = true;
            this._gvcProjectPart.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._gvcProjectPart.AppearanceHeader.Options.UseTextOptions = true;
            this._gvcProjectPart.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._gvcProjectPart.Caption = "ResXX:Project Part";
            this._gvcProjectPart.ColumnEdit = this._rcMemoEdit;
            this._gvcProjectPart.FieldName = "ProjectPart";
            this._gvcProjectPart.Name = "_gvcProjectPart";
            this._gvcProjectPart.OptionsColumn.AllowEdit = false;
            this._gvcProjectPart.OptionsColumn.AllowFocus = false;
            this._gvcProjectPart.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gvcProjectPart.Visible = true;
            this._gvcProjectPart.VisibleIndex = 0;
            // 
            // _gvcClassName
            // 
            this._gvcClassName.AppearanceCell.Options.UseTextOptions = true;
            this._gvcClassName.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._gvcClassName.AppearanceHeader.Options.UseTextOptions = true;
            this._gvcClassName.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._gvcClassName.Caption = "ResXX:Class Name";
            this._gvcClassName.ColumnEdit = this._rcMemoEdit;
            this._gvcClassName.FieldName = "ClassName";
            this._gvcClassName.Name = "_gvcClassName";
            this._gvcClassName.OptionsColumn.AllowEdit = false;
            this._gvcClassName.OptionsColumn.AllowFocus = false;
            this._gvcClassName.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gvcClassName.Visible = true;
            this._gvcClassName.VisibleIndex = 1;
            // 
            // _gvcPropertyName
            // 
            this._gvcPropertyName.AppearanceCell.Options.UseTextOptions = true;
            this._gvcPropertyName.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._gvcPropertyName.AppearanceHeader.Options.UseTextOptions = true;
            this._gvcPropertyName.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._gvcPropertyName.Caption = "ResXX:Property Name";
            this._gvcPropertyName.ColumnEdit = this._rcMemoEdit;
            this._gvcPropertyName.FieldName = "PropertyName";
            this._gvcPropertyName.Name = "_gvcPropertyName";
            this._gvcPropertyName.OptionsColumn.AllowEdit = false;
            this._gvcPropertyName.OptionsColumn.AllowFocus = false;
            this._gvcPropertyName.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gvcPropertyName.Visible = true;
            this._gvcPropertyName.VisibleIndex = 2;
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
            pushTransition1.Duration = System.TimeSpan.Parse("00:00:00.3000000");
            this._workspaceManager.TransitionType = pushTransition1;
            // 
            // UpdateCalculationsResultsForm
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
            this.Name = "UpdateCalculationsResultsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ResXX:Results";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnUpdateCalculationsResultsForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnUpdateCalculationsResultsForm_FormClosed);
            this.Load += new System.EventHandler(this.OnUpdateCalculationsResultsForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnHelpButtonClicked);
            this._tlpMain.ResumeLayout(false);
            this._tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gccResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcvResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rcMemoEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
