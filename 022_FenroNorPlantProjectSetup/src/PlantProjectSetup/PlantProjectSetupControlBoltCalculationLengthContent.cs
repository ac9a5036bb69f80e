/*
 * A DevExpress-based form shows bolt length standards as a tree in one panel of a split container
 * and, in the other panel, a grid of size rows with length and weight columns. The constructor
 * subscribes to the global language-change event, builds the designer controls, applies localized
 * texts, calls InitStandardsTree and then InitSizeGrid, and locks the UI when the owning
 * PlantProjectSetup is in locked mode. Whenever the visibility handler finds the split container
 * visible, it calls UpdateData, which forwards to UpdateTreeData with a grid-refresh flag read
 * from the settings. Change state is reported back to the owner through
 * RaiseNotifyHasChangesEvent, and Dispose removes the language subscription again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantToolLogger;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraTreeList;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
 // ***************************************************************************************
#pragma warning disable CS0108, CS0114 // The member hides an inherited member; missing new keyword
    public partial class PlantProjectSetupControlBoltCalculationLengthContent : XtraFormWithHelpButton
#pragma warning restore CS0108, CS0114 // The member hides an inherited member; missing new keyword
 // ***************************************************************************************
    {
   
        #region Constants and Enums

        public const string ButtonAction_Add = "Add";
        public const string ButtonAction_Copy = "Copy";

        private const string NewSizePrefix = "PET";

        #endregion
        #region Fields

        /// <summary>
        /// Owner control, used for two things here: its LockedMode flag decides whether LockUI
        /// runs, and it receives change/error notifications.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        private DevExpress.XtraEditors.SplitGroupPanel _viewPanel;

        private BoltLengthStandardsStandard _standard;

        private bool _isSizeGridefreshing;
        private BoltLengthStandardsSize _selectedData;
        private BoltLengthStandardsSize _lastFreshAdded;
        private bool _isTreeUpdateNeeded;
        private bool _isSortDescending;
        private bool _isSelectedRowGroupHeader;
        private Dictionary<string, string[]> _SortDict;

        // grid drag
        GridHitInfo _dragStartHitInfo;

        /// <summary>
        /// Static, so one value is shared by every instance of this form; starts as false.
        /// </summary>
        private static bool ShowMarkedForRemovedGridRow;
        private ButtonEdit _groupRowButtonEdit;
        private BoltLengthStandards _boltLengthStandards;
        private bool _isStandardsTreeRefreshing;
        private BoltLengthStandardsBase _selectedTreeData;
        private BoltLengthStandardsBase _lastFreshAddedTreeNode;
        /// <summary>
        /// Static like the grid flag above, so it is shared across instances and starts as false.
        /// </summary>
        private static bool ShowMarkedForRemovedTreeNodes;
        private List<BoltLengthStandardsBase> _selectedBoltLengthStandards;
        private bool _isTreeSortDescending;
        private Dictionary<string, string[]> _treeSortDict;
        /// <summary>
        /// Written only by the visibility handler, and only while the split container is visible.
        /// </summary>
        internal bool _lastLengthContent_Visible;

        private RepositoryItemLookUpEdit _leStandardsLengthUnitEdit;
        private RepositoryItemLookUpEdit _leStandardsWeightUnitEdit;
        private RepositoryItemMemoExEdit _meStandardsCommentEdit;
        private RepositoryItemButtonEdit _beStandardsCopyStandard;
        private RepositoryItemButtonEdit _beStandardsAddStandard;
        private RepositoryItemTextEdit _teStandardsPartTypeEditRO;
        private RepositoryItemTextEdit _teStandardsStandardEdit;
        private RepositoryItemCheckEdit _ceStandardsIsBoltEditRO;
        private RepositoryItemCheckEdit _ceStandardsIsBoltEdit;
        private RepositoryItemLookUpEdit _leStandardsPartTypeEdit;

        /// <summary>
        /// Public field, so code outside this class can read or replace the selection it holds.
        /// </summary>
        public BoltLengthStandardsBase _updateOnTreeList_SelectedTreeData;

        /// <summary>
        /// Captured once when the instance is created, from the culture current at that moment.
        /// </summary>
        private CultureInfo _curentCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Grid sorting defaults to natural and case-insensitive order; the tree has its own pair
        /// of flags below.
        /// </summary>
        private bool _isSortNatural = true;
        private bool _isSortIgnoreCase = true;
        /// <summary>
        /// Starts empty, so no tree node ids are recorded as expanded until something adds them.
        /// </summary>
        private List<Guid> _expandedTreeNodes = new List<Guid>();
        private bool _isTreeSortNatural = true;
        private bool _isTreeSortIgnoreCase = true;

        // designer controls
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SplitContainerControl _scLengthContent;
        private DevExpress.XtraEditors.GroupControl _gcStandards;
        private DevExpress.XtraEditors.GroupControl _gcLength;
        private System.Windows.Forms.TableLayoutPanel _lpStandards;
        private DevExpress.XtraTreeList.TreeList _tlStandards;
        private System.Windows.Forms.TableLayoutPanel _lpLength;
        private DevExpress.XtraGrid.GridControl _dgLength;
        private DevExpress.XtraGrid.Views.Grid.GridView _gvLength;
        private CategoryPropertySetupColumnToolbar _tbStandards;
        private CategoryPropertySetupColumnToolbar _tbLength;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tcStandardsMainColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit _beStandardsPartTypeEdit;
        private DevExpress.Utils.ToolTipController _ttStandards;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit _beStandardsStandardEdit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tcStandardsUnitOrIsBoltColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tcStandardsCommentColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn _dgLengthSizeNameColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _dgLengthLengthColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _gvLengthLengthEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _gvLengthSizeKeyLookup;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.Utils.ToolTipController _ttLength;
        private DevExpress.XtraEditors.ButtonEdit buttonEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _spacerColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlStandardTreeActionColumn;
        private DevExpress.XtraGrid.Columns.GridColumn _dgLengthWeightColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _gvLengthWeightEdit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tcWeightUnitColumn;
        private DevExpress.XtraBars.BarManager _bmStandardsPopup;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem _bbStandardsExport;
        private DevExpress.XtraBars.BarButtonItem _bbStandardsImport;
        private DevExpress.XtraBars.PopupMenu _pmStandardsPopup;

        #endregion

    #region Constructors

        /// <summary>
        /// Resolved through LogHelper on every access rather than stored in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        public PlantProjectSetupControlBoltCalculationLengthContent(PlantProjectSetup plantProjectSetupControl, DevExpress.XtraEditors.SplitGroupPanel viewPanel)
        {
            // Removing before adding guarantees this instance is registered exactly once. The
            // event is static, so it keeps a reference to this instance until Dispose removes the
            // handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _plantProjectSetupControl = plantProjectSetupControl;
            _viewPanel = viewPanel;
            // Must run before Localize, because Localize writes captions and tooltips onto
            // controls that InitializeComponent creates; calling it earlier would dereference null
            // fields.
            InitializeComponent();

            // localize and set tooltips ...
            Localize();

            // The standards tree is initialized before the size grid.
            InitStandardsTree();
            InitSizeGrid();

            // when project opened with less rights
            if (plantProjectSetupControl.LockedMode)
            {
                // Runs last in the constructor, so its locked settings are applied after the tree
                // and grid have been initialized.
                LockUI();
            }
        }

        /// <summary>
        /// Disables both toolbars and both data controls, lets each toolbar apply its own lock, and
        /// sets the grid view to read-only with row adding and deleting switched off.
        /// </summary>
        private void LockUI()
        {
            _tbStandards.Enabled = false;
            _tlStandards.Enabled = false;

            _tbLength.Enabled = false;
            _dgLength.Enabled = false;

            // toolbar, tree list
            _tbStandards.LockUI();

            // toolbar, grid
            _tbLength.LockUI();

            // grid
            _gvLength.OptionsBehavior.ReadOnly = true;
            // These view options keep the grid non-editable independently of the GridControl's
            // Enabled state set above.
            _gvLength.OptionsBehavior.Editable = false;
            _gvLength.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            _gvLength.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
        }

        /// <summary>
        /// Runs from the constructor and again on every language change; it only assigns values, so
        /// repeated calls leave the same result.
        /// </summary>
        private void Localize()
        {
            // The caption word is inserted into the shared add/delete/restore tooltip templates.
            // It is first the part-type label for the standards toolbar and is then reassigned to
            // the size-definition label for the length toolbar.
            string SizeCaptionStr = PlantToolsResources.BoltCalculationSetup_PartType_Property;
            // visual hints for toolbar (add/delete/restore)
            _tbStandards.AddBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, SizeCaptionStr);
            _tbStandards.DeleteBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip, SizeCaptionStr);
            _tbStandards.RestoreBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip, SizeCaptionStr);

            // visual hints for toolbar (add/delete/restore) Size grid
            SizeCaptionStr = PlantToolsResources.BoltCalculationSetup_SizeDefinition_Property;
            _tbLength.AddBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, SizeCaptionStr);
            _tbLength.DeleteBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip, SizeCaptionStr);
            _tbLength.RestoreBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip, SizeCaptionStr);

            // The split panels, tree column headers, check editor and form itself are all given
            // empty captions, so only the group boxes and grid columns show localized headings.
            _scLengthContent.Panel1.Text = string.Empty;
            _scLengthContent.Panel2.Text = string.Empty;
            _scLengthContent.Text = string.Empty;

            _tcStandardsMainColumn.Caption = string.Empty;
            _tcStandardsUnitOrIsBoltColumn.Caption = string.Empty;
            _tcWeightUnitColumn.Caption = string.Empty;
            _tcStandardsCommentColumn.Caption = string.Empty;
            repositoryItemCheckEdit1.Caption = string.Empty;
            _spacerColumn.Caption = string.Empty;

            this.Text = string.Empty;

            _gcStandards.Text = PlantToolsResources.PlantProjectSetupControl_Standards_GroupLabel;
            _gcLength.Text = PlantToolsResources.PlantProjectSetupControl_Size_GroupLabel;

            _dgLengthSizeNameColumn.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Size;
            _dgLengthLengthColumn.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Length;
            _dgLengthWeightColumn.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Weight;

            // N6 is a numeric format with group separators and six decimals. In an en-US culture,
            // 0.0125 is shown as "0.012500" and 1234.5 as "1,234.500000".
            _dgLengthWeightColumn.DisplayFormat.FormatString = "N6";
            _dgLengthWeightColumn.DisplayFormat.FormatType = FormatType.Numeric;
            // The editor gets the same N6 format for both display and edit mode, so a weight keeps
            // six decimals while it is being typed as well as afterwards.
            _gvLengthWeightEdit.DisplayFormat.FormatString = "N6";
            _gvLengthWeightEdit.DisplayFormat.FormatType = FormatType.Numeric;
            _gvLengthWeightEdit.EditFormat.FormatString = "N6";
            _gvLengthWeightEdit.EditFormat.FormatType = FormatType.Numeric;

            _bbStandardsExport.Caption = PlantToolsResources.PlantProjectSetupControl_StandardsExport_Caption;
            _bbStandardsExport.Hint = PlantToolsResources.PlantProjectSetupControl_StandardsExport_Hint;
            _bbStandardsImport.Caption = PlantToolsResources.PlantProjectSetupControl_StandardsImport_Caption;
            _bbStandardsImport.Hint = PlantToolsResources.PlantProjectSetupControl_StandardsImport_Hint;
        }

        /// <summary>
        /// Handler for the static language event. It reapplies every localized text on this
        /// instance.
        /// </summary>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Passes this form together with the current HasChanges and HasErrors values read through
        /// BoltLengthStandards, so the owner can update its overall dirty and error state.
        /// </summary>
        public void RaiseNotifyHasChangesEvent()
        {
            _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, BoltLengthStandards.HasChanges, BoltLengthStandards.HasErrors);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true without storing anything.
        /// </summary>
        public bool StoreLastSelections()
        {
            return true;
        }

        /// <summary>
        /// Delegates entirely to UpdateTreeData. refreshGrid is passed straight through, and the
        /// result is always true.
        /// </summary>
        public bool UpdateData(bool refreshGrid)
        {
            // update the standard code data
            UpdateTreeData(refreshGrid);

            return true;
        }
        /// <summary>
        /// Convenience overload that updates the tree data without requesting a grid refresh.
        /// </summary>
        public bool UpdateData()
        {
            return UpdateData(false);
        }

        #endregion

        /// <summary>
        /// The check uses the split container's visibility rather than the form's, and it does
        /// nothing while the split container is hidden.
        /// </summary>
        private void OnPlantProjectSetupControlBoltCalculationLengthContent_VisibleChanged(object sender, EventArgs e)
        {
            // The value is captured before the check, so inside the branch it is always true.
            bool last_visible = _scLengthContent.Visible;
            if (_scLengthContent.Visible)
            {

                // The refresh flag is read from the SettingsManager singleton each time, so a
                // change to IsBoltLengthForRefresh takes effect the next time the content becomes
                // visible.
                bool refreshGrid = SettingsManager.Instance.BoltCalculationData.Settings.IsBoltLengthForRefresh;
                UpdateData(refreshGrid); // update the bolt code data from the settings

                _lastLengthContent_Visible = last_visible;
            }
        }

        /// <summary>
        /// Components created by the designer are disposed here. The language change
        /// subscription made in the constructor is removed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The static event would otherwise keep referencing this instance and would call
            // Localize on controls that have already been disposed.
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            // components stays null when the designer created no container-owned components, hence
            // the null check.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
