/*
 * Edits insertion rules for rule-based blocks against a rules folder, a folder of DWG files and
 * two Excel workbooks. Setting the rules path loads or creates the repository and fills the DWG,
 * template and project-file boxes. Each of those boxes has a change handler that loads its own
 * data, so one assignment runs the whole chain in order. The tree lists folders, drawings and the
 * rules attached to each drawing; selecting rules loads the detail editors, and editing those
 * writes back into every selected rule and recomputes HasChanges. When the host's data node raises
 * Saved, pending edits and paths are written to the repository, the repository is saved, and the
 * rules path goes into the shared settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FenroNor.AcPlant.Project;
using FenroNor.PlantExpressTools.InsertByRules;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils.Behaviors;
using DevExpress.Utils.Layout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraFilterEditor;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Controls
{
    /// <summary>
    /// Hosted as a borderless form inside the project setup tool; its change and error flags live
    /// on the host's tree data node, not on this control.
    /// </summary>
    public class SymbolInsertionRulesControl : XtraFormWithHelpButton
    {
        #region Data Members

        /// <summary>
        /// Null until a rules folder loads, and set back to null at the start of each rules-path
        /// change; most handlers return early while it is null.
        /// </summary>
        private RuleBasedBlocksRepository _rulesRepository;
        /// <summary>
        /// First worksheet of the configuration template: row 0 holds the header captions offered
        /// as field and value columns, and later rows hold the values used as filter fields.
        /// </summary>
        private DataTable _dataTableConfigurationsTemplate;
        /// <summary>
        /// First worksheet of the project creation file, laid out the same way: row 0 supplies the
        /// page property choices and later rows supply the page values.
        /// </summary>
        private DataTable _dataTableProjectCreation;
        /// <summary>
        /// Host control that supplies the current tree node, the tool settings with the saved rules
        /// path, the locked flag and change notification.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        /// <summary>
        /// Set by UpdateData from the host's current tree node through an "as" cast, so it is null
        /// when that node is another type; HasChanges and HasErrors read and write through it.
        /// </summary>
        private DataNodeSymbolInsertionRules _dataNode;

        private static ILog Log => LogHelper.Log();

        #endregion DataMembers

        #region Controls

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Image slots follow the key order set in InitializeComponent: 0 folder, 1 drawing, 2
        /// rule, the indices OnTreeView_GetStateImage returns.
        /// </summary>
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraLayout.LayoutControl layoutTreeEditor;
        private DevExpress.Utils.Layout.TablePanel tablePanel1;
        /// <summary>
        /// Holds three kinds of node: folders tagged "Folder", drawings tagged "Drawing", and rule
        /// nodes whose Tag is the RuleBasedBlock they show.
        /// </summary>
        private FenroNor.PlantExpressTools.InsertByRules.RulesTree treeListRulesTree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControl layoutRuleDetails;
        private DevExpress.XtraEditors.TextEdit textEditOffsetY;
        private DevExpress.XtraEditors.TextEdit textEditOffsetX;
        private DevExpress.XtraEditors.CheckEdit checkEditExplode;
        private DevExpress.XtraEditors.CheckEdit checkEditAllowEdit;
        private DevExpress.XtraEditors.TextEdit textEditName;
        private DevExpress.XtraFilterEditor.FilterEditorControl filterControlRulesEditor;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem itemName;
        private DevExpress.XtraLayout.LayoutControlItem itemAllowEdit;
        private DevExpress.XtraLayout.LayoutControlItem itemExplode;
        private DevExpress.XtraLayout.LayoutControlItem itemPriority;
        private DevExpress.XtraLayout.LayoutControlItem itemOffsetX;
        private DevExpress.XtraLayout.LayoutControlItem itemOffsetY;
        private DevExpress.XtraLayout.LayoutControlItem itemPages;
        private DevExpress.XtraLayout.LayoutControlItem itemRulesEditor;
        private DevExpress.XtraEditors.ButtonEdit buttonEditRulesPath;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlGroup groupRulesSetup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlGroup groupPaths;
        private DevExpress.XtraLayout.LayoutControlItem itemRulesPath;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRemove;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAdd;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCopy;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRefresh;
        private DevExpress.XtraEditors.ButtonEdit buttonEditConfigTemplate;
        private DevExpress.XtraEditors.ButtonEdit buttonEditDwgsPath;
        private DevExpress.XtraLayout.LayoutControlItem itemDwgsPath;
        private DevExpress.XtraLayout.LayoutControlItem itemConfigTemplate;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditValueCol;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditFieldCol;
        private DevExpress.XtraLayout.LayoutControlItem itemFieldCol;
        private DevExpress.XtraLayout.LayoutControlItem itemValueCol;
        /// <summary>
        /// Integer spinner limited to 1..100000 with an "n0" mask, so its text can carry group
        /// separators, which the parsing in this class accepts.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit spinEditPriority;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPageProperty;
        private DevExpress.XtraEditors.ButtonEdit buttonEditProjectCreationFile;
        private DevExpress.XtraLayout.LayoutControlItem itemProjectCreationFile;
        private DevExpress.XtraLayout.LayoutControlItem itemPageProperty;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPages;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDrawingProperty;
        private DevExpress.XtraLayout.LayoutControlItem itemDrawingProperty;
        /// <summary>
        /// Collects per-control errors; SetErrorText copies its overall HasErrors into the
        /// HasErrors property after each change.
        /// </summary>
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider;

        #endregion Controls

        #region Public Methods

        /// <summary>
        /// The order matters: controls exist only after InitializeComponent, _dataNode must be set
        /// before any handler touches HasChanges, and the saved rules path is assigned only after
        /// that so its load chain can run.
        /// </summary>
        public SymbolInsertionRulesControl(PlantProjectSetup plantProjectSetupControl)
        {
            // Removing before adding leaves exactly one registration of this instance's handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            _plantProjectSetupControl = plantProjectSetupControl;
            InitializeComponent();

            Text = string.Empty;
            // Must run before the rules path is set, because the handlers that chain runs read and
            // write HasChanges through _dataNode.
            UpdateData();

            Localize();

            var rulesFilePath = _plantProjectSetupControl.PETSettings?.RulesFilePath;
            if (!string.IsNullOrEmpty(rulesFilePath))
            {
                // Setting Text raises EditValueChanged, which runs OnRulesPath_Changed and through
                // it the DWG, template and project-file handlers. An empty or missing saved path
                // leaves every box blank and nothing loaded.
                buttonEditRulesPath.Text = rulesFilePath;
            }

            // Done last because the load chain re-enables controls; each path handler also
            // re-applies the lock in its finally block.
            if (plantProjectSetupControl.LockedMode)
            {
                LockUI();
            }
        }

        #endregion Public Methods

        #region Properties (for Acad Plant Explorer)

        /// <summary>
        /// Kept on the data node; every assignment, even one that does not change the value, tells
        /// the host both flags.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            get => _dataNode.GetIsChanged();

            set
            {
                _dataNode.SetIsChanged(value);
                RaiseNotifyHasChangesEvent();
            }
        }

        /// <summary>
        /// Written by SetErrorText from the error provider's state and, like HasChanges, reported
        /// to the host on every assignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasErrors
        {
            get => _dataNode.GetHasError();
            set
            {
                _dataNode.SetHasError(value);
                RaiseNotifyHasChangesEvent();
            }
        }

        #endregion Properties (for Acad Plant Explorer)

        #region Methods (for Acad Plant Explorer)

        /// <summary>
        /// Nothing is kept between selections here; the method always reports success.
        /// </summary>
        public bool StoreLastSelections()
        {
            return true;
        }

        /// <summary>
        /// Re-reads the host's current node and moves the Saved subscription to it; the -=/+= pair
        /// keeps repeated calls from subscribing twice to the same node. Always returns true.
        /// </summary>
        public bool UpdateData()
        {
            _dataNode = _plantProjectSetupControl.CurrentTreeDataNode as DataNodeSymbolInsertionRules;
            if (_dataNode != null)
            {
                _dataNode.Saved -= OnDataNode_Saved;
                _dataNode.Saved += OnDataNode_Saved;
            }

            return true;
        }

        /// <summary>
        /// Passes this control with the current values of both flags read from the data node.
        /// </summary>
        public void RaiseNotifyHasChangesEvent()
        {
            _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, HasChanges, HasErrors);
        }

        #endregion Methods (for Acad Plant Explorer)

        /// <summary>
        /// Disables every editing control and button; the path handlers call it again after
        /// enabling controls, so locked mode wins over their changes.
        /// </summary>
        private void LockUI()
        {
            buttonEditRulesPath.Enabled = false;
            buttonEditDwgsPath.Enabled = false;
            buttonEditConfigTemplate.Enabled = false;
            comboBoxEditFieldCol.Enabled = false;
            comboBoxEditValueCol.Enabled = false;
            buttonEditProjectCreationFile.Enabled = false;
            comboBoxEditPageProperty.Enabled = false;
            comboBoxEditDrawingProperty.Enabled = false;
            treeListRulesTree.Enabled = false;
            simpleButtonRefresh.Enabled = false;
            simpleButtonCopy.Enabled = false;
            simpleButtonAdd.Enabled = false;
            simpleButtonRemove.Enabled = false;
            textEditName.Enabled = false;
            filterControlRulesEditor.Enabled = false;
            checkEditAllowEdit.Enabled = false;
            spinEditPriority.Enabled = false;
            textEditOffsetX.Enabled = false;
            checkEditExplode.Enabled = false;
            comboBoxEditPages.Enabled = false;
            textEditOffsetY.Enabled = false;
        }

        #region Methods

        /// <summary>
        /// Pending editor values are first written into the selected rules, then the DWG path,
        /// template and column choices are copied from the boxes. The project file, page property
        /// and drawing property need no copy here because their handlers store them as soon as they
        /// change. After saving, the rules folder goes into the settings and the change flag is
        /// cleared. With no repository loaded nothing is saved and HasChanges is left as it was.
        /// </summary>
        private void OnDataNode_Saved(object sender, EventArgs e)
        {
            if (_rulesRepository == null)
            {
                return;
            }

            UpdateRules();

            // Read from the boxes rather than trusted from the repository, so typed text that
            // failed validation is still what gets saved.
            _rulesRepository.DwgPath = buttonEditDwgsPath.Text;
            _rulesRepository.ConfigurationTemplate = buttonEditConfigTemplate.Text;
            _rulesRepository.FieldColumn = comboBoxEditFieldCol.SelectedItem as string;
            _rulesRepository.ValueColumn = comboBoxEditValueCol.SelectedItem as string;

            _rulesRepository.Save();

            if (_plantProjectSetupControl.PETSettings != null)
            {
                _plantProjectSetupControl.PETSettings.RulesFilePath = buttonEditRulesPath.Text;
                _plantProjectSetupControl.PETSettings.Save(false, false);
            }

            HasChanges = false;
        }

        /// <summary>
        /// Everything that depends on the old rules folder is reset first, so a failed load leaves
        /// no tree, paths or enabled editors from the previous folder. Any exception, including a
        /// missing folder or a null repository, is shown on the rules path box.
        /// </summary>
        private void OnRulesPath_Changed(object sender, EventArgs e)
        {
            try
            {
                SetErrorText(buttonEditRulesPath, "");
                SetErrorText(buttonEditDwgsPath, "");
                SetErrorText(buttonEditConfigTemplate, "");
                SetErrorText(buttonEditProjectCreationFile, "");
                treeListRulesTree.Nodes.Clear();
                // Cleared before the dependent boxes are emptied, so their change handlers return
                // early instead of loading against the old repository.
                _rulesRepository = null;
                buttonEditDwgsPath.Text = "";
                buttonEditConfigTemplate.Text = "";
                buttonEditProjectCreationFile.Text = "";
                buttonEditDwgsPath.Enabled = false;
                buttonEditConfigTemplate.Enabled = false;
                buttonEditProjectCreationFile.Enabled = false;
                comboBoxEditFieldCol.Enabled = false;
                comboBoxEditValueCol.Enabled = false;
                layoutTreeEditor.Enabled = false;
                layoutRuleDetails.Enabled = false;
                simpleButtonRefresh.Enabled = false;
                comboBoxEditDrawingProperty.Enabled = false;

                var rulesFilePath = buttonEditRulesPath.Text;
                // The rules path must name an existing folder; the repository is read from or
                // created in that folder.
                if (!Directory.Exists(rulesFilePath))
                {
                    throw new FileNotFoundException();
                }

                _rulesRepository = RuleBasedBlocksRepository.LoadOrCreate(rulesFilePath);
                if (_rulesRepository == null)
                {
                    throw new InvalidOperationException(PlantToolsResources.RuleBasedBlocks_Errors_InvalidFile);
                }

                // Each assignment raises that box's change event, now with a repository present:
                // OnDwgsPath_Changed builds the tree, OnConfigTemplate_Changed fills the column
                // lists, and OnProjectCreationFileName_TextChanged fills the page property list.
                // An empty stored value raises no event because the box was just cleared to the
                // same text.
                buttonEditDwgsPath.Text = _rulesRepository.DwgPath;
                buttonEditConfigTemplate.Text = _rulesRepository.ConfigurationTemplate;
                buttonEditProjectCreationFile.Text = _rulesRepository.ProjectCreationFile;

                buttonEditDwgsPath.Enabled = true;
                buttonEditConfigTemplate.Enabled = true;
                buttonEditProjectCreationFile.Enabled = true;
                // Runs last and fills the drawing property list from the current plant project,
                // then selects the stored property.
                InitializeDrawingPropertiesComboBox();
            }
            catch (Exception ex)
            {
                SetErrorText(buttonEditRulesPath, ex.Message);
            }
            finally
            {
                // Applied in finally so locked mode holds whether the load succeeded or threw.
                if (_plantProjectSetupControl.LockedMode)
                {
                    LockUI();
                }
            }
        }

        /// <summary>
        /// The tree and rule editors are disabled and emptied first and re-enabled only after the
        /// folder exists and the tree is built, so a bad path leaves an empty, disabled tree with
        /// the error on the DWG box.
        /// </summary>
        private void OnDwgsPath_Changed(object sender, EventArgs e)
        {
            try
            {
                if (_rulesRepository == null)
                {
                    return;
                }

                SetErrorText(buttonEditDwgsPath, "");
                layoutTreeEditor.Enabled = false;
                layoutRuleDetails.Enabled = false;
                simpleButtonRefresh.Enabled = false;
                treeListRulesTree.Nodes.Clear();

                var dwgsPath = buttonEditDwgsPath.Text;
                if (!Directory.Exists(dwgsPath))
                {
                    throw new DirectoryNotFoundException();
                }

                _rulesRepository.DwgPath = dwgsPath;
                // Recomputed from the repository rather than set to true, so choosing the path
                // that is already stored leaves no pending change.
                HasChanges = _rulesRepository.HasChanges();

                InitializeTree();
                simpleButtonRefresh.Enabled = true;
                layoutTreeEditor.Enabled = true;
                layoutRuleDetails.Enabled = true;
            }
            catch (Exception ex)
            {
                SetErrorText(buttonEditDwgsPath, ex.Message);
            }
            finally
            {
                if (_plantProjectSetupControl.LockedMode)
                {
                    LockUI();
                }
            }
        }

        /// <summary>
        /// The column lists are cleared and disabled before the file is checked, so a missing or
        /// unreadable template leaves no stale column choices.
        /// </summary>
        private void OnConfigTemplate_Changed(object sender, EventArgs e)
        {
            try
            {
                if (_rulesRepository == null)
                {
                    return;
                }

                SetErrorText(buttonEditConfigTemplate, "");
                SetErrorText(comboBoxEditFieldCol, "");
                SetErrorText(comboBoxEditValueCol, "");
                comboBoxEditFieldCol.Enabled = false;
                comboBoxEditValueCol.Enabled = false;
                filterControlRulesEditor.Enabled = false;

                comboBoxEditFieldCol.Properties.Items.Clear();
                comboBoxEditValueCol.Properties.Items.Clear();
                var configTemplate = buttonEditConfigTemplate.Text;
                if (!File.Exists(configTemplate))
                {
                    throw new FileNotFoundException();
                }

                // A null or empty table is rejected by InitializeFieldAndValueComboBoxes with the
                // invalid-file message, which is caught below.
                _dataTableConfigurationsTemplate = LoadDataTable(configTemplate);
                _rulesRepository.ConfigurationTemplate = configTemplate;
                HasChanges = _rulesRepository.HasChanges();

                // Also selects the stored field and value columns, which raises their
                // SelectedValueChanged handlers; the field handler then builds the condition
                // editor's field list.
                InitializeFieldAndValueComboBoxes();
            }
            catch (Exception ex)
            {
                SetErrorText(buttonEditConfigTemplate, ex.Message);
            }
            finally
            {
                if (_plantProjectSetupControl.LockedMode)
                {
                    LockUI();
                }
            }
        }

        /// <summary>
        /// The choice is stored in the repository even when it is empty; an empty choice shows a
        /// not-selected error and leaves the condition editor's fields as they were.
        /// </summary>
        private void OnFieldColumnComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                SetErrorText(comboBoxEditFieldCol, "");
                var fieldColumn = comboBoxEditFieldCol.SelectedItem as string;
                _rulesRepository.FieldColumn = fieldColumn;
                HasChanges = _rulesRepository?.HasChanges() ?? false;

                if (string.IsNullOrEmpty(fieldColumn))
                {
                    SetErrorText(comboBoxEditFieldCol, PlantToolsResources
                                                                .RuleBasedBlocks_Errors_FieldColumnNotSelected);
                    return;
                }

                // Rebuilds the condition editor's fields from the distinct values under the chosen
                // header.
                InitializeRulesEditor(comboBoxEditFieldCol.SelectedItem as string);
            }
            catch (Exception ex)
            {
                SetErrorText(comboBoxEditFieldCol, ex.Message);
            }
        }

        /// <summary>
        /// Stored even when empty; an empty choice only shows an error, since nothing else here
        /// depends on the value column.
        /// </summary>
        private void OnValueColumnComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                SetErrorText(comboBoxEditValueCol, "");

                var valueColumn = comboBoxEditValueCol.SelectedItem as string;
                _rulesRepository.ValueColumn = valueColumn;
                HasChanges = _rulesRepository?.HasChanges() ?? false;

                if (string.IsNullOrEmpty(valueColumn))
                {
                    SetErrorText(comboBoxEditValueCol, PlantToolsResources
                                                                 .RuleBasedBlocks_Errors_ValueColumnNotSelected);
                }
            }
            catch (Exception ex)
            {
                SetErrorText(comboBoxEditValueCol, ex.Message);
            }
        }

        /// <summary>
        /// The path is stored in the repository before the file check, so a missing file still
        /// counts as a change and is saved with the rules. The workbook must have at least one row,
        /// because row 0 is read as the header.
        /// </summary>
        private void OnProjectCreationFileName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_rulesRepository == null)
                {
                    return;
                }

                SetErrorText(buttonEditProjectCreationFile, "");
                SetErrorText(comboBoxEditPageProperty, "");
                comboBoxEditPageProperty.Enabled = false;
                comboBoxEditPageProperty.Properties.Items.Clear();

                var projectCreationFile = buttonEditProjectCreationFile.Text;
                // Assigned on every keystroke because this box raises TextChanged, so partial
                // paths reach the repository and then fail the file check.
                _rulesRepository.ProjectCreationFile = projectCreationFile;
                HasChanges = _rulesRepository.HasChanges();

                if (!File.Exists(projectCreationFile))
                {
                    throw new InvalidOperationException(PlantToolsResources
                                                                 .RuleBasedBlocks_Errors_FileNotFound);
                }

                _dataTableProjectCreation = LoadDataTable(projectCreationFile);
                if (_dataTableProjectCreation == null || _dataTableProjectCreation.Rows.Count == 0)
                {
                    throw new InvalidOperationException(PlantToolsResources
                                                                 .RuleBasedBlocks_Errors_InvalidFile);
                }

                // Also selects the stored page property, which raises
                // OnPagePropertyComboBox_SelectedValueChanged and fills the page list.
                InitializePagePropertyComboBox();
            }
            catch (Exception ex)
            {
                SetErrorText(buttonEditProjectCreationFile, ex.Message);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one ORs into HasChanges, so it can set the flag but
        /// never clears one left by an earlier edit. A non-empty property rebuilds the page list
        /// and then refreshes the buttons and the rule details.
        /// </summary>
        private void OnPagePropertyComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            SetErrorText(comboBoxEditPageProperty, "");

            var pageProperty = comboBoxEditPageProperty.SelectedItem as string;
            _rulesRepository.PageProperty = pageProperty;
            HasChanges = HasChanges || _rulesRepository?.HasChanges() == true;

            if (string.IsNullOrEmpty(pageProperty))
            {
                SetErrorText(comboBoxEditPageProperty, PlantToolsResources.RuleBasedBlocks_Errors_DrawingIDPropertyNotSelected);
                return;
            }

            InitializePagesComboBox();
            SetActionButtonsAvailability();
            UpdateUI();
        }

        /// <summary>
        /// Any selection, including none, is stored as it is, with no error shown.
        /// </summary>
        private void OnDrawingPropertyComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            _rulesRepository.DrawingProperty = comboBoxEditDrawingProperty.SelectedItem as string;
            HasChanges = _rulesRepository?.HasChanges() ?? false;
        }

        /// <summary>
        /// Pending edits are flushed first so HasChanges sees them. With no changes no dialog
        /// appears and the result is No. Yes saves, No reloads from disk and drops the edits, and
        /// Cancel leaves everything as it is.
        /// </summary>
        private void OnRefreshBtn_Click(object sender, EventArgs e)
        {
            UpdateRules();
            if (RequestKeepingChanges() == DialogResult.Cancel)
            {
                return;
            }

            // Reloads from the rules path box, so the tree is rebuilt from what is stored in that
            // folder.
            _rulesRepository = RuleBasedBlocksRepository.LoadOrCreate(buttonEditRulesPath.Text);
            InitializeTree();
        }

        /// <summary>
        /// Acts only when the first selected node is a drawing; the new rule is tied to that
        /// drawing's file name under the DWG folder, and its node is appended and focused.
        /// </summary>
        private void OnAddBtn_Click(object sender, EventArgs e)
        {
            var dwgNode = treeListRulesTree.Selection.FirstOrDefault();
            if (dwgNode == null)
            {
                return;
            }

            if (!dwgNode.IsDwgNode())
            {
                return;
            }

            var dwgFileName = dwgNode.GetDwgFileName(buttonEditDwgsPath.Text);
            var rule = _rulesRepository.Add(dwgFileName);
            var ruleNode = AddRuleNodeToTree(dwgNode, rule);
            // Clearing first keeps earlier selected nodes from staying selected alongside the new
            // node, so UpdateUI then loads only the new rule.
            treeListRulesTree.ClearSelection();

            treeListRulesTree.FocusedNode = ruleNode;
            UpdateUI();
        }

        /// <summary>
        /// Each selected node contributes the rule nodes GetAllRuleNodes returns for it. The
        /// repository entries are removed in one pass, then the tree nodes are deleted in a second
        /// pass.
        /// </summary>
        private void OnRemove_Click(object sender, EventArgs e)
        {
            var selectedNodes = treeListRulesTree.Selection;
            foreach (TreeListNode node in selectedNodes)
            {
                foreach (var ruleNode in node.GetAllRuleNodes())
                {
                    _rulesRepository.Remove(ruleNode.RuleBasedBlock());
                }
            }

            // ToList fixes the list of nodes before any deletion, since deleting nodes changes the
            // tree the selection comes from.
            foreach (var node in selectedNodes.SelectMany(o => o.GetAllRuleNodes()).ToList())
            {
                treeListRulesTree.DeleteNode(node);
            }
        }

        /// <summary>
        /// Copies only when the first selected node is a rule. Pending edits are flushed first so
        /// the copy carries them, and the copy is placed under the same drawing node as the
        /// original.
        /// </summary>
        private void OnCopyBtn_Click(object sender, EventArgs e)
        {
            var selectedNode = treeListRulesTree.Selection.FirstOrDefault();
            if (selectedNode == null)
            {
                return;
            }

            if (selectedNode.IsRuleNode())
            {
                UpdateRules();
                var currentRule = selectedNode.RuleBasedBlock();
                var copy = _rulesRepository.Copy(currentRule);
                var ruleNode = AddRuleNodeToTree(selectedNode.ParentNode, copy);

                treeListRulesTree.ClearSelection();
                treeListRulesTree.FocusedNode = ruleNode;
            }
        }

        /// <summary>
        /// Runs only after OnRuleName_Validating accepts the text. The first selected node's rule
        /// gets the name, the other editors are flushed into the selection, and the node caption is
        /// updated to match.
        /// </summary>
        private void OnRuleName_Validated(object sender, EventArgs e)
        {
            var selectedRuleNode = treeListRulesTree.Selection.FirstOrDefault();
            var rule = selectedRuleNode.RuleBasedBlock();
            if (rule == null)
            {
                return;
            }

            rule.Name = textEditName.Text;
            UpdateRules();
            selectedRuleNode.SetText(rule.Name);
        }

        /// <summary>
        /// Blank or whitespace-only names are refused; cancelling makes the editor raise
        /// InvalidValue, which supplies the message.
        /// </summary>
        private void OnRuleName_Validating(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textEditName.Text))
            {
                e.Cancel = true;
            }
        }

        private void OnRuleName_InvalidValue(object sender, InvalidValueExceptionEventArgs e)
        {
            e.ErrorText = PlantToolsResources.RuleBasedBlocks_Errors_InvalidName;
        }

        /// <summary>
        /// Validating on every keystroke makes the rule name and the tree caption follow the typing
        /// instead of waiting for focus to leave.
        /// </summary>
        private void OnRuleName_Changed(object sender, EventArgs e)
        {
            textEditName.DoValidate();
        }

        /// <summary>
        /// Flushes the editors into the selection that is about to lose focus, so the edits land on
        /// the rules they were made for before UpdateUI reloads the editors for the new selection.
        /// </summary>
        private void OnTreeView_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            if (treeListRulesTree.Selection == null)
            {
                return;
            }

            UpdateRules();
        }

        /// <summary>
        /// Enables the buttons for the new selection and loads its common values into the editors.
        /// </summary>
        private void OnTreeView_SelectionChanged(object sender, EventArgs e)
        {
            SetActionButtonsAvailability();
            UpdateUI();
        }

        /// <summary>
        /// Only rule nodes can be dragged; a drag that includes any folder or drawing is refused as
        /// a whole.
        /// </summary>
        private void OnTreeView_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            e.CanDrag = e.Nodes.All(o => o.IsRuleNode());
        }

        /// <summary>
        /// Drops are accepted only onto drawing nodes, so a rule always ends up under a drawing.
        /// </summary>
        private void OnTreeView_BeforeDropNode(object sender, BeforeDropNodeEventArgs e)
        {
            if (!e.DestinationNode.IsDwgNode())
            {
                e.Cancel = true;
            }
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        private void OnTreeView_AfterDropNode(object sender, AfterDropNodeEventArgs e)
        {
            var currentRule = e.Node.RuleBasedBlock();
            var destinationNode = e.DestinationNode;
            if (ModifierKeys == Keys.Control)
            {
                UpdateRules();
                treeListRulesTree.DeleteNode(e.Node);

                var copyRule = _rulesRepository.Copy(currentRule);
                copyRule.FileName = destinationNode.GetDwgFileName(buttonEditDwgsPath.Text);
                AddRuleNodeToTree(destinationNode, copyRule);
            }
            else
            {
                currentRule.FileName = destinationNode.GetDwgFileName(buttonEditDwgsPath.Text);
            }
        }

        /// <summary>
        /// Picks the icon by node kind: 2 for rules, 1 for drawings, 0 for anything else, which is
        /// folders.
        /// </summary>
        private void OnTreeView_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            var node = e.Node;
            if (node.IsRuleNode())
            {
                e.NodeImageIndex = 2;
            }
            else if (node.IsDwgNode())
            {
                e.NodeImageIndex = 1;
            }
            else
            {
                e.NodeImageIndex = 0;
            }
        }

        /// <summary>
        /// Copies the filter string into each selected rule, but only while the editor is enabled;
        /// UpdateUIRuleEditor enables it only when exactly one rule is selected.
        /// </summary>
        private void OnRulesEditor_FilterChanged(object sender, FilterChangedEventArgs e)
        {
            if (_rulesRepository == null)
            {
                return;
            }

            foreach (TreeListNode node in treeListRulesTree.Selection)
            {
                var rule = node.RuleBasedBlock();
                if (rule != null && filterControlRulesEditor.Enabled)
                {
                    rule.Condition = filterControlRulesEditor.FilterString;
                }
            }

            HasChanges = _rulesRepository?.HasChanges() ?? false;
        }

        /// <summary>
        /// The indeterminate state means the selected rules differ, and it writes nothing. Setting
        /// Checked from UpdateUIAllowEdit also raises this event and writes the same value back.
        /// </summary>
        private void OnAllowEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (_rulesRepository == null)
            {
                return;
            }

            foreach (TreeListNode node in treeListRulesTree.Selection)
            {
                var rule = node.RuleBasedBlock();
                if (rule != null && checkEditAllowEdit.CheckState != CheckState.Indeterminate)
                {
                    rule.Editable = checkEditAllowEdit.Checked;
                }
            }

            HasChanges = _rulesRepository?.HasChanges() ?? false;
        }

        /// <summary>
        /// Same rule as Allow Edit: the indeterminate state writes nothing, and a definite state is
        /// written to every selected rule.
        /// </summary>
        private void OnExplode_CheckedChanged(object sender, EventArgs e)
        {
            if (_rulesRepository == null)
            {
                return;
            }

            foreach (TreeListNode node in treeListRulesTree.Selection)
            {
                var rule = node.RuleBasedBlock();
                if (rule != null && checkEditExplode.CheckState != CheckState.Indeterminate)
                {
                    rule.Explode = checkEditExplode.Checked;
                }
            }

            HasChanges = _rulesRepository?.HasChanges() ?? false;
        }

        /// <summary>
        /// Parsed with the current culture and thousands separators to match the "n0" mask; for
        /// example, "1,000" under an English culture becomes 1000. Empty text, shown for mixed
        /// priorities, leaves the rules unchanged.
        /// </summary>
        private void OnPriority_TextChanged(object sender, EventArgs e)
        {
            if (_rulesRepository == null)
            {
                return;
            }

            foreach (TreeListNode node in treeListRulesTree.Selection)
            {
                var rule = node.RuleBasedBlock();
                if (rule != null && !string.IsNullOrEmpty(spinEditPriority.Text))
                {
                    rule.Priority = int.Parse(spinEditPriority.Text, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
                }
            }

            HasChanges = _rulesRepository?.HasChanges() ?? false;
        }

        /// <summary>
        /// The combo text is used, not the selected item, so a typed page is stored as entered;
        /// empty text leaves each rule's page alone.
        /// </summary>
        private void OnPage_TextChanged(object sender, EventArgs e)
        {
            if (_rulesRepository == null)
            {
                return;
            }

            foreach (TreeListNode node in treeListRulesTree.Selection)
            {
                var rule = node.RuleBasedBlock();
                if (rule != null && !string.IsNullOrEmpty(comboBoxEditPages.Text))
                {
                    rule.Page = comboBoxEditPages.Text;
                }
            }

            HasChanges = _rulesRepository?.HasChanges() ?? false;
        }

        private void OnOffsetX_TextChanged(object sender, EventArgs e)
        {
            SetErrorText(textEditOffsetX, "");
            if (_rulesRepository == null)
            {
                return;
            }

            try
            {
                foreach (TreeListNode node in treeListRulesTree.Selection)
                {
                    var rule = node.RuleBasedBlock();
                    if (rule != null && !string.IsNullOrEmpty(textEditOffsetX.Text))
                    {
                        rule.OffsetX = Convert.ToDouble(textEditOffsetX.Text);
                    }
                }
            }
            catch (Exception)
            {
                SetErrorText(textEditOffsetX, PlantToolsResources.RuleBasedBlocks_Errors_InvalidValue);
            }

            HasChanges = _rulesRepository?.HasChanges() ?? false;
        }

        /// <summary>
        /// Same handling as Offset X, applied to OffsetY.
        /// </summary>
        private void OnOffsetY_TextChanged(object sender, EventArgs e)
        {
            SetErrorText(textEditOffsetY, "");
            if (_rulesRepository == null)
            {
                return;
            }

            try
            {
                foreach (TreeListNode node in treeListRulesTree.Selection)
                {
                    var rule = node.RuleBasedBlock();
                    if (rule != null && !string.IsNullOrEmpty(textEditOffsetY.Text))
                    {
                        rule.OffsetY = Convert.ToDouble(textEditOffsetY.Text);
                    }
                }
            }
            catch (Exception)
            {
                SetErrorText(textEditOffsetY, PlantToolsResources.RuleBasedBlocks_Errors_InvalidValue);
            }

            HasChanges = _rulesRepository?.HasChanges() ?? false;
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private void OnDoubleValue_Validating(object sender, CancelEventArgs e)
        {
            if (!(sender is BaseEdit editor))
            {
                return;
            }

            bool IsNumeric(string text)
            {
                return double.TryParse(text, out _);
            }

            var valid = IsNumeric(editor.Text);
            SetErrorText(editor, !valid ? PlantToolsResources.RuleBasedBlocks_Errors_InvalidValue : "");
        }

        /// <summary>
        /// Assigning the dropped path to the box's Text raises its change event, so a drop loads
        /// the same data as typing the path.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            ControlDragAndDropHandler.OnDragDrop(sender as Control, e);
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            ControlDragAndDropHandler.OnDragEnter(e);
        }

        #endregion Methods

        #region Helper Methods

        /// <summary>
        /// Maps header text found in row 0 to the table's own column name. For example, if row 0
        /// holds "Tag" in column "Column3", "Tag" becomes "Column3". The first match wins, and text
        /// with no match is returned unchanged. At least one row is required.
        /// </summary>
        private static string ColumnName(DataTable dataTable, string columnName)
        {
            foreach (DataColumn column in dataTable.Columns)
            {
                if (dataTable.Rows[0][column] is string name && name == columnName)
                {
                    columnName = column.ColumnName;
                    break;
                }
            }

            return columnName;
        }

        /// <summary>
        /// Reads only the first worksheet of the workbook.
        /// </summary>
        private static DataTable LoadDataTable(string excelFile)
        {
            const int firstWorkSheetIndex = 0;
            var dataSource = DataSource(excelFile);
            return dataSource?.GetSheetData(firstWorkSheetIndex, false);
        }

        /// <summary>
        /// Opens and reads the workbook on each call; nothing is cached between calls.
        /// </summary>
        private static ExcelDataSource DataSource(string exportFile)
        {
            var dataSource = new ExcelDataSource(exportFile);
            dataSource.Load();
            return dataSource;
        }

        [SuppressMessage("ReSharper", "RedundantAssignment")]
        private DialogResult RequestKeepingChanges()
        {
            var result = DialogResult.No;
            if (_rulesRepository?.HasChanges() == true)
            {
                result = ShowSaveChangesDialog();
                if (result == DialogResult.Yes)
                {
                    _rulesRepository.Save();
                }
            }

            return result;
        }

        private static DialogResult ShowSaveChangesDialog()
        {
            return XtraMessageBox.Show(PlantToolsResources.RuleBasedBlocks_Messages_SaveChangesLong,
                                       PlantToolsResources.RuleBasedBlocks_Messages_SaveChangesShort,
                                       MessageBoxButtons.YesNoCancel);
        }

        /// <summary>
        /// Strips the DWG folder plus a backslash with a case-sensitive Replace. For example,
        /// "C:\Dwgs\Area1\P1.dwg" with "C:\Dwgs" gives "Area1\P1.dwg".
        /// </summary>
        private static string GetRelativeFileName(string fullFileName, string dwgDirectory)
        {
            return fullFileName.Replace(dwgDirectory + "\\", "");
        }

        /// <summary>
        /// The Tag holds the rule object itself, and that is how the handlers get the rule back
        /// from a node.
        /// </summary>
        private TreeListNode AddRuleNodeToTree(TreeListNode dwgNode, RuleBasedBlock rule)
        {
            var ruleNode = treeListRulesTree.AppendNode(null, dwgNode);
            ruleNode.SetText(rule.Name);
            ruleNode.Tag = rule;

            return ruleNode;
        }

        /// <summary>
        /// Reads the drawing properties of the current project's "PnId" part and returns their
        /// display names, so it needs an open plant project.
        /// </summary>
        private static List<string> GetDrawingPropertyDisplayNames()
        {
            var drawingProperties = PlantApplication.CurrentProject.ProjectParts["PnId"];
            var drawingPropertiesDisplayNames =
                ProjectUtils.GetDrawingPropertyNames(drawingProperties, null, null, false);
            return drawingPropertiesDisplayNames.Values.ToList();
        }

        /// <summary>
        /// Add needs exactly one drawing and Copy needs exactly one rule. Remove is enabled when
        /// the selected nodes yield at least one rule node, for example a single folder that holds
        /// two rules.
        /// </summary>
        private void SetActionButtonsAvailability()
        {
            var selectedNodes = treeListRulesTree.Selection;
            simpleButtonAdd.Enabled = selectedNodes.Count == 1 && selectedNodes.Single().IsDwgNode();
            simpleButtonCopy.Enabled = selectedNodes.Count == 1 && selectedNodes.Single().IsRuleNode();

            var numberOfRules = 0;
            foreach (TreeListNode node in selectedNodes)
            {
                numberOfRules += node.GetAllRuleNodes().Count;
            }

            simpleButtonRemove.Enabled = numberOfRules > 0;
        }

        /// <summary>
        /// Turns the distinct values under the chosen field column into string fields for the
        /// condition editor. Editing is enabled only when exactly one rule is selected. Any
        /// exception is written to the console and not shown in the UI.
        /// </summary>
        private void InitializeRulesEditor(string columnName)
        {
            try
            {
                if (_dataTableConfigurationsTemplate == null)
                {
                    return;
                }

                columnName = ColumnName(_dataTableConfigurationsTemplate, columnName);

                filterControlRulesEditor.FilterColumns.Clear();
                _rulesRepository.ConfigurationTemplate = buttonEditConfigTemplate.Text;
                filterControlRulesEditor.Enabled = treeListRulesTree.Selection.Count(o => o.RuleBasedBlock() != null) == 1;
                // Skip(1) drops the header row; OfType<string> drops empty cells and non-text
                // values. For example, values "Pump", "Valve", "Pump" give two fields.
                var columnValues = _dataTableConfigurationsTemplate.Rows.OfType<DataRow>().Skip(1)
                                                                   .Select(o => o[columnName]).OfType<string>()
                                                                   .Distinct()
                                                                   .ToList();
                foreach (var column in columnValues)
                {
                    filterControlRulesEditor.FilterColumns.Add(new UnboundFilterColumn(column ?? "", column ?? "",
                                                                   typeof(string),
                                                                   new RepositoryItemTextEdit(),
                                                                   FilterColumnClauseClass.String));
                }

                var parentForm = filterControlRulesEditor.TopLevelControl;
                if (parentForm != null)
                {
                    var parentHandle = parentForm.Handle;
                    // While the condition editor's popup menu shows, the host window is disabled
                    // for one second and then enabled again. The await resumes on the UI thread,
                    // so the second call runs there.
                    filterControlRulesEditor.FilterControl.PopupMenuShowing += async (sender, args) =>
                    {
                        CommonUiUtils.EnableWindow(parentHandle, false);
                        await Task.Delay(1000);
                        CommonUiUtils.EnableWindow(parentHandle, true);
                    };
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        /// <summary>
        /// Folder and drawing nodes have no rule and are dropped, so selecting only those disables
        /// the detail panel. Each UpdateUI step sets an editor, which raises that editor's change
        /// handler and writes the same value back into the selection.
        /// </summary>
        private void UpdateUI()
        {
            var rules = treeListRulesTree.Selection.Select(o => o.RuleBasedBlock()).ToArray();
            rules = rules.Where(o => o != null).ToArray();
            layoutRuleDetails.Enabled = rules.Length != 0;

            UpdateUIRuleEditor(rules);
            UpdateUIRuleName(rules);
            UpdateUIExplode(rules);
            UpdateUIAllowEdit(rules);
            UpdateUIPage(rules);
            UpdateUIPriority(rules);
            UpdateUIOffsetX(rules);
            UpdateUIOffsetY(rules);
        }

        /// <summary>
        /// A condition can be edited only for a single rule; with none or several, the editor is
        /// disabled and empty.
        /// </summary>
        private void UpdateUIRuleEditor(params RuleBasedBlock[] rules)
        {
            if (rules == null || rules.Length == 0 || rules.Length > 1)
            {
                filterControlRulesEditor.Enabled = false;
                filterControlRulesEditor.FilterString = "";
            }
            else
            {
                filterControlRulesEditor.Enabled = true;
                filterControlRulesEditor.FilterString = rules[0].Condition;
            }
        }

        /// <summary>
        /// A name belongs to one rule, so the box is editable only when exactly one rule is
        /// selected.
        /// </summary>
        private void UpdateUIRuleName(params RuleBasedBlock[] rules)
        {
            if (rules == null || rules.Length == 0 || rules.Length > 1)
            {
                textEditName.Text = "";
                textEditName.Enabled = false;
            }
            else
            {
                textEditName.Text = rules[0].Name;
                textEditName.Enabled = true;
            }
        }

        /// <summary>
        /// If the rules disagree, or there are none, the box shows the grayed third state.
        /// AllowGrayed is turned off otherwise, so user clicks cycle only between checked and
        /// unchecked. For example, rules with Explode true and false give indeterminate.
        /// </summary>
        private void UpdateUIExplode(params RuleBasedBlock[] rules)
        {
            if (rules == null || rules.Length == 0 || rules.GroupBy(o => o.Explode).Count() > 1)
            {
                checkEditExplode.Properties.AllowGrayed = true;
                checkEditExplode.CheckState = CheckState.Indeterminate;
            }
            else
            {
                checkEditExplode.Properties.AllowGrayed = false;
                checkEditExplode.Checked = rules[0].Explode;
            }
        }

        /// <summary>
        /// Same three-state rule as Explode, applied to Editable.
        /// </summary>
        private void UpdateUIAllowEdit(params RuleBasedBlock[] rules)
        {
            if (rules == null || rules.Length == 0 || rules.GroupBy(o => o.Editable).Count() > 1)
            {
                checkEditAllowEdit.Properties.AllowGrayed = true;
                checkEditAllowEdit.CheckState = CheckState.Indeterminate;
            }
            else
            {
                checkEditAllowEdit.Properties.AllowGrayed = false;
                checkEditAllowEdit.Checked = rules[0].Editable;
            }
        }

        /// <summary>
        /// Shows the shared page when all selected rules agree, and blank when they differ or none
        /// are selected.
        /// </summary>
        private void UpdateUIPage(params RuleBasedBlock[] rules)
        {
            comboBoxEditPages.SelectedItem = rules != null && rules.Length > 0 &&
                                             rules.GroupBy(o => o.Page).Count() <= 1
                                                 ? rules[0].Page.ToString(CultureInfo.InvariantCulture)
                                                 : "";
        }

        /// <summary>
        /// A stored priority of 0 is shown as 1 because the spinner's minimum is 1; once
        /// UpdateRules runs, that 1 is written back into the rule.
        /// </summary>
        private void UpdateUIPriority(params RuleBasedBlock[] rules)
        {
            if (rules == null || rules.Length == 0 || rules.GroupBy(o => o.Priority).Count() > 1)
            {
                spinEditPriority.Text = "";
                return;
            }

            var priority = rules[0].Priority;
            if (priority == 0)
            {
                priority = 1;
            }

            spinEditPriority.Text = priority.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Offsets are grouped by exact double value, so 1.0 and 1.0000001 count as mixed and leave
        /// the field blank.
        /// </summary>
        private void UpdateUIOffsetX(params RuleBasedBlock[] rules)
        {
            // Offsets are shown with the current culture. When there are no rules or the values
            // are mixed, the field is blank, and a blank field leaves the rules' offsets
            // unchanged.
            textEditOffsetX.Text = rules != null && rules.Length > 0 && rules.GroupBy(o => o.OffsetX).Count() <= 1
                                       ? rules[0].OffsetX.ToString(CultureInfo.CurrentCulture)
                                       : "";
        }

        private void UpdateUIOffsetY(params RuleBasedBlock[] rules)
        {
            textEditOffsetY.Text = rules != null && rules.Length > 0 && rules.GroupBy(o => o.OffsetY).Count() <= 1
                                       ? rules[0].OffsetY.ToString(CultureInfo.CurrentCulture)
                                       : "";
        }

        /// <summary>
        /// Writes every editor into each selected rule node, skipping folders and drawings. Each
        /// field is written only when its editor is not in its mixed-value state, so editing one
        /// field on a multi-selection does not overwrite fields that differ. It runs before focus
        /// moves, before a copy or refresh, and on save.
        /// </summary>
        private void UpdateRules()
        {
            if (_rulesRepository == null)
            {
                return;
            }

            foreach (TreeListNode node in treeListRulesTree.Selection)
            {
                if (!node.IsRuleNode())
                {
                    continue;
                }

                var rule = node.RuleBasedBlock();
                if (rule == null)
                {
                    continue;
                }

                // The condition is written only while the editor is enabled, which
                // UpdateUIRuleEditor limits to a single selected rule.
                if (filterControlRulesEditor.Enabled)
                {
                    rule.Condition = filterControlRulesEditor.FilterString;
                }

                if (checkEditExplode.CheckState != CheckState.Indeterminate)
                {
                    rule.Explode = checkEditExplode.Checked;
                }

                if (checkEditAllowEdit.CheckState != CheckState.Indeterminate)
                {
                    rule.Editable = checkEditAllowEdit.Checked;
                }

                // Emptiness is tested on Text, and the Text is stored, so a value that is not one
                // of the list items is kept as entered.
                if (!string.IsNullOrEmpty(comboBoxEditPages.Text))
                {
                    rule.Page = comboBoxEditPages.Text;
                }

                // Parsed the same way as in OnPriority_TextChanged, with the current culture and
                // thousands separators.
                if (!string.IsNullOrEmpty(spinEditPriority.Text))
                {
                    rule.Priority = int.Parse(spinEditPriority.Text, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
                }

                // Unlike the TextChanged handlers, invalid offset text is skipped here without an
                // error, keeping the stored value.
                if (!string.IsNullOrEmpty(textEditOffsetX.Text) && double.TryParse(textEditOffsetX.Text, out var offsetX))
                {
                    rule.OffsetX = offsetX;
                }

                if (!string.IsNullOrEmpty(textEditOffsetY.Text) && double.TryParse(textEditOffsetY.Text, out var offsetY))
                {
                    rule.OffsetY = offsetY;
                }
            }

            HasChanges = _rulesRepository?.HasChanges() ?? false;
        }

        /// <summary>
        /// Drawing nodes must exist before rule nodes are added, because each rule is placed by
        /// finding its drawing's node.
        /// </summary>
        private void InitializeTree()
        {
            treeListRulesTree.ClearNodes();
            AddFoldersAndDrawingsNodesToTree();
            AddRuleNodesToTree();
        }

        /// <summary>
        /// A DWG folder that does not exist yields an empty tree; otherwise the whole folder
        /// hierarchy is built and then sorted.
        /// </summary>
        private void AddFoldersAndDrawingsNodesToTree()
        {
            var dwgsDirectory = _rulesRepository.DwgPath;
            if (!Directory.Exists(dwgsDirectory))
            {
                return;
            }

            var rootDirectoryInfo = new DirectoryInfo(dwgsDirectory);
            BuildTree(rootDirectoryInfo);
            treeListRulesTree.Sort();
        }

        /// <summary>
        /// Each rule is placed under the drawing node that matches its file name relative to the
        /// DWG folder. Rules whose drawing is not found stay in the repository but are not shown.
        /// Only the last rule in the list gets focus, and only if its drawing was found.
        /// </summary>
        private void AddRuleNodesToTree()
        {
            var ruleBasedBlocks = _rulesRepository.GetRuleBasedBlocks();
            for (var i = 0; i < ruleBasedBlocks.Count; i++)
            {
                var rule = ruleBasedBlocks[i];
                var relativePath = GetRelativeFileName(rule.FileName, buttonEditDwgsPath.Text);
                var dwgNode = treeListRulesTree.FindNodeByRelativePath(relativePath);
                if (dwgNode != null)
                {
                    dwgNode.Expand(false);
                    var ruleNode = AddRuleNodeToTree(dwgNode, rule);
                    if (i == ruleBasedBlocks.Count - 1)
                    {
                        treeListRulesTree.ClearSelection();
                        treeListRulesTree.FocusedNode = ruleNode;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a node for the folder itself, then a node for each .dwg file directly in it, then
        /// recurses into each subfolder under the new node. The DWG root therefore appears as the
        /// single top node.
        /// </summary>
        private void BuildTree(DirectoryInfo directoryInfo, TreeListNode parent = null)
        {
            const string drawingFile = "*.dwg";
            var directoryNode = treeListRulesTree.AppendNode(null, parent);
            directoryNode.SetText(directoryInfo.Name);
            directoryNode.Tag = "Folder";

            var drawings = directoryInfo.GetFiles(drawingFile, SearchOption.TopDirectoryOnly);
            foreach (var drawing in drawings)
            {
                var drawingNode = treeListRulesTree.AppendNode(null, directoryNode);
                drawingNode.SetText(drawing.Name);
                drawingNode.Tag = "Drawing";
            }

            var childDirectories = directoryInfo.GetDirectories();
            foreach (var childDir in childDirectories)
            {
                BuildTree(childDir, directoryNode);
            }
        }


        /// <summary>
        /// Both combos get the same list: an empty first entry followed by the header cells of row
        /// 0, where non-text cells become null entries. Selecting the stored columns at the end
        /// raises their change handlers.
        /// </summary>
        private void InitializeFieldAndValueComboBoxes()
        {
            if (_dataTableConfigurationsTemplate == null || _dataTableConfigurationsTemplate.Rows.Count == 0)
            {
                throw new InvalidOperationException(PlantToolsResources.RuleBasedBlocks_Errors_InvalidFile);
            }

            var columns = _dataTableConfigurationsTemplate.Columns.OfType<DataColumn>().Select(dataColumn =>
                _dataTableConfigurationsTemplate.Rows[0][dataColumn] as string).ToList();
            columns.Insert(0, "");
            foreach (var column in columns)
            {
                comboBoxEditFieldCol.Properties.Items.Add(column);
                comboBoxEditValueCol.Properties.Items.Add(column);
            }

            filterControlRulesEditor.Enabled = true;
            comboBoxEditFieldCol.Enabled = true;
            comboBoxEditValueCol.Enabled = true;
            comboBoxEditFieldCol.SelectedItem = _rulesRepository.FieldColumn;
            comboBoxEditValueCol.SelectedItem = _rulesRepository.ValueColumn;
        }

        /// <summary>
        /// Offers the header cells of the project creation file after an empty entry; selecting the
        /// stored property raises its handler, which fills the page list.
        /// </summary>
        private void InitializePagePropertyComboBox()
        {
            var columns = _dataTableProjectCreation.Columns.Cast<DataColumn>()
                                                   .Select(dataColumn =>
                                                               _dataTableProjectCreation.Rows[0][dataColumn] as string)
                                                   .ToList();
            columns.Insert(0, "");
            foreach (var column in columns)
            {
                comboBoxEditPageProperty.Properties.Items.Add(column);
            }

            comboBoxEditPageProperty.Enabled = true;
            comboBoxEditPageProperty.SelectedItem = _rulesRepository.PageProperty;
        }

        /// <summary>
        /// Rebuilds the page list from the distinct, sorted text values below the header under the
        /// page property column, with an empty first entry. For example, "P2", "P1", "P2" gives "",
        /// "P1", "P2".
        /// </summary>
        private void InitializePagesComboBox()
        {
            var columnName = ColumnName(_dataTableProjectCreation, _rulesRepository.PageProperty);
            var pages = _dataTableProjectCreation.Rows.OfType<DataRow>().Skip(1).Select(o => o[columnName])
                                                 .OfType<string>()
                                                 .Distinct().OrderBy(o => o).ToList();
            comboBoxEditPages.Properties.Items.Clear();
            comboBoxEditPages.Properties.Items.Add("");
            foreach (var page in pages)
            {
                comboBoxEditPages.Properties.Items.Add(page);
            }
        }

        /// <summary>
        /// Adds the current project's drawing property names and selects the one stored in the
        /// repository.
        /// </summary>
        private void InitializeDrawingPropertiesComboBox()
        {
            var displayName = GetDrawingPropertyDisplayNames();
            foreach (var name in displayName)
            {
                comboBoxEditDrawingProperty.Properties.Items.Add(name);
            }

            comboBoxEditDrawingProperty.Enabled = true;
            comboBoxEditDrawingProperty.SelectedItem = _rulesRepository.DrawingProperty;
        }

        /// <summary>
        /// Empty text clears the control's error. HasErrors takes the provider-wide state, so
        /// clearing one control keeps the flag set while another control still has an error.
        /// </summary>
        private void SetErrorText(Control control, string errorText)
        {
            dxErrorProvider.SetError(control, errorText);
            HasErrors = dxErrorProvider.HasErrors;
        }

        /// <summary>
        /// Replaces the designer captions with resource text; it runs at construction and on each
        /// language change.
        /// </summary>
        private void Localize()
        {
            itemAllowEdit.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_AllowEdit;
            itemExplode.Text = PlantToolsResources.RuleBasedBlocks_Explode;
            itemPriority.Text = PlantToolsResources.RuleBasedBlocks_Priority;
            itemPages.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_Page;
            itemOffsetX.Text = PlantToolsResources.RuleBasedBlocks_OffsetX;
            itemOffsetY.Text = PlantToolsResources.RuleBasedBlocks_OffsetY;
            itemRulesPath.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_RulesPath;
            itemDwgsPath.Text = PlantToolsResources.RuleBasedBlocks_DwgsPath;
            itemConfigTemplate.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_ConfigurationTemplate;
            itemProjectCreationFile.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_ProjectCreationFile;
            itemFieldCol.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_FieldColumn;
            itemValueCol.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_ValueColumn;
            itemPageProperty.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_PageProperty;
            itemDrawingProperty.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_DrawingProperty;
            itemRulesEditor.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_Conditions;
            groupPaths.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_Paths;
            groupRulesSetup.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_RulesSetup;
            checkEditAllowEdit.Text = PlantToolsResources.RuleBasedBlocks_SetupWindow_AllowEdit;
            checkEditExplode.Text = PlantToolsResources.RuleBasedBlocks_Explode;
        }

        //localizes
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        #endregion Helper Methods

        #region Designer

        /// <summary>
        /// Disposes the components container, which holds the image collection, behavior manager
        /// and error provider; the base class disposes the child controls.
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
        /// Builds the layout and wires each handler. The rules and DWG boxes react to
        /// EditValueChanged, and the template and project-file boxes to TextChanged. Most editors
        /// and all tree buttons start disabled until the path handlers enable them.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolInsertionRulesControl));
            var editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            var serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            var editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            var serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            var editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            var serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            var serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            imageCollection = new DevExpress.Utils.ImageCollection(components);
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            comboBoxEditDrawingProperty = new DevExpress.XtraEditors.ComboBoxEdit();
            comboBoxEditPageProperty = new DevExpress.XtraEditors.ComboBoxEdit();
            buttonEditProjectCreationFile = new DevExpress.XtraEditors.ButtonEdit();
            comboBoxEditValueCol = new DevExpress.XtraEditors.ComboBoxEdit();
            comboBoxEditFieldCol = new DevExpress.XtraEditors.ComboBoxEdit();
            buttonEditConfigTemplate = new DevExpress.XtraEditors.ButtonEdit();
            buttonEditDwgsPath = new DevExpress.XtraEditors.ButtonEdit();
            splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            layoutTreeEditor = new DevExpress.XtraLayout.LayoutControl();
            tablePanel1 = new DevExpress.Utils.Layout.TablePanel();
            simpleButtonRemove = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonAdd = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonCopy = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonRefresh = new DevExpress.XtraEditors.SimpleButton();
            treeListRulesTree = new FenroNor.PlantExpressTools.InsertByRules.RulesTree();
            treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutRuleDetails = new DevExpress.XtraLayout.LayoutControl();
            textEditOffsetY = new DevExpress.XtraEditors.TextEdit();
            textEditOffsetX = new DevExpress.XtraEditors.TextEdit();
            checkEditExplode = new DevExpress.XtraEditors.CheckEdit();
            checkEditAllowEdit = new DevExpress.XtraEditors.CheckEdit();
            textEditName = new DevExpress.XtraEditors.TextEdit();
            filterControlRulesEditor = new DevExpress.XtraFilterEditor.FilterEditorControl();
            spinEditPriority = new DevExpress.XtraEditors.SpinEdit();
            comboBoxEditPages = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            itemName = new DevExpress.XtraLayout.LayoutControlItem();
            itemAllowEdit = new DevExpress.XtraLayout.LayoutControlItem();
            itemExplode = new DevExpress.XtraLayout.LayoutControlItem();
            itemPriority = new DevExpress.XtraLayout.LayoutControlItem();
            itemOffsetX = new DevExpress.XtraLayout.LayoutControlItem();
            itemOffsetY = new DevExpress.XtraLayout.LayoutControlItem();
            itemPages = new DevExpress.XtraLayout.LayoutControlItem();
            itemRulesEditor = new DevExpress.XtraLayout.LayoutControlItem();
            buttonEditRulesPath = new DevExpress.XtraEditors.ButtonEdit();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            groupRulesSetup = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            groupPaths = new DevExpress.XtraLayout.LayoutControlGroup();
            itemRulesPath = new DevExpress.XtraLayout.LayoutControlItem();
            itemDwgsPath = new DevExpress.XtraLayout.LayoutControlItem();
            itemConfigTemplate = new DevExpress.XtraLayout.LayoutControlItem();
            itemFieldCol = new DevExpress.XtraLayout.LayoutControlItem();
            itemValueCol = new DevExpress.XtraLayout.LayoutControlItem();
            itemProjectCreationFile = new DevExpress.XtraLayout.LayoutControlItem();
            itemPageProperty = new DevExpress.XtraLayout.LayoutControlItem();
            itemDrawingProperty = new DevExpress.XtraLayout.LayoutControlItem();
            behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)(imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditDrawingProperty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditPageProperty.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(buttonEditProjectCreationFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditValueCol.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditFieldCol.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(buttonEditConfigTemplate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(buttonEditDwgsPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1.Panel1)).BeginInit();
            splitContainerControl1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1.Panel2)).BeginInit();
            splitContainerControl1.Panel2.SuspendLayout();
            splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(layoutTreeEditor)).BeginInit();
            layoutTreeEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(tablePanel1)).BeginInit();
            tablePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(treeListRulesTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutRuleDetails)).BeginInit();
            layoutRuleDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(textEditOffsetY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEditOffsetX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(checkEditExplode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(checkEditAllowEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEditName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(spinEditPriority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditPages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemAllowEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemExplode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemOffsetX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemOffsetY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemPages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemRulesEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(buttonEditRulesPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupRulesSetup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupPaths)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemRulesPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemDwgsPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemConfigTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemFieldCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemValueCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemProjectCreationFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemPageProperty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(itemDrawingProperty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(behaviorManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dxErrorProvider)).BeginInit();
            SuspendLayout();
            // 
            // imageCollection
            // 
            imageCollection.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("imageCollection.ImageStream");
            imageCollection.Images.SetKeyName(0, "FolderIcon.ico");
            imageCollection.Images.SetKeyName(1, "DrawingIcon.ico");
            imageCollection.Images.SetKeyName(2, "textthatcontains_16x16.png");
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(comboBoxEditDrawingProperty);
            layoutControl1.Controls.Add(comboBoxEditPageProperty);
            layoutControl1.Controls.Add(buttonEditProjectCreationFile);
            layoutControl1.Controls.Add(comboBoxEditValueCol);
            layoutControl1.Controls.Add(comboBoxEditFieldCol);
            layoutControl1.Controls.Add(buttonEditConfigTemplate);
            layoutControl1.Controls.Add(buttonEditDwgsPath);
            layoutControl1.Controls.Add(splitContainerControl1);
            layoutControl1.Controls.Add(buttonEditRulesPath);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(710, 410);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // comboBoxEditDrawingProperty
            // 
            comboBoxEditDrawingProperty.Enabled = false;
            comboBoxEditDrawingProperty.Location = new System.Drawing.Point(636, 117);
            comboBoxEditDrawingProperty.Name = "comboBoxEditDrawingProperty";
            comboBoxEditDrawingProperty.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            comboBoxEditDrawingProperty.Size = new System.Drawing.Size(50, 20);
            comboBoxEditDrawingProperty.StyleController = layoutControl1;
            comboBoxEditDrawingProperty.TabIndex = 12;
            comboBoxEditDrawingProperty.SelectedValueChanged += OnDrawingPropertyComboBox_SelectedValueChanged;
            // 
            // comboBoxEditPageProperty
            // 
            comboBoxEditPageProperty.Enabled = false;
            comboBoxEditPageProperty.Location = new System.Drawing.Point(432, 117);
            comboBoxEditPageProperty.Name = "comboBoxEditPageProperty";
            comboBoxEditPageProperty.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            comboBoxEditPageProperty.Size = new System.Drawing.Size(50, 20);
            comboBoxEditPageProperty.StyleController = layoutControl1;
            comboBoxEditPageProperty.TabIndex = 11;
            comboBoxEditPageProperty.SelectedValueChanged += OnPagePropertyComboBox_SelectedValueChanged;
            // 
            // buttonEditProjectCreationFile
            // 
            buttonEditProjectCreationFile.AllowDrop = true;
            behaviorManager.SetBehaviors(buttonEditProjectCreationFile, new DevExpress.Utils.Behaviors.Behavior[]
            {
                DevExpress.Utils.Behaviors.Common.OpenFileBehavior.Create(
                    typeof(DevExpress.XtraEditors.Behaviors.OpenFileBehaviorSourceForButtonEdit), true,
                    DevExpress.Utils.Behaviors.Common.FileIconSize.Small, (System.Drawing.Image)null,
                    (System.Drawing.Image)null, DevExpress.Utils.Behaviors.Common.CompletionMode.FilesAndDirectories,
                    (string)null, "Excel Workbook|*.xlsx|Excel 97-2003 Workbook |*.xls",
                    DevExpress.Utils.CommonDialogs.FileBrowserStyle.Default)
            });
            buttonEditProjectCreationFile.CausesValidation = false;
            buttonEditProjectCreationFile.Enabled = false;
            buttonEditProjectCreationFile.Location = new System.Drawing.Point(148, 117);
            buttonEditProjectCreationFile.Name = "buttonEditProjectCreationFile";
            buttonEditProjectCreationFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton()
            });
            buttonEditProjectCreationFile.Size = new System.Drawing.Size(128, 20);
            buttonEditProjectCreationFile.StyleController = layoutControl1;
            buttonEditProjectCreationFile.TabIndex = 10;
            buttonEditProjectCreationFile.TextChanged += OnProjectCreationFileName_TextChanged;
            buttonEditProjectCreationFile.DragDrop += OnDragDrop;
            buttonEditProjectCreationFile.DragEnter += OnDragEnter;
            // 
            // comboBoxEditValueCol
            // 
            comboBoxEditValueCol.Enabled = false;
            comboBoxEditValueCol.Location = new System.Drawing.Point(636, 93);
            comboBoxEditValueCol.Name = "comboBoxEditValueCol";
            comboBoxEditValueCol.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            comboBoxEditValueCol.Size = new System.Drawing.Size(50, 20);
            comboBoxEditValueCol.StyleController = layoutControl1;
            comboBoxEditValueCol.TabIndex = 9;
            comboBoxEditValueCol.SelectedValueChanged += OnValueColumnComboBox_SelectedValueChanged;
            // 
            // comboBoxEditFieldCol
            // 
            comboBoxEditFieldCol.Enabled = false;
            comboBoxEditFieldCol.Location = new System.Drawing.Point(432, 93);
            comboBoxEditFieldCol.Name = "comboBoxEditFieldCol";
            comboBoxEditFieldCol.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            comboBoxEditFieldCol.Size = new System.Drawing.Size(50, 20);
            comboBoxEditFieldCol.StyleController = layoutControl1;
            comboBoxEditFieldCol.TabIndex = 8;
            comboBoxEditFieldCol.SelectedValueChanged += OnFieldColumnComboBox_SelectedValueChanged;
            // 
            // buttonEditConfigTemplate
            // 
            buttonEditConfigTemplate.AllowDrop = true;
            behaviorManager.SetBehaviors(buttonEditConfigTemplate, new DevExpress.Utils.Behaviors.Behavior[]
            {
                DevExpress.Utils.Behaviors.Common.OpenFileBehavior.Create(
                    typeof(DevExpress.XtraEditors.Behaviors.OpenFileBehaviorSourceForButtonEdit), true,
                    DevExpress.Utils.Behaviors.Common.FileIconSize.Small, (System.Drawing.Image)null,
                    (System.Drawing.Image)null, DevExpress.Utils.Behaviors.Common.CompletionMode.FilesAndDirectories,
                    (string)null, "Excel Workbook|*.xlsx|Excel 97-2003 Workbook |*.xls",
                    DevExpress.Utils.CommonDialogs.FileBrowserStyle.Default)
            });
            buttonEditConfigTemplate.CausesValidation = false;
            buttonEditConfigTemplate.Location = new System.Drawing.Point(148, 93);
            buttonEditConfigTemplate.Name = "buttonEditConfigTemplate";
            buttonEditConfigTemplate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "",
                    -1, true, true, false, editorButtonImageOptions1,
                    new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1,
                    serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4,
                    "Select Excel Template", null, null, DevExpress.Utils.ToolTipAnchor.Default)
            });
            buttonEditConfigTemplate.Size = new System.Drawing.Size(128, 20);
            buttonEditConfigTemplate.StyleController = layoutControl1;
            buttonEditConfigTemplate.TabIndex = 7;
            buttonEditConfigTemplate.TextChanged += OnConfigTemplate_Changed;
            buttonEditConfigTemplate.DragDrop += OnDragDrop;
            buttonEditConfigTemplate.DragEnter += OnDragEnter;
            // 
            // buttonEditDwgsPath
            // 
            buttonEditDwgsPath.AllowDrop = true;
            behaviorManager.SetBehaviors(buttonEditDwgsPath, new DevExpress.Utils.Behaviors.Behavior[]
            {
                DevExpress.Utils.Behaviors.Common.OpenFolderBehavior.Create(
                    typeof(DevExpress.XtraEditors.Behaviors.OpenFolderBehaviorSourceForButtonEdit), true,
                    DevExpress.Utils.Behaviors.Common.FileIconSize.Small, (System.Drawing.Image)null,
                    (System.Drawing.Image)null, DevExpress.Utils.Behaviors.Common.CompletionMode.Directory,
                    (string)null, DevExpress.Utils.CommonDialogs.FolderBrowserStyle.Default)
            });
            buttonEditDwgsPath.CausesValidation = false;
            buttonEditDwgsPath.Location = new System.Drawing.Point(148, 69);
            buttonEditDwgsPath.Name = "buttonEditDwgsPath";
            buttonEditDwgsPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "",
                    -1, true, true, false, editorButtonImageOptions2,
                    new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5,
                    serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8,
                    "Select DWGs Path", null, null, DevExpress.Utils.ToolTipAnchor.Default)
            });
            buttonEditDwgsPath.Size = new System.Drawing.Size(538, 20);
            buttonEditDwgsPath.StyleController = layoutControl1;
            buttonEditDwgsPath.TabIndex = 6;
            buttonEditDwgsPath.EditValueChanged += OnDwgsPath_Changed;
            buttonEditDwgsPath.DragDrop += OnDragDrop;
            buttonEditDwgsPath.DragEnter += OnDragEnter;
            // 
            // splitContainerControl1
            // 
            splitContainerControl1.Location = new System.Drawing.Point(24, 186);
            splitContainerControl1.Name = "splitContainerControl1";
            splitContainerControl1.Panel1.Controls.Add(layoutTreeEditor);
            splitContainerControl1.Panel1.Text = "Panel1";
            splitContainerControl1.Panel2.Controls.Add(layoutRuleDetails);
            splitContainerControl1.Panel2.Text = "Panel2";
            splitContainerControl1.Size = new System.Drawing.Size(662, 204);
            splitContainerControl1.SplitterPosition = 337;
            splitContainerControl1.TabIndex = 5;
            // 
            // layoutTreeEditor
            // 
            layoutTreeEditor.Controls.Add(tablePanel1);
            layoutTreeEditor.Controls.Add(treeListRulesTree);
            layoutTreeEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutTreeEditor.Location = new System.Drawing.Point(0, 0);
            layoutTreeEditor.Name = "layoutTreeEditor";
            layoutTreeEditor.Root = layoutControlGroup1;
            layoutTreeEditor.Size = new System.Drawing.Size(337, 204);
            layoutTreeEditor.TabIndex = 0;
            layoutTreeEditor.Text = "layoutControl2";
            // 
            // tablePanel1
            // 
            tablePanel1.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[]
            {
                new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 30F),
                new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F),
                new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 30F),
                new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 30F),
                new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 30F)
            });
            tablePanel1.Controls.Add(simpleButtonRemove);
            tablePanel1.Controls.Add(simpleButtonAdd);
            tablePanel1.Controls.Add(simpleButtonCopy);
            tablePanel1.Controls.Add(simpleButtonRefresh);
            tablePanel1.Location = new System.Drawing.Point(2, 173);
            tablePanel1.Name = "tablePanel1";
            tablePanel1.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[]
            {
                new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F)
            });
            tablePanel1.Size = new System.Drawing.Size(328, 29);
            tablePanel1.TabIndex = 13;
            // 
            // simpleButtonRemove
            // 
            tablePanel1.SetColumn(simpleButtonRemove, 4);
            simpleButtonRemove.Enabled = false;
            simpleButtonRemove.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("simpleButtonRemove.ImageOptions.Image");
            simpleButtonRemove.Location = new System.Drawing.Point(301, 3);
            simpleButtonRemove.Name = "simpleButtonRemove";
            tablePanel1.SetRow(simpleButtonRemove, 0);
            simpleButtonRemove.Size = new System.Drawing.Size(24, 23);
            simpleButtonRemove.TabIndex = 16;
            simpleButtonRemove.ToolTip = "Delete";
            simpleButtonRemove.Click += OnRemove_Click;
            // 
            // simpleButtonAdd
            // 
            tablePanel1.SetColumn(simpleButtonAdd, 3);
            simpleButtonAdd.Enabled = false;
            simpleButtonAdd.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("simpleButtonAdd.ImageOptions.Image");
            simpleButtonAdd.Location = new System.Drawing.Point(271, 3);
            simpleButtonAdd.Name = "simpleButtonAdd";
            tablePanel1.SetRow(simpleButtonAdd, 0);
            simpleButtonAdd.Size = new System.Drawing.Size(24, 23);
            simpleButtonAdd.TabIndex = 15;
            simpleButtonAdd.ToolTip = "Add";
            simpleButtonAdd.Click += OnAddBtn_Click;
            // 
            // simpleButtonCopy
            // 
            tablePanel1.SetColumn(simpleButtonCopy, 2);
            simpleButtonCopy.Enabled = false;
            simpleButtonCopy.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("simpleButtonCopy.ImageOptions.Image");
            simpleButtonCopy.Location = new System.Drawing.Point(241, 3);
            simpleButtonCopy.Name = "simpleButtonCopy";
            tablePanel1.SetRow(simpleButtonCopy, 0);
            simpleButtonCopy.Size = new System.Drawing.Size(24, 23);
            simpleButtonCopy.TabIndex = 14;
            simpleButtonCopy.ToolTip = "Copy";
            simpleButtonCopy.Click += OnCopyBtn_Click;
            // 
            // simpleButtonRefresh
            // 
            tablePanel1.SetColumn(simpleButtonRefresh, 0);
            simpleButtonRefresh.Enabled = false;
            simpleButtonRefresh.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("simpleButtonRefresh.ImageOptions.Image");
            simpleButtonRefresh.Location = new System.Drawing.Point(3, 3);
            simpleButtonRefresh.Name = "simpleButtonRefresh";
            tablePanel1.SetRow(simpleButtonRefresh, 0);
            simpleButtonRefresh.Size = new System.Drawing.Size(24, 23);
            simpleButtonRefresh.TabIndex = 13;
            simpleButtonRefresh.ToolTip = "Refresh";
            simpleButtonRefresh.Click += OnRefreshBtn_Click;
            // 
            // treeListRulesTree
            // 
            treeListRulesTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[]
            {
                treeListColumn1
            });
            treeListRulesTree.Location = new System.Drawing.Point(2, 2);
            treeListRulesTree.Name = "treeListRulesTree";
            treeListRulesTree.OptionsBehavior.Editable = false;
            treeListRulesTree.OptionsDragAndDrop.CanCloneNodesOnDrop = true;
            treeListRulesTree.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Multiple;
            treeListRulesTree.OptionsFilter.ExpandNodesOnFiltering = true;
            treeListRulesTree.OptionsFind.AlwaysVisible = true;
            treeListRulesTree.OptionsFind.ExpandNodesOnIncrementalSearch = true;
            treeListRulesTree.OptionsMenu.ShowExpandCollapseItems = false;
            treeListRulesTree.OptionsSelection.MultiSelect = true;
            treeListRulesTree.Size = new System.Drawing.Size(328, 167);
            treeListRulesTree.StateImageList = imageCollection;
            treeListRulesTree.TabIndex = 7;
            treeListRulesTree.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeView;
            treeListRulesTree.GetStateImage += OnTreeView_GetStateImage;
            treeListRulesTree.BeforeDragNode += OnTreeView_BeforeDragNode;
            treeListRulesTree.BeforeFocusNode += OnTreeView_BeforeFocusNode;
            treeListRulesTree.SelectionChanged += OnTreeView_SelectionChanged;
            treeListRulesTree.BeforeDropNode += OnTreeView_BeforeDropNode;
            treeListRulesTree.AfterDropNode += OnTreeView_AfterDropNode;
            // 
            // treeListColumn1
            // 
            treeListColumn1.Caption = "treeListColumn1";
            treeListColumn1.FieldName = "treeListColumn1";
            treeListColumn1.Name = "treeListColumn1";
            treeListColumn1.Visible = true;
            treeListColumn1.VisibleIndex = 0;
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                layoutControlItem4,
                layoutControlItem5
            });
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 5, 0, 0);
            layoutControlGroup1.Size = new System.Drawing.Size(337, 204);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = treeListRulesTree;
            layoutControlItem4.Location = new System.Drawing.Point(0, 0);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new System.Drawing.Size(332, 171);
            layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            layoutControlItem5.Control = tablePanel1;
            layoutControlItem5.Location = new System.Drawing.Point(0, 171);
            layoutControlItem5.MaxSize = new System.Drawing.Size(0, 33);
            layoutControlItem5.MinSize = new System.Drawing.Size(5, 33);
            layoutControlItem5.Name = "layoutControlItem5";
            layoutControlItem5.Size = new System.Drawing.Size(332, 33);
            layoutControlItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem5.TextVisible = false;
            // 
            // layoutRuleDetails
            // 
            layoutRuleDetails.Controls.Add(textEditOffsetY);
            layoutRuleDetails.Controls.Add(textEditOffsetX);
            layoutRuleDetails.Controls.Add(checkEditExplode);
            layoutRuleDetails.Controls.Add(checkEditAllowEdit);
            layoutRuleDetails.Controls.Add(textEditName);
            layoutRuleDetails.Controls.Add(filterControlRulesEditor);
            layoutRuleDetails.Controls.Add(spinEditPriority);
            layoutRuleDetails.Controls.Add(comboBoxEditPages);
            layoutRuleDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutRuleDetails.Enabled = false;
            layoutRuleDetails.Location = new System.Drawing.Point(0, 0);
            layoutRuleDetails.Name = "layoutRuleDetails";
            layoutRuleDetails.Root = layoutControlGroup2;
            layoutRuleDetails.Size = new System.Drawing.Size(315, 204);
            layoutRuleDetails.TabIndex = 0;
            layoutRuleDetails.Text = "layoutControl2";
            // 
            // textEditOffsetY
            // 
            textEditOffsetY.Location = new System.Drawing.Point(263, 182);
            textEditOffsetY.Name = "textEditOffsetY";
            textEditOffsetY.Size = new System.Drawing.Size(50, 20);
            textEditOffsetY.StyleController = layoutRuleDetails;
            textEditOffsetY.TabIndex = 12;
            textEditOffsetY.TextChanged += OnOffsetY_TextChanged;
            textEditOffsetY.Validating += OnDoubleValue_Validating;
            // 
            // textEditOffsetX
            // 
            textEditOffsetX.Location = new System.Drawing.Point(263, 158);
            textEditOffsetX.Name = "textEditOffsetX";
            textEditOffsetX.Size = new System.Drawing.Size(50, 20);
            textEditOffsetX.StyleController = layoutRuleDetails;
            textEditOffsetX.TabIndex = 11;
            textEditOffsetX.TextChanged += OnOffsetX_TextChanged;
            textEditOffsetX.Validating += OnDoubleValue_Validating;
            // 
            // checkEditExplode
            // 
            checkEditExplode.Location = new System.Drawing.Point(7, 182);
            checkEditExplode.Name = "checkEditExplode";
            checkEditExplode.Properties.Caption = "Explode";
            checkEditExplode.Size = new System.Drawing.Size(74, 20);
            checkEditExplode.StyleController = layoutRuleDetails;
            checkEditExplode.TabIndex = 8;
            checkEditExplode.CheckedChanged += OnExplode_CheckedChanged;
            // 
            // checkEditAllowEdit
            // 
            checkEditAllowEdit.Location = new System.Drawing.Point(7, 158);
            checkEditAllowEdit.Name = "checkEditAllowEdit";
            checkEditAllowEdit.Properties.AllowGrayed = true;
            checkEditAllowEdit.Properties.Caption = "Allow Edit";
            checkEditAllowEdit.Size = new System.Drawing.Size(74, 20);
            checkEditAllowEdit.StyleController = layoutRuleDetails;
            checkEditAllowEdit.TabIndex = 7;
            checkEditAllowEdit.CheckedChanged += OnAllowEdit_CheckedChanged;
            // 
            // textEditName
            // 
            textEditName.Location = new System.Drawing.Point(69, 2);
            textEditName.Name = "textEditName";
            textEditName.Size = new System.Drawing.Size(244, 20);
            textEditName.StyleController = layoutRuleDetails;
            textEditName.TabIndex = 4;
            textEditName.InvalidValue += OnRuleName_InvalidValue;
            textEditName.TextChanged += OnRuleName_Changed;
            textEditName.Validating += OnRuleName_Validating;
            textEditName.Validated += OnRuleName_Validated;
            // 
            // filterControlRulesEditor
            // 
            filterControlRulesEditor.AppearanceEmptyValueColor = System.Drawing.Color.Empty;
            filterControlRulesEditor.AppearanceFieldNameColor = System.Drawing.Color.Empty;
            filterControlRulesEditor.AppearanceGroupOperatorColor = System.Drawing.Color.Empty;
            filterControlRulesEditor.AppearanceOperatorColor = System.Drawing.Color.Empty;
            filterControlRulesEditor.AppearanceValueColor = System.Drawing.Color.Empty;
            filterControlRulesEditor.Enabled = false;
            filterControlRulesEditor.Location = new System.Drawing.Point(7, 42);
            filterControlRulesEditor.Margin = new System.Windows.Forms.Padding(2);
            filterControlRulesEditor.Name = "filterControlRulesEditor";
            filterControlRulesEditor.NodeSeparatorHeight = 2;
            filterControlRulesEditor.Size = new System.Drawing.Size(306, 112);
            filterControlRulesEditor.TabIndex = 1;
            filterControlRulesEditor.Text = "filterEditorControl1";
            filterControlRulesEditor.UseMenuForOperandsAndOperators = false;
            filterControlRulesEditor.FilterChanged += OnRulesEditor_FilterChanged;
            // 
            // spinEditPriority
            // 
            spinEditPriority.EditValue = new decimal(new int[] { 1, 0, 0, 0 });
            spinEditPriority.Location = new System.Drawing.Point(147, 158);
            spinEditPriority.Name = "spinEditPriority";
            spinEditPriority.Properties.Appearance.Options.UseTextOptions = true;
            spinEditPriority.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            spinEditPriority.Properties.AppearanceDisabled.Options.UseTextOptions = true;
            spinEditPriority.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            spinEditPriority.Properties.AppearanceFocused.Options.UseTextOptions = true;
            spinEditPriority.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            spinEditPriority.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
            spinEditPriority.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            spinEditPriority.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            spinEditPriority.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            spinEditPriority.Properties.IsFloatValue = false;
            spinEditPriority.Properties.Mask.EditMask = "n0";
            spinEditPriority.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            spinEditPriority.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            spinEditPriority.Size = new System.Drawing.Size(50, 20);
            spinEditPriority.StyleController = layoutRuleDetails;
            spinEditPriority.TabIndex = 10;
            spinEditPriority.TextChanged += OnPriority_TextChanged;
            // 
            // comboBoxEditPages
            // 
            comboBoxEditPages.Location = new System.Drawing.Point(147, 182);
            comboBoxEditPages.Name = "comboBoxEditPages";
            comboBoxEditPages.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            comboBoxEditPages.Size = new System.Drawing.Size(50, 20);
            comboBoxEditPages.StyleController = layoutRuleDetails;
            comboBoxEditPages.TabIndex = 13;
            comboBoxEditPages.TextChanged += OnPage_TextChanged;
            // 
            // layoutControlGroup2
            // 
            layoutControlGroup2.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup2.GroupBordersVisible = false;
            layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                itemName,
                itemAllowEdit,
                itemExplode,
                itemPriority,
                itemOffsetX,
                itemOffsetY,
                itemPages,
                itemRulesEditor
            });
            layoutControlGroup2.Name = "layoutControlGroup1";
            layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 0, 0, 0);
            layoutControlGroup2.Size = new System.Drawing.Size(315, 204);
            layoutControlGroup2.TextVisible = false;
            // 
            // itemName
            // 
            itemName.Control = textEditName;
            itemName.Location = new System.Drawing.Point(0, 0);
            itemName.MaxSize = new System.Drawing.Size(0, 24);
            itemName.MinSize = new System.Drawing.Size(123, 24);
            itemName.Name = "itemName";
            itemName.Size = new System.Drawing.Size(310, 24);
            itemName.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            itemName.Text = "Name";
            itemName.TextSize = new System.Drawing.Size(50, 13);
            // 
            // itemAllowEdit
            // 
            itemAllowEdit.Control = checkEditAllowEdit;
            itemAllowEdit.Location = new System.Drawing.Point(0, 156);
            itemAllowEdit.Name = "itemAllowEdit";
            itemAllowEdit.Size = new System.Drawing.Size(78, 24);
            itemAllowEdit.TextSize = new System.Drawing.Size(0, 0);
            itemAllowEdit.TextVisible = false;
            // 
            // itemExplode
            // 
            itemExplode.Control = checkEditExplode;
            itemExplode.Location = new System.Drawing.Point(0, 180);
            itemExplode.Name = "itemExplode";
            itemExplode.Size = new System.Drawing.Size(78, 24);
            itemExplode.TextSize = new System.Drawing.Size(0, 0);
            itemExplode.TextVisible = false;
            // 
            // itemPriority
            // 
            itemPriority.Control = spinEditPriority;
            itemPriority.Location = new System.Drawing.Point(78, 156);
            itemPriority.Name = "itemPriority";
            itemPriority.Size = new System.Drawing.Size(116, 24);
            itemPriority.Text = "Priority";
            itemPriority.TextSize = new System.Drawing.Size(50, 13);
            // 
            // itemOffsetX
            // 
            itemOffsetX.Control = textEditOffsetX;
            itemOffsetX.Location = new System.Drawing.Point(194, 156);
            itemOffsetX.Name = "itemOffsetX";
            itemOffsetX.Size = new System.Drawing.Size(116, 24);
            itemOffsetX.Text = "Offset X";
            itemOffsetX.TextSize = new System.Drawing.Size(50, 13);
            // 
            // itemOffsetY
            // 
            itemOffsetY.Control = textEditOffsetY;
            itemOffsetY.Location = new System.Drawing.Point(194, 180);
            itemOffsetY.Name = "itemOffsetY";
            itemOffsetY.Size = new System.Drawing.Size(116, 24);
            itemOffsetY.Text = "Offset Y";
            itemOffsetY.TextSize = new System.Drawing.Size(50, 13);
            // 
            // itemPages
            // 
            itemPages.Control = comboBoxEditPages;
            itemPages.Location = new System.Drawing.Point(78, 180);
            itemPages.Name = "itemPages";
            itemPages.Size = new System.Drawing.Size(116, 24);
            itemPages.Text = "Page";
            itemPages.TextSize = new System.Drawing.Size(50, 13);
            // 
            // itemRulesEditor
            // 
            itemRulesEditor.Control = filterControlRulesEditor;
            itemRulesEditor.Location = new System.Drawing.Point(0, 24);
            itemRulesEditor.Name = "itemRulesEditor";
            itemRulesEditor.Size = new System.Drawing.Size(310, 132);
            itemRulesEditor.Text = "Conditions";
            itemRulesEditor.TextLocation = DevExpress.XtraLayout.Utils.Locations.Top;
            itemRulesEditor.TextSize = new System.Drawing.Size(50, 13);
            // 
            // buttonEditRulesPath
            // 
            buttonEditRulesPath.AllowDrop = true;
            behaviorManager.SetBehaviors(buttonEditRulesPath, new DevExpress.Utils.Behaviors.Behavior[]
            {
                DevExpress.Utils.Behaviors.Common.OpenFolderBehavior.Create(
                    typeof(DevExpress.XtraEditors.Behaviors.OpenFolderBehaviorSourceForButtonEdit), true,
                    DevExpress.Utils.Behaviors.Common.FileIconSize.Small, (System.Drawing.Image)null,
                    (System.Drawing.Image)null, DevExpress.Utils.Behaviors.Common.CompletionMode.Directory,
                    (string)null, DevExpress.Utils.CommonDialogs.FolderBrowserStyle.Default)
            });
            buttonEditRulesPath.CausesValidation = false;
            buttonEditRulesPath.Location = new System.Drawing.Point(148, 45);
            buttonEditRulesPath.Name = "buttonEditRulesPath";
            buttonEditRulesPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "",
                    -1, true, true, false, editorButtonImageOptions3,
                    new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9,
                    serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12,
                    "Select Rules.xml Path", null, null, DevExpress.Utils.ToolTipAnchor.Default)
            });
            buttonEditRulesPath.Size = new System.Drawing.Size(538, 20);
            buttonEditRulesPath.StyleController = layoutControl1;
            buttonEditRulesPath.TabIndex = 4;
            buttonEditRulesPath.EditValueChanged += OnRulesPath_Changed;
            buttonEditRulesPath.DragDrop += OnDragDrop;
            buttonEditRulesPath.DragEnter += OnDragEnter;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                groupRulesSetup,
                groupPaths
            });
            Root.Name = "Root";
            Root.Size = new System.Drawing.Size(710, 410);
            Root.TextVisible = false;
            // 
            // groupRulesSetup
            // 
            groupRulesSetup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                layoutControlItem2
            });
            groupRulesSetup.Location = new System.Drawing.Point(0, 141);
            groupRulesSetup.Name = "groupRulesSetup";
            groupRulesSetup.Padding = new DevExpress.XtraLayout.Utils.Padding(9, 9, 9, 5);
            groupRulesSetup.Size = new System.Drawing.Size(690, 249);
            groupRulesSetup.Text = "Rules Setup";
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = splitContainerControl1;
            layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(666, 208);
            layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // groupPaths
            // 
            groupPaths.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[]
            {
                itemRulesPath,
                itemDwgsPath,
                itemConfigTemplate,
                itemFieldCol,
                itemValueCol,
                itemProjectCreationFile,
                itemPageProperty,
                itemDrawingProperty
            });
            groupPaths.Location = new System.Drawing.Point(0, 0);
            groupPaths.Name = "groupPaths";
            groupPaths.Size = new System.Drawing.Size(690, 141);
            groupPaths.Text = "Paths && Template";
            // 
            // itemRulesPath
            // 
            itemRulesPath.Control = buttonEditRulesPath;
            itemRulesPath.Location = new System.Drawing.Point(0, 0);
            itemRulesPath.Name = "itemRulesPath";
            itemRulesPath.Size = new System.Drawing.Size(666, 24);
            itemRulesPath.Text = "Path to Rules.xml";
            itemRulesPath.TextSize = new System.Drawing.Size(112, 13);
            // 
            // itemDwgsPath
            // 
            itemDwgsPath.Control = buttonEditDwgsPath;
            itemDwgsPath.Enabled = false;
            itemDwgsPath.Location = new System.Drawing.Point(0, 24);
            itemDwgsPath.Name = "itemDwgsPath";
            itemDwgsPath.Size = new System.Drawing.Size(666, 24);
            itemDwgsPath.Text = "Path to DWGs";
            itemDwgsPath.TextSize = new System.Drawing.Size(112, 13);
            // 
            // itemConfigTemplate
            // 
            itemConfigTemplate.Control = buttonEditConfigTemplate;
            itemConfigTemplate.Enabled = false;
            itemConfigTemplate.Location = new System.Drawing.Point(0, 48);
            itemConfigTemplate.Name = "itemConfigTemplate";
            itemConfigTemplate.Size = new System.Drawing.Size(256, 24);
            itemConfigTemplate.Text = "Configuration Template";
            itemConfigTemplate.TextSize = new System.Drawing.Size(112, 13);
            // 
            // itemFieldCol
            // 
            itemFieldCol.Control = comboBoxEditFieldCol;
            itemFieldCol.Location = new System.Drawing.Point(256, 48);
            itemFieldCol.Name = "itemFieldCol";
            itemFieldCol.Padding = new DevExpress.XtraLayout.Utils.Padding(30, 0, 2, 2);
            itemFieldCol.Size = new System.Drawing.Size(204, 24);
            itemFieldCol.Text = "Field Column";
            itemFieldCol.TextSize = new System.Drawing.Size(112, 13);
            // 
            // itemValueCol
            // 
            itemValueCol.Control = comboBoxEditValueCol;
            itemValueCol.Location = new System.Drawing.Point(460, 48);
            itemValueCol.Name = "itemValueCol";
            itemValueCol.Padding = new DevExpress.XtraLayout.Utils.Padding(30, 2, 2, 2);
            itemValueCol.Size = new System.Drawing.Size(206, 24);
            itemValueCol.Text = "Value Column";
            itemValueCol.TextSize = new System.Drawing.Size(112, 13);
            // 
            // itemProjectCreationFile
            // 
            itemProjectCreationFile.Control = buttonEditProjectCreationFile;
            itemProjectCreationFile.Location = new System.Drawing.Point(0, 72);
            itemProjectCreationFile.Name = "itemProjectCreationFile";
            itemProjectCreationFile.Size = new System.Drawing.Size(256, 24);
            itemProjectCreationFile.Text = "Project Creation File";
            itemProjectCreationFile.TextSize = new System.Drawing.Size(112, 13);
            // 
            // itemPageProperty
            // 
            itemPageProperty.Control = comboBoxEditPageProperty;
            itemPageProperty.Location = new System.Drawing.Point(256, 72);
            itemPageProperty.Name = "itemPageProperty";
            itemPageProperty.Padding = new DevExpress.XtraLayout.Utils.Padding(30, 0, 2, 2);
            itemPageProperty.Size = new System.Drawing.Size(204, 24);
            itemPageProperty.Text = "Page Property";
            itemPageProperty.TextSize = new System.Drawing.Size(112, 13);
            // 
            // itemDrawingProperty
            // 
            itemDrawingProperty.Control = comboBoxEditDrawingProperty;
            itemDrawingProperty.Location = new System.Drawing.Point(460, 72);
            itemDrawingProperty.Name = "itemDrawingProperty";
            itemDrawingProperty.Padding = new DevExpress.XtraLayout.Utils.Padding(30, 2, 2, 2);
            itemDrawingProperty.Size = new System.Drawing.Size(206, 24);
            itemDrawingProperty.Text = "Drawing Property";
            itemDrawingProperty.TextSize = new System.Drawing.Size(112, 13);
            // 
            // dxErrorProvider
            // 
            dxErrorProvider.ContainerControl = this;
            // 
            // SymbolInsertionRulesControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScroll = true;
            AutoScrollMinSize = new System.Drawing.Size(710, 410);
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            ClientSize = new System.Drawing.Size(710, 410);
            Controls.Add(layoutControl1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "SymbolInsertionRulesControl";
            Text = "Rules Setup";
            ((System.ComponentModel.ISupportInitialize)(imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControl1)).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditDrawingProperty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditPageProperty.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(buttonEditProjectCreationFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditValueCol.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditFieldCol.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(buttonEditConfigTemplate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(buttonEditDwgsPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1.Panel1)).EndInit();
            splitContainerControl1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1.Panel2)).EndInit();
            splitContainerControl1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitContainerControl1)).EndInit();
            splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(layoutTreeEditor)).EndInit();
            layoutTreeEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(tablePanel1)).EndInit();
            tablePanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(treeListRulesTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutRuleDetails)).EndInit();
            layoutRuleDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(textEditOffsetY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textEditOffsetX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(checkEditExplode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(checkEditAllowEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(textEditName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(spinEditPriority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(comboBoxEditPages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemAllowEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemExplode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemOffsetX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemOffsetY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemPages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemRulesEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(buttonEditRulesPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(groupRulesSetup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(groupPaths)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemRulesPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemDwgsPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemConfigTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemFieldCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemValueCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemProjectCreationFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemPageProperty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(itemDrawingProperty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(behaviorManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dxErrorProvider)).EndInit();
            ResumeLayout(false);
        }

        #endregion Designer

        /// <summary>
        /// Lets a file or folder dragged from the shell fill a path box.
        /// </summary>
        private static class ControlDragAndDropHandler
        {
            /// <summary>
            /// Uses only the first dropped path; a null control or a drop without file data is
            /// ignored.
            /// </summary>
            internal static void OnDragDrop(Control control, DragEventArgs e)
            {
                if (control == null)
                {
                    return;
                }

                if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    return;
                }

                var folderDroped = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (folderDroped.Length == 0)
                {
                    return;
                }

                control.Text = folderDroped[0];
            }

            /// <summary>
            /// Shows the copy cursor only when the dragged data holds files or folders, and refuses
            /// any other data.
            /// </summary>
            internal static void OnDragEnter(DragEventArgs e)
            {
                e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop)
                               ? DragDropEffects.Copy
                               : DragDropEffects.None;
            }
        }
    }
}
