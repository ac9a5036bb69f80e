/*
 * Edits the list of revision-field properties held by SettingsManager.Instance.RevisionFields in a
 * DevExpress grid with a toolbar, an add box and a clean-hidden button. The constructor wires
 * events, localizes and calls UpdateData, which takes the current tree node, loads
 * CurrentProperties from RevisionFields.Properties and lets SetCurrentPropertiesFiltered bind a
 * filtered copy to the grid. Cell editors write edited values straight into the focused row's
 * RevisionFieldsProperty, while toolbar callbacks add, soft-delete, restore and reorder entries
 * and then rebind. Most paths end in UpdatePropertiesTopButtonsState, which calls
 * RaiseNotifyHasChangesEvent to recompute the change state and report it to the owning
 * PlantProjectSetup. Two flags guard this flow: _isInitInProgress silences notifications while
 * loading, and _isPropertyGridRefreshing keeps rebinding from counting as a user selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using FenroNor.ElriTor.Enums;
using log4net;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using static FenroNor.PlantToolLogger.LogHelper;
using DevExpress.Data.Mask;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlPlantToolsVersionRevisionFieldsContent : XtraFormWithHelpButton
    {
        #region Private Fields

        /// <summary>
        /// Resolved through LogHelper on every access. Each catch block below logs through it and
        /// then rethrows, so failures still reach the caller.
        /// </summary>
        private static ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }
        /// <summary>
        /// The owning setup control. It supplies the current tree node and LockedMode, and it
        /// receives the change notification that this form forwards.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        private SplitGroupPanel _viewPanel;
        /// <summary>
        /// The tree node being edited, taken with an "as" cast in UpdateData, so it is null when
        /// the current node is of another type. HasChanges reads and writes this node's changed
        /// flag.
        /// </summary>
        private DataNodeVersionRevisionSetupRevisionFields _dataNode;
        /// <summary>
        /// True while UpdateData reloads, so RaiseNotifyHasChangesEvent stays silent and loading is
        /// not reported as a user change.
        /// </summary>
        private bool _isInitInProgress;
        /// <summary>
        /// True while SetCurrentPropertiesFiltered rebinds the grid, so
        /// OnProperties_FocusedRowChanged does not treat the focus moves caused by rebinding as a
        /// user selection.
        /// </summary>
        private bool _isPropertyGridRefreshing;
        /// <summary>
        /// Set once SetColumnFormats has built the column editors; later rebinds reuse those
        /// editors instead of creating and wiring new repository items.
        /// </summary>
        private bool _areColumnFormatsInit;
        /// <summary>
        /// Names of all current properties, deleted ones included, captured when the add box opens.
        /// AddPropertyEditValidate checks the sanitized entry against it, and it is null while the
        /// box is closed.
        /// </summary>
        private List<string> _propertyDescriptions;

        #endregion

        #region Public Fields

        public int _currentSelectedPropertyIndex;

        #endregion

        #region Constructors

        /// <summary>
        /// Event wiring follows InitializeComponent because the controls only exist after it.
        /// Localize runs before UpdateData, so captions are set when the grid is first bound and
        /// best-fitted.
        /// </summary>
        public PlantProjectSetupControlPlantToolsVersionRevisionFieldsContent(
            PlantProjectSetup plantProjectSetupControl,
            SplitGroupPanel viewPanel)
        {
            try
            {
               // Removing the handler before adding it leaves exactly one subscription on this
               // static event, even if the handler was already attached. While subscribed, the
               // static event holds a reference to this form.
               PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=
                    OnCurrentLanguageChanged; 
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged +=
                    OnCurrentLanguageChanged;

                // The module key comes from the tree node that is current at construction, and it
                // decides the skin subscription further down.
                var mk = plantProjectSetupControl.CurrentTreeDataNode.CurrentModuleKey;

                _plantProjectSetupControl = plantProjectSetupControl;
                _viewPanel = viewPanel;

                InitializeComponent();

                _beProperties.Properties.ButtonClick += OnAddPropertyEdit_ButtonClick;
                _beProperties.Properties.EditValueChanged +=
                    OnAddPropertyEdit_EditValueChanged;
                _beProperties.Properties.KeyPress += OnAddPropertyEdit_KeyPress;
                _beProperties.Leave += OnAddPropertyEdit_Leave;
                _beProperties.Validating += OnAddPropertyEdit_Validating;
                _ttcProperties_ToolTipController.GetActiveObjectInfo +=
                    OnProperties_ToolTipController_GetActiveObjectInfo;
                // The Shown handler calls UpdateData again, so the data is loaded once here and
                // reloaded when the form first appears.
                Shown += OnPlantProjectSetupControlPlantToolsVersionRevisionFieldsContent_Shown;

                _gvProperties.RowCellStyle += OnProperties_RowCellStyle; 
                _gvProperties.ShowingEditor += OnvProperties_ShowingEditor; 
                _gvProperties.FocusedRowChanged += OnProperties_FocusedRowChanged;
                _gvProperties.CellValueChanged += OnProperties_CellValueChanged;

                _tlpCleanHiddenProperties.MouseMove += OnCleanHiddenProperties_MouseMove; 
                _btnCleanHiddenProperties.Click += OnCleanHiddenProperties_Click;


                Localize();
                UpdateData();

                UpdatePropertiesTopButtonsState();

                PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
                // Skin changes are followed only when the module key reports IsExe. The removal
                // above runs either way, so for any other module the form ends with no skin
                // subscription.
                if (mk.IsExe())
                {
                    PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
                }
                // Locking comes last so it overrides the enabled states just set by UpdateData and
                // UpdatePropertiesTopButtonsState.
                if (plantProjectSetupControl.LockedMode)
                {
                    LockUI();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Disables the toolbar, the add box and the grid, and makes the view read-only with no row
        /// adding or deleting. It also runs at the end of every UpdatePropertiesTopButtonsState
        /// call, because that method re-enables toolbar buttons.
        /// </summary>
        private void LockUI()
        {
            try
            {
                _tbProperties.Enabled = false;
                _beProperties.Enabled = false;
                _gcProperties.Enabled = false;
                _gvProperties.OptionsBehavior.ReadOnly = true;
                _gvProperties.OptionsBehavior.Editable = false;
                _gvProperties.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
                _gvProperties.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
                _tbProperties.LockUI();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Replaces the "ResXX:" designer placeholders with resource strings. Toolbar tooltips are
        /// resource templates formatted with the singular property noun as the argument; the
        /// show-deleted tooltip uses the properties tab caption instead.
        /// </summary>
        private void Localize()
        {
            try
            {
                var resToolTipAdd = PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip;
                var resToolTipDelete = PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip;
                var resToolTipToTop = PlantToolsResources.PlantProjectSetupControl_MoveToTopBtn_ToolTip;
                var resToolTipUp = PlantToolsResources.PlantProjectSetupControl_MoveUpBtn_ToolTip;
                var resToolTipDown = PlantToolsResources.PlantProjectSetupControl_MoveDownBtn_ToolTip;
                var resToolTipToBottom = PlantToolsResources.PlantProjectSetupControl_MoveToBottomBtn_ToolTip;
                var resToolTipDeleted = PlantToolsResources.PlantProjectSetupControl_ShowDeletedBtn_ToolTip;
                var resToolTipRestore = PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip;

                Text = "";
                _lbcProperties.Text = PlantToolsResources.PlantProjectSetupControl_Properties_Text;
                _beProperties.Properties.NullValuePrompt = PlantToolsResources.PlantProjectSetupControl_Properties_NullValuePrompt;

                var resText = PlantToolsResources.PlantProjectSetupControl_Property;

                _tbProperties.AddBtn_ToolTip =
                    string.Format(resToolTipAdd, resText);
                _tbProperties.DeleteBtn_ToolTip =
                    string.Format(resToolTipDelete, resText);
                _tbProperties.MoveToTopBtn_ToolTip =
                    string.Format(resToolTipToTop, resText);
                _tbProperties.MoveUpBtn_ToolTip =
                    string.Format(resToolTipUp, resText);
                _tbProperties.MoveDownBtn_ToolTip =
                    string.Format(resToolTipDown, resText);
                _tbProperties.MoveToBottomBtn_ToolTip =
                    string.Format(resToolTipToBottom, resText);
                _tbProperties.ShowDeletedBtn_ToolTip = string.Format(resToolTipDeleted,
                    PlantToolsResources._propertiesTabPage_Caption);
                _tbProperties.RestoreBtn_ToolTip =
                    string.Format(resToolTipRestore, resText);

                _propertyName.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Caption_Name;
                _propertyDescription.Caption =
                    PlantToolsResources.PlantProjectSetupControl_Property_Caption_Description;
                _propertyDisplayName.Caption =
                    PlantToolsResources.PlantProjectSetupControl_Property_Caption_DisplayName;
                _propertyType.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Caption_Type;
                _propertySize.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Caption_SIze;
                _propertyAllowDbNull.Caption =
                    PlantToolsResources.PlantProjectSetupControl_Property_Caption_AllowDbNull;
                _btnCleanHiddenProperties.Text = PlantToolsResources.PlantProjectSetupControl_Properties_CleanHidden;
                // The enabled tooltip goes on the button itself. The disabled tooltip is shown by
                // OnCleanHiddenProperties_MouseMove, because a disabled button gets no mouse
                // events.
                _btnCleanHiddenProperties.ToolTip =
                    PlantToolsResources.PlantProjectSetupControl_Properties_CleanHidden_EnabledTooltip;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Re-localizes captions and rebuilds the Type column's lookup so type names appear in the
        /// new language. It then refreshes the grid so cells redraw with those names.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            try
            {
                Localize();
                RefreshPropertyTypeDisplayNames();
                _gvProperties?.RefreshData();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// A skin change only re-runs Localize; no data or lookup is rebuilt.
        /// </summary>
        private void OnCurrentSkinChanged(object sender, EventArgs e)
        {
            try
            {
                Localize();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Uses the same IsExe test as the constructor's skin subscription, but reads the tree node
        /// that is current at each access.
        /// </summary>
        private bool IsInsideExe => _plantProjectSetupControl.CurrentTreeDataNode.CurrentModuleKey.IsExe();

        private bool IsBaseOnly => _plantProjectSetupControl.IsBaseOnly;

        private bool CheckHasErrors()
        {
            var res = false;

            try
            {
                if (HasErrors != res)
                {
                    HasErrors = res;
                }

                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Takes the answer from RevisionFields.HasChanges and stores it through the HasChanges
        /// setter only when it differs from the stored flag. That setter calls
        /// RaiseNotifyHasChangesEvent, whose nested CheckIsChanged then finds both equal and
        /// returns, so the recursion stops after one level.
        /// </summary>
        private bool CheckIsChanged()
        {
            var res = false;

            try
            {
                res = RevisionFields.HasChanges();

                if (HasChanges != res)
                {
                    HasChanges = res;
                }

                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Backed by the data node's changed flag rather than a field; setting it also pushes the
        /// notification to the owner. Like the other runtime-only properties here, it is hidden
        /// from designer serialization.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            get { return _dataNode.GetIsChanged(); }
            set
            {
                _dataNode.SetIsChanged(value);
                RaiseNotifyHasChangesEvent();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasErrors { get; set; }

        public bool StoreLastSelections()
        {
            var res = true;

            try
            {
                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Reloads from the current tree node: it marks init in progress, re-reads the node,
        /// rebinds the properties and re-evaluates the clean-hidden button. Returns true when it
        /// completes; exceptions are logged and rethrown.
        /// </summary>
        public bool UpdateData()
        {
            var res = true;

            try
            {
                _isInitInProgress = true;


                _dataNode = _plantProjectSetupControl.CurrentTreeDataNode as DataNodeVersionRevisionSetupRevisionFields;

                UpdateProperties();
                CleanHiddenPropertiesInit();
                _isInitInProgress = false;

                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The full list from RevisionFields.Properties, deleted entries included. The grid shows a
        /// filtered copy built by SetCurrentPropertiesFiltered, while reordering and the add box's
        /// name snapshot work on this full list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<RevisionFieldsProperty> CurrentProperties { get; set; }

        /// <summary>
        /// The property under the focused row, set on rebind and on focus change. The toolbar state
        /// and the delete, restore and move actions all act on it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RevisionFieldsProperty SelectedProperty { get; set; }
        /// <summary>
        /// Read from the settings singleton on every access, so each use sees whatever
        /// RevisionFields object SettingsManager holds at that moment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RevisionFields RevisionFields => SettingsManager.Instance.RevisionFields;

        /// <summary>
        /// Rewires the toolbar callbacks and reloads CurrentProperties. With clear set, or when
        /// RevisionFields is null, the list stays null and the grid is left unbound.
        /// </summary>
        internal void UpdateProperties(bool clear = false)
        {
            CurrentProperties = null;
            try
            {
                // The callbacks are assigned, not added, so repeated calls from UpdateData do not
                // stack handlers.
                _tbProperties.OnAddBtnClick = OnAddPropertyBtn_Click;
                _tbProperties.OnDeleteBtnClick = OnDeletePropertyBtn_Click;
                _tbProperties.OnRestoreBtnClick = OnRestorePropertyBtn_Click;
                _tbProperties.OnShowDeletedBtnClick = OnShowDeletedPropertyBtn_Click;
                _tbProperties.OnMoveTopBtnClick = OnMoveTopPropertyBtn_Click;
                _tbProperties.OnMoveUpBtnClick = OnMoveUpPropertyBtn_Click;
                _tbProperties.OnMoveDownBtnClick = OnMoveDownPropertyBtn_Click;
                _tbProperties.OnMoveToBottomBtnClick = OnMoveBottomPropertyBtn_Click;

                // The show-deleted toggle is restored from PlantProjectSetupRegValues, where
                // OnShowDeletedPropertyBtn_Click stores it.
                _tbProperties.ShowDeletedBtn_Checked = PlantProjectSetupRegValues.ShowMarkedForRemoveProperties;

                CurrentProperties = null;
                if (RevisionFields != null && !clear)
                {
                    CurrentProperties = RevisionFields.Properties;
                }
            }
            catch (Exception ex)
            {
                // Load errors are shown to the user in an error dialog and logged, but not
                // rethrown, unlike the other methods in this form.
                var caption = string.Format("{0} ({1})", Text, "UpdateProperties ");
                GenericDialog.ShowError(1384, this, caption, ex.Message, ex);
                Log.Error(string.Join(caption, ex.Message), ex);
            }
            finally
            {
                // Runs even after a load error, so the grid is rebound, or cleared when
                // CurrentProperties is null. The toolbar is enabled only when the grid ended up
                // with a data source.
                SetCurrentPropertiesFiltered();
                _tbProperties.Enabled = _gcProperties.DataSource != null;
            }
        }

        private void OnPlantProjectSetupControlPlantToolsVersionRevisionFieldsContent_Shown(object sender, EventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// Builds the grid source as a new list from CurrentProperties, dropping deleted entries
        /// unless the show-deleted setting is on. Example: for [A, B deleted, C] with the setting
        /// off, the grid gets [A, C], so row handle 1 is C although C sits at index 2 in
        /// CurrentProperties. After binding, it best-fits the columns and refocuses the row stored
        /// in LastSelectedChildItem.
        /// </summary>
        private void SetCurrentPropertiesFiltered()
        {
            try
            {
                // While this flag is set, focus changes caused by rebinding neither clear
                // IsFreshAdded nor overwrite LastSelectedChildItem.
                _isPropertyGridRefreshing = true;

                if (CurrentProperties != null)
                {
                    var properties = CurrentProperties.ToList();
                    if (CurrentProperties != null && !PlantProjectSetupRegValues.ShowMarkedForRemoveProperties)
                    {
                        properties = CurrentProperties.Where(o => !o.IsDeleted).ToList();
                    }

                    // Assigning a fresh list each time makes the grid rebind and pick up both
                    // membership and order changes.
                    _gcProperties.DataSource = properties;

                    SetColumnFormats();
                    _gcProperties.ForceInitialize();
                    // Auto width is turned off before BestFitColumns, so columns keep their fitted
                    // widths instead of being stretched to the grid width.
                    _gvProperties.OptionsView.ColumnAutoWidth = false;
                    _gvProperties.BestFitColumns();

                    if (CurrentProperties != null && RevisionFields.HasProperties)
                    {
                        // Focus returns to the stored row handle, and SelectedProperty is then
                        // read from that row. It therefore follows the grid, not the previous
                        // selection object.
                        CurrentSelectedRowIndex = RevisionFields.LastSelectedChildItem;
                        SelectedProperty = CurrentSelectedRowData;
                    }
                    _gcProperties.Refresh();
                }
                else
                {
                    _gcProperties.DataSource = null;
                    _gcProperties.Refresh();
                    SelectedProperty = null;
                }
                // Button state is refreshed in both the bound and the unbound case.
                UpdatePropertiesTopButtonsState();

                _isPropertyGridRefreshing = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Runs once, guarded by _areColumnFormatsInit. Each column gets its bound field and an
        /// editor whose change handler writes the edited value straight into the focused row's
        /// property object.
        /// </summary>
        internal void SetColumnFormats()
        {
            try
            {
                if (_areColumnFormatsInit == false)
                {
                    _propertyName.FieldName = "Name";
                    _propertyName.ColumnEdit = GetRepositoryItemTextEdit();

                    _propertyDescription.FieldName = nameof(RevisionFieldsProperty.Description);
                    _propertyDescription.ColumnEdit = GetRepositoryItemMemoEdit();

                    _propertyDisplayName.FieldName = nameof(RevisionFieldsProperty.DisplayName);
                    _propertyDisplayName.ColumnEdit = GetRepositoryItemTextEdit();

                    _propertySize.FieldName = nameof(RevisionFieldsProperty.Size);
                    _propertySize.ColumnEdit = GetRepositoryItemIntEdit();

                    _propertyAllowDbNull.FieldName = nameof(RevisionFieldsProperty.AllowDbNull);
                    _propertyAllowDbNull.ColumnEdit = GetRepositoryItemCheckEdit();

                    // The designer binds this column to "ColumnType"; here it is rebound to Type
                    // and shown through a lookup keyed by System.Type.
                    _propertyType.FieldName = nameof(RevisionFieldsProperty.Type);
                    var cr = GetRepositoryItemDictionaryLookUpEdit();
                    cr.DataSource = BuildPropertyTypesDictionary();
                    _propertyType.ColumnEdit = cr;


                    _areColumnFormatsInit = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Maps each offered System.Type to its localized name; only string, Array and DateTime are
        /// listed. The lookup stores the Type as the cell value and shows the text.
        /// </summary>
        private Dictionary<Type, string> BuildPropertyTypesDictionary()
        {
            return new Dictionary<Type, string>
            {
                {
                    typeof(string),
                    PlantToolsResources.PlantProjectSetupControl_ControlType_StringType
                },
                {
                    typeof(Array),
                    PlantToolsResources.PlantProjectSetupControl_ControlType_ArrayType
                },
                {
                    typeof(DateTime),
                    PlantToolsResources.PlantProjectSetupControl_ControlType_DateTimeType
                }
            };
        }

        /// <summary>
        /// Called on language change: swaps the lookup's data for a freshly localized dictionary.
        /// Until SetColumnFormats has put a lookup editor on the column, it does nothing.
        /// </summary>
        internal void RefreshPropertyTypeDisplayNames()
        {
            if (_propertyType?.ColumnEdit is RepositoryItemLookUpEdit cre)
            {
                cre.DataSource = BuildPropertyTypesDictionary();
            }
        }

        /// <summary>
        /// Creates the Allow Null checkbox editor and wires its change handler. Each call creates
        /// and wires a new item.
        /// </summary>
        internal RepositoryItemCheckEdit GetRepositoryItemCheckEdit()
        {
            var cr = new RepositoryItemCheckEdit { AutoHeight = true, Name = "repositoryItemCheckEdit" };

            try
            {
                cr.CheckedChanged += OnRepositoryItemCheckEdit_CheckedChanged;

                return cr;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Acts only when the Allow Null column is focused and a row is focused. It copies the
        /// check state into that row's AllowDbNull immediately, then refreshes the toolbar and the
        /// change state.
        /// </summary>
        private void OnRepositoryItemCheckEdit_CheckedChanged(object sender,
            EventArgs e)
        {
            try
            {
                if (sender is CheckEdit ce)
                {
                    var col = _gvProperties.FocusedColumn;
                    if (col != null && col == _propertyAllowDbNull)
                    {
                        var cdRo = CurrentSelectedRowData;
                        if (cdRo != null)
                        {
                            var fn = col.FieldName;
                            bool nv = ce.Checked;
                            switch (fn)
                            {
                                case nameof(RevisionFieldsProperty.AllowDbNull):
                                    cdRo.AllowDbNull = nv;
                                    break;
                            }

                            UpdatePropertiesTopButtonsState();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Creates the Max String Length editor: a numeric mask for int values that disallows null
        /// and uses "##,###" for both editing and display. With it, 12000 shows as 12,000, with the
        /// group separator depending on culture.
        /// </summary>
        internal RepositoryItemTextEdit GetRepositoryItemIntEdit()
        {
            var cr = new RepositoryItemTextEdit
            {
                AutoHeight = true,
                Name = "repositoryItemIntEdit"
            };
            try
            {
                cr.MaskSettings.Set("MaskManagerType", typeof(NumericMaskManager));
                cr.MaskSettings.Set("MaskManagerSignature", "allowNull=False");
                cr.MaskSettings.Set("valueType", typeof(int));
                cr.MaskSettings.Set("autoHideDecimalSeparator", true);
                cr.MaskSettings.Set("hideInsignificantZeros", true);
                cr.MaskSettings.Set("mask", "##,###");
                cr.UseMaskAsDisplayFormat = true;


                cr.EditValueChanged += OnRepositoryItemIntEdit_EditValueChanged;

                return cr;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Copies the new value into the focused row's Size only when the Size column is focused
        /// and the event arguments are ChangingEventArgs carrying the new value. Convert.ToInt32
        /// turns a null new value into 0.
        /// </summary>
        private void OnRepositoryItemIntEdit_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextEdit)
                {
                    var col = _gvProperties.FocusedColumn;
                    if (col != null && col == _propertySize)
                    {
                        var cdRo = CurrentSelectedRowData;
                        if (cdRo != null)
                        {
                            var fn = col.FieldName;
                            if (e is ChangingEventArgs ce)
                            {
                                var nv = Convert.ToInt32(ce.NewValue);
                                switch (fn)
                                {
                                    case nameof(RevisionFieldsProperty.Size):
                                        cdRo.Size = nv;
                                        break;
                                }

                                UpdatePropertiesTopButtonsState();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Plain text editor shared by the Name and Display Name columns; its handler picks the
        /// target field from the focused column.
        /// </summary>
        internal RepositoryItemTextEdit GetRepositoryItemTextEdit()
        {
            var cr = new RepositoryItemTextEdit
            {
                AutoHeight = true,
                Name = "repositoryItemTextEdit"
            };
            try
            {
                cr.EditValueChanged += OnRepositoryItemTextEdit_EditValueChanged;

                return cr;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Writes into either DisplayName or Name of the focused row, chosen by the focused
        /// column's field name; other columns are ignored. Like the other editor handlers, it needs
        /// ChangingEventArgs to obtain the new value.
        /// </summary>
        private void OnRepositoryItemTextEdit_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextEdit)
                {
                    var col = _gvProperties.FocusedColumn;
                    if (col != null)
                    {
                        if (col == _propertyDisplayName || col == _propertyName)
                        {
                            var cdRo = CurrentSelectedRowData;
                            if (cdRo != null)
                            {
                                var fn = col.FieldName;
                                if (e is ChangingEventArgs ce)
                                {
                                    var nv = (string)ce.NewValue;
                                    switch (fn)
                                    {
                                        case nameof(RevisionFieldsProperty.DisplayName):
                                            cdRo.DisplayName = nv;
                                            break;
                                        case nameof(RevisionFieldsProperty.Name):
                                            cdRo.Name = nv;
                                            break;
                                    }

                                    UpdatePropertiesTopButtonsState();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Multi-line editor for the Description column; its handler writes into Description only.
        /// </summary>
        internal RepositoryItemMemoEdit GetRepositoryItemMemoEdit()
        {
            var cr = new RepositoryItemMemoEdit
            {
                AutoHeight = true,
                Name = "repositoryItemMemoEdit"
            };
            try
            {
                cr.EditValueChanged += OnRepositoryItemMemoEdit_EditValueChanged;

                return cr;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Copies the new text into the focused row's Description, but only while the Description
        /// column is focused.
        /// </summary>
        private void OnRepositoryItemMemoEdit_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is MemoEdit)
                {
                    var col = _gvProperties.FocusedColumn;
                    if (col != null && col == _propertyDescription)
                    {
                        var cdRo = CurrentSelectedRowData;
                        if (cdRo != null)
                        {
                            var fn = col.FieldName;
                            if (e is ChangingEventArgs ce)
                            {
                                var nv = (string)ce.NewValue;
                                if (fn == nameof(RevisionFieldsProperty.Description))
                                {
                                    cdRo.Description = nv;
                                }

                                UpdatePropertiesTopButtonsState();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Lookup editor over the type dictionary. ValueMember "Key" stores the System.Type in the
        /// row, DisplayMember "Value" shows the localized name, and the header row is hidden.
        /// </summary>
        internal RepositoryItemLookUpEdit GetRepositoryItemDictionaryLookUpEdit()
        {
            var cr = new RepositoryItemLookUpEdit
            {
                Name = "repositoryItemDictionaryLookUpEdit",
                ValueMember = "Key",
                DisplayMember = "Value",
                ShowHeader = false,
                AutoHeight = true
            };

            try
            {
                cr.Popup += OnRepositoryItemDictionaryLookUpEdit_Popup;
                cr.EditValueChanged += OnRepositoryItemLookUpEdit_EditValueChanged;

                return cr;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnRepositoryItemLookUpEdit_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is MemoEdit)
                {
                    var col = _gvProperties.FocusedColumn;
                    if (col != null && col == _propertyDescription)
                    {
                        var cdRo = CurrentSelectedRowData;
                        if (cdRo != null)
                        {
                            var fn = col.FieldName;
                            if (e is ChangingEventArgs ce)
                            {
                                var nv = (string)ce.NewValue;
                                if (fn == nameof(RevisionFieldsProperty.Description))
                                {
                                    cdRo.Description = nv;
                                }

                                UpdatePropertiesTopButtonsState();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sizes the drop-down to its content: after BestFit, it sums the widths of every column
        /// except the value column and adds the vertical scrollbar width. Example: a single Value
        /// column fitted to 120 pixels with a 17-pixel scrollbar gives a 137-pixel popup.
        /// </summary>
        private void OnRepositoryItemDictionaryLookUpEdit_Popup(object sender, EventArgs e)
        {
            try
            {
                if (sender is LookUpEdit lue)
                {
                    lue.Properties.BestFit();
                    int width = 0;
                    foreach (LookUpColumnInfo col in lue.Properties.Columns)
                    {
                        if (col.FieldName != lue.Properties.ValueMember)
                        {
                            width += col.Width;
                        }
                    }

                    ((IPopupControl)lue).PopupWindow.Width = width + SystemInformation.VerticalScrollBarWidth;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }


        /// <summary>
        /// This is the grid's focused row handle, not a list index. It is negative when no data row
        /// is focused, and with a filtered grid it counts visible rows only.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private int CurrentSelectedRowIndex
        {
            get => _gvProperties.FocusedRowHandle;
            set => _gvProperties.FocusedRowHandle = value;
        }

        /// <summary>
        /// Maps a grid row handle to an index in the grid's own source list, which is the filtered
        /// copy and not CurrentProperties.
        /// </summary>
        private int GetDatasourceIndex(int rowHandle)
        {
            try
            {
                return _gvProperties.GetDataSourceRowIndex(rowHandle);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the object behind a row handle, taken from the grid's source list. Returns null
        /// when no List&lt;RevisionFieldsProperty&gt; is bound.
        /// </summary>
        private RevisionFieldsProperty GetRowPropertyData(int rowHandle)
        {
            try
            {
                var dsLi = _gvProperties.DataSource as List<RevisionFieldsProperty>;
                return dsLi?[GetDatasourceIndex(rowHandle)];
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The object under the focused row, or null when nothing is bound or no data row is
        /// focused.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private RevisionFieldsProperty CurrentSelectedRowData
        {
            get
            {
                RevisionFieldsProperty property = null;

                try
                {
                    if (CurrentProperties != null && CurrentSelectedRowIndex >= 0 &&
                        CurrentSelectedRowIndex < CurrentProperties.Count)
                    {
                        property = GetRowPropertyData(CurrentSelectedRowIndex);
                    }


                    return property;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Sets toolbar buttons from the current selection, notifies the owner of the change state,
        /// and reapplies LockUI in locked mode. While the add box is visible, the whole toolbar is
        /// disabled and the other buttons keep their previous state.
        /// </summary>
        private void UpdatePropertiesTopButtonsState()
        {
            try
            {
                var editorsEnabled = !_beProperties.Visible;

                _tbProperties.AddBtn.Enabled = editorsEnabled;
                _tbProperties.Enabled = editorsEnabled;

                if (editorsEnabled)
                {
                    // Delete needs a selected property that is removable and not read-only.
                    _tbProperties.DeleteBtn.Enabled = SelectedProperty != null &&
                                                      SelectedProperty.IsRemovable &&
                                                      !SelectedProperty.IsReadOnly;

                    var canMoveToTop = false;
                    var canMoveUp = false;
                    var canMoveDown = false;
                    var canMoveToBottom = false;

                    if (CurrentProperties != null && CurrentProperties.Count > 0)
                    {
                        // Move limits use grid row handles. Example: with three visible rows,
                        // handle 0 disables Top and Up, handle 2 disables Down and Bottom, and
                        // handle 1 enables all four.
                        var isFirst = CurrentSelectedRowIndex == 0;
                        var isLast = CurrentProperties == null ||
                                     CurrentSelectedRowIndex == _gvProperties.RowCount - 1;
                        canMoveToTop = !isFirst;
                        canMoveUp = !isFirst;
                        canMoveDown = !isLast;
                        canMoveToBottom = !isLast;
                    }


                    _tbProperties.MoveToTopBtn.Enabled = canMoveToTop;
                    _tbProperties.MoveUpBtn.Enabled = canMoveUp;
                    _tbProperties.MoveDownBtn.Enabled = canMoveDown;
                    _tbProperties.MoveToBottomBtn.Enabled = canMoveToBottom;


                    // Restore needs a deleted selection, which can only be focused while
                    // show-deleted is on. The show-deleted button itself is enabled only while
                    // RevisionFields has deleted entries.
                    _tbProperties.RestoreBtn.Enabled = SelectedProperty != null &&
                                                       SelectedProperty.IsDeleted;
                    _tbProperties.ShowDeletedBtn.Enabled = CurrentProperties != null && RevisionFields.HasDeleted();
                }

                // Most edit paths reach this method, so this call is how the owner learns of their
                // changes.
                RaiseNotifyHasChangesEvent();


                // Runs after the enabling above so that locked mode wins.
                if (_plantProjectSetupControl.LockedMode)
                {
                    LockUI();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// On a user focus change, the previously selected property loses its fresh-added mark and
        /// the new row handle is stored as LastSelectedChildItem; both steps are skipped during
        /// rebinding. SelectedProperty is re-read from the focused row in either case.
        /// </summary>
        private void OnProperties_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                if (!_isPropertyGridRefreshing)
                {
                    if (SelectedProperty != CurrentSelectedRowData && SelectedProperty != null)
                    {
                        SelectedProperty.IsFreshAdded = false;
                    }

                    RevisionFields.LastSelectedChildItem = CurrentSelectedRowIndex;
                }

                if (RevisionFields != null && RevisionFields.HasProperties)
                {
                    SelectedProperty = CurrentSelectedRowData;
                }
                else
                {
                    SelectedProperty = null;
                }

                UpdatePropertiesTopButtonsState();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds a property named by SanitizeName of the entered text, passing the raw text for the
        /// other two arguments. It then clears the previous selection's fresh-added mark and
        /// notifies the owner. AddPropertyEditClose rebinds the grid afterwards.
        /// </summary>
        private void AddProperty(string description)
        {
            try
            {
                var name = PlantProjectSetup.SanitizeName(description);
                RevisionFields.Add(name, description, description);
                if (SelectedProperty != null)
                {
                    SelectedProperty.IsFreshAdded = false;
                }

                RaiseNotifyHasChangesEvent();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Opens the add box: it snapshots existing names for the duplicate check, shows the box,
        /// sets its buttons and rebinds, which disables the toolbar while the box is open, then
        /// focuses it. CurrentProperties must be non-null here, because Select runs on it directly.
        /// </summary>
        private void OnAddPropertyBtn_Click(object sender, EventArgs e)
        {
            try
            {
                _propertyDescriptions = CurrentProperties.Select(o => o.Name).ToList();
                _beProperties.Visible = true;
                SetAddPropertyEdit_ButtonVisibility();
                SetCurrentPropertiesFiltered();
                _beProperties.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void AddPropertyEditClear()
        {
            try
            {
                _beProperties.EditValue = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds the entered text as a property, then closes the box. EditValue must be non-null;
        /// the OK button and the Enter path reach here only while OK is enabled, which requires
        /// non-empty text with no error.
        /// </summary>
        private void AddPropertyEditAccept()
        {
            try
            {
                AddProperty(_beProperties.EditValue.ToString());
                AddPropertyEditClose();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Empties the text, hides the box and drops the name snapshot. The rebind that follows
        /// sees the box hidden and re-enables the toolbar.
        /// </summary>
        private void AddPropertyEditClose()
        {
            try
            {
                AddPropertyEditClear();
                _beProperties.Visible = false;
                _propertyDescriptions = null;
                SetCurrentPropertiesFiltered();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Close discards the text and hides the box, Delete only empties the text, and OK adds the
        /// property and closes the box.
        /// </summary>
        private void OnAddPropertyEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                switch (e.Button.Kind)
                {
                    case ButtonPredefines.Close:
                        AddPropertyEditClose();
                        break;
                    case ButtonPredefines.Delete:
                        AddPropertyEditClear();
                        break;
                    case ButtonPredefines.OK:
                        AddPropertyEditAccept();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnAddPropertyEdit_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                AddPropertyEditValidate();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Clears the error, then flags a duplicate when SanitizeName of the text already appears
        /// among the snapshot names, and updates the buttons. Because names are compared after
        /// sanitizing, two texts that sanitize to the same name count as duplicates. A null value
        /// leaves the buttons unchanged.
        /// </summary>
        private void AddPropertyEditValidate()
        {
            try
            {
                _beProperties.ErrorText = null;
                if (_beProperties.EditValue != null)
                {
                    var nn = PlantProjectSetup.SanitizeName(_beProperties.EditValue.ToString());

                    if (_propertyDescriptions.Contains(nn))
                    {
                        _beProperties.ErrorText =
                            PlantToolsResources.PlantProjectSetupControl_VersionRevisionFields_Error_Duplicate;
                    }

                    SetAddPropertyEdit_ButtonVisibility();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Close is always enabled, OK needs non-empty text and no error, and the clear button is
        /// shown only while there is text. Example: typing an existing name disables OK while the
        /// clear button stays visible.
        /// </summary>
        private void SetAddPropertyEdit_ButtonVisibility()
        {
            try
            {
                var hasValue = _beProperties.EditValue != null
                               && !string.IsNullOrEmpty(_beProperties.EditValue.ToString());
                var hasError = !string.IsNullOrEmpty(_beProperties.ErrorText);

                foreach (EditorButton btn in _beProperties.Properties.Buttons)
                {
                    switch (btn.Kind)
                    {
                        case ButtonPredefines.Close:
                            btn.Enabled = true;
                            break;
                        case ButtonPredefines.OK:
                            btn.Enabled = hasValue && !hasError;
                            break;
                        case ButtonPredefines.Delete:
                            btn.Visible = hasValue;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Leaving the box closes it without adding, so moving focus elsewhere discards the typed
        /// text.
        /// </summary>
        private void OnAddPropertyEdit_Leave(object sender, EventArgs e)
        {
            try
            {
                AddPropertyEditClose();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Enter accepts when OK is enabled and otherwise closes the box, so Enter never leaves an
        /// invalid entry open.
        /// </summary>
        private void OnAddPropertyEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r' || e.KeyChar == '\n')
                {
                    if (_beProperties.Properties.Buttons.ToList()
                        .Find(o => o.Kind == ButtonPredefines.OK).Enabled)
                    {
                        AddPropertyEditAccept();
                    }
                    else
                    {
                        AddPropertyEditClose();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Validation runs the same duplicate check. It never cancels the event; it only sets
        /// ErrorText.
        /// </summary>
        private void OnAddPropertyEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                AddPropertyEditValidate();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }


        /// <summary>
        /// Soft delete: the property is only flagged, so it stays in CurrentProperties and can be
        /// restored. The rebind hides it unless show-deleted is on. SelectedProperty must be
        /// non-null, which the Delete button's enabled rule requires.
        /// </summary>
        private void OnDeletePropertyBtn_Click(object sender, EventArgs e)
        {
            try
            {
                SelectedProperty.IsDeleted = true;
                SetCurrentPropertiesFiltered();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Clears the deleted flag of the selected property and rebinds so its row styling and the
        /// buttons update.
        /// </summary>
        private void OnRestorePropertyBtn_Click(object sender, EventArgs e)
        {
            try
            {
                SelectedProperty.IsDeleted = false;
                SetCurrentPropertiesFiltered();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Stores the toolbar's toggle in PlantProjectSetupRegValues, which
        /// SetCurrentPropertiesFiltered and UpdateProperties read, then rebinds with or without
        /// deleted entries.
        /// </summary>
        private void OnShowDeletedPropertyBtn_Click(object sender, EventArgs e)
        {
            try
            {
                PlantProjectSetupRegValues.ShowMarkedForRemoveProperties = _tbProperties.ShowDeletedBtn_Checked;
                SetCurrentPropertiesFiltered();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void MoveInPropertyList(ReArrangeKey mode)
        {
            try
            {
                // Grid row handles are translated to positions in CurrentProperties through the
                // neighbouring grid row. The move buttons are only enabled when the target row exists.
                var originalHandle = CurrentSelectedRowIndex;
                // Position of the selection in the full list, which differs from its row handle
                // whenever deleted entries are hidden above it.
                var originalInd = CurrentProperties.IndexOf(SelectedProperty);
                var newIndex = originalInd;
                var newHandle = originalHandle;

                switch (mode)
                {
                    case ReArrangeKey.Top:
                        newIndex = 0;
                        newHandle = 0;
                        break;
                    case ReArrangeKey.Up:
                        newHandle--;
                        // Example: with CurrentProperties [A, B deleted, C, D] and deleted entries
                        // hidden, the grid shows [A, C, D]. Moving D up gives newHandle 1, row C
                        // and newIndex 2, so D is removed and inserted at 2, giving [A, B, D, C],
                        // and the grid then shows [A, D, C].
                        newIndex = CurrentProperties.IndexOf(GetRowPropertyData(newHandle));
                        break;
                    case ReArrangeKey.Down:
                        newHandle++;
                        newIndex = CurrentProperties.IndexOf(GetRowPropertyData(newHandle));
                        break;
                    case ReArrangeKey.Bottom:
                        // Top and Bottom go to the ends of the full list, so hidden deleted
                        // entries can end up after or before the moved one. The handle targets the
                        // first or last visible row.
                        newIndex = CurrentProperties.Count - 1;
                        newHandle = _gvProperties.RowCount - 1;
                        break;
                }

                if (newIndex != originalInd)
                {
                    // Removing first shifts later items left by one, so inserting at the
                    // neighbour's old index places the item after that neighbour when moving down.
                    // Example: in [A, C, D], moving A down to C's index 1 gives [C, A, D].
                    CurrentProperties.Remove(SelectedProperty);
                    CurrentProperties.Insert(newIndex, SelectedProperty);
                    // SetCurrentPropertiesFiltered refocuses this stored handle after the rebind.
                    RevisionFields.LastSelectedChildItem = newHandle;

                    // OrderId is renumbered from 0 in list order, deleted entries included.
                    // IsMoved is set only where a SaveCopy exists and its OrderId differs, so an
                    // item moved back to its saved position loses the flag, and items without a
                    // SaveCopy are never marked moved.
                    var oii = 0;
                    foreach (var ofd in CurrentProperties)
                    {
                        ofd.OrderId = oii;

                        ofd.IsMoved = ofd.SaveCopy != null &&
                                      !(ofd.SaveCopy.OrderId == oii);
                        oii++;
                    }
                }

                SetCurrentPropertiesFiltered();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnMoveTopPropertyBtn_Click(object sender, EventArgs e)
        {
            try
            {
                MoveInPropertyList(ReArrangeKey.Top);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnMoveUpPropertyBtn_Click(object sender, EventArgs e)
        {
            try
            {
                MoveInPropertyList(ReArrangeKey.Up);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnMoveDownPropertyBtn_Click(object sender, EventArgs e)
        {
            try
            {
                MoveInPropertyList(ReArrangeKey.Down);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnMoveBottomPropertyBtn_Click(object sender, EventArgs e)
        {
            try
            {
                MoveInPropertyList(ReArrangeKey.Bottom);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gives grid rows a status tooltip, where the first matching status wins: discarded
        /// (deleted and new), deleted, inserted (new and moved), new, rearranged, not removable,
        /// then changed. Outside rows, or when no status applies, no tooltip is shown.
        /// </summary>
        private void OnProperties_ToolTipController_GetActiveObjectInfo(object sender,
            ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            try
            {
                string resId = null;
                object resObj = null;

                var gc = e.SelectedControl as GridControl;
                if (gc != null && gc == _gcProperties)
                {
                    var info = _gvProperties.CalcHitInfo(e.ControlMousePosition);
                    if (!info.InRow)
                    {
                        return;
                    }


                    var p = GetRowPropertyData(info.RowHandle);
                    var resText = PlantToolsResources.PlantProjectSetupControl_Property;

                    if (p.IsDeleted && p.IsNew)
                    {
                        resId = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Discarded,
                            resText);
                    }
                    else if (p.IsDeleted)
                    {
                        resId = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Deleted,
                            resText);
                    }
                    else if (p.IsNew && p.IsMoved)
                    {
                        resId = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Inserted,
                            resText);
                    }
                    else if (p.IsNew)
                    {
                        resId = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_New,
                            resText);
                    }
                    else if (p.IsMoved)
                    {
                        resId = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Rearranged,
                            resText);
                    }
                    else if (!p.IsRemovable)
                    {
                        resId = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_NotRemoveable,
                            resText);
                    }
                    else if (p.HasChanges())
                    {
                        resId = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Changed,
                            resText);
                    }

                    // The key pairs the row's guid with the status text, so a different row or a
                    // status change yields a new key, and the controller treats it as a new
                    // object.
                    resObj = p.PropertyGuid.ToString() + resId;
                }

                if (resObj != null && !string.IsNullOrWhiteSpace(resId))
                {
                    e.Info = new ToolTipControlInfo(resObj, resId);
                }
                else
                {
                    e.Info = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private List<string> _editableColumns;

        /// <summary>
        /// The fields that existing properties may still edit: only Description and DisplayName,
        /// built once from the column field names. New properties may edit every column.
        /// </summary>
        public List<string> EditableColumns
        {
            get
            {
                try
                {
                    if (_editableColumns == null)
                    {
                        _editableColumns = new List<string>
                        {
                            _propertyDescription.FieldName, _propertyDisplayName.FieldName
                        };
                    }

                    return _editableColumns;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// A cell is read-only for deleted, system or read-only properties, and for existing
        /// properties outside EditableColumns. Example: an existing property's Size cell is
        /// read-only while its DisplayName is editable; for a new property both are editable.
        /// </summary>
        private bool IsEditableCell(RevisionFieldsProperty propertyData, string fieldName)
        {
            var editableCell = true;

            try
            {
                if (propertyData.IsDeleted || propertyData.IsSystem || propertyData.IsReadOnly ||
                    (!propertyData.IsNew && !EditableColumns.Contains(fieldName)))
                {
                    editableCell = false;
                }


                return editableCell;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Styles each cell through the shared SetRowCellStyle from the row's status flags, with
        /// read-only decided per cell by IsEditableCell. The two false flags and the null context
        /// tooltip are passed as they are.
        /// </summary>
        private void OnProperties_RowCellStyle(object sender,
            RowCellStyleEventArgs e)
        {
            try
            {
                var p = GetRowPropertyData(e.RowHandle);
                if (p != null)
                {
                    string contextButtonTooltip = null;

                    var isDeleted = p.IsDeleted;
                    var isStayedOnSaved = !p.IsRemovable;
                    var isNew = p.IsNew;
                    var isJustAdded = p.IsFreshAdded;
                    var isReadOnly = !IsEditableCell(p, e.Column.FieldName);

                    PlantProjectSetup.SetRowCellStyle(e.Appearance, isDeleted, isStayedOnSaved, isNew, isJustAdded,
                        isReadOnly, false, false, contextButtonTooltip);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }


        /// <summary>
        /// Blocks in-place editing of deleted rows and of non-editable cells of existing rows. For
        /// a new row that is not deleted, the editor opens without consulting IsEditableCell.
        /// </summary>
        private void OnvProperties_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (SelectedProperty.IsDeleted ||
                    (!SelectedProperty.IsNew &&
                     !IsEditableCell(SelectedProperty, _gvProperties.FocusedColumn.FieldName)))
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }


        /// <summary>
        /// Values posted by the grid also refresh the toolbar and push the change state to the
        /// owner.
        /// </summary>
        private void OnProperties_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                UpdatePropertiesTopButtonsState();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The clean button is enabled only while RevisionFields reports hidden properties.
        /// </summary>
        private void CleanHiddenPropertiesInit()
        {
            try
            {
                _btnCleanHiddenProperties.Enabled = RevisionFields.HasHiddenProperties;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Empties the hidden property list by assigning a new list and notifies the owner. The
        /// finally block re-evaluates the button, so it disables itself after success and is also
        /// updated after a failure.
        /// </summary>
        private void OnCleanHiddenProperties_Click(object sender, EventArgs e)
        {
            try
            {
                RevisionFields.HiddenProperties = new List<string>();
                RaiseNotifyHasChangesEvent();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                CleanHiddenPropertiesInit();
            }
        }

        /// <summary>
        /// Tracks whether the disabled-button hint is on screen, so HideHint runs once when the
        /// pointer leaves the button rather than on every move.
        /// </summary>
        private bool _onCleanHiddenPropertiesMouseMoveTooltipShown;

        /// <summary>
        /// A disabled button receives no mouse events, so its host panel watches the pointer
        /// instead. Over the disabled clean button it shows the disabled tooltip at the cursor, and
        /// anywhere else it hides a hint it had shown. Over the enabled button nothing happens
        /// here, so the button's own tooltip applies.
        /// </summary>
        private void OnCleanHiddenProperties_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (sender is Control ctl)
                {
                    var c = ctl.GetChildAtPoint(e.Location);
                    if (c != null)
                    {
                        if (c is SimpleButton sb)
                        {
                            string tooltip = null;
                            if (sb == _btnCleanHiddenProperties && !sb.Enabled)
                            {
                                tooltip = PlantToolsResources
                                    .PlantProjectSetupControl_Properties_CleanHidden_DisabledTooltip;
                            }

                            if (!string.IsNullOrWhiteSpace(tooltip))
                            {
                                _ttcCleanHiddenProperties_ToolTipController.ShowHint(tooltip, MousePosition);
                                _onCleanHiddenPropertiesMouseMoveTooltipShown = true;
                            }

                            return;
                        }
                    }

                    if (_onCleanHiddenPropertiesMouseMoveTooltipShown)
                    {
                        _ttcCleanHiddenProperties_ToolTipController.HideHint();
                        _onCleanHiddenPropertiesMouseMoveTooltipShown = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Does nothing while UpdateData is loading. Otherwise it recomputes the change state from
        /// RevisionFields, writes it to the data node and passes HasChanges and HasErrors to the
        /// owning setup control, with this form as the sender.
        /// </summary>
        public void RaiseNotifyHasChangesEvent()
        {
            try
            {
                if (!_isInitInProgress)
                {
                    var res = CheckIsChanged();
                    _dataNode.SetIsChanged(res);

                    _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, HasChanges, HasErrors);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion
    }
}
