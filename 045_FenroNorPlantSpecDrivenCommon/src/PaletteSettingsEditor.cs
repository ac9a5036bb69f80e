/*
 * Edits a PaletteSettings object in place: which classes of the P&ID or Plant 3D class hierarchy
 * appear in the tree, plus a filter and a node-text expression for each class, link status colours
 * and flow sort order. The radio buttons choose the project part and the side of the settings;
 * UpdateClassesTree then rebuilds the checkable class tree, with check states derived from
 * Settings. Focusing a node loads that class's expression and filter. Checking a node writes its
 * exclusion flag and then recomputes the ancestors and the whole branch. The _updatingTree and
 * _updatingFilterEditor flags make handlers ignore events raised by the form's own updates. OK
 * saves the settings; Cancel restores them from Settings.SaveCopy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraFilterEditor;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon
{
    /// <summary>
    /// Edits are written to Settings as they happen, so the caller sees them through the Settings
    /// property and decides by DialogResult.
    /// </summary>
    public class PaletteSettingsEditor : XtraFormWithHelpButton
    {
        /// <summary>
        /// Each recursion level of ExploreNode appends this once to the string it passes down, so a
        /// root class's children get two copies and its grandchildren three.
        /// </summary>
        internal static readonly string _levelIndentationString = "...";
        /// <summary>
        /// Supplies PnIdProjectPart and PipingProjectPart, whose class databases populate the tree.
        /// </summary>
        private readonly IPlantProject_ _project;

        /// <summary>
        /// List of classes defined in the project config which will be excluded from the tree while filling
        ///   it with classes defined in P&ID
        /// </summary>
        private static List<string> _pidClassesToExclude;

        /// <summary>
        /// True while UpdateClassFilter resets and reloads the filter editor, so the change
        /// handlers do not write the cleared or just-loaded filter back into Settings.
        /// </summary>
        private bool _updatingFilterEditor;
        /// <summary>
        /// True while the tree is rebuilt or its check states are recomputed, so AfterCheckNode and
        /// FocusedNodeChanged ignore the events these updates raise.
        /// </summary>
        private bool _updatingTree;

        /// <summary>
        /// Fetched from LogHelper on each access rather than cached in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region Constructors

        /// <summary>
        /// Settings is edited directly, not copied. Cancel relies on Settings.SaveCopy to undo the
        /// edits. ReadOnly must be set before the form loads to take effect.
        /// </summary>
        public PaletteSettingsEditor(IPlantProject_ project, PaletteSettings settings)
        {
            // Removing before adding keeps at most one subscription for this instance. Dispose
            // removes it again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            Icon = PlantToolsResources.ApplicationIconPSD;
            ShowIcon = true;

            _project = project;
            Settings = settings;

            // The single column holds the localized display name passed to AppendNode in
            // CreateClassTreeNode.
            _treeList.BeginUpdate();
            _treeList.Columns.Add();
            _treeList.Columns[0].Caption = "ClassName";
            _treeList.Columns[0].VisibleIndex = 0;
            _treeList.EndUpdate();

            // Runs after InitializeComponent so resource strings replace the designer's default
            // texts.
            Localize();
        }

        #endregion

        #region Properties

        //! Classes defined in 3D excluded from PaletteSettings and can not be changed
        private readonly List<string> _p3dClassesToExclude = new List<string> { "SteelStructure", "PipeBendGroup" };

        public PaletteSettings Settings { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// Called at construction and again whenever the static language-changed event fires.
        /// </summary>
        private void Localize()
        {
            _nameLbl.Text = PlantToolsResources.TreeSettingsForm_TreeSettings;
            _descriptionLbl.Text = PlantToolsResources.TreeSettingsForm_Description;
            _pidRadioBtn.Text = PlantToolsResources.PIDClasses;
            _p3dRadioBtn.Text = PlantToolsResources.P3DClasses;
            _expressionLbl.Text = PlantToolsResources.TreeSettingsForm_Expression;
            _editBtn.Text = PlantToolsResources.Edit;
            _objectsFilterLbl.Text = PlantToolsResources.TreeSettingsForm_ClassFilter;
            _clearSettingsBtn.Text = PlantToolsResources.TreeSettingsForm_ClearSettings;
            _toolTip.SetToolTip(_objectsFilterLbl, PlantToolsResources.TreeSettingsForm_FilterNote);
            _okBtn.Text = PlantToolsResources.OK;
            _cancelBtn.Text = PlantToolsResources.Cancel;
            _forceSettingsToSubclasses.Text = PlantToolsResources.TreeSettingsForm_ForceSettingsToSubclasses;
            _colorsGroupBox.Text = PlantToolsResources.ColorsForLinkStatus;
            _objectLocationPIDLbl.Text = PlantToolsResources.ObjectLocationPID;
            _objectLocationP3DLbl.Text = PlantToolsResources.ObjectLocationP3D;
            _objectLocationPIDP3DLbl.Text = PlantToolsResources.ObjectLocationPIDP3D;
            _objectLocationInconsistentLbl.Text = PlantToolsResources.ObjectLocationInconsistent;
            _cbFlowSortOrder.Text = PlantToolsResources.UseFlowSortOrder;
            _gbAdditionalSettings.Text = PlantToolsResources.AdditionalSettings;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateClassesTree()
        {
            // When the P&ID radio button is not checked, the piping part is shown; it is the Plant
            // 3D side.
            ShowClasses(_pidRadioBtn.Checked ? _project.PnIdProjectPart : _project.PipingProjectPart);
        }

        /// <summary>
        /// Rebuilds the tree from scratch. The top-level nodes are the root class's direct derived
        /// classes, not the root itself. A null part or null root leaves the tree empty.
        /// </summary>
        private void ShowClasses(IProjectPart_ projectPart)
        {
            try
            {
                _updatingTree = true;
                _treeList.ClearNodes();

                try
                {
                    _treeList.BeginUnboundLoad();

                    IClassDefinition rootClassDef = projectPart?.Database.GetRootClassDefinition();
                    if (rootClassDef == null)
                    {
                        // This return still passes through both finally blocks, so the unbound
                        // load ends and _updatingTree is reset.
                        return;
                    }

                    foreach (IClassDefinition clsDef in rootClassDef.GetDerivedClasses())
                    {
                        // Here the exclusion list is chosen by the part's type. Deeper levels
                        // choose it by the radio button in ExploreNode and GetClassCheckState.
                        if (projectPart.PartType == ProjectPartType.PnId)
                        {
                            if (PidClassesToExclude.Contains(clsDef.Name, StringComparer.OrdinalIgnoreCase))
                            {
                                continue;
                            }
                        }
                        else if (_p3dClassesToExclude.Contains(clsDef.Name, StringComparer.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        TreeListNode node = CreateClassTreeNode(clsDef, null);
                        // Loads the whole subtree eagerly, so every class is in the tree before it
                        // is shown.
                        ExploreNode(node, 2, _levelIndentationString);
                    }

                    foreach (TreeListNode rootNode in _treeList.Nodes)
                    {
                        // Only top-level nodes are expanded. Deeper levels stay collapsed.
                        rootNode.Expanded = true;
                    }
                    if (_treeList.Nodes.Count > 0)
                    {
                        // FocusedNodeChanged is ignored here because _updatingTree is set. Callers
                        // therefore reload the expression and filter themselves after rebuilding
                        // the tree.
                        _treeList.SelectNode(_treeList.Nodes[0]);
                    }
                }
                finally
                {
                    _treeList.EndUnboundLoad();
                }
            }
            finally
            {
                _updatingTree = false;
            }
        }

        /// <summary>
        /// Starts from the class's own exclusion flag for the current side. If the class has any
        /// non-excluded subclasses, the result comes from them instead: the first child's state if
        /// all agree, Indeterminate as soon as one differs. Example: children Checked and Unchecked
        /// give Indeterminate. Two Unchecked children give Unchecked, even when the class itself is
        /// not excluded. A leaf keeps its own flag.
        /// </summary>
        private CheckState GetClassCheckState(IClassDefinition clsDef)
        {
            // The second argument to IsClassExcluded is true for the Plant 3D side, so each branch
            // asks about the side the radio buttons show.
            var checkState = !_pidRadioBtn.Checked
                ? (Settings.IsClassExcluded(clsDef, true) ? CheckState.Unchecked : CheckState.Checked)
                : (Settings.IsClassExcluded(clsDef, false) ? CheckState.Unchecked : CheckState.Checked);

            // Test if all child items have the same state as this parent
            bool firstChild = true;
            // Recurses through the whole subtree on every call, so the cost grows with the depth
            // and width of the hierarchy below the class.
            foreach (IClassDefinition childClsDef in clsDef.GetDerivedClasses())
            {
                if (IsP3D)
                {
                    if (_p3dClassesToExclude.Contains(childClsDef.Name, StringComparer.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                }
                else if (PidClassesToExclude.Contains(childClsDef.Name, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }

                CheckState childCheckState = GetClassCheckState(childClsDef);
                if (firstChild)
                {
                    checkState = childCheckState;
                    firstChild = false;
                }
                else
                {
                    if (checkState != childCheckState)
                    {
                        // One disagreement is enough, so the scan stops early.
                        checkState = CheckState.Indeterminate;
                        break;
                    }
                }
            }

            return checkState;
        }

        /// <summary>
        /// A null parentNode appends at top level. The class definition is stored in Tag, and every
        /// handler reads the class back from there.
        /// </summary>
        private TreeListNode CreateClassTreeNode(IClassDefinition clsDef, TreeListNode parentNode)
        {
            var checkState = GetClassCheckState(clsDef);
            var node = _treeList.AppendNode(new object[] { clsDef.LocalizedDisplayName }, parentNode, checkState);
            node.Tag = clsDef;
            return node;
        }

        /// <summary>
        /// Depth-first recursive load. A node that already has children is left alone, so calling
        /// this twice does not duplicate the subtree.
        /// </summary>
        private void ExploreNode(TreeListNode node, int currentLevel, string levelIndentationString = "")
        {
            if (node.Nodes.Count > 0)
                return;

            if (!(node.Tag is IClassDefinition clsDef))
                return;

            foreach (IClassDefinition childClsDef in clsDef.GetDerivedClasses())
            {
                // Children are filtered by the radio button, matching GetClassCheckState, so the
                // nodes shown and the states aggregated come from the same set of subclasses.
                if (_pidRadioBtn.Checked)
                {
                    if (PidClassesToExclude.Contains(childClsDef.Name, StringComparer.OrdinalIgnoreCase))
                        continue;
                }
                else
                {
                    if (_p3dClassesToExclude.Contains(childClsDef.Name, StringComparer.OrdinalIgnoreCase))
                        continue;
                }

                var childNode = CreateClassTreeNode(childClsDef, node);
                ExploreNode(childNode, currentLevel + 1, levelIndentationString + _levelIndentationString);
            }
        }

        /// <summary>
        /// Always resets the editor first. For a null class it is left empty with no Tag, so
        /// SaveClassFilter does nothing. Otherwise it offers one column per class property and
        /// loads the stored filter, or an empty one.
        /// </summary>
        private void UpdateClassFilter(IClassDefinition clsDef)
        {
            try
            {
                _updatingFilterEditor = true;
                // Clearing Tag first means any save triggered during the reset finds no class and
                // returns.
                _filterEditorControl.Tag = null;
                _filterEditorControl.FilterString = string.Empty;
                _filterEditorControl.SourceControl = null;

                if (clsDef == null)
                    return;

                _filterEditorControl.Tag = clsDef;
                var dataSource = new FilterEditorDataSource();
                foreach (IClassPropertyDefinition clsPropDef in clsDef.Properties)
                {
                    // The property name becomes the field in the filter string; the localized name
                    // is only the caption the user sees.
                    dataSource.AddColumn(clsPropDef.Name, clsPropDef.LocalizedDisplayName, clsPropDef.DataType);
                }

                _filterEditorControl.SourceControl = dataSource;
                // The filter is read for the side selected by the radio buttons, so the same class
                // can carry different filters for P&ID and Plant 3D.
                var filter = Settings.GetClassFilter(clsDef, IsP3D) ?? string.Empty;
                _filterEditorControl.FilterString = filter;
            }
            finally
            {
                _updatingFilterEditor = false;
            }
        }

        /// <summary>
        /// Clears the expression box and its Tag, then for a non-null class loads the raw stored
        /// expression and shows it through UpdateExpressionTextBox.
        /// </summary>
        private void UpdateClassProperties(IClassDefinition clsDef)
        {
            _expressionRichTextBox.Text = null;
            _expressionRichTextBox.Tag = null;

            if (clsDef == null)
            {
                return;
            }

            _expressionRichTextBox.Tag = clsDef;
            var expression = Settings.GetClassExpression(clsDef, IsP3D);
            UpdateExpressionTextBox(clsDef, expression);
        }

        /// <summary>
        /// The class comes from the editor's Tag, not the focused node, so the filter is saved to
        /// the class whose columns the editor shows. A null filter string is stored as empty.
        /// </summary>
        private void SaveClassFilter()
        {
            if (!(_filterEditorControl.Tag is IClassDefinition clsDef))
                return;

            var filter = _filterEditorControl.FilterString ?? string.Empty;
            Settings.SetClassFilter(clsDef.Name, filter, IsP3D);
        }

        /// <summary>
        /// Recursively refreshes every descendant's CheckState from Settings, depth-first. The node
        /// passed in is not refreshed here.
        /// </summary>
        private void UpdateChildNodesCheckedState(TreeListNode treeNode)
        {
            if (treeNode == null)
                return;

            if (treeNode.Nodes == null || treeNode.Nodes.Count == 0)
                return;

            foreach (TreeListNode childNode in treeNode.Nodes)
            {
                UpdateNodeCheckState(childNode);

                if (childNode.Nodes != null && childNode.Nodes.Count > 0)
                    UpdateChildNodesCheckedState(childNode);
            }
        }

        /// <summary>
        /// Nodes whose Tag is not a class definition keep their current state.
        /// </summary>
        private void UpdateNodeCheckState(TreeListNode node)
        {
            if (!(node.Tag is IClassDefinition clsDef))
                return;

            node.CheckState = GetClassCheckState(clsDef);
        }

        /// <summary>
        /// Walks up through every ancestor. If the aggregated state of an ancestor's subclasses is
        /// Checked, a stored exclusion is removed. If it is Unchecked, the ancestor is marked
        /// excluded. Indeterminate leaves the stored flag as it is. Example: unchecking the last
        /// included child of X marks X excluded, and then X's parent is evaluated the same way.
        /// Every parent's Tag must hold an IClassDefinition, as CreateClassTreeNode guarantees.
        /// </summary>
        private void UpdateParentClassExcludedState(TreeListNode treeListNode)
        {
            if (treeListNode.ParentNode == null)
                return;

            var parentClsDef = (IClassDefinition)treeListNode.ParentNode.Tag;
            CheckState childCheckState = GetClassCheckState(parentClsDef);
            bool parentClassExcludedState = Settings.IsClassExcluded(parentClsDef, IsP3D);

            if ((childCheckState == CheckState.Checked) && parentClassExcludedState)
            {
                // Update the parents's exclusion state - remove the parent from the ExcludedClasses list
                Settings.SetClassExcluded(parentClsDef, IsP3D, false);
            }
            else if ((childCheckState == CheckState.Unchecked) && !parentClassExcludedState)
            {
                // Update the parents's exclusion state - add the parent to the ExcludedClasses list
                Settings.SetClassExcluded(parentClsDef, IsP3D, true);
            }

            UpdateParentClassExcludedState(treeListNode.ParentNode);
        }

        /// <summary>
        /// Recurses through the full derived-class hierarchy, not the tree nodes, and does not
        /// consult the exclusion lists. It deletes the stored settings of every descendant for the
        /// current side and keeps those of clsDef itself.
        /// </summary>
        private void DeleteDerivedClassesSettings(IClassDefinition clsDef)
        {
            foreach (IClassDefinition derivedClsDef in clsDef.GetDerivedClasses())
            {
                Settings.DeleteClassSettings(derivedClsDef.Name, IsP3D);
                DeleteDerivedClassesSettings(derivedClsDef);
            }
        }

        private IClassDefinition GetSelectedClassDefinition()
        {
            // Null when no node is focused or its Tag is not a class definition.
            return _treeList.FocusedNode?.Tag as IClassDefinition;
        }

        /// <summary>
        /// Display only: Settings keep the raw expression. Each bracketed property name is replaced
        /// by its localized name. Example: a property named Size with display name Nominal Size
        /// turns "[Size] mm" into "[Nominal Size] mm"; bracketed text that matches no property
        /// stays as it is.
        /// </summary>
        private void UpdateExpressionTextBox(IClassDefinition clsDef, string expression)
        {
            if (!string.IsNullOrEmpty(expression) && clsDef != null)
            {
                // Replace original name with localized name
                foreach (IClassPropertyDefinition clsPropDef in clsDef.Properties)
                {
                    var oldName = $"[{clsPropDef.Name}]";
                    if (expression.Contains(oldName))
                    {
                        var newName = $"[{clsPropDef.LocalizedDisplayName}]";
                        expression = expression.Replace(oldName, newName);
                    }
                }
            }

            _expressionRichTextBox.Text = expression;
        }

        #endregion

        #region Helper properties

        /// <summary>
        /// Every Settings read and write passes this flag, so the side being edited always follows
        /// the radio buttons.
        /// </summary>
        private bool IsP3D => _p3dRadioBtn.Checked;

        #endregion

        #region Public Class properties

        /// <summary>
        /// Built lazily on first access and then kept in a static field for the life of the
        /// process. It is shared by all instances, and later changes to the assemblies file are not
        /// picked up.
        /// </summary>
        public static List<string> PidClassesToExclude
        {
            get
            {
                if (_pidClassesToExclude != null)
                {
                    return _pidClassesToExclude;
                }

                // Fixed class names are added first. The assembly names read from the project are
                // appended after them.
                _pidClassesToExclude = new List<string> { "GeneralInstrumentSymbols", "NonEngineeringItems", "SignalLineGroup" };
                // The field is already assigned at this point, so if reading the XML throws, later
                // accesses return the list as built so far.
                PidClassesToExcludeAddAssemblyNames(_pidClassesToExclude);

                return _pidClassesToExclude;
            }
        }

        /// <summary>
        /// Adds the "Assemblies" class and the name of each assembly item in the project's
        /// Assemblies.xml. The file is looked up first inside the project zip, then on disk. When
        /// it is missing or empty, only "Assemblies" is added.
        /// </summary>
        private static void PidClassesToExcludeAddAssemblyNames(List<string> pidClassesToExclude)
        {
            if (pidClassesToExclude == null)
            {
                return;
            }

            const string assembliesClassName = "Assemblies";

            _pidClassesToExclude.Add(assembliesClassName);

            // PathVariablesUtilities resolves the [PP] formula to the project directory.
            string filePath = PathVariablesUtilities.GetProjectDirectoryFromFormula(
                "[PP]\\ACPlantTools\\PlantExpressTools\\Assemblies\\Assemblies.xml");
            string projectPath = PathVariablesUtilities.GetProjectDirectoryFromFormula("[PP]");

            string assembliesXml = null;
            var zip = new PTZipFileManager(projectPath);
            if (zip.FileExists(filePath))
            {
                assembliesXml = zip.ReadFileFromZip(filePath);
            }
            else if (File.Exists(filePath))
            {
                assembliesXml = File.ReadAllText(filePath);
            }

            if (string.IsNullOrEmpty(assembliesXml))
            {
                return;
            }

            var doc = new XmlDocument();
            doc.LoadXml(assembliesXml);
            // Accepts two entry shapes: an Item element with the name at Value/AssemblyItem/Name,
            // or an AssemblyItem element with a Name attribute. Elements of any other name yield
            // no text.
            var assembliesNode = doc.DocumentElement.SelectSingleNode(assembliesClassName);
            foreach (XmlNode node in assembliesNode)
            {
                try
                {
                    string nodeText = null;
                    if (node.Name.Equals("Item"))
                    {
                        // A missing element in this chain throws, and the catch below skips just
                        // this entry so the rest are still read.
                        nodeText = node.SelectSingleNode("Value").SelectSingleNode("AssemblyItem").SelectSingleNode("Name").InnerText;
                    }

                    if (node.Name.Equals("AssemblyItem"))
                    {
                        nodeText = node.Attributes["Name"].InnerText;
                    }

                    // The duplicate check here is case-sensitive, while the lookups elsewhere use
                    // OrdinalIgnoreCase.
                    if (!string.IsNullOrWhiteSpace(nodeText) && !_pidClassesToExclude.Contains(nodeText))
                    {
                        _pidClassesToExclude.Add(nodeText);
                    }
                }
                catch (Exception)
                {
                    // ignoring xml nodes without data
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The flow sort checkbox is the only value copied on OK. All other edits were written to
        /// Settings as they were made.
        /// </summary>
        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            Settings.UseFlowSortOrder = _cbFlowSortOrder.Checked;
            Settings.Save(false);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Undoes the live edits by copying the snapshot back, then renews the snapshot so it
        /// matches the restored state.
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            Settings.AssignFrom(Settings.SaveCopy, false);
            Settings.MakeSaveCopy();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The P&amp;ID radio button starts unchecked in the designer, so checking it here raises
        /// CheckedChanged, which builds the tree. Read-only mode disables the editing controls, and
        /// a BeforeCheckNode handler refuses every check change. Cancel stays enabled.
        /// </summary>
        private void OnPaletteSettingsEditor_Load(object sender, EventArgs e)
        {
            _pidRadioBtn.Checked = true;
            _objectLocationPIDPicBox.Image = ObjectLocationBitmapCreator.CreateObjectLocationPIDBitmap(Settings);
            _objectLocationP3DPicBox.Image = ObjectLocationBitmapCreator.CreateObjectLocationP3DBitmap(Settings);
            _objectLocationPIDP3DPicBox.Image = ObjectLocationBitmapCreator.CreateObjectLocationPIDP3DBitmap(Settings);
            _objectLocationInconsistentPicBox.Image = ObjectLocationBitmapCreator.CreateObjectLocationInconsistentBitmap(Settings);
            _cbFlowSortOrder.Checked = Settings.UseFlowSortOrder;

            if (ReadOnly)
            {
                Text += " - ReadOnly";
                _editBtn.Enabled = false;
                _filterEditorControl.ReadOnly = true;
                _cbFlowSortOrder.Enabled = false;
                _objectLocationPIDBtn.Enabled = false;
                _objectLocationP3DBtn.Enabled = false;
                _objectLocationPIDP3DBtn.Enabled = false;
                _objectLocationInconsistentBtn.Enabled = false;
                _clearSettingsBtn.Enabled = false;
                _okBtn.Enabled = false;
                _treeList.BeforeCheckNode += (o, args) => { args.CanCheck = false; };
            }
        }

        /// <summary>
        /// Both radio buttons share one layout panel, so they are mutually exclusive. Switching to
        /// Plant 3D unchecks this button and raises this handler too, so one handler covers both
        /// directions. The expression and filter are reloaded because the rebuild's focus change
        /// was ignored.
        /// </summary>
        private void OnPidRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateClassesTree();

            var clsDef = GetSelectedClassDefinition();
            UpdateClassProperties(clsDef);
            UpdateClassFilter(clsDef);
        }

        /// <summary>
        /// Stores the new exclusion flag for the clicked class, derives the ancestors' flags, then
        /// refreshes the whole top-level branch from Settings. A class with included subclasses
        /// shows the state aggregated from its children, so after the refresh its checkbox can
        /// differ from the click.
        /// </summary>
        private void OnTreeList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (_updatingTree)
                return;

            if (!(e.Node?.Tag is IClassDefinition clsDef))
            {
                return;
            }

            Settings.SetClassExcluded(clsDef, IsP3D, !e.Node.Checked);

            try
            {
                _updatingTree = true;

                // This must run before the refresh so the ancestors' flags are already updated
                // when their check states are recomputed.
                UpdateParentClassExcludedState(e.Node);

                _treeList.BeginUnboundLoad();
                TreeListNode rootNode = e.Node;
                while (rootNode.ParentNode != null)
                {
                    rootNode = rootNode.ParentNode;
                }
                UpdateNodeCheckState(rootNode);
                UpdateChildNodesCheckedState(rootNode);
            }
            finally
            {
                _treeList.EndUnboundLoad();
                _updatingTree = false;
            }
        }

        /// <summary>
        /// Deletes the stored settings of every descendant of the focused class for the current
        /// side, re-derives the ancestors' flags and refreshes the branch. Failures are logged and
        /// shown to the user instead of propagating.
        /// </summary>
        private void OnForceSettingsToSubclasses_Click(object sender, EventArgs e)
        {
            var treeListNode = _treeList.FocusedNode;
            if (treeListNode == null)
            {
                return;
            }

            try
            {
                if (treeListNode.Tag is IClassDefinition selectedClassDef)
                {
                    DeleteDerivedClassesSettings(selectedClassDef);
                }

                try
                {
                    // This only touches Settings, so it can run before _updatingTree is set; the
                    // tree changes start below.
                    UpdateParentClassExcludedState(treeListNode);

                    _updatingTree = true;

                    _treeList.BeginUnboundLoad();
                    TreeListNode rootNode = treeListNode;
                    while (rootNode.ParentNode != null)
                    {
                        rootNode = rootNode.ParentNode;
                    }
                    UpdateNodeCheckState(rootNode);
                    UpdateChildNodesCheckedState(rootNode);
                }
                finally
                {
                    _treeList.EndUnboundLoad();
                    _updatingTree = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnForceSettingsToSubclasses_Click] - ex", ex);
                GenericDialog.ShowError(810, this, PlantToolsResources.ErrorText,
                    Text, ex);
            }
        }

        /// <summary>
        /// The filter is saved on every structural change unless the form itself is loading the
        /// editor.
        /// </summary>
        private void OnFilterEditorControl_FilterChanged(object sender, FilterChangedEventArgs e)
        {
            if (_updatingFilterEditor)
                return;

            SaveClassFilter();
        }

        /// <summary>
        /// Text edits in the filter editor's text view are saved the same way as structural
        /// changes.
        /// </summary>
        private void OnFilterEditorControl_FilterTextChanged(object sender, FilterTextChangedEventArgs e)
        {
            if (_updatingFilterEditor)
                return;

            SaveClassFilter();
        }

        /// <summary>
        /// After clearing, the tree is rebuilt and the focused class's panes are reloaded, because
        /// the rebuild's focus change is ignored.
        /// </summary>
        private void OnClearSettingsBtn_Click(object sender, EventArgs e)
        {
            Settings.ClearSettings();
            UpdateClassesTree();

            var clsDef = GetSelectedClassDefinition();
            UpdateClassProperties(clsDef);
            UpdateClassFilter(clsDef);
        }

        /// <summary>
        /// The raw stored expression goes to ExpressionEditor. On OK the raw result is stored and
        /// the localized form is displayed. Errors are shown and logged instead of propagating.
        /// </summary>
        private void OnEditBtn_Click(object sender, EventArgs e)
        {
            try
            {
                var clsDef = GetSelectedClassDefinition();
                if (clsDef == null) return;

                var expression = Settings.GetClassExpression(clsDef, IsP3D);

                var editor = new ExpressionEditor(expression, clsDef);
                if (editor.ShowDialog(this, null) != DialogResult.OK) return;

                Settings.SetClassExpression(clsDef.Name, editor.Expression, IsP3D);
                UpdateExpressionTextBox(clsDef, editor.Expression);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(811, Text, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// A null node clears both panes. A node whose Tag is null returns early and leaves the
        /// previous class's content on screen.
        /// </summary>
        private void OnTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (_updatingTree)
                return;

            var node = e.Node;
            if (node != null)
            {
                var clsDef = (IClassDefinition)node.Tag;
                if (clsDef == null)
                    return;

                UpdateClassProperties(clsDef);
                UpdateClassFilter(clsDef);
            }
            else
            {
                UpdateClassProperties(null);
                UpdateClassFilter(null);
            }
        }

        /// <summary>
        /// The dialog starts from the stored ARGB value. Cancel changes nothing. On OK the colour
        /// is stored as an ARGB integer and the swatch is regenerated from Settings.
        /// </summary>
        private void OnObjectLocationPIDBtn_Click(object sender, EventArgs e)
        {
            var colorDialog = new ColorDialog
            {
                Color = Color.FromArgb(Settings.LinkStatusPIDColor)
            };

            if (colorDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            Settings.LinkStatusPIDColor = colorDialog.Color.ToArgb();
            // The old swatch bitmap is disposed before it is replaced, releasing its GDI
            // resources.
            _objectLocationPIDPicBox.Image?.Dispose();
            _objectLocationPIDPicBox.Image = ObjectLocationBitmapCreator.CreateObjectLocationPIDBitmap(Settings);
        }

        /// <summary>
        /// Same steps as the P&amp;ID colour, for objects shown in 3D only.
        /// </summary>
        private void OnObjectLocationP3DBtn_Click(object sender, EventArgs e)
        {
            var colorDialog = new ColorDialog
            {
                Color = Color.FromArgb(Settings.LinkStatusP3DColor)
            };

            if (colorDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            Settings.LinkStatusP3DColor = colorDialog.Color.ToArgb();
            _objectLocationP3DPicBox.Image?.Dispose();
            _objectLocationP3DPicBox.Image = ObjectLocationBitmapCreator.CreateObjectLocationP3DBitmap(Settings);
        }

        /// <summary>
        /// Same steps for objects present in both P&amp;ID and 3D.
        /// </summary>
        private void OnObjectLocationPIDP3DBtn_Click(object sender, EventArgs e)
        {
            var colorDialog = new ColorDialog
            {
                Color = Color.FromArgb(Settings.LinkStatusPIDP3DColor)
            };

            if (colorDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            Settings.LinkStatusPIDP3DColor = colorDialog.Color.ToArgb();
            _objectLocationPIDP3DPicBox.Image?.Dispose();
            _objectLocationPIDP3DPicBox.Image = ObjectLocationBitmapCreator.CreateObjectLocationPIDP3DBitmap(Settings);
        }

        /// <summary>
        /// Same steps for objects whose link status is inconsistent.
        /// </summary>
        private void OnObjectLocationInconsistentBtn_Click(object sender, EventArgs e)
        {
            var colorDialog = new ColorDialog
            {
                Color = Color.FromArgb(Settings.LinkStatusInconsistentColor)
            };

            if (colorDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            Settings.LinkStatusInconsistentColor = colorDialog.Color.ToArgb();
            _objectLocationInconsistentPicBox.Image?.Dispose();
            _objectLocationInconsistentPicBox.Image = ObjectLocationBitmapCreator.CreateObjectLocationInconsistentBitmap(Settings);
        }

        /// <summary>
        /// The title-bar help button and F1 both end in ShowHelp; exceptions are logged so help
        /// failures never close the form.
        /// </summary>
        private void OnPaletteSettingsEditor_HelpButtonClicked(object sender, CancelEventArgs e)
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

        private void OnPaletteSettingsEditor_HelpRequested(object sender, HelpEventArgs e)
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

        /// <summary>
        /// Uses the help source held in the resources for this editor.
        /// </summary>
        internal void ShowHelp()
        {
            try
            {
                ShowHelp(PlantToolsResources.PSDPaletteSettingsEditor_HelpSource);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Tries the help viewer first. If it throws, the URL is passed to Process.Start so the
        /// shell opens it with its default handler. A failure there is ignored.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                    // ignore
                }
            }
        }

        #endregion

        #region Inherited methods

        /// <summary>
        /// The language event is static and would otherwise keep this form alive and call Localize
        /// on disposed controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component design

        /// <summary>
        /// Owns the context menu and tooltip created with it, so Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip _treeContextMenuStrip;
        private ToolStripMenuItem _forceSettingsToSubclasses;
        private DBufferedTableLayoutPanel _classTypeTableLayoutPanel;
        private RadioButton _pidRadioBtn;
        private RadioButton _p3dRadioBtn;
        private SplitContainer _mainSplitContainer;
        private TableLayoutPanel tableLayoutPanel1;
        private SplitContainer _secondSplitContainer;
        private TableLayoutPanel tableLayoutPanel3;
        private TableLayoutPanel tableLayoutPanel2;
        private DBufferedTableLayoutPanel _bottomTableLayoutPanel;
        private SimpleButton _okBtn;
        private SimpleButton _cancelBtn;
        private Label _nameLbl;
        private Label _descriptionLbl;
        private TableLayoutPanel tableLayoutPanel5;
        private SimpleButton _clearSettingsBtn;
        private SimpleButton _editBtn;
        private RichTextBox _expressionRichTextBox;
        private TreeList _treeList;
        private GroupBox _colorsGroupBox;
        private TableLayoutPanel tableLayoutPanel6;
        private Label _objectLocationPIDLbl;
        private PictureBox _objectLocationPIDPicBox;
        private SimpleButton _objectLocationPIDBtn;
        private Label _objectLocationP3DLbl;
        private Label _objectLocationPIDP3DLbl;
        private Label _objectLocationInconsistentLbl;
        private PictureBox _objectLocationP3DPicBox;
        private PictureBox _objectLocationPIDP3DPicBox;
        private PictureBox _objectLocationInconsistentPicBox;
        private SimpleButton _objectLocationP3DBtn;
        private SimpleButton _objectLocationPIDP3DBtn;
        private SimpleButton _objectLocationInconsistentBtn;
        private TableLayoutPanel tableLayoutPanel7;
        private GroupControl _expressionLbl;
        private GroupBox _gbAdditionalSettings;
        private TableLayoutPanel tableLayoutPanel9;
        private CheckBox _cbFlowSortOrder;
        private TableLayoutPanel tableLayoutPanel8;
        private GroupControl _objectsFilterLbl;
        private TableLayoutPanel tableLayoutPanel4;
        private DevExpress.DataAccess.UI.FilterEditorControl _filterEditorControl;
        private ToolTip _toolTip;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _treeContextMenuStrip = new ContextMenuStrip(components);
            _forceSettingsToSubclasses = new ToolStripMenuItem();
            _classTypeTableLayoutPanel = new DBufferedTableLayoutPanel();
            _pidRadioBtn = new RadioButton();
            _p3dRadioBtn = new RadioButton();
            _mainSplitContainer = new SplitContainer();
            tableLayoutPanel1 = new TableLayoutPanel();
            _treeList = new TreeList();
            _secondSplitContainer = new SplitContainer();
            tableLayoutPanel7 = new TableLayoutPanel();
            _expressionLbl = new GroupControl();
            tableLayoutPanel3 = new TableLayoutPanel();
            _editBtn = new SimpleButton();
            _expressionRichTextBox = new RichTextBox();
            tableLayoutPanel8 = new TableLayoutPanel();
            _objectsFilterLbl = new GroupControl();
            tableLayoutPanel4 = new TableLayoutPanel();
            _filterEditorControl = new DevExpress.DataAccess.UI.FilterEditorControl();
            tableLayoutPanel2 = new TableLayoutPanel();
            _bottomTableLayoutPanel = new DBufferedTableLayoutPanel();
            _okBtn = new SimpleButton();
            _cancelBtn = new SimpleButton();
            _clearSettingsBtn = new SimpleButton();
            tableLayoutPanel5 = new TableLayoutPanel();
            _descriptionLbl = new Label();
            _nameLbl = new Label();
            _colorsGroupBox = new GroupBox();
            tableLayoutPanel6 = new TableLayoutPanel();
            _objectLocationPIDLbl = new Label();
            _objectLocationPIDPicBox = new PictureBox();
            _objectLocationPIDBtn = new SimpleButton();
            _objectLocationP3DLbl = new Label();
            _objectLocationPIDP3DLbl = new Label();
            _objectLocationInconsistentLbl = new Label();
            _objectLocationP3DPicBox = new PictureBox();
            _objectLocationPIDP3DPicBox = new PictureBox();
            _objectLocationInconsistentPicBox = new PictureBox();
            _objectLocationP3DBtn = new SimpleButton();
            _objectLocationPIDP3DBtn = new SimpleButton();
            _objectLocationInconsistentBtn = new SimpleButton();
            _gbAdditionalSettings = new GroupBox();
            tableLayoutPanel9 = new TableLayoutPanel();
            _cbFlowSortOrder = new CheckBox();
            _toolTip = new ToolTip(components);
            _treeContextMenuStrip.SuspendLayout();
            _classTypeTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_mainSplitContainer).BeginInit();
            _mainSplitContainer.Panel1.SuspendLayout();
            _mainSplitContainer.Panel2.SuspendLayout();
            _mainSplitContainer.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_treeList).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_secondSplitContainer).BeginInit();
            _secondSplitContainer.Panel1.SuspendLayout();
            _secondSplitContainer.Panel2.SuspendLayout();
            _secondSplitContainer.SuspendLayout();
            tableLayoutPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_expressionLbl).BeginInit();
            _expressionLbl.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            tableLayoutPanel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_objectsFilterLbl).BeginInit();
            _objectsFilterLbl.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            _bottomTableLayoutPanel.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            _colorsGroupBox.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_objectLocationPIDPicBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_objectLocationP3DPicBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_objectLocationPIDP3DPicBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_objectLocationInconsistentPicBox).BeginInit();
            _gbAdditionalSettings.SuspendLayout();
            tableLayoutPanel9.SuspendLayout();
            SuspendLayout();
            // 
            // _treeContextMenuStrip
            // 
            _treeContextMenuStrip.Items.AddRange(new ToolStripItem[] { _forceSettingsToSubclasses });
            _treeContextMenuStrip.Name = "_treeContextMenuStrip";
            _treeContextMenuStrip.Size = new Size(220, 26);
            // 
            // _forceSettingsToSubclasses
            // 
            _forceSettingsToSubclasses.Name = "_forceSettingsToSubclasses";
            _forceSettingsToSubclasses.Size = new Size(219, 22);
            _forceSettingsToSubclasses.Text = "Force settings to subclasses";
            _forceSettingsToSubclasses.Click += OnForceSettingsToSubclasses_Click;
            // 
            // _classTypeTableLayoutPanel
            // 
            _classTypeTableLayoutPanel.AutoSize = true;
            _classTypeTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _classTypeTableLayoutPanel.ColumnCount = 3;
            _classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            _classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _classTypeTableLayoutPanel.Controls.Add(_pidRadioBtn, 0, 0);
            _classTypeTableLayoutPanel.Controls.Add(_p3dRadioBtn, 2, 0);
            _classTypeTableLayoutPanel.Dock = DockStyle.Top;
            _classTypeTableLayoutPanel.Location = new Point(0, 0);
            _classTypeTableLayoutPanel.Margin = new Padding(0);
            _classTypeTableLayoutPanel.Name = "_classTypeTableLayoutPanel";
            _classTypeTableLayoutPanel.RowCount = 1;
            _classTypeTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _classTypeTableLayoutPanel.Size = new Size(373, 23);
            _classTypeTableLayoutPanel.TabIndex = 4;
            // 
            // _pidRadioBtn
            // 
            _pidRadioBtn.AutoSize = true;
            _pidRadioBtn.Location = new Point(3, 3);
            _pidRadioBtn.Name = "_pidRadioBtn";
            _pidRadioBtn.Size = new Size(87, 17);
            _pidRadioBtn.TabIndex = 0;
            _pidRadioBtn.Text = "P&&ID classes";
            _pidRadioBtn.UseVisualStyleBackColor = true;
            _pidRadioBtn.CheckedChanged += OnPidRadioBtn_CheckedChanged;
            // 
            // _p3dRadioBtn
            // 
            _p3dRadioBtn.AutoSize = true;
            _p3dRadioBtn.Location = new Point(116, 3);
            _p3dRadioBtn.Name = "_p3dRadioBtn";
            _p3dRadioBtn.Size = new Size(104, 17);
            _p3dRadioBtn.TabIndex = 1;
            _p3dRadioBtn.Text = "Plant 3D classes";
            _p3dRadioBtn.UseVisualStyleBackColor = true;
            // 
            // _mainSplitContainer
            // 
            _mainSplitContainer.Dock = DockStyle.Fill;
            _mainSplitContainer.Location = new Point(10, 79);
            _mainSplitContainer.Margin = new Padding(10, 5, 10, 5);
            _mainSplitContainer.Name = "_mainSplitContainer";
            // 
            // _mainSplitContainer.Panel1
            // 
            _mainSplitContainer.Panel1.Controls.Add(tableLayoutPanel1);
            // 
            // _mainSplitContainer.Panel2
            // 
            _mainSplitContainer.Panel2.Controls.Add(_secondSplitContainer);
            _mainSplitContainer.Size = new Size(867, 400);
            _mainSplitContainer.SplitterDistance = 373;
            _mainSplitContainer.TabIndex = 6;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(_classTypeTableLayoutPanel, 0, 0);
            tableLayoutPanel1.Controls.Add(_treeList, 0, 2);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(373, 400);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // _treeList
            // 
            _treeList.ContextMenuStrip = _treeContextMenuStrip;
            _treeList.Dock = DockStyle.Fill;
            _treeList.Location = new Point(3, 26);
            _treeList.Name = "_treeList";
            _treeList.OptionsBehavior.Editable = false;
            _treeList.OptionsMenu.ShowExpandCollapseItems = false;
            _treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            _treeList.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.RowSelect;
            _treeList.OptionsSelection.SelectNodesOnRightClick = true;
            _treeList.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
            _treeList.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
            _treeList.OptionsView.ShowColumns = false;
            _treeList.OptionsView.ShowHorzLines = false;
            _treeList.OptionsView.ShowIndicator = false;
            _treeList.OptionsView.ShowVertLines = false;
            _treeList.Size = new Size(367, 371);
            _treeList.TabIndex = 5;
            _treeList.AfterCheckNode += OnTreeList_AfterCheckNode;
            _treeList.FocusedNodeChanged += OnTreeList_FocusedNodeChanged;
            // 
            // _secondSplitContainer
            // 
            _secondSplitContainer.Dock = DockStyle.Fill;
            _secondSplitContainer.Location = new Point(0, 0);
            _secondSplitContainer.Margin = new Padding(0);
            _secondSplitContainer.Name = "_secondSplitContainer";
            _secondSplitContainer.Orientation = Orientation.Horizontal;
            // 
            // _secondSplitContainer.Panel1
            // 
            _secondSplitContainer.Panel1.Controls.Add(tableLayoutPanel7);
            // 
            // _secondSplitContainer.Panel2
            // 
            _secondSplitContainer.Panel2.Controls.Add(tableLayoutPanel8);
            _secondSplitContainer.Size = new Size(490, 400);
            _secondSplitContainer.SplitterDistance = 173;
            _secondSplitContainer.TabIndex = 1;
            // 
            // tableLayoutPanel7
            // 
            tableLayoutPanel7.AutoSize = true;
            tableLayoutPanel7.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel7.ColumnCount = 1;
            tableLayoutPanel7.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel7.Controls.Add(_expressionLbl, 0, 1);
            tableLayoutPanel7.Dock = DockStyle.Fill;
            tableLayoutPanel7.Location = new Point(0, 0);
            tableLayoutPanel7.Name = "tableLayoutPanel7";
            tableLayoutPanel7.RowCount = 2;
            tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel7.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel7.Size = new Size(490, 173);
            tableLayoutPanel7.TabIndex = 2;
            // 
            // _expressionLbl
            // 
            _expressionLbl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _expressionLbl.Controls.Add(tableLayoutPanel3);
            _expressionLbl.Dock = DockStyle.Fill;
            _expressionLbl.Location = new Point(3, 28);
            _expressionLbl.Name = "_expressionLbl";
            _expressionLbl.Padding = new Padding(3);
            _expressionLbl.Size = new Size(484, 142);
            _expressionLbl.TabIndex = 1;
            _expressionLbl.Text = "Expression for tree node text:";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            tableLayoutPanel3.Controls.Add(_editBtn, 0, 0);
            tableLayoutPanel3.Controls.Add(_expressionRichTextBox, 0, 1);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(5, 23);
            tableLayoutPanel3.Margin = new Padding(0);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 2;
            tableLayoutPanel3.RowStyles.Add(new RowStyle());
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.Size = new Size(474, 114);
            tableLayoutPanel3.TabIndex = 0;
            // 
            // _editBtn
            // 
            _editBtn.Dock = DockStyle.Fill;
            _editBtn.Location = new Point(3, 3);
            _editBtn.Name = "_editBtn";
            _editBtn.Size = new Size(75, 23);
            _editBtn.TabIndex = 6;
            _editBtn.Text = "Edit...";
            _editBtn.Click += OnEditBtn_Click;
            // 
            // _expressionRichTextBox
            // 
            tableLayoutPanel3.SetColumnSpan(_expressionRichTextBox, 2);
            _expressionRichTextBox.Dock = DockStyle.Fill;
            _expressionRichTextBox.Location = new Point(3, 32);
            _expressionRichTextBox.Name = "_expressionRichTextBox";
            _expressionRichTextBox.ReadOnly = true;
            _expressionRichTextBox.Size = new Size(468, 79);
            _expressionRichTextBox.TabIndex = 5;
            _expressionRichTextBox.Text = "";
            // 
            // tableLayoutPanel8
            // 
            tableLayoutPanel8.ColumnCount = 1;
            tableLayoutPanel8.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel8.Controls.Add(_objectsFilterLbl, 0, 0);
            tableLayoutPanel8.Dock = DockStyle.Fill;
            tableLayoutPanel8.Location = new Point(0, 0);
            tableLayoutPanel8.Name = "tableLayoutPanel8";
            tableLayoutPanel8.RowCount = 1;
            tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel8.RowStyles.Add(new RowStyle(SizeType.Percent, 198F));
            tableLayoutPanel8.Size = new Size(490, 223);
            tableLayoutPanel8.TabIndex = 1;
            // 
            // _objectsFilterLbl
            // 
            _objectsFilterLbl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _objectsFilterLbl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            _objectsFilterLbl.Controls.Add(tableLayoutPanel4);
            _objectsFilterLbl.Dock = DockStyle.Fill;
            _objectsFilterLbl.Location = new Point(3, 3);
            _objectsFilterLbl.Name = "_objectsFilterLbl";
            _objectsFilterLbl.Padding = new Padding(3);
            _objectsFilterLbl.Size = new Size(484, 217);
            _objectsFilterLbl.TabIndex = 1;
            _objectsFilterLbl.Text = "Class object filter";
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 1;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel4.Controls.Add(_filterEditorControl, 0, 0);
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Location = new Point(5, 23);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.Padding = new Padding(3);
            tableLayoutPanel4.RowCount = 2;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle());
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel4.Size = new Size(474, 189);
            tableLayoutPanel4.TabIndex = 0;
            // 
            // _filterEditorControl
            // 
            _filterEditorControl.ActiveView = FilterEditorActiveView.Text;
            _filterEditorControl.AllowAggregateEditing = DevExpress.XtraEditors.FilterControlAllowAggregateEditing.AggregateWithCondition;
            _filterEditorControl.AppearanceEmptyValueColor = Color.Empty;
            _filterEditorControl.AppearanceFieldNameColor = Color.Empty;
            _filterEditorControl.AppearanceGroupOperatorColor = Color.Empty;
            _filterEditorControl.AppearanceOperatorColor = Color.Empty;
            _filterEditorControl.AppearanceValueColor = Color.Empty;
            _filterEditorControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _filterEditorControl.Dock = DockStyle.Fill;
            _filterEditorControl.IsModified = false;
            _filterEditorControl.Location = new Point(6, 6);
            _filterEditorControl.Name = "_filterEditorControl";
            _filterEditorControl.ShowGroupCommandsIcon = true;
            _filterEditorControl.ShowIsNullOperatorsForStrings = true;
            _filterEditorControl.ShowOperandTypeIcon = true;
            _filterEditorControl.Size = new Size(462, 177);
            _filterEditorControl.TabIndex = 4;
            _filterEditorControl.Text = "_filterEditorControl";
            _filterEditorControl.UseMenuForOperandsAndOperators = false;
            _filterEditorControl.FilterChanged += OnFilterEditorControl_FilterChanged;
            _filterEditorControl.FilterTextChanged += OnFilterEditorControl_FilterTextChanged;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 1;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(_bottomTableLayoutPanel, 0, 4);
            tableLayoutPanel2.Controls.Add(_mainSplitContainer, 0, 1);
            tableLayoutPanel2.Controls.Add(tableLayoutPanel5, 0, 0);
            tableLayoutPanel2.Controls.Add(_colorsGroupBox, 0, 2);
            tableLayoutPanel2.Controls.Add(_gbAdditionalSettings, 0, 3);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(0, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 5;
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.Size = new Size(887, 661);
            tableLayoutPanel2.TabIndex = 7;
            // 
            // _bottomTableLayoutPanel
            // 
            _bottomTableLayoutPanel.AutoSize = true;
            _bottomTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _bottomTableLayoutPanel.BackColor = Color.Transparent;
            _bottomTableLayoutPanel.ColumnCount = 4;
            _bottomTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _bottomTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _bottomTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _bottomTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _bottomTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            _bottomTableLayoutPanel.Controls.Add(_okBtn, 2, 0);
            _bottomTableLayoutPanel.Controls.Add(_cancelBtn, 3, 0);
            _bottomTableLayoutPanel.Controls.Add(_clearSettingsBtn, 0, 0);
            _bottomTableLayoutPanel.Dock = DockStyle.Bottom;
            _bottomTableLayoutPanel.Location = new Point(10, 622);
            _bottomTableLayoutPanel.Margin = new Padding(10, 5, 10, 10);
            _bottomTableLayoutPanel.Name = "_bottomTableLayoutPanel";
            _bottomTableLayoutPanel.RowCount = 1;
            _bottomTableLayoutPanel.RowStyles.Add(new RowStyle());
            _bottomTableLayoutPanel.Size = new Size(867, 29);
            _bottomTableLayoutPanel.TabIndex = 7;
            // 
            // _okBtn
            // 
            _okBtn.AutoSize = false;
            _okBtn.Dock = DockStyle.Fill;
            _okBtn.Location = new Point(698, 3);
            _okBtn.MinimumSize = new Size(80, 0);
            _okBtn.Name = "_okBtn";
            _okBtn.Size = new Size(80, 23);
            _okBtn.TabIndex = 1;
            _okBtn.Text = "OK";
            _okBtn.Click += OnOkBtn_Click;
            // 
            // _cancelBtn
            // 
            _cancelBtn.AutoSize = false;
            _cancelBtn.DialogResult = DialogResult.Cancel;
            _cancelBtn.Dock = DockStyle.Fill;
            _cancelBtn.Location = new Point(784, 3);
            _cancelBtn.MinimumSize = new Size(80, 0);
            _cancelBtn.Name = "_cancelBtn";
            _cancelBtn.Size = new Size(80, 23);
            _cancelBtn.TabIndex = 2;
            _cancelBtn.Text = "Cancel";
            _cancelBtn.Click += OnCancelBtn_Click;
            // 
            // _clearSettingsBtn
            // 
            _clearSettingsBtn.AutoSize = false;
            _clearSettingsBtn.Dock = DockStyle.Fill;
            _clearSettingsBtn.Location = new Point(3, 3);
            _clearSettingsBtn.Name = "_clearSettingsBtn";
            _clearSettingsBtn.Size = new Size(80, 23);
            _clearSettingsBtn.TabIndex = 3;
            _clearSettingsBtn.Text = "Clear settings";
            _clearSettingsBtn.Click += OnClearSettingsBtn_Click;
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.AutoSize = true;
            tableLayoutPanel5.ColumnCount = 1;
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel5.Controls.Add(_descriptionLbl, 0, 2);
            tableLayoutPanel5.Controls.Add(_nameLbl, 0, 0);
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Location = new Point(3, 3);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.Padding = new Padding(0, 10, 0, 0);
            tableLayoutPanel5.RowCount = 3;
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 5F));
            tableLayoutPanel5.RowStyles.Add(new RowStyle());
            tableLayoutPanel5.Size = new Size(881, 68);
            tableLayoutPanel5.TabIndex = 9;
            // 
            // _descriptionLbl
            // 
            _descriptionLbl.AutoSize = true;
            _descriptionLbl.Dock = DockStyle.Fill;
            _descriptionLbl.Location = new Point(3, 29);
            _descriptionLbl.Name = "_descriptionLbl";
            _descriptionLbl.Padding = new Padding(20, 0, 0, 0);
            _descriptionLbl.Size = new Size(875, 39);
            _descriptionLbl.TabIndex = 4;
            _descriptionLbl.Text = "Select classes that will be included in the tree and define filters for controling the displayed objects. \r\nDefine expression for text displayed in a tree node.\r\n\r\n";
            // 
            // _nameLbl
            // 
            _nameLbl.AutoSize = true;
            _nameLbl.Dock = DockStyle.Fill;
            _nameLbl.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            _nameLbl.Location = new Point(3, 10);
            _nameLbl.Name = "_nameLbl";
            _nameLbl.Size = new Size(875, 14);
            _nameLbl.TabIndex = 5;
            _nameLbl.Text = "Tree settings";
            // 
            // _colorsGroupBox
            // 
            _colorsGroupBox.AutoSize = true;
            _colorsGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _colorsGroupBox.Controls.Add(tableLayoutPanel6);
            _colorsGroupBox.Dock = DockStyle.Fill;
            _colorsGroupBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            _colorsGroupBox.Location = new Point(10, 489);
            _colorsGroupBox.Margin = new Padding(10, 5, 10, 5);
            _colorsGroupBox.Name = "_colorsGroupBox";
            _colorsGroupBox.Padding = new Padding(5);
            _colorsGroupBox.Size = new Size(867, 67);
            _colorsGroupBox.TabIndex = 10;
            _colorsGroupBox.TabStop = false;
            _colorsGroupBox.Text = "Colors for object Link Status:";
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.AutoSize = true;
            tableLayoutPanel6.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel6.ColumnCount = 8;
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel6.Controls.Add(_objectLocationPIDLbl, 0, 0);
            tableLayoutPanel6.Controls.Add(_objectLocationPIDPicBox, 1, 0);
            tableLayoutPanel6.Controls.Add(_objectLocationPIDBtn, 2, 0);
            tableLayoutPanel6.Controls.Add(_objectLocationP3DLbl, 0, 1);
            tableLayoutPanel6.Controls.Add(_objectLocationP3DPicBox, 1, 1);
            tableLayoutPanel6.Controls.Add(_objectLocationP3DBtn, 2, 1);
            tableLayoutPanel6.Controls.Add(_objectLocationPIDP3DLbl, 4, 0);
            tableLayoutPanel6.Controls.Add(_objectLocationPIDP3DPicBox, 5, 0);
            tableLayoutPanel6.Controls.Add(_objectLocationPIDP3DBtn, 6, 0);
            tableLayoutPanel6.Controls.Add(_objectLocationInconsistentLbl, 4, 1);
            tableLayoutPanel6.Controls.Add(_objectLocationInconsistentPicBox, 5, 1);
            tableLayoutPanel6.Controls.Add(_objectLocationInconsistentBtn, 6, 1);
            tableLayoutPanel6.Dock = DockStyle.Fill;
            tableLayoutPanel6.Font = new Font("Microsoft Sans Serif", 8.25F);
            tableLayoutPanel6.Location = new Point(5, 18);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            tableLayoutPanel6.RowCount = 2;
            tableLayoutPanel6.RowStyles.Add(new RowStyle());
            tableLayoutPanel6.RowStyles.Add(new RowStyle());
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel6.Size = new Size(857, 44);
            tableLayoutPanel6.TabIndex = 0;
            // 
            // _objectLocationPIDLbl
            // 
            _objectLocationPIDLbl.AutoSize = true;
            _objectLocationPIDLbl.Dock = DockStyle.Fill;
            _objectLocationPIDLbl.Location = new Point(3, 0);
            _objectLocationPIDLbl.Name = "_objectLocationPIDLbl";
            _objectLocationPIDLbl.Size = new Size(194, 22);
            _objectLocationPIDLbl.TabIndex = 0;
            _objectLocationPIDLbl.Text = " Show objects which exists in P&&ID only";
            _objectLocationPIDLbl.TextAlign = ContentAlignment.BottomLeft;
            // 
            // _objectLocationPIDPicBox
            // 
            _objectLocationPIDPicBox.Dock = DockStyle.Fill;
            _objectLocationPIDPicBox.Location = new Point(203, 3);
            _objectLocationPIDPicBox.Name = "_objectLocationPIDPicBox";
            _objectLocationPIDPicBox.Size = new Size(16, 16);
            _objectLocationPIDPicBox.TabIndex = 1;
            _objectLocationPIDPicBox.TabStop = false;
            // 
            // _objectLocationPIDBtn
            // 
            _objectLocationPIDBtn.Dock = DockStyle.Fill;
            _objectLocationPIDBtn.Location = new Point(225, 1);
            _objectLocationPIDBtn.Margin = new Padding(3, 1, 3, 1);
            _objectLocationPIDBtn.Name = "_objectLocationPIDBtn";
            _objectLocationPIDBtn.Size = new Size(30, 20);
            _objectLocationPIDBtn.TabIndex = 2;
            _objectLocationPIDBtn.Text = "...";
            _objectLocationPIDBtn.Click += OnObjectLocationPIDBtn_Click;
            // 
            // _objectLocationP3DLbl
            // 
            _objectLocationP3DLbl.AutoSize = true;
            _objectLocationP3DLbl.Dock = DockStyle.Fill;
            _objectLocationP3DLbl.Location = new Point(3, 22);
            _objectLocationP3DLbl.Name = "_objectLocationP3DLbl";
            _objectLocationP3DLbl.Size = new Size(194, 22);
            _objectLocationP3DLbl.TabIndex = 3;
            _objectLocationP3DLbl.Text = " Show objects which exists in 3D only";
            _objectLocationP3DLbl.TextAlign = ContentAlignment.BottomLeft;
            // 
            // _objectLocationPIDP3DLbl
            // 
            _objectLocationPIDP3DLbl.AutoSize = true;
            _objectLocationPIDP3DLbl.Dock = DockStyle.Fill;
            _objectLocationPIDP3DLbl.Location = new Point(291, 0);
            _objectLocationPIDP3DLbl.Name = "_objectLocationPIDP3DLbl";
            _objectLocationPIDP3DLbl.Size = new Size(210, 22);
            _objectLocationPIDP3DLbl.TabIndex = 4;
            _objectLocationPIDP3DLbl.Text = " Show objects which exists in P&&ID and 3D";
            _objectLocationPIDP3DLbl.TextAlign = ContentAlignment.BottomLeft;
            // 
            // _objectLocationInconsistentLbl
            // 
            _objectLocationInconsistentLbl.AutoSize = true;
            _objectLocationInconsistentLbl.Dock = DockStyle.Fill;
            _objectLocationInconsistentLbl.Location = new Point(291, 22);
            _objectLocationInconsistentLbl.Name = "_objectLocationInconsistentLbl";
            _objectLocationInconsistentLbl.Size = new Size(210, 22);
            _objectLocationInconsistentLbl.TabIndex = 5;
            _objectLocationInconsistentLbl.Text = " Show objects with inconsistencies";
            _objectLocationInconsistentLbl.TextAlign = ContentAlignment.BottomLeft;
            // 
            // _objectLocationP3DPicBox
            // 
            _objectLocationP3DPicBox.Dock = DockStyle.Fill;
            _objectLocationP3DPicBox.Location = new Point(203, 25);
            _objectLocationP3DPicBox.Name = "_objectLocationP3DPicBox";
            _objectLocationP3DPicBox.Size = new Size(16, 16);
            _objectLocationP3DPicBox.TabIndex = 6;
            _objectLocationP3DPicBox.TabStop = false;
            // 
            // _objectLocationPIDP3DPicBox
            // 
            _objectLocationPIDP3DPicBox.Dock = DockStyle.Fill;
            _objectLocationPIDP3DPicBox.Location = new Point(507, 3);
            _objectLocationPIDP3DPicBox.Name = "_objectLocationPIDP3DPicBox";
            _objectLocationPIDP3DPicBox.Size = new Size(16, 16);
            _objectLocationPIDP3DPicBox.TabIndex = 7;
            _objectLocationPIDP3DPicBox.TabStop = false;
            // 
            // _objectLocationInconsistentPicBox
            // 
            _objectLocationInconsistentPicBox.Dock = DockStyle.Fill;
            _objectLocationInconsistentPicBox.Location = new Point(507, 25);
            _objectLocationInconsistentPicBox.Name = "_objectLocationInconsistentPicBox";
            _objectLocationInconsistentPicBox.Size = new Size(16, 16);
            _objectLocationInconsistentPicBox.TabIndex = 8;
            _objectLocationInconsistentPicBox.TabStop = false;
            // 
            // _objectLocationP3DBtn
            // 
            _objectLocationP3DBtn.Dock = DockStyle.Fill;
            _objectLocationP3DBtn.Location = new Point(225, 23);
            _objectLocationP3DBtn.Margin = new Padding(3, 1, 3, 1);
            _objectLocationP3DBtn.Name = "_objectLocationP3DBtn";
            _objectLocationP3DBtn.Size = new Size(30, 20);
            _objectLocationP3DBtn.TabIndex = 9;
            _objectLocationP3DBtn.Text = "...";
            _objectLocationP3DBtn.Click += OnObjectLocationP3DBtn_Click;
            // 
            // _objectLocationPIDP3DBtn
            // 
            _objectLocationPIDP3DBtn.Dock = DockStyle.Fill;
            _objectLocationPIDP3DBtn.Location = new Point(529, 1);
            _objectLocationPIDP3DBtn.Margin = new Padding(3, 1, 3, 1);
            _objectLocationPIDP3DBtn.Name = "_objectLocationPIDP3DBtn";
            _objectLocationPIDP3DBtn.Size = new Size(30, 20);
            _objectLocationPIDP3DBtn.TabIndex = 10;
            _objectLocationPIDP3DBtn.Text = "...";
            _objectLocationPIDP3DBtn.Click += OnObjectLocationPIDP3DBtn_Click;
            // 
            // _objectLocationInconsistentBtn
            // 
            _objectLocationInconsistentBtn.Dock = DockStyle.Fill;
            _objectLocationInconsistentBtn.Location = new Point(529, 23);
            _objectLocationInconsistentBtn.Margin = new Padding(3, 1, 3, 1);
            _objectLocationInconsistentBtn.Name = "_objectLocationInconsistentBtn";
            _objectLocationInconsistentBtn.Size = new Size(30, 20);
            _objectLocationInconsistentBtn.TabIndex = 11;
            _objectLocationInconsistentBtn.Text = "...";
            _objectLocationInconsistentBtn.Click += OnObjectLocationInconsistentBtn_Click;
            // 
            // _gbAdditionalSettings
            // 
            _gbAdditionalSettings.AutoSize = true;
            _gbAdditionalSettings.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _gbAdditionalSettings.Controls.Add(tableLayoutPanel9);
            _gbAdditionalSettings.Dock = DockStyle.Fill;
            _gbAdditionalSettings.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _gbAdditionalSettings.Location = new Point(10, 566);
            _gbAdditionalSettings.Margin = new Padding(10, 5, 10, 5);
            _gbAdditionalSettings.Name = "_gbAdditionalSettings";
            _gbAdditionalSettings.Padding = new Padding(5);
            _gbAdditionalSettings.Size = new Size(867, 46);
            _gbAdditionalSettings.TabIndex = 11;
            _gbAdditionalSettings.TabStop = false;
            _gbAdditionalSettings.Text = "Additional Settings";
            // 
            // tableLayoutPanel9
            // 
            tableLayoutPanel9.AutoSize = true;
            tableLayoutPanel9.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel9.ColumnCount = 1;
            tableLayoutPanel9.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel9.Controls.Add(_cbFlowSortOrder, 0, 0);
            tableLayoutPanel9.Dock = DockStyle.Fill;
            tableLayoutPanel9.Font = new Font("Microsoft Sans Serif", 8.25F);
            tableLayoutPanel9.Location = new Point(5, 18);
            tableLayoutPanel9.Name = "tableLayoutPanel9";
            tableLayoutPanel9.RowCount = 1;
            tableLayoutPanel9.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel9.Size = new Size(857, 23);
            tableLayoutPanel9.TabIndex = 0;
            // 
            // _cbFlowSortOrder
            // 
            _cbFlowSortOrder.AutoSize = true;
            _cbFlowSortOrder.Dock = DockStyle.Fill;
            _cbFlowSortOrder.Location = new Point(3, 3);
            _cbFlowSortOrder.Name = "_cbFlowSortOrder";
            _cbFlowSortOrder.Size = new Size(851, 17);
            _cbFlowSortOrder.TabIndex = 0;
            _cbFlowSortOrder.Text = "Use Flow Sort Order";
            _cbFlowSortOrder.UseVisualStyleBackColor = true;
            // 
            // PaletteSettingsEditor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(887, 661);
            Controls.Add(tableLayoutPanel2);
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(700, 700);
            Name = "PaletteSettingsEditor";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "PlantSpecDriven";
            HelpButtonClicked += OnPaletteSettingsEditor_HelpButtonClicked;
            HelpRequested += OnPaletteSettingsEditor_HelpRequested;
            Load += OnPaletteSettingsEditor_Load;
            _treeContextMenuStrip.ResumeLayout(false);
            _classTypeTableLayoutPanel.ResumeLayout(false);
            _classTypeTableLayoutPanel.PerformLayout();
            _mainSplitContainer.Panel1.ResumeLayout(false);
            _mainSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_mainSplitContainer).EndInit();
            _mainSplitContainer.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_treeList).EndInit();
            _secondSplitContainer.Panel1.ResumeLayout(false);
            _secondSplitContainer.Panel1.PerformLayout();
            _secondSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_secondSplitContainer).EndInit();
            _secondSplitContainer.ResumeLayout(false);
            tableLayoutPanel7.ResumeLayout(false);
            tableLayoutPanel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_expressionLbl).EndInit();
            _expressionLbl.ResumeLayout(false);
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel8.ResumeLayout(false);
            tableLayoutPanel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_objectsFilterLbl).EndInit();
            _objectsFilterLbl.ResumeLayout(false);
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            _bottomTableLayoutPanel.ResumeLayout(false);
            _bottomTableLayoutPanel.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            _colorsGroupBox.ResumeLayout(false);
            _colorsGroupBox.PerformLayout();
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_objectLocationPIDPicBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)_objectLocationP3DPicBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)_objectLocationPIDP3DPicBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)_objectLocationInconsistentPicBox).EndInit();
            _gbAdditionalSettings.ResumeLayout(false);
            _gbAdditionalSettings.PerformLayout();
            tableLayoutPanel9.ResumeLayout(false);
            tableLayoutPanel9.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// TreeView whose handler returns early for one window message when the cursor is over a
        /// node's state image (its checkbox), so that message never reaches the base control.
        /// </summary>
        private class CustomTreeView : TreeView
        {
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == 0x0203)
                {
                    var pt = PointToClient(Cursor.Position);
                    if (HitTest(pt).Location == TreeViewHitTestLocations.StateImage)
                    {
                        // Returning without calling the base handler swallows the message.
                        m.Result = IntPtr.Zero;
                        return;
                    }
                }

                base.WndProc(ref m);
            }
        }

        #endregion

        #region FilterEditorDataSource class

        /// <summary>
        /// Minimal IFilteredComponent that only supplies the list of columns to the filter editor.
        /// Row criteria are ignored, parameters are not offered, and neither event is raised here.
        /// </summary>
        private class FilterEditorDataSource : IFilteredComponent
        {
            private readonly FilterColumnCollection _columnCollection = new FilterColumnCollection();

            #region IFilteredComponent Members

            public DevExpress.Data.Filtering.CriteriaOperator RowCriteria
            {
                // Always null, and assignments are discarded, so the filter editor keeps its text
                // in FilterString alone.
                get => null;
                set { }
            }

            public IBoundPropertyCollection CreateFilterColumnCollection()
            {
                return _columnCollection;
            }

            // The palette filter offers columns only, no parameters.
            public bool CanAddParameters => false;

            public IList<IFilterParameter> Parameters { get; } = new List<IFilterParameter>();

            public event EventHandler PropertiesChanged;
            public event EventHandler RowFilterChanged;

            /// <summary>
            /// Each property becomes an unbound column edited as text with the string clause class,
            /// whatever columnType is. The filter string stores columnName, and the editor shows
            /// columnDisplayName.
            /// </summary>
            public void AddColumn(string columnName, string columnDisplayName, Type columnType)
            {
                var unboundfilterColumn = new UnboundFilterColumn(
                    columnDisplayName, columnName, columnType,
                    new RepositoryItemTextEdit(), DevExpress.Data.Filtering.Helpers.FilterColumnClauseClass.String);
                _columnCollection.Add(unboundfilterColumn);
            }
            #endregion
        }

        #endregion
    }
}
