/*
 * A DevExpress WinForms editor for bolt-calculation parts: a parts tree, bolt set and bolt parts
 * grids, and a property grid, all hosted inside a PlantProjectSetup control. The constructor
 * subscribes to the static language-change event, builds the designer controls, sets up drag and
 * drop, localizes captions and, when the host is in locked mode, disables editing. Data is
 * (re)loaded through UpdateData, which passes the first-call flag to InitStandardsTree and then
 * clears it. The VisibleChanged handler calls UpdateData when the parts splitter becomes visible,
 * first taking the flag from the bolt-calculation settings. Change and error state is pushed to
 * the host through RaiseNotifyHasChangesEvent, and Dispose removes the static event subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using System.Globalization;
using System.Linq.Expressions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.ViewInfo;
using FenroNor.PlantToolsCommon;
using log4net;
using System.Timers;
using DevExpress.Utils.CommonDialogs;
using Resources = FenroNor.PlantToolResources.Resources;
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// Evaluated on every access, so each use asks LogHelper for the logger again instead of
        /// caching it.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Host control, set once in the constructor; locked mode, the status strip label and
        /// change notifications all come from it.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        private SplitGroupPanel _viewPanel;
        /// <summary>
        /// Last recorded visibility of _scPartsContent, compared in the VisibleChanged handler to
        /// detect a change to visible.
        /// </summary>
        internal bool _lastPartsContent_Visible;

        private IContainer components;
        private SplitContainerControl splitContainer1;
        private GroupControl _gcPartsTree;
        private GroupControl _gcBoltDef;
        private TableLayoutPanel _lpPartsTree;
        private CategoryPropertySetupColumnToolbar _tbPartsTree;
        private TreeList _tlPartsTree;
        private TreeListColumn _tlPartsTreeMainColumn;
        private TreeListColumn _tlPartsTreeValue1Column;
        private TreeListColumn _tlPartsTreeValue2Column;
        private TreeListColumn _tlPartsTreeActionColumn;
        private ToolTipController _ttPartsTree;
        private GridControl _dgBoltDefSet;
        private GridView _gvBoltDefSet;
        private TableLayoutPanel _lpBoltDefParts;
        private GridControl _dgBoltDefParts;
        private GridView _gvBoltDefParts;
        private CategoryPropertySetupColumnToolbar _tbBoltDefParts;
        private XtraTabControl _tpBoltDef;
        private XtraTabPage _npBoltDefSet;
        private XtraTabPage _npBoltDefParts;
        private PanelControl _pcBoltDefParts;
        private PanelControl _pcBoltDefSet;
        private SplitContainerControl _scPartsContent;
        private GroupControl _gcProperties;
        private GridControl _dgProperties;
        private GridView _gvProperties;
        private GridColumn _categoryGridCol;
        private GridColumn _propertyDisplayNameGridCol;
        private GridColumn _propertyValueGridCol;
        private ToolTipController _propertiesToolTipController;
        private TreeListColumn _spacerColumn;
        private TreeListColumn _tlPartsTreeIsLugSetColumn;
        private GridColumn _propertyValueCopyGridCol;
        private BarManager _bmPartsPopup;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem _bbPartsExport;
        private BarButtonItem _bbPartsImport;
        private PopupMenu _pmPartsPopup;
        private GridColumn _propertySpecLnkGridCol;
        private GridViewColumnHeaderCheckBoxExtender _gvPropertiesColumnHeaderExtender;
        private RepositoryItemTextEdit _teNullEdit;
        /// <summary>
        /// Per-key button editors for the tree's action column; the keys are whatever the lookup
        /// code uses.
        /// </summary>
        private Dictionary<string, RepositoryItemButtonEdit> _beActionButtons;
        private TreeListNode _previousSelectedNode;
        private bool _draggingFromPartsTree;
        private Point _draggingStartPoint;
        private RepositoryItemLookUpEdit _leFlangeStandardEdit;
        private RepositoryItemLookUpEdit _leFlangeStandardLanguageEdit;
        private RepositoryItemLookUpEdit _leFlangeStandardLanguageEdit_PropertyEdit;
        private RepositoryItemMemoExEdit _meFlangeStandardCommentEditTree;
        private RepositoryItemMemoExEdit _meFlangeStandardCommentEditPage;
        private RepositoryItemTextEdit _teJointNameEditRO;
        private RepositoryItemLookUpEdit _leJointNameEdit;
        private bool _endCondition1Edit;
        private RepositoryItemPopupContainerEditOKButton _pcJointEndcondition1Edit;
        private GridView _pcJointEndcondition1EditView;
        private bool _endCondition2Edit;
        private RepositoryItemPopupContainerEditOKButton _pcJointEndcondition2Edit;
        private GridView _pcJointEndcondition2EditView;
        private RepositoryItemCheckEdit _pcJointIsLugSetEdit;
        private static RepositoryItemGridLookUpEdit _leNominalDiameterEdit;
        private GridView _leNominalDiameterEditView;
        private RepositoryItemLookUpEdit _leBoltPartTypeEdit;
        private RepositoryItemLookUpEdit _leBoltCompatibleStdEdit;
        private RepositoryItemLookUpEdit _leBoltSizeEdit;
        private RepositoryItemSpinEdit _seNumberInSetEdit;
        /// <summary>
        /// Key names shared by the lookup editors' data sources for the shown text, the stored
        /// value and the hint text.
        /// </summary>
        private const string DisplayKey = "Display";
        private const string ValueKey = "Value";
        private const string TooltipKey = "Tooltip";
        private RepositoryItemLookUpEditHints _lePartFamilyLongDescEdit;
        private RepositoryItemLookUpEditHints _lePartSizeLongDescEdit;
        private RepositoryItemLookUpEdit _leNominalUnitEdit;
        private RepositoryItemLookUpEdit _leLengthUnitEdit;
        private RepositoryItemLookUpEdit _leWeightUnitEdit;
        private RepositoryItemLookUpEdit _lePressureClassEdit;
        private RepositoryItemLookUpEdit _leSpecEdit;
        private ImageList _nodeStateImgList;
        /// <summary>
        /// Keys for the node-state images in _nodeStateImgList.
        /// </summary>
        private const string TREESTATE_EXPANDED = "Expanded";
        private const string TREESTATE_COLLAPSED = "Collapsed";
        private const string TREESTATE_PLUS = "Plus";
        private const string TREESTATE_MINUS = "Minus";
        private BoltParts _boltParts;
        private bool _isTreeRefreshing;
        private BoltPartsBase _selectedTreeData;
        private BoltPartsBase _lastFreshAddedTreeNode;
        private string _defaultNominalUnit;
        private List<BoltPartsDiameter> _selectedBoltParts;
        /// <summary>
        /// Timer for the status strip label; its interval comes from
        /// _statusStripLabelTimerInterval, in milliseconds as System.Timers.Timer expects.
        /// </summary>
        private System.Timers.Timer _statusStripLabelTimer;
        private bool _removeNodeFromSelectionInProgress;
        private bool _isTreeSortDescending;
        private Dictionary<string, string[]> _treeSortDict;
        internal Control _lastFocusedEditorControl;
        internal TreeList _lastFocusedEditorControlTreeList;
        internal TreeListNode _lastFocusedEditorControlTreeListNode;
        internal TreeListColumn _lastFocusedEditorControlTreeListColumn;
        internal GridView _lastFocusedEditorControlGridView;
        internal GridColumn _lastFocusedEditorControlGridViewColumn;
        private bool _extendChildren;
        private Guid _propertyGuid;
        private string _propertyPartType;
        private bool _propertyIsReadOnly;
        private bool _propertyIsNew;
        private bool _propertyIsDeleted;
        private bool _propertyIsFreshAdded;
        private bool _showPropertyValueCopyColumnIsInit;
        private bool _showPropertyValueCopyColumn;
        private List<CategorizedPropertyObject> _propertyData;
        private List<string> _simpleEditorProperties;
        private BoltPartsBase _partData;
        private bool _useLinkedWithSpec;
        private BoltPartsPart _boltPartsPartDataOri;
        private List<string> _updateBoltDetailGridDataColumns;
        private BoltPartsPart _currentSelectedSinglePart;
        private bool _isGridRefreshing;

        // 是否为初次打开界面
        private bool _isFirstCall = true;
        /// <summary>
        /// Both start true, one per end-condition popup, until that popup's first view is handled.
        /// </summary>
        private bool _isEndConditions1FirstView = true;
        private bool _isEndConditions2FirstView = true;
        private List<Guid> _expandedTreeNodes = new List<Guid>();
        private double _statusStripLabelTimerInterval = 10000; //10 seconds statusStripLabelTimer_Elapsed
        private bool _isTreeSortNatural = true;
        private bool _isTreeSortIgnoreCase = true;
        /// <summary>
        /// Starts at -1 while the other _lastFocusedEditorControl* fields start null.
        /// </summary>
        internal int _lastFocusedEditorControlGridViewRowHandle = -1;
        /// <summary>
        /// Holds the culture object current when this form was created; later changes to
        /// CultureInfo.CurrentCulture do not replace this reference.
        /// </summary>
        private CultureInfo _curentCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Six property-group keys whose position in this list is the sort order the field name
        /// refers to.
        /// </summary>
        private List<string> PropertyGroupsortOrder = new List<string>
        {
            "BoltGroup_Global", "BoltGroup_EndCondition", "BoltGroup_Size", "BoltGroup_Set", "BoltGroup_Component",
            "BoltGroup_Iso"
        };
        /// <summary>
        /// Names of the three properties this list singles out from the spec-link handling.
        /// </summary>
        private List<string> PropertyWithoutSpecLink = new List<string>
        {
            "BoltCompatibleStd", "PartFamilyLongDesc", "PartSizeLongDesc"
        };
        private List<string> m_fieldNamesInExpression = new List<string>();
        /// <summary>
        /// BoltPartsClassType.None (-1) is the sentinel for "no class type selected yet"; it lies below
        /// the real class types.
        /// </summary>
        private BoltPartsClassType _propertyClassType = BoltPartsClassType.None;

        /// <summary>
        /// The form cannot work without a host: its fields are dereferenced in the constructor
        /// (LockedMode) and by the status label and change notification.
        /// </summary>
        public PlantProjectSetupControlBoltCalculationPartsContent(PlantProjectSetup plantProjectSetupControl,
            SplitGroupPanel viewPanel)
        {
            // Removing before adding keeps this instance subscribed at most once; because the
            // event is static, it keeps a reference to this form until Dispose removes the
            // handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _plantProjectSetupControl = plantProjectSetupControl;
            _viewPanel = viewPanel;
            _isFirstCall = true;
            // Must run before InitPartsContentDragAndDrop and Localize, because Localize
            // dereferences the designer-created toolbars, columns and bar items.
            InitializeComponent();
            InitPartsContentDragAndDrop();

            Localize();
            // Locking comes last so it applies after all setup.
            if (plantProjectSetupControl.LockedMode)
            {
                LockUI();
            }
        }

        /// <summary>
        /// Disables the parts toolbar, parts tree, property grid, bolt-definition toolbar, tab
        /// control and parts grid. It also makes the property and parts grid views read-only with
        /// no row adding or deleting, so editing stays blocked even through code paths that reach
        /// the views directly.
        /// </summary>
        private void LockUI()
        {
            _tbPartsTree.Enabled = false;

            _tlPartsTree.Enabled = false;

            _dgProperties.Enabled = false;


            _tbBoltDefParts.Enabled = false;
            _tpBoltDef.Enabled = false;

            _dgBoltDefParts.Enabled = false;

            // ReadOnly and Editable are both set, as the view exposes them separately.
            _gvProperties.OptionsBehavior.ReadOnly = true;
            _gvProperties.OptionsBehavior.Editable = false; // Disable edit function while keeping expanding capabilities
            _gvProperties.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            _gvProperties.OptionsBehavior.AllowAddRows = DefaultBoolean.False;


            _gvBoltDefParts.OptionsBehavior.ReadOnly = true;
            _gvBoltDefParts.OptionsBehavior.Editable = false; // Disable edit function while keeping expanding capabilities
            _gvBoltDefParts.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            _gvBoltDefParts.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
        }

        /// <summary>
        /// Always returns true and changes no state.
        /// </summary>
        public bool StoreLastSelections()
        {
            return true;
        }

        /// <summary>
        /// Reads the resource strings for the current UI language, so calling it again after a
        /// language switch overwrites every caption, hint and tooltip set here. The toolbar
        /// tooltips are built by inserting an object name into shared Add/Delete/Restore templates
        /// through string.Format.
        /// </summary>
        private void Localize()
        {
            string objectName = Resources.PlantToolsResources.BoltCalculationSetup_Spec_Property;

            _tbPartsTree.AddBtn_ToolTip =
                string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, objectName);
            _tbPartsTree.DeleteBtn_ToolTip =
                string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip, objectName);
            _tbPartsTree.RestoreBtn_ToolTip =
                string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip, objectName);




            // objectName is reused. The parts tree tooltips above already hold the spec name, and
            // from here the bolt-definition toolbar gets the size-definition name.
            objectName = Resources.PlantToolsResources.BoltCalculationSetup_SizeDefinition_Property;

            _tbBoltDefParts.AddBtn_ToolTip = string.Format(
                Resources.PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, objectName);
            _tbBoltDefParts.DeleteBtn_ToolTip =
                string.Format(Resources.PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip, objectName);
            _tbBoltDefParts.RestoreBtn_ToolTip = string.Format(
                Resources.PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip, objectName);


            _gcPartsTree.Text = Resources.PlantToolsResources
                .PlantProjectSetupControl_PartsTree_GroupControl_Text;
            _gcBoltDef.Text = Resources.PlantToolsResources
                .PlantProjectSetupControl_BoltDefinitions_GroupControl_Text;

            _npBoltDefSet.Text =
                Resources.PlantToolsResources.PlantProjectSetupControl_BoltSet_Page_Text;
            _npBoltDefParts.Text = Resources.PlantToolsResources
                .PlantProjectSetupControl_BoltParts_Page_Text;

            _gcProperties.Text =
                Resources.PlantToolsResources.BoltCalculationSetup_PropertyGroupLabel_Part_Text;

            _categoryGridCol.Caption = Resources.PlantToolsResources
                .PlantProjectSetupControl_PropertyPage_Category_Caption;
            _propertyDisplayNameGridCol.Caption = Resources.PlantToolsResources
                .PlantProjectSetupControl_PropertyPage_Property_Caption;
            _propertyValueGridCol.Caption = Resources.PlantToolsResources
                .PlantProjectSetupControl_PropertyPage_Value_Caption;
            // Set to a single space rather than an empty string, unlike the spacer and lug-set
            // columns below.
            _propertySpecLnkGridCol.Caption = " ";

            _spacerColumn.Caption = string.Empty;
            _tlPartsTreeIsLugSetColumn.Caption = string.Empty;

            // Clears the splitter panel and splitter texts, so none of them shows a caption.
            _scPartsContent.Panel1.Text = string.Empty;
            _scPartsContent.Panel2.Text = string.Empty;
            _scPartsContent.Text = string.Empty;

            _bbPartsExport.Caption = Resources.PlantToolsResources
                .PlantProjectSetupControl_StandardsExport_Caption;
            _bbPartsExport.Hint = Resources.PlantToolsResources
                .PlantProjectSetupControl_StandardsExport_Hint;
            _bbPartsImport.Caption = Resources.PlantToolsResources
                .PlantProjectSetupControl_StandardsImport_Caption;
            _bbPartsImport.Hint = Resources.PlantToolsResources
                .PlantProjectSetupControl_StandardsImport_Hint;
        }

        /// <summary>
        /// Subscribed in the constructor. It only re-applies text; data and layout are not
        /// reloaded.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Forwards BoltParts' current HasChanges and HasErrors to the host, with this form as the
        /// sender so the host can tell which content reported.
        /// </summary>
        public void RaiseNotifyHasChangesEvent()
        {
            _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, BoltParts.HasChanges, BoltParts.HasErrors);
        }

        /// <summary>
        /// Forwarded on every access, so it always uses the host's current label.
        /// </summary>
        private BarStaticItem StatusStripLabel => _plantProjectSetupControl.StatusStripLabel;

        public PlantProjectSetup PlantProjectSetupControl => _plantProjectSetupControl;

        /// <summary>
        /// Passes the first-call flag to InitStandardsTree, then clears it, so later calls pass
        /// false unless the VisibleChanged handler sets it again. Always returns true.
        /// </summary>
        public bool UpdateData()
        {
            InitStandardsTree(_isFirstCall);

            _isFirstCall = false;

            return true;
        }

        /// <summary>
        /// Acts on the parts splitter's visibility, not the form's. Example: last recorded false
        /// and the splitter now visible, so the flag is read from settings, UpdateData reloads and
        /// true is recorded. A later event while the splitter is still visible compares true with
        /// true and does nothing.
        /// </summary>
        private void OnPlantProjectSetupControlBoltCalculationPartsContent_VisibleChanged(object sender,
            EventArgs e)
        {
            bool currentPartsContent_Visible = _scPartsContent.Visible;

            if (currentPartsContent_Visible && currentPartsContent_Visible != _lastPartsContent_Visible)
            {
                // Taking the flag from IsBoltPartForRefresh lets the settings decide whether this
                // reload is treated like a first call; UpdateData clears it again afterwards.
                _isFirstCall = SettingsManager.Instance.BoltCalculationData.Settings.IsBoltPartForRefresh;
                UpdateData();
                _lastPartsContent_Visible =  currentPartsContent_Visible;
            }
        }

        /// <summary>
        /// Designer components are disposed and the static language-change subscription is
        /// removed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Without this, the static event would keep this disposed form alive and still
                // call Localize on its disposed controls.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
