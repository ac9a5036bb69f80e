/*
 * Dialog that edits a CalculationConfiguration in place: the user picks one of five part types by
 * radio button, a class or drawings node in the tree, a target property from the lookup, and an
 * expression built in a separate expression editor. The checked radio button decides which project
 * part fills the tree, the focused node's class definition fills the property lookup, and each
 * step writes straight into _config and then refreshes the later controls and the OK button state.
 * The _loading flag silences the user-change handlers while the code itself fills controls, and
 * the _current fields remember the last accepted expression so it comes back when its class is
 * chosen again. OK validates the configuration and asks about self-referencing expressions before
 * closing, while window position, size and splitter position are saved to and restored from a
 * workspace file.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using log4net;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars.Ribbon;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraBars;
using DevExpress.Data.Filtering;
using DevExpress.Utils.Serializing;
using DevExpress.DataAccess.UI.Native.ExpressionEditor;
using FenroNor.DevExpressUtils;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Utilities;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using CalcClassType = FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums.ClassType;

namespace FenroNor.PluginUtils.Calculations
{
    public partial class CalculationEditor : PlantToolsCommon.XtraFormWithHelpButton, IXtraSerializable
    {
        /// <summary>
        /// Column names of the property lookup table: Name holds the internal property name used as
        /// the lookup value, DisplayName the localized text that is shown and sorted on.
        /// </summary>
        private const string PropertyNameColumn = "Name";
        private const string PropertyDisplayNameColumn = "DisplayName";

        /// <summary>
        /// Resolves class definitions and project parts for every tree, lookup and validation step;
        /// the constructor also assigns it to the configuration's Project.
        /// </summary>
        private readonly IPlantProject_ _project;
        private readonly ICalculationsManager _calcPropsMng;
        /// <summary>
        /// The configuration being edited; handlers write directly into this object, and
        /// radio-button switches may overwrite its values through AssignFrom or ResetAllValues.
        /// </summary>
        private CalculationConfiguration _config;
        /// <summary>
        /// True while the code itself changes controls, so the radio-button, tree-focus and size
        /// handlers skip their work and the property handler skips its config writes; it is always
        /// set inside try/finally so an exception cannot leave it stuck at true.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// These three fields remember the last accepted state: they start from the incoming config
        /// and are refreshed only after the expression editor returns OK. Whenever the config's
        /// class equals _currentClass again, UpdateExpressionTextBox and UpdatePropertiesComboBox
        /// put this expression and property back.
        /// </summary>
        private string _currentExpression;
        private string _currentClass;
        private string _currentPropertyName;
        /// <summary>
        /// Lookup column bound to the DisplayName field, so the dropdown lists localized names; the
        /// caption given to it sits in a header row that the designer settings hide.
        /// </summary>
        private LookUpColumnInfo _propertyDisplayNameColumn;
        /// <summary>
        /// Per radio button, the configuration that was active when that button lost its check; the
        /// dictionary is created lazily and holds at most one copy per button, overwritten on each
        /// switch.
        /// </summary>
        private System.Collections.Generic.Dictionary<CheckEdit, CalculationConfiguration> _configStorePerType;
        /// <summary>
        /// Fetches the logger from LogHelper on every access instead of caching it in a field.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project"></param>
        /// <param name="config"></param>
        public CalculationEditor(IPlantProject_ project, ICalculationsManager calcPropsMng, CalculationConfiguration config)
        {
            // Any failure while building the dialog is logged and rethrown, so the caller receives
            // the original exception.
            try
            {
                // signs up to the current language changed event handler
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
                // Removing the handler before adding it keeps exactly one subscription of this
                // handler for this instance.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);

                // store incoming
                config.Project = _project = project;
                _calcPropsMng = calcPropsMng;
                _config = config;
                // The remembered fields start equal to the incoming configuration, so the first
                // display shows the stored class, property and expression unchanged.
                _currentClass = _config.ClassName;
                _currentExpression = _config.Expression;
                _currentPropertyName = _config.PropertyName;
                // The controls exist only after InitializeComponent, so the expression setup,
                // lookup column and localization below must follow it.
                InitializeComponent();
                
                this.SetupExpressionControl();

                // The first argument binds the column to the DisplayName field; the second is only
                // its caption.
                _propertyDisplayNameColumn = new LookUpColumnInfo(PropertyDisplayNameColumn, "PropertyName");

                _lueProperty.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
                _propertyDisplayNameColumn});

                Localize();

                try
                {
                    // Loading is raised so that checking a radio button and focusing a tree node
                    // while filling the form do not run the user handlers, which would reset or
                    // overwrite the incoming configuration.
                    _loading = true;

                    // re-initialize UI
                    UpdateControls();

                    // The size-changed handlers are silenced by _loading, so the spacer is aligned
                    // explicitly once here.
                    this.UpdateSpacerSize(); // update spacer size to align to the part type
                }
                finally
                {
                    _loading = false;
                }
            }
            catch (Exception e)
            {
                // Errors are logged with their message and rethrown unchanged, the pattern most
                // methods of this class follow.
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Setup some attribute for the expression editor control
        /// </summary>
        private void SetupExpressionControl()
        {
            try
            {
                // A 10pt monospaced font and the Simple view below make the read-only box show the
                // expression as plain text rather than a paged document.
                _mebExpression.Font = new Font("Consolas", 10);
                _mebExpression.Margin = new System.Windows.Forms.Padding(0);
                // Inheriting the form's look and feel lets the editor follow skin changes applied
                // through SetCurrentSkin.
                _mebExpression.LookAndFeel.ParentLookAndFeel = base.LookAndFeel;
                _mebExpression.BorderStyle = BorderStyles.Default;
                _mebExpression.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
                _mebExpression.ActiveView.AdjustColorsToSkins = true;
                // The background uses the skin's disabled-control colour, so the read-only box
                // looks different from editable fields.
                _mebExpression.ActiveView.BackColor = GetExpressionControlBackgroundColor();
                _mebExpression.Options.VerticalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Auto;
                _mebExpression.Options.HorizontalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
                // With AcceptsEscape false the Escape key is not consumed by the editor and stays
                // available to the form.
                _mebExpression.AcceptsEscape = false;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Background colour for the read-only expression box, resolved as the skin's
        /// DisabledControl colour through GetExpressionControlDefaultColor.
        /// </summary>
        private System.Drawing.Color GetExpressionControlBackgroundColor()
        {
            System.Drawing.Color result = System.Drawing.Color.Transparent;
            try
            {
                result = this.GetExpressionControlDefaultColor(DevExpress.Skins.CommonColors.DisabledControl);
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Looks up a named colour in the common skin of the expression control; when no skin is
        /// found the result is White, and Transparent is only the starting value before the lookup.
        /// </summary>
        private System.Drawing.Color GetExpressionControlDefaultColor(string name)
        {
            System.Drawing.Color result = System.Drawing.Color.Transparent;
            try
            {
                DevExpress.Skins.Skin skin = DevExpress.Skins.CommonSkins.GetSkin(_mebExpression.LookAndFeel);
                if (skin == null)
                    return System.Drawing.Color.White;

                result = skin.Colors[name];
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }


        /// <summary>
        /// Localize the controls forn this dialog
        /// </summary>
        private void Localize()
        {
            try
            {
                // The dialog id is formatted by GenericDialogForm.FormatDialogId and shown in the
                // status bar item; isWarning is passed by reference for that formatter.
                int dialogId = 1279;
                bool isWarning = false;
                String dialogIdString = GenericDialogForm.FormatDialogId(dialogId, ref isWarning);
                _bsiDialogId.Caption = dialogIdString;
                // Both the control text and its document text are cleared here; the expression
                // itself is written later by UpdateExpressionTextBox.
                _mebExpression.Text = string.Empty;

                // main form title
                this.Text = PlantToolResources.Resources.PlantToolsResources.ApplicationPET_Name + " - " + PlantToolResources.Resources.PlantToolsResources.CalculationEditor_Title;
                _header.Text = PlantToolResources.Resources.PlantToolsResources.CalculationEditor_DefineCalculation;
                _description.Text = PlantToolResources.Resources.PlantToolsResources.CalculationEditor_DefineCalculation_Description;
                _pidClassesRadioBtn.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.ClassType_PIDClasses;
                _p3dClassesRadioBtn.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.ClassType_P3DClasses;
                _p3dDrawingRadioBtn.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.IDS_TAB_MAIN_PIPING_GROUPING;
                _pidDrawingRadioBtn.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.IDS_TAB_MAIN_PNID_GROUPING;
                _orthoDrawingRadioBtn.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.IDS_TAB_ORTHO_GROUPING;
                _tlcClass.Caption = PlantToolResources.Resources.PlantToolsResources.Acq_ClassNameColumn_DisplayName;
                _lueProperty.Properties.NullText = PlantToolResources.Resources.PlantToolsResources.CalculationEditor_Property_NullText;
                _lueProperty.Properties.NullValuePrompt = PlantToolResources.Resources.PlantToolsResources.CalculationEditor_Property_NullText;
                _grpProperty.Text = PlantToolResources.Resources.PlantToolsResources.CalculationEditor_Property;
                _grpExpression.Text = PlantToolResources.Resources.PlantToolsResources.CalculationEditor_Expression;
                _editBtn.Text = PlantToolResources.Resources.PlantToolsResources.EditBtn;
                _mebExpression.Document.Text = string.Empty;
                _btOk.Text = PlantToolResources.Resources.PlantToolsResources.OKBtn;
                _btCancel.Text = PlantToolResources.Resources.PlantToolsResources.CancelBtn;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Runs on each language change raised by PlantToolResources and reapplies every caption
        /// through Localize.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            try
            {
                Localize();
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        /// <summary>
        /// Updates the UI
        /// </summary>
        private void UpdateControls()
        {
            // Order matters: the radio buttons decide which tree PopulateTree builds, the tree
            // must exist before UpdateClassesTree can focus the configured class, and the class
            // definition drives the property list, which must be filled before a property can be
            // selected.
            try
            {
                // update the type radio buttons
                this.UpdateClassTypeRadioButtons();

                // repopulate the tree view
                this.PopulateTree();

                // updates the selected node
                this.UpdateClassesTree();

                // get class definition
                IClassDefinition definition = _project.GetConfigClassDefinition(ToPartClassType(_config.ClassType), _config.ClassName);
                // When the configured class is missing, the focused node or else the first
                // top-level node is taken and its class name written into the config; tree events
                // are silenced by _loading, so focusing the node alone would not update the
                // config. Example: a configuration with no class name opens with the first class
                // in the tree selected.
                if (definition == null) // no class
                {
                    // if it is not class, focus the first node
                    TreeListNode node = (_tlvClasses.FocusedNode != null) ? _tlvClasses.FocusedNode : _tlvClasses.Nodes.Count > 0 ? _tlvClasses.Nodes[0] : null;
                    if (node != null && node.Tag is IClassDefinition)
                    {
                        definition = node.Tag as IClassDefinition;
                        _config.ClassName = definition.Name;
                        _tlvClasses.FocusedNode = node;
                    }
                }
                // populates the properties combo box
                this.PopulatePropertiesComboBox(definition);

                // update the properties combo box content
                this.UpdatePropertiesComboBox();

                // update the expression text box
                this.UpdateExpressionTextBox();

                // update edit button status
                this.UpdateEditButtonState();

                // enable okay button
                this.EnableOkButton();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Set the properties combo box value
        /// </summary>
        private void UpdatePropertiesComboBox()
        {
            try
            {
                // The remembered property is used only while the config still points at the
                // remembered class; otherwise the config's own property is used. Example: with
                // _currentClass Pump and remembered property Flow, switching back to Pump selects
                // Flow even if the config's property was cleared meanwhile.
                string property_name = (_currentClass == _config.ClassName) ? _currentPropertyName : _config.PropertyName;
                if (!string.IsNullOrEmpty(property_name))
                {
                    // Setting EditValue selects the row whose Name column equals this value,
                    // because Name is the lookup's ValueMember; a null value shows the null
                    // prompt.
                    _lueProperty.EditValue = property_name;
                }
                else
                {
                    _lueProperty.EditValue = null;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Updates the expression text box
        /// </summary>
        private void UpdateExpressionTextBox()
        {
            try
            {
                // Returning to the remembered class puts the remembered expression back into the
                // config itself, not only into the text box.
                if (_config.ClassName == _currentClass)
                {
                    _config.Expression = _currentExpression;
                }

                // sets the expression
                string expression = _config.Expression;
                // The stored expression uses internal property names; for display each used name
                // is replaced by its localized display name, or by an extra property's display
                // name when the class has no such property. Replace acts on every occurrence of
                // the text, e.g. [Flow] * 2 with Flow shown as Flow rate becomes [Flow rate] * 2.
                if (!string.IsNullOrEmpty(expression))
                {
                    if (_config.UsedClassProperties != null && _config.UsedClassProperties.Count > 0)
                    {
                        IClassDefinition classDefinition = _project.GetConfigClassDefinition(ToPartClassType(_config.ClassType), _config.ClassName);
                        if (classDefinition != null)
                        {
                            foreach (string propName in _config.UsedClassProperties)
                            {
                                IClassPropertyDefinition classProperty = classDefinition.GetProperty(propName);
                                if (classProperty != null)
                                {
                                    expression = expression.Replace(classProperty.Name, classProperty.LocalizedDisplayName);
                                }
                                else
                                {
                                    ExtraProperties? extPropType = ExtraPropertiesHandler.GetPropertyType(propName);
                                    if (extPropType.HasValue)
                                        expression = expression.Replace(propName, extPropType.Value.DisplayName());
                                }
                            }
                        }
                    }
                }

                // Only the displayed text carries display names; _config.Expression keeps the
                // internal names.
                _mebExpression.Text = expression;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Updates the class tree and selects the focused node
        /// </summary>
        private void UpdateClassesTree()
        {
            try
            {
                // An empty class name, or a name not found in the tree, leaves the current focus
                // untouched.
                if (!string.IsNullOrEmpty(_config.ClassName))
                {
                    TreeListNode node = this.FindNode(_tlvClasses.Nodes, _config.ClassName);
                    if (node != null)
                    {
                        _tlvClasses.FocusedNode = node;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Updates the edit button state
        /// </summary>
        private void UpdateEditButtonState()
        {
            try
            {
                // The expression editor can be opened only once both a class and a target property
                // are set.
                _editBtn.Enabled = (!string.IsNullOrEmpty(_config.ClassName) && !string.IsNullOrEmpty(_config.PropertyName));
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Finds the node of the passed class name
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        private TreeListNode FindNode(TreeListNodes nodes, string className)
        {
            // Searches one level first, then for each node builds its children through ExploreNode
            // and recurses, so a direct child beats any deeper match. Returns null when no node
            // carries an IClassDefinition with exactly this name; the comparison is
            // case-sensitive.
            TreeListNode nodeFound = null;
            try
            {
                foreach (TreeListNode node in nodes)
                {
                    if (node.Tag is IClassDefinition)
                    {
                        IClassDefinition definition = node.Tag as IClassDefinition;
                        if (definition.Name == className)
                        {
                            nodeFound = node;
                            break;
                        }
                    }
                }

                if (nodeFound == null)
                {
                    foreach (TreeListNode node in nodes)
                    {
                        this.ExploreNode(node);

                        TreeListNode nestedNodeFound = this.FindNode(node.Nodes, className);
                        if (nestedNodeFound != null)
                        {
                            nodeFound = nestedNodeFound;
                            break;
                        }
                    }
                }

                return nodeFound;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Repopulates the tree depending on what has been selected as type
        /// </summary>
        private void PopulateTree()
        {
            try
            {
                // Either class-kind radio button builds the classes tree; any other state,
                // including none of the five checked, builds the drawings tree.
                _tlvClasses.Nodes.Clear();
                if (_pidClassesRadioBtn.Checked || _p3dClassesRadioBtn.Checked)
                {
                    this.PopulateClassesTree();
                }
                else
                {
                    this.PopulateDrawingsTree();
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void PopulateClassesTree()
        {
            try
            {
                _tlvClasses.Nodes.Clear();

                IClassDefinition rootClass = null;
                // Only the project part matching the checked button is asked for its root class; a
                // missing part or database leaves rootClass null and the tree empty.
                if(_pidClassesRadioBtn.Checked)
                {
                    if (_project.PnIdProjectPart != null && _project.PnIdProjectPart.Database != null)
                        rootClass = _project.PnIdProjectPart.Database.GetRootClassDefinition();
                }
                else if(_p3dClassesRadioBtn.Checked)
                {
                    if (_project.PipingProjectPart != null && _project.PipingProjectPart.Database != null)
                        rootClass = _project.PipingProjectPart.Database.GetRootClassDefinition();
                }

                this.PopulateClassesDrawingsTree(rootClass);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void PopulateDrawingsTree()
        {
            try
            {
                _tlvClasses.Nodes.Clear();

                IClassDefinition rootClass = null;
                string nodeText = null;
                // Each drawings branch asks the matching part's database for its drawings class
                // definition and picks a caption that is used when that class has no derived
                // classes; the P&ID and ortho branches also write that caption back to their radio
                // button.
                if(_pidDrawingRadioBtn.Checked)
                {
                    if(_project.PnIdProjectPart != null && _project.PnIdProjectPart.Database != null)
                    {
                        rootClass = _project.PnIdProjectPart.Database.GetDrawingsClassDefinition();
                        nodeText = _pidDrawingRadioBtn.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.IDS_TAB_MAIN_PNID_GROUPING;
                    }
                }
                else if(_p3dDrawingRadioBtn.Checked)
                {
                    if (_project.PipingProjectPart != null && _project.PipingProjectPart.Database != null)
                    {
                        rootClass = _project.PipingProjectPart.Database.GetDrawingsClassDefinition();
                        nodeText = PlantToolResources.Resources.PlantToolsResources.IDS_TAB_MAIN_PIPING_GROUPING;
                    }
                }
                else if(_orthoDrawingRadioBtn.Checked)
                {
                    if (_project.OrthoProjectPart != null && _project.OrthoProjectPart.Database != null)
                    {
                        rootClass = _project.OrthoProjectPart.Database.GetDrawingsClassDefinition();
                        nodeText = _orthoDrawingRadioBtn.Properties.Caption = PlantToolResources.Resources.PlantToolsResources.IDS_TAB_ORTHO_GROUPING;
                    }
                }

                // The returned node is focused and the focus handler is called directly, because
                // the FocusedNodeChanged event is ignored while _loading is true, as it is in the
                // constructor and in the radio-button handler.
                TreeListNode nodeFocused = this.PopulateClassesDrawingsTree(rootClass, nodeText);
                if(nodeFocused != null)
                {
                    _tlvClasses.SelectNode(nodeFocused);
                    _tlvClasses.FocusedNode = nodeFocused;
                    this.OnClasses_FocusedNodeChanged(nodeFocused);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Builds the tree from root: each derived class becomes a top-level node whose whole
        /// subtree ExploreNode builds at once; with no derived classes the root itself becomes a
        /// single node labelled nodeText, or nothing when nodeText is blank. Returns the last
        /// top-level node appended, or null for a null root or an empty result.
        /// </summary>
        private TreeListNode PopulateClassesDrawingsTree(FenroNor.ElriTor.IClassDefinition root, string nodeText = null)
        {
            TreeListNode firstNode = null;
            try
            {
                _tlvClasses.Nodes.Clear();

                if (root != null)
                {
                    // BeginUnboundLoad and EndUnboundLoad bracket all node additions so the tree
                    // list treats them as one batch.
                    _tlvClasses.BeginUnboundLoad();

                    System.Collections.ObjectModel.ReadOnlyCollection<IClassDefinition> derivedClasses = root.GetDerivedClasses();
                    if (derivedClasses != null && derivedClasses.Count > 0)
                    {
                        foreach (var item in derivedClasses)
                        {
                            firstNode = _tlvClasses.AppendNode(new object[] { item.LocalizedDisplayName }, null, item);
                            this.ExploreNode(firstNode);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(nodeText))
                        {
                            firstNode = _tlvClasses.AppendNode(new object[] { nodeText }, null, root);
                        }
                    }

                    _tlvClasses.EndUnboundLoad();

                    // Top-level nodes are expanded one level only, since Expand(false) does not
                    // recurse; deeper nodes stay collapsed.
                    foreach (TreeListNode node in _tlvClasses.Nodes)
                    {
                        node.Expand(false);
                    }
                }
                return firstNode;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private TreeListNode CreateClassTreeNode(IClassDefinition clsDef, TreeListNode parent)
        {
            try
            {
                // The cell shows the localized display name, while the Tag holds the class
                // definition that FindNode, ExploreNode and the focus handler read back.
                return _tlvClasses.AppendNode(new object[] { clsDef.LocalizedDisplayName }, parent, clsDef);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Adds a node's derived classes as children and recurses into each, so one call builds the
        /// node's entire subtree. A node that already has children is left alone, which keeps
        /// repeated calls from FindNode from adding duplicates; nodes whose Tag is not a class
        /// definition get no children.
        /// </summary>
        private void ExploreNode(TreeListNode node)
        {
            try
            {
                if (node.Nodes.Count > 0)
                    return;

                if (node.Tag is IClassDefinition)
                {
                    IClassDefinition clsDef = node.Tag as IClassDefinition;
                    if (clsDef.HasDerivedClasses)
                    {
                        foreach (IClassDefinition derivedClassDef in clsDef.GetDerivedClasses())
                        {
                            TreeListNode childNode = this.CreateClassTreeNode(derivedClassDef, node);
                            this.ExploreNode(childNode);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// The project part class type of a configuration: line classes are the piping part's,
        /// ortho classes the ortho part's, all others the P&amp;ID part's.
        /// </summary>
        private static FenroNor.ElriTor.Enums.ClassType ToPartClassType(CalcClassType classType)
        {
            switch (classType)
            {
                case CalcClassType.LineClass:
                    return FenroNor.ElriTor.Enums.ClassType.P3D;
                case CalcClassType.OrthoClass:
                    return FenroNor.ElriTor.Enums.ClassType.ORTHO;
                default:
                    return FenroNor.ElriTor.Enums.ClassType.PID;
            }
        }

        /// <summary>
        /// Updates the class and drawings radio buttons
        /// </summary>
        private void UpdateClassTypeRadioButtons()
        {
            try
            {
                // With no config nothing is changed, so the designer default with P&ID classes
                // checked stays in place.
                if (_config != null)
                {
                    // Drawing properties choose ortho, piping or, for any other class type, P&ID
                    // drawings; every other property type chooses piping classes for line classes
                    // and P&ID classes otherwise, so an ortho class with a non-drawing property
                    // shows as P&ID classes. All five buttons share one radio group, so checking
                    // one clears the others.
                    switch (_config.PropertyType)
                    {
                        case PropertyType.Drawing:
                            {
                                switch (_config.ClassType)
                                {
                                    case CalcClassType.OrthoClass:
                                        _orthoDrawingRadioBtn.Checked = true;
                                        break;
                                    case CalcClassType.LineClass:
                                        _p3dDrawingRadioBtn.Checked = true;
                                        break;
                                    default:
                                        _pidDrawingRadioBtn.Checked = true;
                                        break;
                                }
                            }
                            break;
                        default:
                            {
                                switch (_config.ClassType)
                                {
                                    case CalcClassType.LineClass:
                                        _p3dClassesRadioBtn.Checked = true;
                                        break;
                                    default:
                                        _pidClassesRadioBtn.Checked = true;
                                        break;
                                }

                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Populates the properties combo box depending on class definition passed
        /// </summary>
        /// <param name="clsDef"></param>
        private void PopulatePropertiesComboBox(IClassDefinition clsDef)
        {
            // The caller's _loading value is saved and restored in finally, so a call made while
            // already loading does not end loading early; while it is true, clearing EditValue
            // below cannot make the property handler wipe the configured property and expression.
            bool loading = _loading;
            try
            {
                _loading = true;
                _lueProperty.Properties.DataSource = null;
                _lueProperty.EditValue = null;
                if (clsDef != null)
                {
                    // The class named PnPDrawings switches to drawing mode: default drawing
                    // properties are filtered out and the extra properties are not offered. The
                    // radio-button handler writes the same name for all three drawing types.
                    bool isDrawing = clsDef.Name.Equals("PnPDrawings");

                    DataTable table = new DataTable();
                    DataColumn columnName = new DataColumn(PropertyNameColumn);
                    DataColumn columnLocalName = new DataColumn(PropertyDisplayNameColumn);

                    table.Columns.Add(columnName);
                    table.Columns.Add(columnLocalName);

                    foreach (IClassPropertyDefinition property in clsDef.Properties)
                    {
                        // Identity and class-name properties and read-only properties are left out
                        // for every class, so they can never be chosen as a target.
                        if (property.Name == "PnPID" ||
                            property.Name == "ClassName" ||
                            property.ReadOnly)
                            continue;

                        // For drawings, properties starting with PnP or PlantTools, the title,
                        // name and path fields, and names starting with the configured drawing
                        // category name are skipped as well.
                        if (isDrawing)
                        {
                            // skip default properties
                            if (property.Name.StartsWith("PnP") ||
                                property.Name.StartsWith("PlantTools") ||
                                property.Name == "Title" ||
                                property.Name == "DWG_Title" ||
                                property.Name == "Dwg Name" ||
                                property.Name == "Path" ||
                                property.Name.StartsWith(SettingsManager.Instance.CoordinatesSettings.DrawingCategoryName))
                                continue;
                        }

                        DataRow row = table.NewRow();
                        row[0] = property.Name;
                        row[1] = property.LocalizedDisplayName;
                        table.Rows.Add(row);
                    }

                    // add the extra properties
                    if (!isDrawing)
                    {
                        // Each writable ExtraProperties value is offered too, stored under its
                        // Name(true) form, the same form the expression editor receives for these
                        // columns.
                        foreach (ExtraProperties itemValue in Enum.GetValues(typeof(ExtraProperties)))
                        {
                            if (ExtraPropertiesExtension.IsReadOnlyProperty(itemValue))
                                continue;

                            DataRow row = table.NewRow();
                            row[0] = itemValue.Name(true);
                            row[1] = itemValue.DisplayName();
                            table.Rows.Add(row);
                        }
                    }

                    // sort the table
                    table.DefaultView.Sort = PropertyDisplayNameColumn;

                    // reinitialize table
                    table = table.DefaultView.ToTable();

                    // The bound table is the copy made from the sorted DefaultView, so its rows
                    // are physically in display-name order.
                    _lueProperty.Properties.DataSource = table;
                    _lueProperty.Properties.DisplayMember = PropertyDisplayNameColumn;
                    // With Name as ValueMember, EditValue carries the internal property name,
                    // which the property handler copies into _config.PropertyName.
                    _lueProperty.Properties.ValueMember = PropertyNameColumn;
                }
                return;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            finally
            {
                _loading = loading;
            }
        }

        /// <summary>
        /// Checks if the current config is valid
        /// </summary>
        /// <exception cref="PTException"></exception>
        private void ValidateConfiguration()
        {
            try
            {
                // Checks run in a fixed order and stop at the first failure: class, property,
                // expression, then expression validity with showException left true, so an invalid
                // expression throws a PTException carrying the evaluator's message.
                if (string.IsNullOrEmpty(_config.ClassName))
                {
                    throw new PTException(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_EmptyClass);
                }
                if (string.IsNullOrEmpty(_config.PropertyName))
                {
                    throw new PTException(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_EmptyProperty);
                }
                if (string.IsNullOrEmpty(_config.Expression))
                {
                    throw new PTException(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_EmptyExpression);
                }

                IClassDefinition definition = _project.GetConfigClassDefinition(ToPartClassType(_config.ClassType), _config.ClassName);
                ValidateExpression(definition, _config.Expression);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Enables the okay button
        /// </summary>
        private void EnableOkButton()
        {
            try
            {
                // The tooltip is cleared first so a message from an earlier check never stays on
                // an enabled button.
                _btOk.ToolTip = null;

                List<string> errorMsgList = new List<string>();

                #region class checking
                bool classOk = (!string.IsNullOrWhiteSpace(_config.ClassName));
                if (!classOk)
                    errorMsgList.Add(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_EmptyClass);
                #endregion

                #region property checking
                // Each control's error mark is reset before its check, so the marks reflect only
                // the current state of the configuration.
                _lueProperty.ErrorText = null;
                bool propertyOk = (!string.IsNullOrWhiteSpace(_config.PropertyName));
                if (!propertyOk)
                {
                    _lueProperty.ErrorText = PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_EmptyProperty;
                    errorMsgList.Add(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_EmptyProperty);
                }
                #endregion

                #region expression checking
                _dxErrorProvider.SetError(_mebExpression, null);
                bool expressionOk = (!string.IsNullOrWhiteSpace(_config.Expression));
                if (!expressionOk)
                {
                    _dxErrorProvider.SetError(_mebExpression, PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_EmptyExpression);
                    errorMsgList.Add(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_EmptyExpression);
                }

                // Validation runs only for a non-blank expression, and it adds its own messages to
                // the list and the error provider instead of throwing.
                IClassDefinition definition = _project.GetConfigClassDefinition(ToPartClassType(_config.ClassType), _config.ClassName);

                bool expressionIsValid = expressionOk && ValidateExpression(definition, _config.Expression, errorMsgList, false);

                #endregion

                // activates ok button
                bool enableOk = classOk && propertyOk && expressionOk && expressionIsValid;
                // Example: with a class chosen but no property and no expression, OK is disabled
                // and its tooltip lists the empty-property and empty-expression messages on two
                // lines.
                _btOk.Enabled = enableOk;
                if (!enableOk && errorMsgList.Count > 0)
                {
                    _btOk.ToolTip = String.Join(Environment.NewLine, errorMsgList);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Parses the expression as a DevExpress criteria and keeps the names of the property
        /// operands among the collected columns; other items are ignored and a parse error is
        /// logged and rethrown. Example: [Flow] * [Factor] yields Flow and Factor.
        /// </summary>
        private List<string> ExtractUsedClassProperties(string expression)
        {
            List<string> result = new List<string>();
            try
            {
                System.Collections.ICollection origUsedProps = ColumnsContainedCollector.CollectColumns(CriteriaOperator.Parse(expression));
                if (origUsedProps != null)
                {
                    foreach (var prop in origUsedProps)
                    {
                        OperandProperty operandProp = prop as OperandProperty;
                        if (operandProp != null)
                            result.Add(operandProp.PropertyName);
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// An expression counts as valid when a CalculatedExpressionEvaluator can be constructed
        /// for the class, the drawing properties of the selected part and the project properties;
        /// any exception from that construction marks it invalid.
        /// </summary>
        private bool ValidateExpression(IClassDefinition clsDef, string expression, List<string> errorMessageList = null, bool showException = true)
        {
            bool ok = true;
            try
            {
                try
                {
                    List<CategorizedProperty> drawingProperties = GetDrawingProperties();
                    List<CategorizedProperty> projectProperties = GetProjectProperties();

                    new CalculatedExpressionEvaluator(clsDef, drawingProperties, projectProperties, expression);
                }
                catch (Exception e)
                {
                    ok = false;
                    // With showException the failure becomes a PTException for the caller;
                    // otherwise the formatted message is appended below any error already on the
                    // expression box, and a short unformatted message goes to errorMessageList.
                    if (showException)
                    {
                        throw new PTException(string.Format(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_InvalidExpression, e.Message));
                    }
                    else
                    {
                        string msg = _dxErrorProvider.GetError(_mebExpression);
                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            _dxErrorProvider.SetError(_mebExpression, msg + Environment.NewLine + string.Format(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_InvalidExpression, e.Message));
                        }
                        else
                        {
                            _dxErrorProvider.SetError(_mebExpression, string.Format(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_InvalidExpression, e.Message));
                        }
                        if (errorMessageList != null)
                            errorMessageList.Add(PlantToolResources.Resources.PlantToolsResources.Calculations_ConfigNotValid_InvalidExpression);
                    }
                }

                // A valid expression that reads the very property it writes gets a warning mark,
                // not an error, and still returns true; ConfirmCircularReference asks the user
                // about the same case when OK is pressed.
                if (ok && _config.UsedClassProperties != null && _config.UsedClassProperties.Contains(_config.PropertyName))
                {
                    string msg = _dxErrorProvider.GetError(_mebExpression);
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        _dxErrorProvider.SetError(_mebExpression, msg + Environment.NewLine + PlantToolResources.Resources.PlantToolsResources.Calculations_CircularReference_Warning, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning);
                    }
                    else
                    {
                        _dxErrorProvider.SetError(_mebExpression, PlantToolResources.Resources.PlantToolsResources.Calculations_CircularReference_Warning, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning);
                    }
                }
                return ok;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns true when the expression does not use its own target property; otherwise shows a
        /// warning dialog with Continue and Cancel and returns true only for an OK result.
        /// </summary>
        private bool ConfirmCircularReference()
        {
            bool cont = true;
            try
            {
                if (_config.UsedClassProperties != null && _config.UsedClassProperties.Contains(_config.PropertyName))
                {
                    string mainInstruction = PlantToolResources.Resources.PlantToolsResources.Calculations_CircularReference_MainInstruction;
                    string warningMsg = PlantToolResources.Resources.PlantToolsResources.Calculations_CircularReference_Warning;
                    string riskMsg = PlantToolResources.Resources.PlantToolsResources.Calculations_CircularReference_Risk;
                    string confirmQuestion = PlantToolResources.Resources.PlantToolsResources.Calculations_CircularReference_SaveQuestion;
                    string informationMsg = string.Join(Environment.NewLine + Environment.NewLine, new List<string>() { warningMsg, riskMsg, confirmQuestion });
                    DialogResult result = GenericDialog.ShowGenericDialog(1487,
                                                                           -1,
                                                                           this,
                                                                           null,
                                                                           mainInstruction,
                                                                           informationMsg,
                                                                           GenericDialogButtons.Continue_Cancel,
                                                                           GenericDialogIcons.Warning);
                    cont = (result == DialogResult.OK);
                }
                return cont;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void OnEditBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a class definition for the configured class the click does nothing
                // beyond re-checking the OK button in finally.
                IClassDefinition definition = _project.GetConfigClassDefinition(ToPartClassType(_config.ClassType), _config.ClassName);

                if (definition != null)
                {
                    ExpressionEditor editor = new ExpressionEditor(_config.Expression, definition);

                    // Every ExtraProperties value is added as a column, including read-only ones
                    // the property lookup hides, followed by the drawing and project properties
                    // under their qualified names and display names.
                    foreach (ExtraProperties itemValue in Enum.GetValues(typeof(ExtraProperties)))
                    {
                        editor.AddColumnInfo(new ExpressionColumnInfo(itemValue.Name(true), itemValue.DisplayName(), itemValue.DataType(), null));
                    }

                    List<CategorizedProperty> categorizedProperties = new List<CategorizedProperty>();
                    categorizedProperties.AddRange(GetDrawingProperties());
                    categorizedProperties.AddRange(GetProjectProperties());

                    List<ExpressionColumnInfo> columnInfos = new List<ExpressionColumnInfo>();
                    foreach (CategorizedProperty item in categorizedProperties)
                    {
                        ExpressionColumnInfo ColumnInfo = new ExpressionColumnInfo(item.QualifiedName, item.QualifiedDisplayName, item.DataType, item.Description);
                        columnInfos.Add(ColumnInfo);
                    }

                    foreach (var ColumnInfo in columnInfos)
                    {
                        editor.AddColumnInfo(ColumnInfo);
                    }

                    // Only an OK result changes state: the used properties are extracted from the
                    // new expression before it is stored, and the remembered class, property and
                    // expression are updated so later class switches can restore this edit.
                    if (editor.ShowDialog(this) == DialogResult.OK)
                    {
                        _config.UsedClassProperties = ExtractUsedClassProperties(editor.Expression);
                        _config.Expression = editor.Expression;

                        _currentExpression = _config.Expression;
                        _currentClass = _config.ClassName;
                        _currentPropertyName = _config.PropertyName;
                        this.UpdateExpressionTextBox();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are shown to the user and logged but not rethrown; finally
                // re-evaluates the OK button either way.
                GenericDialog.ShowError(295, this, PlantToolResources.Resources.PlantToolsResources.Calculations, ex.Message);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                this.EnableOkButton();
            }
        }

        private List<CategorizedProperty> GetDrawingProperties()
        {
            try
            {
                // The drawing part follows the selected part: P&ID classes and drawings use the
                // P&ID part, ortho drawings the ortho part, the others the piping part.
                ProjectPartType projectPartType = _pidClassesRadioBtn.Checked || _pidDrawingRadioBtn.Checked ? ProjectPartType.PnId : _orthoDrawingRadioBtn.Checked ? ProjectPartType.Ortho : ProjectPartType.Piping;
                return CalculationsUtils.GetDrawingCategorizedProperties(_project.GetProjectPart(projectPartType));
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Project-wide categorized properties; unlike the drawing properties they do not depend on
        /// the checked radio button.
        /// </summary>
        private List<CategorizedProperty> GetProjectProperties()
        {
            try
            {
                return CalculationsUtils.GetProjectCategorizedProperties(_project);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void OnClassesDrawingsRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The handler runs both for the button losing its check and for the one gaining
                // it, and does nothing while the form fills itself.
                if (!_loading)
                {
                    CheckEdit checkEdit = sender as CheckEdit;
                    if (checkEdit != null)
                    {
                        // The button losing its check stores a copy of the current configuration
                        // under itself, so checking it again later restores that state.
                        if (!checkEdit.Checked)
                        {
                            if (_configStorePerType == null)
                            {
                                _configStorePerType = new Dictionary<CheckEdit, CalculationConfiguration>();
                            }

                            // only store last configuration
                            _configStorePerType[checkEdit] = new CalculationConfiguration(_config);
                        }
                        else
                        {
                            CalculationConfiguration calcConfig = null;
                            CalculationConfiguration config;
                            if (_configStorePerType != null && _configStorePerType.TryGetValue(checkEdit, out config))
                            {
                                calcConfig = config;
                            }

                            // With a stored copy the configuration is restored from it; otherwise
                            // all values are reset and only the class type, property type and, for
                            // drawings, the fixed drawings class name are set. Example: a first
                            // switch to ortho drawings gives an OrthoClass drawing config on
                            // PnPDrawings with no property or expression.
                            if (calcConfig != null)
                            {
                                _config.AssignFrom(calcConfig, false);
                            }
                            else // softly reset
                            {
                                _config.ResetAllValues();

                                if (checkEdit == _pidClassesRadioBtn)
                                {
                                    _config.ClassType = CalcClassType.InstanceClass;
                                    _config.PropertyType = PropertyType.Property;
                                }
                                else if (checkEdit == _p3dClassesRadioBtn)
                                {
                                    _config.ClassType = CalcClassType.LineClass;
                                    _config.PropertyType = PropertyType.Property;
                                }
                                else if (checkEdit == _pidDrawingRadioBtn)
                                {
                                    _config.ClassType = CalcClassType.InstanceClass;
                                    _config.ClassName = "PnPDrawings";
                                    _config.PropertyType = PropertyType.Drawing;
                                }
                                else if (checkEdit == _p3dDrawingRadioBtn)
                                {
                                    _config.ClassType = CalcClassType.LineClass;
                                    _config.ClassName = "PnPDrawings";
                                    _config.PropertyType = PropertyType.Drawing;
                                }
                                else if (checkEdit == _orthoDrawingRadioBtn)
                                {
                                    _config.ClassType = CalcClassType.OrthoClass;
                                    _config.ClassName = "PnPDrawings";
                                    _config.PropertyType = PropertyType.Drawing;
                                }
                            }

                            // The rebuild repeats the steps of UpdateControls except the
                            // radio-button update, all under _loading so tree and lookup changes
                            // do not feed back into this configuration.
                            try
                            {
                                _loading = true;
                                this.PopulateTree();
                                this.UpdateClassesTree();

                                IClassDefinition definition = _project.GetConfigClassDefinition(ToPartClassType(_config.ClassType), _config.ClassName);
                                this.PopulatePropertiesComboBox(definition);
                                this.UpdatePropertiesComboBox();
                                this.UpdateExpressionTextBox();
                                this.UpdateEditButtonState();
                                this.EnableOkButton();
                            }
                            finally
                            {
                                _loading = false;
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

        private void OnClasses_FocusedNodeChanged(object sender, EventArgs e)
        {
            try
            {
                // Handles user focus changes only; focus set while loading is handled by direct
                // calls to the overload below.
                if (!_loading)
                {
                    TreeListNode node = _tlvClasses.FocusedNode;
                    this.OnClasses_FocusedNodeChanged(node);
                }
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }
        /// <summary>
        /// A null node falls back to the focused node. Choosing a different class keeps the
        /// property only if the new class has it, and keeps the expression only if every used
        /// property also exists on the new class; a non-class node or no node clears class,
        /// property and expression.
        /// </summary>
        private void OnClasses_FocusedNodeChanged(TreeListNode node)
        {
            try
            {
                try
                {
                    if (node == null)
                    {
                        node = _tlvClasses.FocusedNode;
                    }

                    if(node != null && node.Tag is IClassDefinition)
                    {
                        IClassDefinition classDef = node.Tag as IClassDefinition;
                        // Re-focusing the same class leaves the configuration unchanged; the
                        // controls are still refreshed below.
                        if (_config.ClassName != classDef.Name)
                        {
                            _config.ClassName = classDef.Name;

                            PopulatePropertiesComboBox(classDef);
                            if(!string.IsNullOrEmpty(_config.PropertyName) && !classDef.HasProperty(_config.PropertyName, false))
                            {
                                _config.PropertyName = null;
                            }

                            if (!string.IsNullOrEmpty(_config.PropertyName))
                            {
                                bool validClassProperties = true;
                                if (_config.UsedClassProperties != null)
                                {
                                    foreach (string item in _config.UsedClassProperties)
                                    {
                                        if (!classDef.HasProperty(item, false))
                                        {
                                            validClassProperties = false;
                                            break;
                                        }
                                    }
                                }
                                if (!validClassProperties)
                                {
                                    _config.Expression = null;
                                    _config.UsedClassProperties = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        _config.ClassName = null;
                        _config.PropertyName = null;
                        _config.Expression = null;
                        _config.UsedClassProperties = null;
                        this.PopulatePropertiesComboBox(null);
                    }

                    this.UpdatePropertiesComboBox();
                    this.UpdateExpressionTextBox();
                    this.UpdateEditButtonState();
                }
                catch (Exception ex)
                {
                    // Failures inside are shown and logged, and the OK button state is
                    // recalculated afterwards regardless.
                    GenericDialog.ShowError(296, this, PlantToolResources.Resources.PlantToolsResources.Calculations, ex);
                    Log.Error(ex.Message, ex);
                }

                this.EnableOkButton();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void OnProperty_DataSourceChanged(object sender, EventArgs e)
        {
        }

        private void OnClassesTreeView_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            try
            {
                if (!e.Node.HasChildren)
                {
                    foreach (TreeListNode node in e.Node.Nodes)
                    {
                        this.ExploreNode(node);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while handling the expand event are shown and logged but not rethrown.
                GenericDialog.ShowError(297, this, PlantToolResources.Resources.PlantToolsResources.Calculations, ex);
                Log.Error(ex.Message, ex);
            }
        }

        private void OnProperty_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // While loading, the configuration is not touched even though the lookup value
                // changes; the text box and edit button are refreshed in both cases.
                if (!_loading)
                {
                    if (_lueProperty.EditValue != null)
                    {
                        _config.PropertyName = _lueProperty.EditValue.ToString();
                    }
                    else
                    {
                       // Clearing the property also drops the expression and its used properties,
                       // so no expression stays behind without a target.
                       _config.PropertyName = null;
                       _config.Expression = null;
                        _config.UsedClassProperties = null;
                    }
                }

                this.UpdateExpressionTextBox();
                this.UpdateEditButtonState();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(298, this, PlantToolResources.Resources.PlantToolsResources.Calculations, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                this.EnableOkButton();
            }
        }

        private void OnButtonRow_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Disabled controls do not handle the mouse themselves, so the row panel watches
                // the pointer and shows the OK button's tooltip by hand; e.X and e.Y are panel
                // coordinates as GetChildAtPoint expects, while the hint is placed at the screen
                // cursor position.
                SimpleButton btn = _tlpButtonRow.GetChildAtPoint(new Point(e.X, e.Y)) as SimpleButton;
                if(btn != null && !btn.Enabled && btn.Name.Equals(_btOk.Name) && !string.IsNullOrWhiteSpace(btn.ToolTip))
                {
                    _toolTipController.ShowHint(btn.ToolTip, Cursor.Position);
                }
                else
                {
                    // Any other spot, an enabled button or an empty tooltip hides the hint.
                    _toolTipController.HideHint();
                }
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The configuration name is regenerated before validation, so it is set even when
                // validation fails and the dialog stays open.
                _config.Name = _config.GenerateConfigurationName();

                this.ValidateConfiguration();

                // A declined circular-reference warning keeps the dialog open without showing an
                // error.
                if (!this.ConfirmCircularReference())
                    return;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (PTException ptex)
            {
                // Validation failures arrive as PTException and show only their message; other
                // exceptions are shown in full. Neither case closes the dialog.
                GenericDialog.ShowError(299, this, PlantToolResources.Resources.PlantToolsResources.Calculations, ptex.Message);
                Log.Error(ptex.Message, ptex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(300, this, PlantToolResources.Resources.PlantToolsResources.Calculations, ex);
                Log.Error(ex.Message, ex);
            }
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancel closes the dialog; changes already written into the configuration object
                // are not undone here.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        private void OnSpacer_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Both size handlers align the spacer only outside loading; the constructor aligns
                // it once after loading ends.
                if (!_loading)
                {
                    this.UpdateSpacerSize();
                }
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        private void OnPartType_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_loading)
                {
                    this.UpdateSpacerSize();
                }
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        private void UpdateSpacerSize()
        {
            try
            {
                // Only the height is copied. Setting the size raises the spacer's SizeChanged
                // again, which stops here because the heights then match.
                if (_tlpSpacer.Size.Height != _tlpPartType.Size.Height)
                {
                    _tlpSpacer.Size = new System.Drawing.Size(_tlpSpacer.Size.Width, _tlpPartType.Size.Height);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void SetCurrentSkin()
        {
            try
            {
                // Chooses the skin: DevExpress by default; when AllModuleSettings.IsInsideExe is
                // false the name comes from the color scheme through AcadColorSchemeUtils, and
                // when true the PreferedSkin is used if one is set. The choice is applied to
                // UserLookAndFeel.Default, which affects every control using the default look and
                // feel, not only this form.
                if (base.LookAndFeel != null)
                {
                    string skinName = DevExpress.LookAndFeel.SkinStyle.DevExpress;
                    if (!AllModuleSettings.IsInsideExe)
                    {
                        skinName = AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                    }
                    else if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
                    {
                        skinName = SkinStyleManager.Instance.PreferedSkin;
                    }
                    UserLookAndFeel.Default.SetSkinStyle(skinName);

                    // The bar controller is tied to the form's look and feel so the status bar
                    // follows the new skin, and Refresh repaints the form.
                    _barAndDockingController.LookAndFeel.ParentLookAndFeel = base.LookAndFeel;
                    this.Refresh();
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            try
            {
                SetCurrentSkin();
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        private void OnCalculationEditor_Activated(object sender, EventArgs e)
        {
            try
            {
                // Runs on every activation, so a skin change made elsewhere is picked up when the
                // user returns; the info panel colours are then mapped from the system window
                // colours through the current skin.
                SetCurrentSkin();

                Skin skin = CommonSkins.GetSkin(UserLookAndFeel.Default);

                _lpInfo.BackColor = skin.TranslateColor(SystemColors.Window);
                _lpInfo.ForeColor = skin.TranslateColor(SystemColors.WindowText);
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        /// <summary>
        /// Gets or sets location of the dialog window.
        /// </summary>
        [XtraSerializableProperty, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                // A position is applied only when FormPositionUtils considers it on screen;
                // otherwise the current location stays, so a restored position cannot move the
                // dialog off every screen.
                if (FormPositionUtils.IsOnScreen(value))
                    base.Location = value;
            }
        }

        /// <summary>
        /// Gets or sets size of dialog window
        /// </summary>
        [XtraSerializableProperty, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // The redeclared property carries the serialization attribute so the workspace
                // manager stores and restores the size; the value passes straight to the base.
                base.Size = value;
            }
        }

        #region IXtraSerializable Members
        /// <summary>
        /// Notifies an object implementing the IXtraSerializable interface that deserialization of the object is complete. 
        /// </summary>
        /// <param name="restoredVersion"></param>
        public void OnEndDeserializing(string restoredVersion)
        {

        }

        /// <summary>
        /// Notifies an object implementing the IXtraSerializable interface that serialization of the object is complete. 
        /// </summary>
        public void OnEndSerializing()
        {

        }

        /// <summary>
        /// Notifies an object implementing the IXtraSerializable interface that describes which layout options are valid for the current context. 
        /// </summary>
        /// <param name="e"></param>
        public void OnStartDeserializing(LayoutAllowEventArgs e)
        {

        }

        /// <summary>
        /// Notifies an object implementing the IXtraSerializable interface that deserialization of the object will begin. 
        /// </summary>
        public void OnStartSerializing()
        {

        }
        #endregion

        #region Workspace manager

        private string WorkspaceModulKey { get { return "PET"; } }
        /// <summary>
        /// Joins the general workspace folder with PET, the form name and .xml, e.g.
        /// PET.CalculationEditor.xml for the name the designer gives this form.
        /// </summary>
        private string WorkspaceFilePath { get { return Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, string.Concat(WorkspaceModulKey, ".", this.Name, ".xml")); } }

        private void OnCalculationEditor_Load(object sender, EventArgs e)
        {
            try
            {
                // The saved layout is applied only when LoadWorkspace reports success; otherwise
                // the designer layout stays.
                if (_workspaceManager.LoadWorkspace("Compact", this.WorkspaceFilePath, true))
                {
                    _workspaceManager.ApplyWorkspace("Compact");
                }
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        private void OnCalculationEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Captures the layout, makes sure the folder exists (CreateDirectory does nothing
                // when it does), then writes the same file that Load reads.
                _workspaceManager.CaptureWorkspace("Compact", true);
                Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
                _workspaceManager.SaveWorkspace("Compact", this.WorkspaceFilePath, true);
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        private void OnWorkspaceManager_PropertySerializing(object sender, PropertyCancelEventArgs e)
        {
            try
            {
                // Filters what the workspace stores: only SplitterPosition for the split
                // container, only Location, Size and SurfaceMaterial for this form, and nothing
                // for any other component.
                if (e.Component is SplitContainerControl)
                {
                    bool serialize = e.PropertyName.Equals("SplitterPosition");
                    e.Cancel = !serialize;
                }
                else if (e.Component is CalculationEditor)
                {
                    bool serializeLocation = e.PropertyName.Equals("Location");
                    bool serializeSize = e.PropertyName.Equals("Size");
                    bool serializeSurfaceMaterial = e.PropertyName.Equals("SurfaceMaterial");
                    e.Cancel = !(serializeLocation || serializeSize || serializeSurfaceMaterial);
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception e1)
            {
                Log.Error(e1.Message, e1);
                throw;
            }
        }

        #endregion


        #region Help

        /// <summary>
        /// The title-bar help button and the help request both route to ShowHelp.
        /// </summary>
        private void OnCalculationEditor_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                this.ShowHelp();
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnCalculationEditor_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                this.ShowHelp();
            }
            catch(Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Uses the help source string from the resources for this dialog.
        /// </summary>
        internal void ShowHelp()
        {
            try
            {
                this.ShowHelp(PlantToolResources.Resources.PlantToolsResources.PETCalculations_Editor_HelpSource);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        internal void ShowHelp(string url)
        {
            try
            {
                // Tries the built-in help viewer first; if it throws, the URL is handed to the
                // shell through Process.Start, and a failure there is only logged, so help
                // problems never propagate to the caller.
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(url);
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                }
            }
        }

        #endregion
    }
}
