/*
 * Builds a settings page for off-page connectors and keeps it in sync with three settings sources:
 * OpcSettings, PSDSharedSettings and the OPCManagerSettings held by the owning setup form's
 * PETSettings. The constructor does the setup in order. It hooks the current tree node's Saved
 * event, fills the captions, then copies the stored values into the check boxes and combo boxes
 * while _isInit silences the change handlers. After that, every CheckedChanged or
 * SelectedIndexChanged goes through UpdateDependentControlsAndHasChanges, which enables the nested
 * editors and compares each editor with its stored value to set HasChanges on the tree node. When
 * the node fires Saved, the editor values are copied back and each settings object is saved.
 * Default mappings are then added when the feature is enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.DatabaseServices;
using DevExpress.XtraEditors;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Controls
{
    public sealed class PlantProjectSetupOPCGeneral : PlantToolsCommon.XtraFormWithHelpButton
    {
        /// <summary>
        /// Looked up from LogHelper on every read rather than stored in a field.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Owning setup form; it supplies CurrentTreeDataNode, PETSettings and LockedMode and
        /// receives every change notification from this page.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetup;
        /// <summary>
        /// Node that backs HasChanges and HasErrors and whose Saved event triggers the write-back;
        /// it stays null when the current tree node is of another type.
        /// </summary>
        private DataNodeOffPageConnectorsGeneral _dataNode;
        /// <summary>
        /// Project opened once in the constructor and later passed to AddDefaultMappings on save.
        /// </summary>
        private readonly FenroNor.ElriTor.IPlantProject_ _plantProject;

	    /// <summary>
	    /// While true, both change handlers return at once, so values set in code do not start
	    /// change tracking against half-filled editors.
	    /// </summary>
	    private bool _isInit;

	    /// <summary>
	    /// Label-to-checkbox pairs that let a click on the text toggle the box; it holds the same
	    /// eleven labels that InitializeComponent wires to OnLabel_Click.
	    /// </summary>
	    private Dictionary<LabelControl, CheckEdit> _bindLabelWithCheckBox;

        private IContainer components;
        private GroupControl _gcOptions;
        private TableLayoutPanel _tpOptions;
        private LabelControl _lbOPCPalette;
        private CheckEdit ceOpenOPCPaletteOnStartup;
        private LabelControl _lbOpenOPCPaletteOnStartup;
        private LabelControl lbOPCs;
        private CheckEdit ceOPCActivate;
        private LabelControl lbOPCActivate;
        private LabelControl lbDialogs;
        private CheckEdit chkNoDialogIfMergingOneSegment;
        private LabelControl lbNoDialogIfMergingOneSegment;
        private CheckEdit chkNoDialogIfMergingMultipleSegments;
        private LabelControl lbNoDialogIfMergingMultipleSegments;
        private CheckEdit chkMergeAllWhenConnecting;
        private LabelControl lbMergeAllWhenConnecting;
        private CheckEdit chkNoDialogWhenDisconnecting;
        private LabelControl lbNoDialogWhenDisconnecting;
        private CheckEdit chkKeepLineGroupWhenDisconnecting;
        private LabelControl lbKeepLineGroupWhenDisconnecting;
        private LabelControl lbP3DSettings;
        private CheckEdit chkExecuteSynchStylesOnDisconnect;
        private LabelControl lbExecuteSynchStylesOnDisconnect;
        private CheckEdit chkExecuteSynchStylesOnDrawingOpen;
        private LabelControl lbExecuteSynchStylesOnDrawingOpen;
        private CheckEdit chkNoDialogForAttributeFlow;
        private LabelControl lbNoDialogForAttributeFlow;
        /// <summary>
        /// Its SelectedIndex is stored as OpcSettings.DisconnectDialogOption; the three items give
        /// indices 0 to 2.
        /// </summary>
        private ComboBoxEdit cmbDisconnectDialogOptions;
        /// <summary>
        /// Its SelectedIndex is stored as the attribute-flow dialog result; three items, indices 0
        /// to 2.
        /// </summary>
        private ComboBoxEdit cmbAttributeFlowDialogResult;
        private CheckEdit chkNoDialogForStoredTasksExecution;
        private LabelControl lbNoDialogForStoredTasksExecution;
        /// <summary>
        /// Its SelectedIndex is stored as the stored-tasks dialog result; it has only two items,
        /// indices 0 and 1.
        /// </summary>
        private ComboBoxEdit cmbStoredTasksExecutionDialogResult;

        internal static bool? IsOPCActive { get; set; }

        private OPCSettings _opcSettings;
        /// <summary>
        /// Cached on first read, so this page keeps the same object even if
        /// SettingsManager.Instance.OPCSettings is replaced later.
        /// </summary>
        public OPCSettings OpcSettings
        {
            get
            {
                if (_opcSettings == null)
                {
                    _opcSettings = SettingsManager.Instance.OPCSettings;
                }
                return _opcSettings;
            }
        }

        private PSDSharedSettings _psdSharedSettings;
        /// <summary>
        /// The first read subscribes to PSDModule.SettingsSaved and caches the object. Because the
        /// subscription only happens when the cache is empty, and the handler unsubscribes as it
        /// empties it, at most one subscription is live at a time.
        /// </summary>
        public PSDSharedSettings PSDSharedSettings
        {
            get
            {
                if (_psdSharedSettings == null)
                {
                    PSDModule.SettingsSaved += OnPsdSettingsSaved;
                    _psdSharedSettings = SettingsManager.Instance.PSDSharedSettings;
                }
                return _psdSharedSettings;
            }
        }

        /// <summary>
        /// Clears both this cache and the manager's copy, so the next PSDSharedSettings read
        /// fetches the object again and subscribes again.
        /// </summary>
        private void OnPsdSettingsSaved(object sender, EventArgs e)
        {
            PSDModule.SettingsSaved -= OnPsdSettingsSaved;
            _psdSharedSettings = null;
            SettingsManager.Instance.PSDSharedSettings = null;
        }

        private OPCManagerSettings _opcManagerSettings;
	    /// <summary>
	    /// A null result is not cached, so while PETSettings or its OPCManagerSettings is null
	    /// every read asks the setup form again.
	    /// </summary>
	    public OPCManagerSettings OPCManagerSettings
	    {
	        get
	        {
	            if (_opcManagerSettings == null)
	            {
	                _opcManagerSettings = _plantProjectSetup.PETSettings?.OPCManagerSettings;
	            }
	            return _opcManagerSettings;
	        }
	    }

        /// <summary>
        /// Order matters here. _isInit suppresses the change handlers while controls are filled.
        /// UpdateData must run before anything reads HasChanges, because HasChanges goes through
        /// _dataNode. UpdateDependentControlsAndHasChanges runs only after _isInit is cleared, so
        /// the dependent enabling and the change flag are computed once from the loaded values.
        /// </summary>
        public PlantProjectSetupOPCGeneral(PlantProjectSetup plantProjectSetup)
        {
	        _isInit = true;

	        // Removing before adding leaves exactly one subscription of this handler on the static
	        // language event.
	        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
	        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            // The keep-line-group row is hidden, and cmbDisconnectDialogOptions sits in the same
            // cell (column 2, row 9). This checkbox is neither saved nor compared for changes.
            lbKeepLineGroupWhenDisconnecting.Visible = false;
            chkKeepLineGroupWhenDisconnecting.Visible = false;

		    // Built after InitializeComponent because the keys and values are the control
		    // instances created there.
		    _bindLabelWithCheckBox = new Dictionary<LabelControl, CheckEdit>
		    {
			    { lbExecuteSynchStylesOnDisconnect, chkExecuteSynchStylesOnDisconnect },
			    { lbExecuteSynchStylesOnDrawingOpen, chkExecuteSynchStylesOnDrawingOpen },
			    { lbNoDialogForStoredTasksExecution, chkNoDialogForStoredTasksExecution  },
			    { lbNoDialogForAttributeFlow, chkNoDialogForAttributeFlow  },
			    { lbKeepLineGroupWhenDisconnecting, chkKeepLineGroupWhenDisconnecting },
			    { lbNoDialogWhenDisconnecting, chkNoDialogWhenDisconnecting },
			    { lbMergeAllWhenConnecting, chkMergeAllWhenConnecting },
			    { lbNoDialogIfMergingMultipleSegments, chkNoDialogIfMergingMultipleSegments },
			    { lbNoDialogIfMergingOneSegment, chkNoDialogIfMergingOneSegment },
			    { _lbOpenOPCPaletteOnStartup, ceOpenOPCPaletteOnStartup },
				{ lbOPCActivate, ceOPCActivate }
		    };

            // Must be assigned before UpdateData and the OPCManagerSettings getter, which both
            // dereference it.
            _plantProjectSetup = plantProjectSetup;

            // Replaces the designer caption so the borderless page shows no title.
            Text = string.Empty;

            _plantProject = LoadPlantProject();

            UpdateData();
            Localize();
            UpdateUIWithDomainData();

	        _isInit = false;

            // The editors were just filled from the same settings objects. As long as each stored
            // combo index is a valid item, every comparison is equal and the node's change flag is
            // set to false with a notification to the parent.
            UpdateDependentControlsAndHasChanges();

	        // Locked projects show the values read-only. LockUI runs after
	        // UpdateDependentControlsAndHasChanges because that re-enables dependent controls.
	        if(plantProjectSetup.LockedMode)
            {
                LockUI();
            }
        }

        /// <summary>
        /// Disables all fourteen editors and leaves the labels and headings enabled.
        /// </summary>
        private void LockUI()
        {
            ceOPCActivate.Enabled = false;
            ceOpenOPCPaletteOnStartup.Enabled = false;
            chkNoDialogIfMergingOneSegment.Enabled = false;
            chkNoDialogIfMergingMultipleSegments.Enabled = false;
            chkMergeAllWhenConnecting.Enabled = false;
            chkNoDialogWhenDisconnecting.Enabled = false;
            chkKeepLineGroupWhenDisconnecting.Enabled = false;
            cmbDisconnectDialogOptions.Enabled = false;
            chkNoDialogForAttributeFlow.Enabled = false;
            cmbAttributeFlowDialogResult.Enabled = false;
            chkNoDialogForStoredTasksExecution.Enabled = false;
            cmbStoredTasksExecutionDialogResult.Enabled = false;
            chkExecuteSynchStylesOnDrawingOpen.Enabled = false;
            chkExecuteSynchStylesOnDisconnect.Enabled = false;
        }

        /// <summary>
        /// Writes the page back when the tree node is saved. When OPCManagerSettings is null only
        /// the activate and palette values are skipped; the OPC and PSD values are still written.
        /// </summary>
        private void OnDataNodeOnSaved(object sender, EventArgs e)
        {
            if (OPCManagerSettings != null)
            {
                OPCManagerSettings.Enabled = ceOPCActivate.Checked;
                OPCManagerSettings.ShowOPCPaletteOnStartup = ceOpenOPCPaletteOnStartup.Checked;
                // Writes the cached object back, so PETSettings holds this page's instance even if
                // its property was replaced since the first read.
                _plantProjectSetup.PETSettings.OPCManagerSettings = OPCManagerSettings;
                _plantProjectSetup.PETSettings?.Save(false, false);
            }

            OpcSettings.NoDialogIfMergingOneSegment = chkNoDialogIfMergingOneSegment.Checked;
            OpcSettings.NoDialogIfMergingMultipleSegments = chkNoDialogIfMergingMultipleSegments.Checked;
            OpcSettings.MergeAllWhenConnecting = chkMergeAllWhenConnecting.Checked;
            OpcSettings.NoDialogWhenDisconnecting = chkNoDialogWhenDisconnecting.Checked;
		    // With nothing selected, the first option is selected and stored. Setting
		    // SelectedIndex fires OnSelectedIndexChanged, which may mark a change, but the flag is
		    // cleared again at the end of this method.
		    if (cmbDisconnectDialogOptions.SelectedIndex == -1)
		    {
			    cmbDisconnectDialogOptions.SelectedIndex = 0;
		    }
            OpcSettings.DisconnectDialogOption = cmbDisconnectDialogOptions.SelectedIndex;
            OpcSettings.ExecuteSynchStylesOnDrawingOpen = chkExecuteSynchStylesOnDrawingOpen.Checked;
            OpcSettings.ExecuteSynchStylesOnDisconnect = chkExecuteSynchStylesOnDisconnect.Checked;

            // OPC values are saved before the PSD values are written.
            OpcSettings.Save(false);

            PSDSharedSettings.Preferences.AttributeFlowDialog.NoDialogWhenPropagatingAttributeFlow = chkNoDialogForAttributeFlow.Checked;
            // Unlike the disconnect combo, these two indices are copied as they are, so -1 is
            // stored when nothing is selected.
            PSDSharedSettings.Preferences.AttributeFlowDialog.AttributeFlowDialogResult = cmbAttributeFlowDialogResult.SelectedIndex;
            PSDSharedSettings.Preferences.StoredTasksExecution.NoDialogWhenExecutingStoredTasks = chkNoDialogForStoredTasksExecution.Checked;
            PSDSharedSettings.Preferences.StoredTasksExecution.StoredTasksExecutionDialogResult = cmbStoredTasksExecutionDialogResult.SelectedIndex;
            PSDSharedSettings.Save(true);

            // Uses the Enabled value just copied from ceOPCActivate. When OPCManagerSettings is
            // null, the null-conditional gives null, which is not true, so no mappings are added.
            if (OPCManagerSettings?.Enabled == true)
            {
                PlantProjectSetupOPCMappings.AddDefaultMappings(OpcSettings, _plantProject);
            }

            // The setter clears the node flag and sends the new state to the parent.
            HasChanges = false;
        }

		/// <summary>
		/// Resolves the directory from PlantProjectSetupOPCMappings.GetDirectory against the folder
		/// of this assembly. It then opens the current Plant project file with that directory.
		/// </summary>
		private PlantProject_ LoadPlantProject()
		{
			string relativeDirectory = PlantProjectSetupOPCMappings.GetDirectory();
            // GetDirectoryName can return null, for example for a root path; the empty fallback
            // makes Combine use the directory from GetDirectory on its own.
            string absoluteDirectoryBasedOnExecutingPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetAssembly(GetType()).Location) ?? string.Empty, relativeDirectory);

            return new PlantProject_(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.FileName,
			    absoluteDirectoryBasedOnExecutingPath, new SignIn(), true, true);
		}

        /// <summary>
        /// Runs while _isInit is true, so none of these assignments trigger change tracking. A null
        /// OPCManagerSettings leaves the activate and palette boxes as the designer built them.
        /// </summary>
        private void UpdateUIWithDomainData()
        {
            if (OPCManagerSettings != null)
            {
                ceOPCActivate.Checked = OPCManagerSettings.Enabled;
                ceOpenOPCPaletteOnStartup.Checked = OPCManagerSettings.ShowOPCPaletteOnStartup;
            }

            chkNoDialogIfMergingOneSegment.Checked = OpcSettings.NoDialogIfMergingOneSegment;
            chkNoDialogIfMergingMultipleSegments.Checked = OpcSettings.NoDialogIfMergingMultipleSegments;
            chkMergeAllWhenConnecting.Checked = OpcSettings.MergeAllWhenConnecting;
            chkNoDialogWhenDisconnecting.Checked = OpcSettings.NoDialogWhenDisconnecting;
		    // A stored -1 is turned into 0 here and written back to the settings object, so later
		    // comparisons in UpdateDependentControlsAndHasChanges see the same 0 that the combo
		    // shows.
		    if (OpcSettings.DisconnectDialogOption == -1)
		    {
			    OpcSettings.DisconnectDialogOption = 0;
		    }
            cmbDisconnectDialogOptions.SelectedIndex = OpcSettings.DisconnectDialogOption;
            chkExecuteSynchStylesOnDrawingOpen.Checked = OpcSettings.ExecuteSynchStylesOnDrawingOpen;
            chkExecuteSynchStylesOnDisconnect.Checked = OpcSettings.ExecuteSynchStylesOnDisconnect;
            chkNoDialogForAttributeFlow.Checked = PSDSharedSettings.Preferences.AttributeFlowDialog.NoDialogWhenPropagatingAttributeFlow;
            // The stored integer becomes the combo index directly, so the stored value must fall
            // within the item count (0 to 2 here, 0 to 1 for stored tasks).
            cmbAttributeFlowDialogResult.SelectedIndex = PSDSharedSettings.Preferences.AttributeFlowDialog.AttributeFlowDialogResult;
            chkNoDialogForStoredTasksExecution.Checked = PSDSharedSettings.Preferences.StoredTasksExecution.NoDialogWhenExecutingStoredTasks;
            cmbStoredTasksExecutionDialogResult.SelectedIndex = PSDSharedSettings.Preferences.StoredTasksExecution.StoredTasksExecutionDialogResult;
        }

        /// <summary>
        /// Hidden from designer serialization, so the designer never writes this runtime flag into
        /// InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            // Reads through _dataNode, so it needs UpdateData to have found a
            // DataNodeOffPageConnectorsGeneral.
            get => _dataNode.GetIsChanged();
            set
            {
                _dataNode.SetIsChanged(value);
                // Every assignment notifies the parent, even when the value is unchanged.
                RaiseNotifyHasChangesEvent();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasErrors
        {
            get => _dataNode.GetHasError();
            set
            {
                _dataNode.SetHasError(value);
                // Notifies with both flags, so the parent always gets the current change and error
                // state together.
                RaiseNotifyHasChangesEvent();
            }
        }

        /// <summary>
        /// Returns true and keeps no state.
        /// </summary>
        public bool StoreLastSelections()
        {
            return true;
        }

        public bool UpdateData()
        {
            // The as-cast yields null for any other node type; the method then returns true
            // without hooking Saved.
            _dataNode = _plantProjectSetup.CurrentTreeDataNode as DataNodeOffPageConnectorsGeneral;
            if (_dataNode == null)
            {
                return true;
            }

	        // Removing before adding keeps repeated calls for the same node from stacking
	        // duplicate Saved handlers.
	        _dataNode.Saved -= OnDataNodeOnSaved;
	        _dataNode.Saved += OnDataNodeOnSaved;

            return true;
        }

        public void RaiseNotifyHasChangesEvent()
        {
            // Reads both flags through _dataNode at call time and passes this page as the sender.
            _plantProjectSetup.RaiseNotifyHasChangesEvent(this, HasChanges, HasErrors);
        }

        /// <summary>
        /// Overwrites the designer texts with resource strings. The combo items are replaced by
        /// index, so each combo must already hold that many items: three for disconnect and
        /// attribute flow, two for stored tasks. The attribute-flow and stored-tasks combos share
        /// their first two strings.
        /// </summary>
        private void Localize()
        {
            _gcOptions.Text = PlantToolsResources.OPC_General_Options;
            lbOPCs.Text = PlantToolsResources.OPC_General_OffPageConnectors;
            _lbOPCPalette.Text = PlantToolsResources.OPC_General_OffPageConnectorPalette;
            lbDialogs.Text = PlantToolsResources.OPC_General_Dialogs;
            lbNoDialogIfMergingOneSegment.Text = PlantToolsResources.OPC_General_NoDialogIfMergingOneSegment;
            lbNoDialogIfMergingMultipleSegments.Text = PlantToolsResources.OPC_General_NoDialogIfMergingMultipleSegments;
            lbMergeAllWhenConnecting.Text = PlantToolsResources.OPC_General_MergeAllWhenConnecting;
            lbNoDialogWhenDisconnecting.Text = PlantToolsResources.OPC_General_NoDialogWhenDisconnecting;
            lbKeepLineGroupWhenDisconnecting.Text = PlantToolsResources.OPC_General_KeepLineGroupWhenDisconnecting;
            lbExecuteSynchStylesOnDrawingOpen.Text = PlantToolsResources.OPC_General_ExecuteSynchStyles;
            lbExecuteSynchStylesOnDisconnect.Text = PlantToolsResources.OPC_General_ExecuteSynchStyles_OnDisconnect;
            lbP3DSettings.Text = PlantToolsResources.OPC_General_P3DSettings;
			lbOPCActivate.Text = PlantToolsResources.OPC_General_Activate;
            _lbOpenOPCPaletteOnStartup.Text = PlantToolsResources.OPC_General_OpenOnStartup;
            lbNoDialogForAttributeFlow.Text = PlantToolsResources.AttributeFlow_DoNotShowDialog_AttributeFlow;
            lbNoDialogForStoredTasksExecution.Text = PlantToolsResources.AttributeFlow_DoNotShowDialog_StoredTasks;
            cmbAttributeFlowDialogResult.Properties.Items[0] = PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons0_line0;
            cmbAttributeFlowDialogResult.Properties.Items[1] = PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons1_line0;
            cmbAttributeFlowDialogResult.Properties.Items[2] = PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons2_line0;
            cmbDisconnectDialogOptions.Properties.Items[0] = PlantToolsResources.OPCManager_DisconnectDialog_Option0;
            cmbDisconnectDialogOptions.Properties.Items[1] = PlantToolsResources.OPCManager_DisconnectDialog_Option1;
            cmbDisconnectDialogOptions.Properties.Items[2] = PlantToolsResources.OPCManager_DisconnectDialog_Option2;
            cmbStoredTasksExecutionDialogResult.Properties.Items[0] = PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons0_line0;
            cmbStoredTasksExecutionDialogResult.Properties.Items[1] = PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons1_line0;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Only refreshes the texts; selections and change state are untouched.
            Localize();
        }

		private void OnCheckedChanged(object sender, EventArgs e)
		{
			// Same guard as OnSelectedIndexChanged; both handlers funnel into one recompute.
			if (_isInit)
			{
				return;
			}

			UpdateDependentControlsAndHasChanges();
		}

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isInit)
            {
                return;
            }

            UpdateDependentControlsAndHasChanges();
        }

        /// <summary>
        /// Enables each dependent control only while its parent "no dialog" box is checked, then
        /// compares every control with the stored settings and pushes the result into HasChanges.
        /// </summary>
        private void UpdateDependentControlsAndHasChanges()
		{
		    // The child values are kept when disabled and are still compared and saved. For
		    // example, unchecking "no dialog when disconnecting" greys out the option combo but
		    // leaves its index in place.
		    chkMergeAllWhenConnecting.Enabled = chkNoDialogIfMergingMultipleSegments.Checked;
		    lbMergeAllWhenConnecting.Enabled = chkNoDialogIfMergingMultipleSegments.Checked;
		    chkKeepLineGroupWhenDisconnecting.Enabled = chkNoDialogWhenDisconnecting.Checked;
		    lbKeepLineGroupWhenDisconnecting.Enabled = chkNoDialogWhenDisconnecting.Checked;
		    cmbDisconnectDialogOptions.Enabled = chkNoDialogWhenDisconnecting.Checked;
		    cmbAttributeFlowDialogResult.Enabled = chkNoDialogForAttributeFlow.Checked;
		    cmbStoredTasksExecutionDialogResult.Enabled = chkNoDialogForStoredTasksExecution.Checked;

		    bool hasChanges = false;

		    // Without manager settings, the activate and palette boxes are not compared, so
		    // toggling them never marks the page as changed.
		    if (OPCManagerSettings != null)
		    {
		        hasChanges = OPCManagerSettings.Enabled != ceOPCActivate.Checked || OPCManagerSettings.ShowOPCPaletteOnStartup != ceOpenOPCPaletteOnStartup.Checked;
		    }

			// The second group is only checked when the first found no difference.
			if (!hasChanges)
		    {
			    // The comparison is against the stored values, not the previous editor state. For
			    // example, checking a box stored as false gives true, and unchecking it again
			    // gives false, so reverting an edit clears the flag.
			    hasChanges = chkNoDialogIfMergingOneSegment.Checked != OpcSettings.NoDialogIfMergingOneSegment ||
			                 chkNoDialogIfMergingMultipleSegments.Checked != OpcSettings.NoDialogIfMergingMultipleSegments ||
			                 chkMergeAllWhenConnecting.Checked != OpcSettings.MergeAllWhenConnecting ||
			                 chkNoDialogWhenDisconnecting.Checked != OpcSettings.NoDialogWhenDisconnecting ||
			                 cmbDisconnectDialogOptions.SelectedIndex != OpcSettings.DisconnectDialogOption	||
                             chkNoDialogForAttributeFlow.Checked != PSDSharedSettings.Preferences.AttributeFlowDialog.NoDialogWhenPropagatingAttributeFlow ||
                             cmbAttributeFlowDialogResult.SelectedIndex != PSDSharedSettings.Preferences.AttributeFlowDialog.AttributeFlowDialogResult ||
                             chkNoDialogForStoredTasksExecution.Checked != PSDSharedSettings.Preferences.StoredTasksExecution.NoDialogWhenExecutingStoredTasks ||
                             cmbStoredTasksExecutionDialogResult.SelectedIndex != PSDSharedSettings.Preferences.StoredTasksExecution.StoredTasksExecutionDialogResult ||
                             chkExecuteSynchStylesOnDrawingOpen.Checked != OpcSettings.ExecuteSynchStylesOnDrawingOpen ||
			                 chkExecuteSynchStylesOnDisconnect.Checked != OpcSettings.ExecuteSynchStylesOnDisconnect;
            }

		    // Going through the setter updates the node and notifies the parent on every
		    // recompute.
		    HasChanges = hasChanges;

		    // Reapplied after each recompute because the lines above may have re-enabled dependent
		    // editors.
		    if (_plantProjectSetup.LockedMode)
		    {
			    LockUI();
		    }
		}

	    /// <summary>
	    /// Toggling Checked fires the checkbox's own CheckedChanged, so a label click goes through
	    /// the same change tracking as a direct click.
	    /// </summary>
	    private void OnLabel_Click(object sender, EventArgs e)
	    {
		    LabelControl label = sender as LabelControl;

		    // Only labels present in the map react; the section headings have no Click handler.
		    if (_bindLabelWithCheckBox != null && _bindLabelWithCheckBox.ContainsKey(label))
		    {
			    CheckEdit checkBox = _bindLabelWithCheckBox[label];
			    checkBox.Checked = !checkBox.Checked;
		    }
	    }

        /// <summary>
        /// Only the components container is disposed here; the controls in Controls are left to
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a five-column, eighteen-row table. Column 0 (20 px) holds the bold section
        /// headings, which span four columns. Column 1 (30 px) holds the top-level checkboxes, and
        /// nested options start one column further right. The last column takes the remaining
        /// width. The event handlers are wired here, and the designer texts are later replaced by
        /// Localize.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip paletteSuperToolTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem paletteToolTipItem = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip activateSuperToolTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem activateToolTipItem = new DevExpress.Utils.ToolTipItem();
            _gcOptions = new GroupControl();
            _tpOptions = new TableLayoutPanel();
            chkNoDialogForAttributeFlow = new CheckEdit();
            lbDialogs = new LabelControl();
            _lbOPCPalette = new LabelControl();
            ceOpenOPCPaletteOnStartup = new CheckEdit();
            _lbOpenOPCPaletteOnStartup = new LabelControl();
            lbOPCs = new LabelControl();
            ceOPCActivate = new CheckEdit();
            lbOPCActivate = new LabelControl();
            chkNoDialogIfMergingOneSegment = new CheckEdit();
            lbNoDialogIfMergingOneSegment = new LabelControl();
            chkNoDialogIfMergingMultipleSegments = new CheckEdit();
            lbNoDialogIfMergingMultipleSegments = new LabelControl();
            chkMergeAllWhenConnecting = new CheckEdit();
            lbMergeAllWhenConnecting = new LabelControl();
            chkNoDialogWhenDisconnecting = new CheckEdit();
            lbNoDialogWhenDisconnecting = new LabelControl();
            chkKeepLineGroupWhenDisconnecting = new CheckEdit();
            lbKeepLineGroupWhenDisconnecting = new LabelControl();
            lbP3DSettings = new LabelControl();
            chkExecuteSynchStylesOnDisconnect = new CheckEdit();
            lbExecuteSynchStylesOnDisconnect = new LabelControl();
            chkExecuteSynchStylesOnDrawingOpen = new CheckEdit();
            lbExecuteSynchStylesOnDrawingOpen = new LabelControl();
            lbNoDialogForAttributeFlow = new LabelControl();
            cmbDisconnectDialogOptions = new ComboBoxEdit();
            cmbAttributeFlowDialogResult = new ComboBoxEdit();
            chkNoDialogForStoredTasksExecution = new CheckEdit();
            lbNoDialogForStoredTasksExecution = new LabelControl();
            cmbStoredTasksExecutionDialogResult = new ComboBoxEdit();
            ((ISupportInitialize)_gcOptions).BeginInit();
            _gcOptions.SuspendLayout();
            _tpOptions.SuspendLayout();
            ((ISupportInitialize)chkNoDialogForAttributeFlow.Properties).BeginInit();
            ((ISupportInitialize)ceOpenOPCPaletteOnStartup.Properties).BeginInit();
            ((ISupportInitialize)ceOPCActivate.Properties).BeginInit();
            ((ISupportInitialize)chkNoDialogIfMergingOneSegment.Properties).BeginInit();
            ((ISupportInitialize)chkNoDialogIfMergingMultipleSegments.Properties).BeginInit();
            ((ISupportInitialize)chkMergeAllWhenConnecting.Properties).BeginInit();
            ((ISupportInitialize)chkNoDialogWhenDisconnecting.Properties).BeginInit();
            ((ISupportInitialize)chkKeepLineGroupWhenDisconnecting.Properties).BeginInit();
            ((ISupportInitialize)chkExecuteSynchStylesOnDisconnect.Properties).BeginInit();
            ((ISupportInitialize)chkExecuteSynchStylesOnDrawingOpen.Properties).BeginInit();
            ((ISupportInitialize)cmbDisconnectDialogOptions.Properties).BeginInit();
            ((ISupportInitialize)cmbAttributeFlowDialogResult.Properties).BeginInit();
            ((ISupportInitialize)chkNoDialogForStoredTasksExecution.Properties).BeginInit();
            ((ISupportInitialize)cmbStoredTasksExecutionDialogResult.Properties).BeginInit();
            SuspendLayout();
            //
            // _gcOptions
            //
            _gcOptions.Controls.Add(_tpOptions);
            _gcOptions.Dock = DockStyle.Fill;
            _gcOptions.Location = new Point(10, 10);
            _gcOptions.Name = "_gcOptions";
            _gcOptions.Padding = new Padding(5);
            _gcOptions.Size = new Size(681, 456);
            _gcOptions.TabIndex = 1;
            _gcOptions.Text = "Options";
            //
            // _tpOptions
            //
            _tpOptions.ColumnCount = 5;
            _tpOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _tpOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            _tpOptions.ColumnStyles.Add(new ColumnStyle());
            _tpOptions.ColumnStyles.Add(new ColumnStyle());
            _tpOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tpOptions.Controls.Add(chkNoDialogForAttributeFlow, 1, 10);
            _tpOptions.Controls.Add(lbDialogs, 0, 4);
            _tpOptions.Controls.Add(_lbOPCPalette, 0, 2);
            _tpOptions.Controls.Add(ceOpenOPCPaletteOnStartup, 1, 3);
            _tpOptions.Controls.Add(_lbOpenOPCPaletteOnStartup, 2, 3);
            _tpOptions.Controls.Add(lbOPCs, 0, 0);
            _tpOptions.Controls.Add(ceOPCActivate, 1, 1);
            _tpOptions.Controls.Add(lbOPCActivate, 2, 1);
            _tpOptions.Controls.Add(chkNoDialogIfMergingOneSegment, 1, 5);
            _tpOptions.Controls.Add(lbNoDialogIfMergingOneSegment, 2, 5);
            _tpOptions.Controls.Add(chkNoDialogIfMergingMultipleSegments, 1, 6);
            _tpOptions.Controls.Add(lbNoDialogIfMergingMultipleSegments, 2, 6);
            _tpOptions.Controls.Add(chkMergeAllWhenConnecting, 2, 7);
            _tpOptions.Controls.Add(lbMergeAllWhenConnecting, 3, 7);
            _tpOptions.Controls.Add(chkNoDialogWhenDisconnecting, 1, 8);
            _tpOptions.Controls.Add(lbNoDialogWhenDisconnecting, 2, 8);
            _tpOptions.Controls.Add(chkKeepLineGroupWhenDisconnecting, 2, 9);
            _tpOptions.Controls.Add(lbKeepLineGroupWhenDisconnecting, 3, 9);
            _tpOptions.Controls.Add(lbP3DSettings, 0, 14);
            _tpOptions.Controls.Add(chkExecuteSynchStylesOnDisconnect, 1, 16);
            _tpOptions.Controls.Add(lbExecuteSynchStylesOnDisconnect, 2, 16);
            _tpOptions.Controls.Add(chkExecuteSynchStylesOnDrawingOpen, 1, 15);
            _tpOptions.Controls.Add(lbExecuteSynchStylesOnDrawingOpen, 2, 15);
            _tpOptions.Controls.Add(lbNoDialogForAttributeFlow, 2, 10);
            _tpOptions.Controls.Add(cmbDisconnectDialogOptions, 2, 9);
            _tpOptions.Controls.Add(cmbAttributeFlowDialogResult, 2, 11);
            _tpOptions.Controls.Add(chkNoDialogForStoredTasksExecution, 1, 12);
            _tpOptions.Controls.Add(lbNoDialogForStoredTasksExecution, 2, 12);
            _tpOptions.Controls.Add(cmbStoredTasksExecutionDialogResult, 2, 13);
            _tpOptions.Dock = DockStyle.Fill;
            _tpOptions.Location = new Point(7, 28);
            _tpOptions.Name = "_tpOptions";
            _tpOptions.RowCount = 18;
            for (int row = 0; row < 18; row++)
            {
                _tpOptions.RowStyles.Add(new RowStyle());
            }
            _tpOptions.Size = new Size(667, 421);
            _tpOptions.TabIndex = 0;
            //
            // chkNoDialogForAttributeFlow
            //
            chkNoDialogForAttributeFlow.Dock = DockStyle.Fill;
            chkNoDialogForAttributeFlow.Location = new Point(23, 242);
            chkNoDialogForAttributeFlow.Name = "chkNoDialogForAttributeFlow";
            chkNoDialogForAttributeFlow.Properties.Caption = "";
            chkNoDialogForAttributeFlow.Size = new Size(24, 20);
            chkNoDialogForAttributeFlow.TabIndex = 31;
            chkNoDialogForAttributeFlow.CheckedChanged += OnCheckedChanged;
            //
            // lbDialogs
            //
            lbDialogs.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            lbDialogs.Appearance.Options.UseFont = true;
            _tpOptions.SetColumnSpan(lbDialogs, 4);
            lbDialogs.Location = new Point(3, 93);
            lbDialogs.Name = "lbDialogs";
            lbDialogs.Size = new Size(41, 13);
            lbDialogs.TabIndex = 13;
            lbDialogs.Text = "Dialogs";
            //
            // _lbOPCPalette
            //
            _lbOPCPalette.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            _lbOPCPalette.Appearance.Options.UseFont = true;
            _tpOptions.SetColumnSpan(_lbOPCPalette, 4);
            _lbOPCPalette.Location = new Point(3, 48);
            _lbOPCPalette.Name = "_lbOPCPalette";
            _lbOPCPalette.Size = new Size(154, 13);
            _lbOPCPalette.TabIndex = 0;
            _lbOPCPalette.Text = "Off-Page Connector Palette";
            //
            // ceOpenOPCPaletteOnStartup
            //
            ceOpenOPCPaletteOnStartup.Dock = DockStyle.Fill;
            ceOpenOPCPaletteOnStartup.Location = new Point(23, 67);
            ceOpenOPCPaletteOnStartup.Name = "ceOpenOPCPaletteOnStartup";
            ceOpenOPCPaletteOnStartup.Properties.AutoWidth = true;
            ceOpenOPCPaletteOnStartup.Properties.Caption = "";
            ceOpenOPCPaletteOnStartup.Size = new Size(24, 20);
            paletteToolTipItem.Text = "Opens the Off-Page Connector Palette when Plant 3D is started and the Off-Page Connector feature is activated.";
            paletteSuperToolTip.Items.Add(paletteToolTipItem);
            ceOpenOPCPaletteOnStartup.SuperTip = paletteSuperToolTip;
            ceOpenOPCPaletteOnStartup.TabIndex = 2;
            ceOpenOPCPaletteOnStartup.CheckedChanged += OnCheckedChanged;
            //
            // _lbOpenOPCPaletteOnStartup
            //
            _tpOptions.SetColumnSpan(_lbOpenOPCPaletteOnStartup, 3);
            _lbOpenOPCPaletteOnStartup.Dock = DockStyle.Fill;
            _lbOpenOPCPaletteOnStartup.Location = new Point(53, 67);
            _lbOpenOPCPaletteOnStartup.Name = "_lbOpenOPCPaletteOnStartup";
            _lbOpenOPCPaletteOnStartup.Size = new Size(611, 20);
            _lbOpenOPCPaletteOnStartup.TabIndex = 8;
            _lbOpenOPCPaletteOnStartup.Text = "Open Off-Page Connector Palette on startup";
            _lbOpenOPCPaletteOnStartup.Click += OnLabel_Click;
            //
            // lbOPCs
            //
            lbOPCs.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            lbOPCs.Appearance.Options.UseFont = true;
            _tpOptions.SetColumnSpan(lbOPCs, 4);
            lbOPCs.Location = new Point(3, 3);
            lbOPCs.Name = "lbOPCs";
            lbOPCs.Size = new Size(116, 13);
            lbOPCs.TabIndex = 9;
            lbOPCs.Text = "Off-Page Connectors";
            //
            // ceOPCActivate
            //
            ceOPCActivate.Dock = DockStyle.Fill;
            ceOPCActivate.Location = new Point(23, 22);
            ceOPCActivate.Name = "ceOPCActivate";
            ceOPCActivate.Properties.AutoWidth = true;
            ceOPCActivate.Properties.Caption = "";
            ceOPCActivate.Size = new Size(24, 20);
            activateToolTipItem.Text = "Activates the PlantExpressTools Off-Page Connector feature. If disabled you still use the standard Off-Page Connector feature of Plant 3D.";
            activateSuperToolTip.Items.Add(activateToolTipItem);
            ceOPCActivate.SuperTip = activateSuperToolTip;
            ceOPCActivate.TabIndex = 10;
            ceOPCActivate.CheckedChanged += OnCheckedChanged;
            //
            // lbOPCActivate
            //
            _tpOptions.SetColumnSpan(lbOPCActivate, 3);
            lbOPCActivate.Dock = DockStyle.Fill;
            lbOPCActivate.Location = new Point(53, 22);
            lbOPCActivate.Name = "lbOPCActivate";
            lbOPCActivate.Size = new Size(611, 20);
            lbOPCActivate.TabIndex = 11;
            lbOPCActivate.Text = "Activate Off-Page Connectors";
            lbOPCActivate.Click += OnLabel_Click;
            //
            // chkNoDialogIfMergingOneSegment
            //
            chkNoDialogIfMergingOneSegment.Dock = DockStyle.Fill;
            chkNoDialogIfMergingOneSegment.Location = new Point(23, 112);
            chkNoDialogIfMergingOneSegment.Name = "chkNoDialogIfMergingOneSegment";
            chkNoDialogIfMergingOneSegment.Properties.Caption = "";
            chkNoDialogIfMergingOneSegment.Size = new Size(24, 20);
            chkNoDialogIfMergingOneSegment.TabIndex = 14;
            chkNoDialogIfMergingOneSegment.CheckedChanged += OnCheckedChanged;
            //
            // lbNoDialogIfMergingOneSegment
            //
            _tpOptions.SetColumnSpan(lbNoDialogIfMergingOneSegment, 3);
            lbNoDialogIfMergingOneSegment.Dock = DockStyle.Fill;
            lbNoDialogIfMergingOneSegment.Location = new Point(53, 112);
            lbNoDialogIfMergingOneSegment.Name = "lbNoDialogIfMergingOneSegment";
            lbNoDialogIfMergingOneSegment.Size = new Size(611, 20);
            lbNoDialogIfMergingOneSegment.TabIndex = 15;
            lbNoDialogIfMergingOneSegment.Text = "Do not show dialog when connecting OPCs, if only ONE line segment will be merged to the remaining line group";
            lbNoDialogIfMergingOneSegment.Click += OnLabel_Click;
            //
            // chkNoDialogIfMergingMultipleSegments
            //
            chkNoDialogIfMergingMultipleSegments.Dock = DockStyle.Fill;
            chkNoDialogIfMergingMultipleSegments.Location = new Point(23, 138);
            chkNoDialogIfMergingMultipleSegments.Name = "chkNoDialogIfMergingMultipleSegments";
            chkNoDialogIfMergingMultipleSegments.Properties.Caption = "";
            chkNoDialogIfMergingMultipleSegments.Size = new Size(24, 20);
            chkNoDialogIfMergingMultipleSegments.TabIndex = 16;
            chkNoDialogIfMergingMultipleSegments.CheckedChanged += OnCheckedChanged;
            //
            // lbNoDialogIfMergingMultipleSegments
            //
            _tpOptions.SetColumnSpan(lbNoDialogIfMergingMultipleSegments, 3);
            lbNoDialogIfMergingMultipleSegments.Dock = DockStyle.Fill;
            lbNoDialogIfMergingMultipleSegments.Location = new Point(53, 138);
            lbNoDialogIfMergingMultipleSegments.Name = "lbNoDialogIfMergingMultipleSegments";
            lbNoDialogIfMergingMultipleSegments.Size = new Size(611, 20);
            lbNoDialogIfMergingMultipleSegments.TabIndex = 17;
            lbNoDialogIfMergingMultipleSegments.Text = "Do not show dialog when connecting OPCs, if MULTIPLE line segments will be merged to the remaining line group";
            lbNoDialogIfMergingMultipleSegments.Click += OnLabel_Click;
            //
            // chkMergeAllWhenConnecting
            //
            chkMergeAllWhenConnecting.Dock = DockStyle.Fill;
            chkMergeAllWhenConnecting.Location = new Point(53, 164);
            chkMergeAllWhenConnecting.Name = "chkMergeAllWhenConnecting";
            chkMergeAllWhenConnecting.Properties.Caption = "";
            chkMergeAllWhenConnecting.Size = new Size(23, 20);
            chkMergeAllWhenConnecting.TabIndex = 18;
            chkMergeAllWhenConnecting.CheckedChanged += OnCheckedChanged;
            //
            // lbMergeAllWhenConnecting
            //
            _tpOptions.SetColumnSpan(lbMergeAllWhenConnecting, 2);
            lbMergeAllWhenConnecting.Dock = DockStyle.Fill;
            lbMergeAllWhenConnecting.Location = new Point(82, 164);
            lbMergeAllWhenConnecting.Name = "lbMergeAllWhenConnecting";
            lbMergeAllWhenConnecting.Size = new Size(582, 20);
            lbMergeAllWhenConnecting.TabIndex = 19;
            lbMergeAllWhenConnecting.Text = "Always merge ALL line segments when connecting";
            lbMergeAllWhenConnecting.Click += OnLabel_Click;
            //
            // chkNoDialogWhenDisconnecting
            //
            chkNoDialogWhenDisconnecting.Dock = DockStyle.Fill;
            chkNoDialogWhenDisconnecting.Location = new Point(23, 190);
            chkNoDialogWhenDisconnecting.Name = "chkNoDialogWhenDisconnecting";
            chkNoDialogWhenDisconnecting.Properties.Caption = "";
            chkNoDialogWhenDisconnecting.Size = new Size(24, 20);
            chkNoDialogWhenDisconnecting.TabIndex = 20;
            chkNoDialogWhenDisconnecting.CheckedChanged += OnCheckedChanged;
            //
            // lbNoDialogWhenDisconnecting
            //
            _tpOptions.SetColumnSpan(lbNoDialogWhenDisconnecting, 3);
            lbNoDialogWhenDisconnecting.Dock = DockStyle.Fill;
            lbNoDialogWhenDisconnecting.Location = new Point(53, 190);
            lbNoDialogWhenDisconnecting.Name = "lbNoDialogWhenDisconnecting";
            lbNoDialogWhenDisconnecting.Size = new Size(611, 20);
            lbNoDialogWhenDisconnecting.TabIndex = 21;
            lbNoDialogWhenDisconnecting.Text = "Do not show dialog when disconnecting OPCs";
            lbNoDialogWhenDisconnecting.Click += OnLabel_Click;
            //
            // chkKeepLineGroupWhenDisconnecting
            //
            chkKeepLineGroupWhenDisconnecting.Dock = DockStyle.Fill;
            chkKeepLineGroupWhenDisconnecting.Location = new Point(53, 216);
            chkKeepLineGroupWhenDisconnecting.Name = "chkKeepLineGroupWhenDisconnecting";
            chkKeepLineGroupWhenDisconnecting.Properties.Caption = "";
            chkKeepLineGroupWhenDisconnecting.Size = new Size(23, 20);
            chkKeepLineGroupWhenDisconnecting.TabIndex = 22;
            chkKeepLineGroupWhenDisconnecting.CheckedChanged += OnCheckedChanged;
            //
            // lbKeepLineGroupWhenDisconnecting
            //
            _tpOptions.SetColumnSpan(lbKeepLineGroupWhenDisconnecting, 2);
            lbKeepLineGroupWhenDisconnecting.Dock = DockStyle.Fill;
            lbKeepLineGroupWhenDisconnecting.Location = new Point(82, 216);
            lbKeepLineGroupWhenDisconnecting.Name = "lbKeepLineGroupWhenDisconnecting";
            lbKeepLineGroupWhenDisconnecting.Size = new Size(582, 20);
            lbKeepLineGroupWhenDisconnecting.TabIndex = 23;
            lbKeepLineGroupWhenDisconnecting.Text = "Keep the same Line Group when disconnecting";
            lbKeepLineGroupWhenDisconnecting.Click += OnLabel_Click;
            //
            // lbP3DSettings
            //
            lbP3DSettings.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            lbP3DSettings.Appearance.Options.UseFont = true;
            _tpOptions.SetColumnSpan(lbP3DSettings, 4);
            lbP3DSettings.Location = new Point(3, 346);
            lbP3DSettings.Name = "lbP3DSettings";
            lbP3DSettings.Size = new Size(150, 13);
            lbP3DSettings.TabIndex = 25;
            lbP3DSettings.Text = "AutoCAD Plant 3D Settings";
            //
            // chkExecuteSynchStylesOnDisconnect
            //
            chkExecuteSynchStylesOnDisconnect.Dock = DockStyle.Fill;
            chkExecuteSynchStylesOnDisconnect.Location = new Point(23, 391);
            chkExecuteSynchStylesOnDisconnect.Name = "chkExecuteSynchStylesOnDisconnect";
            chkExecuteSynchStylesOnDisconnect.Properties.Caption = "";
            chkExecuteSynchStylesOnDisconnect.Size = new Size(24, 20);
            chkExecuteSynchStylesOnDisconnect.TabIndex = 26;
            chkExecuteSynchStylesOnDisconnect.CheckedChanged += OnCheckedChanged;
            //
            // lbExecuteSynchStylesOnDisconnect
            //
            _tpOptions.SetColumnSpan(lbExecuteSynchStylesOnDisconnect, 3);
            lbExecuteSynchStylesOnDisconnect.Dock = DockStyle.Fill;
            lbExecuteSynchStylesOnDisconnect.Location = new Point(53, 391);
            lbExecuteSynchStylesOnDisconnect.Name = "lbExecuteSynchStylesOnDisconnect";
            lbExecuteSynchStylesOnDisconnect.Size = new Size(611, 20);
            lbExecuteSynchStylesOnDisconnect.TabIndex = 27;
            lbExecuteSynchStylesOnDisconnect.Text = "Execute SYNCHSTYLES when disconnecting Connectors and the drawing being open";
            lbExecuteSynchStylesOnDisconnect.Click += OnLabel_Click;
            //
            // chkExecuteSynchStylesOnDrawingOpen
            //
            chkExecuteSynchStylesOnDrawingOpen.Dock = DockStyle.Fill;
            chkExecuteSynchStylesOnDrawingOpen.Location = new Point(23, 365);
            chkExecuteSynchStylesOnDrawingOpen.Name = "chkExecuteSynchStylesOnDrawingOpen";
            chkExecuteSynchStylesOnDrawingOpen.Properties.Caption = "";
            chkExecuteSynchStylesOnDrawingOpen.Size = new Size(24, 20);
            chkExecuteSynchStylesOnDrawingOpen.TabIndex = 28;
            chkExecuteSynchStylesOnDrawingOpen.CheckedChanged += OnCheckedChanged;
            //
            // lbExecuteSynchStylesOnDrawingOpen
            //
            _tpOptions.SetColumnSpan(lbExecuteSynchStylesOnDrawingOpen, 3);
            lbExecuteSynchStylesOnDrawingOpen.Dock = DockStyle.Fill;
            lbExecuteSynchStylesOnDrawingOpen.Location = new Point(53, 365);
            lbExecuteSynchStylesOnDrawingOpen.Name = "lbExecuteSynchStylesOnDrawingOpen";
            lbExecuteSynchStylesOnDrawingOpen.Size = new Size(611, 20);
            lbExecuteSynchStylesOnDrawingOpen.TabIndex = 29;
            lbExecuteSynchStylesOnDrawingOpen.Text = "Execute SYNCHSTYLES when opening a drawing";
            lbExecuteSynchStylesOnDrawingOpen.Click += OnLabel_Click;
            //
            // lbNoDialogForAttributeFlow
            //
            _tpOptions.SetColumnSpan(lbNoDialogForAttributeFlow, 3);
            lbNoDialogForAttributeFlow.Dock = DockStyle.Fill;
            lbNoDialogForAttributeFlow.Location = new Point(53, 242);
            lbNoDialogForAttributeFlow.Name = "lbNoDialogForAttributeFlow";
            lbNoDialogForAttributeFlow.Size = new Size(611, 20);
            lbNoDialogForAttributeFlow.TabIndex = 32;
            lbNoDialogForAttributeFlow.Text = "Do not show dialog for AttributeFlow";
            lbNoDialogForAttributeFlow.Click += OnLabel_Click;
            //
            // cmbDisconnectDialogOptions
            //
            _tpOptions.SetColumnSpan(cmbDisconnectDialogOptions, 2);
            cmbDisconnectDialogOptions.Name = "cmbDisconnectDialogOptions";
            cmbDisconnectDialogOptions.Properties.AutoComplete = false;
            cmbDisconnectDialogOptions.Properties.Buttons.AddRange(new[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cmbDisconnectDialogOptions.Properties.DropDownRows = 3;
            cmbDisconnectDialogOptions.Properties.Items.AddRange(new object[]
            {
                "Create new Line Group for all disconnected Line Segments",
                "Create new Line Group for single disconnected Line Segment",
                "Keep the same Line Group"
            });
            cmbDisconnectDialogOptions.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbDisconnectDialogOptions.Size = new Size(298, 20);
            cmbDisconnectDialogOptions.TabIndex = 33;
            cmbDisconnectDialogOptions.SelectedIndexChanged += OnSelectedIndexChanged;
            //
            // cmbAttributeFlowDialogResult
            //
            _tpOptions.SetColumnSpan(cmbAttributeFlowDialogResult, 2);
            cmbAttributeFlowDialogResult.Location = new Point(53, 268);
            cmbAttributeFlowDialogResult.Name = "cmbAttributeFlowDialogResult";
            cmbAttributeFlowDialogResult.Properties.AutoComplete = false;
            cmbAttributeFlowDialogResult.Properties.Buttons.AddRange(new[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cmbAttributeFlowDialogResult.Properties.DropDownRows = 3;
            cmbAttributeFlowDialogResult.Properties.Items.AddRange(new object[]
            {
                "Open drawings and Propagate",
                "Open Drawings, Propagate and Close",
                "Do not propagate"
            });
            cmbAttributeFlowDialogResult.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbAttributeFlowDialogResult.Size = new Size(298, 20);
            cmbAttributeFlowDialogResult.TabIndex = 34;
            cmbAttributeFlowDialogResult.SelectedIndexChanged += OnSelectedIndexChanged;
            //
            // chkNoDialogForStoredTasksExecution
            //
            chkNoDialogForStoredTasksExecution.Location = new Point(23, 294);
            chkNoDialogForStoredTasksExecution.Name = "chkNoDialogForStoredTasksExecution";
            chkNoDialogForStoredTasksExecution.Properties.Caption = "";
            chkNoDialogForStoredTasksExecution.Size = new Size(24, 20);
            chkNoDialogForStoredTasksExecution.TabIndex = 35;
            chkNoDialogForStoredTasksExecution.CheckedChanged += OnCheckedChanged;
            //
            // lbNoDialogForStoredTasksExecution
            //
            _tpOptions.SetColumnSpan(lbNoDialogForStoredTasksExecution, 3);
            lbNoDialogForStoredTasksExecution.Dock = DockStyle.Fill;
            lbNoDialogForStoredTasksExecution.Location = new Point(53, 294);
            lbNoDialogForStoredTasksExecution.Name = "lbNoDialogForStoredTasksExecution";
            lbNoDialogForStoredTasksExecution.Size = new Size(611, 20);
            lbNoDialogForStoredTasksExecution.TabIndex = 36;
            lbNoDialogForStoredTasksExecution.Text = "Do not show dialog when executing stored tasks";
            lbNoDialogForStoredTasksExecution.Click += OnLabel_Click;
            //
            // cmbStoredTasksExecutionDialogResult
            //
            _tpOptions.SetColumnSpan(cmbStoredTasksExecutionDialogResult, 2);
            cmbStoredTasksExecutionDialogResult.Location = new Point(53, 320);
            cmbStoredTasksExecutionDialogResult.Name = "cmbStoredTasksExecutionDialogResult";
            cmbStoredTasksExecutionDialogResult.Properties.Buttons.AddRange(new[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cmbStoredTasksExecutionDialogResult.Properties.Items.AddRange(new object[]
            {
                "Open drawings and Propagate",
                "Open Drawings, Propagate and Close"
            });
            cmbStoredTasksExecutionDialogResult.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            cmbStoredTasksExecutionDialogResult.Size = new Size(298, 20);
            cmbStoredTasksExecutionDialogResult.TabIndex = 37;
            cmbStoredTasksExecutionDialogResult.SelectedIndexChanged += OnSelectedIndexChanged;
            //
            // PlantProjectSetupOPCGeneral
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(701, 476);
            Controls.Add(_gcOptions);
            FormBorderStyle = FormBorderStyle.None;
            Name = "PlantProjectSetupOPCGeneral";
            Padding = new Padding(10);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "PPS_PET_OPC_General";
            ((ISupportInitialize)_gcOptions).EndInit();
            _gcOptions.ResumeLayout(false);
            _tpOptions.ResumeLayout(false);
            _tpOptions.PerformLayout();
            ((ISupportInitialize)chkNoDialogForAttributeFlow.Properties).EndInit();
            ((ISupportInitialize)ceOpenOPCPaletteOnStartup.Properties).EndInit();
            ((ISupportInitialize)ceOPCActivate.Properties).EndInit();
            ((ISupportInitialize)chkNoDialogIfMergingOneSegment.Properties).EndInit();
            ((ISupportInitialize)chkNoDialogIfMergingMultipleSegments.Properties).EndInit();
            ((ISupportInitialize)chkMergeAllWhenConnecting.Properties).EndInit();
            ((ISupportInitialize)chkNoDialogWhenDisconnecting.Properties).EndInit();
            ((ISupportInitialize)chkKeepLineGroupWhenDisconnecting.Properties).EndInit();
            ((ISupportInitialize)chkExecuteSynchStylesOnDisconnect.Properties).EndInit();
            ((ISupportInitialize)chkExecuteSynchStylesOnDrawingOpen.Properties).EndInit();
            ((ISupportInitialize)cmbDisconnectDialogOptions.Properties).EndInit();
            ((ISupportInitialize)cmbAttributeFlowDialogResult.Properties).EndInit();
            ((ISupportInitialize)chkNoDialogForStoredTasksExecution.Properties).EndInit();
            ((ISupportInitialize)cmbStoredTasksExecutionDialogResult.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
