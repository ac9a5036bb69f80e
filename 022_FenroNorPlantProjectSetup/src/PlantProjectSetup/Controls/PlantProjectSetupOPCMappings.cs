/*
 * Edits the shared OPCSettings through a form with one editor group per setting: a tree of the
 * Connectors class and its derived classes, a mapping grid, a filter editor, a rule editor, a
 * node-text expression panel and a grid of connector-state colours. Focusing a tree node finds or
 * creates the OPCClassConfiguration whose Class equals the node text, makes it the active
 * configuration, and loads its mappings, filter, rule and expression into those editors. Each
 * editor writes its edits straight back into that configuration or into the colour list. After an
 * edit, change and error flags are recomputed and forwarded to the owning setup window through the
 * current data node. The settings are saved to storage only when that data node raises Saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.Data;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Behaviors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup.Controls
{
    public sealed class PlantProjectSetupOPCMappings : XtraFormWithHelpButton
    {
        /// <summary>
        /// Owning setup window; supplies locked mode, current tree data node, general settings and
        /// the change notification sink.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetup;
        /// <summary>
        /// Tree node of the owning setup that stores this page's change and error flags; null
        /// whenever the current node is of another type, which turns HasChanges and HasErrors into
        /// false.
        /// </summary>
        private DataNodeOffPageConnectorsMappings _dataNode;
        /// <summary>
        /// Index 0 is always the Connectors class, followed by its derived classes;
        /// PopulateClassesTree and GetSelectedClassDefinition rely on that order.
        /// </summary>
        private readonly List<IClassDefinition> _connectorClassDefinitions;
        /// <summary>
        /// Line and line-group classes whose properties are offered in every class's filter, rule
        /// and expression editors and as extra mapping targets.
        /// </summary>
        private readonly List<IClassDefinition> _extraClassDefinitions;
        /// <summary>
        /// Single settings instance edited in place by every handler; its own HasChanges comparison
        /// decides whether the page is dirty.
        /// </summary>
        private readonly OPCSettings _opcSettings;
        /// <summary>
        /// Configuration of the focused tree node; handlers that write filter, rule or expression
        /// assume a node has been focused so this is not null.
        /// </summary>
        private OPCClassConfiguration _activeConfig;
        private IPlantProject_ _plantProject;
        /// <summary>
        /// Skin colours read once so read-only mapping cells can be painted like disabled controls.
        /// </summary>
        private readonly Skin _skin;
        private readonly Color _disabledControlColor;
        private readonly Color _disabledTextColor;

        private IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.GroupControl gcRule;
        private DevExpress.XtraEditors.GroupControl gcFilter;
        private DevExpress.XtraEditors.GroupControl gcNodeText;
        private DevExpress.XtraEditors.GroupControl gcClasses;
        private DevExpress.XtraTreeList.TreeList tlClasses;
        private DevExpress.DataAccess.UI.FilterEditorControl feRule;
        private CustomFilterEditorControl feFilter;
        private DevExpress.XtraEditors.GroupControl gcColors;
        private DevExpress.XtraEditors.GroupControl gcMapping;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager;
        private DevExpress.XtraGrid.Columns.GridColumn pidClassColumn;
        private DevExpress.XtraGrid.Columns.GridColumn pidPropertyColumn;
        private DevExpress.XtraGrid.Columns.GridColumn mapColumn;
        private DevExpress.XtraGrid.Columns.GridColumn inconsistencyCheckColumn;
        private DevExpress.XtraLayout.LayoutControl lcExpressionPanel;
        private DevExpress.XtraLayout.LayoutControlGroup lgExpressionPanel;
        private FenroNor.DevExpressUtils.ExpressionPanel expressionPanel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraGrid.GridControl colorsGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit repositoryItemColorPickEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn overwriteEmptyColumn;
        private DevExpress.XtraGrid.Columns.GridColumn mappingDirectionColumn;

        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Internal column name to localized display name, filled by UpdateExpressionEditor and
        /// GetDrawingAndProjectProperties and never cleared, so entries from earlier focused
        /// classes stay in it.
        /// </summary>
        private readonly Dictionary<string, string> _mapExpressionColumnNamesToDisplayNames = new Dictionary<string, string>();

        #region Constructor

        public PlantProjectSetupOPCMappings(PlantProjectSetup plantProjectSetup)
        {
            // Removing before adding keeps this instance subscribed at most once to the static
            // language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            // Skin lookup needs the look-and-feel that InitializeComponent has set up, so it must
            // follow that call.
            _skin = CommonSkins.GetSkin(LookAndFeel);
            _disabledControlColor = _skin.Colors[CommonColors.DisabledControl];
            _disabledTextColor = _skin.Colors[CommonColors.DisabledText];

            // Starts with an empty list so MappingGridHasErrors can always cast the data source to
            // BindingList<OPCMapping>, even before a class is focused.
            gridControl1.DataSource = new BindingList<OPCMapping>(new List<OPCMapping>());

            Localize();

            _plantProjectSetup = plantProjectSetup;

            Text = string.Empty;

            // Project and class definitions must be loaded before UpdateData, which passes the
            // project to AddDefaultMappings.
            _plantProject = LoadPlantProject();
            
            _connectorClassDefinitions = GetConnectorClassDefinitions(_plantProject);
            _extraClassDefinitions = GetExtraClassDefinitions(_plantProject);
            
            // Settings must exist before UpdateData, which may add default mappings to them.
            _opcSettings = OPCSettings.Instance.Load();

            UpdateData();

            PopulateClassesTree();
            // Clearing focus first makes the next assignment a real focus change, so the
            // AfterFocusNode handler loads the first node's configuration.
            tlClasses.FocusedNode = null;
            tlClasses.FocusedNode = tlClasses.Nodes.FirstNode;

            // Colour rows are built from the stored pairs with display names, and
            // UpdateModelWithColorsGridData later rebuilds the stored pairs from these rows.
            var list = ConvertToColorMappings(_opcSettings.OPCStateColors);

            colorsGridControl.DataSource = new BindingList<OPCColorMapping>(list);

            if(plantProjectSetup.LockedMode)
            {
                LockUI();
            }
        }

        /// <summary>
        /// Seeds default mappings only when no configuration has any mapping yet. It finds or adds
        /// the configuration whose Class is "Connectors" and maps each of five PipeLines properties
        /// that the class actually defines; for example, if PipeLines has only Size and Spec,
        /// exactly two mappings are created. If the PipeLines class is missing, the Connectors
        /// configuration stays added with its mappings untouched.
        /// </summary>
        public static void AddDefaultMappings(OPCSettings model, IPlantProject_ plantProject)
        {
            if (model.OPCClassConfigurations.Any(config => config.Mappings != null && config.Mappings.Count > 0))
            {
                // Already configured
                return;
            }

            var connectorConfig = model.OPCClassConfigurations.Find(o => o.Class == "Connectors");

            if(connectorConfig == null)
            {
                connectorConfig = new OPCClassConfiguration { Class = "Connectors" };
            
                model.OPCClassConfigurations.Add(connectorConfig);
            }

            var pipeClass = plantProject.PnIdProjectPart.Database.GetClassDefinition("PipeLines");

            if(pipeClass == null)
            {
                return;
            }

            var propertyNames = new List<string>
            {
                "Size",
                "Spec",
                "InsulationType",
                "Insulation",
                "PaintCode"
            };

            var existingProperties = new List<string>();

            foreach(var allPropertiesName in pipeClass.AllPropertiesNames)
            {
                existingProperties.Add(allPropertiesName);
            }

            var mappings = new List<OPCMapping>();
            // A set makes the membership test for each required name independent of how many
            // properties the class has.
            var hashset = new HashSet<string>(existingProperties);

            foreach (var requiredProperty in propertyNames)
            {
                if (hashset.Contains(requiredProperty))
                {
                    mappings.Add(new OPCMapping { PIDClass = "PipeLines", PIDProperty = requiredProperty });
                }
            }
            
            // The mappings replace whatever list the configuration held, in the fixed order of
            // propertyNames, not in the class's property order.
            connectorConfig.Mappings = new List<OPCMapping>(mappings);
        }

        /// <summary>
        /// Turns off every editor and both grids, and also sets their read-only and add/delete
        /// options, so nothing can change the settings in locked mode; called from both the
        /// constructor and UpdateData.
        /// </summary>
        private void LockUI()
        {
            tlClasses.Enabled = false;
            expressionPanel.Enabled = false;
            gridControl1.Enabled = false;
            colorsGridControl.Enabled = false;
            feFilter.ReadOnly = true;
            feFilter.Enabled = false;

            gridView1.OptionsBehavior.ReadOnly = true;
            gridView1.OptionsBehavior.Editable = false;
            gridView1.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            gridView1.OptionsBehavior.AllowAddRows = DefaultBoolean.False;

            gridView2.OptionsBehavior.ReadOnly = true;
            gridView2.OptionsBehavior.Editable = false;
            gridView2.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            gridView2.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
        }

        /// <summary>
        /// Converts stored colour pairs to grid rows: state names become display names, and "R,G,B"
        /// strings become ARGB integers, which is what the colour pick editor stores with
        /// StoreColorAsInteger.
        /// </summary>
        private static List<OPCColorMapping> ConvertToColorMappings(List<OPCColorPair> opcColorPairs)
        {
            var list = new List<OPCColorMapping>();

            foreach (var opcColorPair in opcColorPairs)
            {
                var name = ConnectorStates.GetDisplayName(opcColorPair.Name);
                var color = ColorFromString(opcColorPair.Color).ToArgb();
                
                list.Add(new OPCColorMapping{ Name = name, Color = color});
            }

            return list;
        }

        /// <summary>
        /// Returns the root node followed by its direct children, matching the two-level tree that
        /// PopulateClassesTree builds; requires the tree to be populated, since rootNode is
        /// dereferenced.
        /// </summary>
        private List<TreeListNode> ClassNodes()
        {
            var rootNode = tlClasses.Nodes.FirstNode;

            var classNodes = new List<TreeListNode> {rootNode};

            foreach (TreeListNode childNode in rootNode.Nodes)
            {
                classNodes.Add(childNode);
            }

            return classNodes;
        }

        /// <summary>
        /// Drops alpha, so for example Color.FromArgb(128, 255, 0, 0) becomes "255,0,0";
        /// ColorFromString reads this back as opaque red.
        /// </summary>
        public static string ColorToString(Color color)
        {
            return $@"{color.R},{color.G},{color.B}";
        }

        /// <summary>
        /// Parses "R,G,B" and falls back to black on any failure: "10,20" has fewer than three
        /// tokens, "a,b,c" fails TryParse, and "300,0,0" makes Color.FromArgb throw, which the
        /// catch turns into black, as it also does for a null string. Tokens after the third are
        /// ignored.
        /// </summary>
        private static Color ColorFromString(string colorString)
        {
            try
            {
                var tokens = colorString.Split(',');

                if (tokens.Length < 3)
                {
                    return Color.Black;
                }

                if (int.TryParse(tokens[0], out var r) && int.TryParse(tokens[1], out var g) && int.TryParse(tokens[2], out var b))
                {
                    return Color.FromArgb(r, g, b);
                }

                return Color.Black;

            }
            catch (Exception)
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Only the group captions are localized here; mapping grid captions are set in
        /// UpdateMappingsGrid each time a class is focused.
        /// </summary>
        private void Localize()
        {
            gcClasses.Text = PlantToolsResources.OPC_Settings_ConnectorClasses;
            gcNodeText.Text = PlantToolsResources.OPC_Settings_NodeText;
            gcMapping.Text = PlantToolsResources.OPC_Settings_Mapping;
            gcColors.Text = PlantToolsResources.OPC_Settings_Color;
            gcFilter.Text = PlantToolsResources.OPC_Settings_Filter;
            gcRule.Text = PlantToolsResources.OPC_Settings_Rule;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Using the currently loaded AutoCAD project, reload the plant project.
        /// </summary>
        private PlantProject_ LoadPlantProject()
        {
            // The folder name from GetDirectory is resolved beside this assembly; if the assembly
            // directory cannot be determined, the folder name alone is used as a relative path.
            var directory = GetDirectory();

            var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetAssembly(GetType()).Location) ?? string.Empty, directory);

            // Create a plant project from the PnId project
            return new PlantProject_(PlantApplication.CurrentProject.FileName, path, new SignIn(), true, true);
        }

        /// <summary>
        /// Rebuilds the expression panel's column list for the focused class: its own properties,
        /// the extra line classes, then drawing and project properties, recording each
        /// name-to-display mapping on the way. The stored expression holds internal names and is
        /// shown with display names; it is not reassigned when the panel already holds exactly the
        /// same string.
        /// </summary>
        private void UpdateExpressionEditor(string expressionString)
        {
            var expressionColumnInfos = GetClassDefinitionProperties();

            var projectProperties = GetDrawingAndProjectProperties();

            expressionColumnInfos.AddRange(projectProperties);

            foreach (var columnInfo in expressionColumnInfos)
            {
                _mapExpressionColumnNamesToDisplayNames[columnInfo.Name] = columnInfo.DisplayName;
            }

            expressionPanel.SetColumns(expressionColumnInfos);

            if (expressionPanel.ExpressionString == expressionString)
            {
                return;
            }

            expressionPanel.ExpressionString = ConvertColumnNameToDisplayNameInExpressionString(expressionString);
        }

        /// <summary>
        /// Plain substring replacement for every dictionary entry in turn, e.g. "PipeLines_Size"
        /// becomes the class and property display names joined by "_". Null or whitespace input is
        /// returned unchanged.
        /// </summary>
        private string ConvertColumnNameToDisplayNameInExpressionString(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return expression;
            }

            foreach (var columnName in _mapExpressionColumnNamesToDisplayNames)
            {
                expression = expression.Replace(columnName.Key, columnName.Value);
            }

            return expression;
        }

        /// <summary>
        /// Inverse of ConvertColumnNameToDisplayNameInExpressionString, used before storing an
        /// edited expression so the configuration keeps internal names.
        /// </summary>
        private string ConvertColumnDisplayNameToNameInExpressionString(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
            {
                return expression;
            }

            foreach (var columnName in _mapExpressionColumnNamesToDisplayNames)
            {
                expression = expression.Replace(columnName.Value, columnName.Key);
            }

            return expression;
        }

        /// <summary>
        /// Throws if the database has no Connectors class, since its derived classes are read
        /// without a null check.
        /// </summary>
        private static List<IClassDefinition> GetConnectorClassDefinitions(IPlantProject_ plantProject)
        {
            var rootClassDefinition = plantProject.PnIdProjectPart.Database.GetRootClassDefinition();
            var connectorClassDefinition = rootClassDefinition.GetDerivedClassDefinition("Connectors");

            var list = new List<IClassDefinition>{connectorClassDefinition};

            list.AddRange(connectorClassDefinition.GetDerivedClasses());

            return list;
        }

        /// <summary>
        /// The order here is the order in which these classes appear after the focused class in the
        /// PIDClass drop-down.
        /// </summary>
        private static List<IClassDefinition>GetExtraClassDefinitions(IPlantProject_ plantProject)
        {
            var rootClassDefinition = plantProject.PnIdProjectPart.Database.GetRootClassDefinition();
           
            return new List<IClassDefinition>
            {
                rootClassDefinition.GetDerivedClassDefinition("PipeLineGroup"),
                rootClassDefinition.GetDerivedClassDefinition("SignalLineGroup"),
                rootClassDefinition.GetDerivedClassDefinition("PipeLines"),
                rootClassDefinition.GetDerivedClassDefinition("SignalLines"),
            };
        }

        /// <summary>
        /// Builds a two-level tree: the Connectors class as root and every derived class as a
        /// direct child, all labelled by display name, which GetSelectedClassDefinition later
        /// matches against.
        /// </summary>
        private void PopulateClassesTree()
        {
            var rootClass = _connectorClassDefinitions[0];

            var nodeModel = new NodeModel { Name = rootClass.DisplayName };

            for (var i = 1; i < _connectorClassDefinitions.Count; ++i)
            {
                var classDefinition = _connectorClassDefinitions[i];
                var cm = new NodeModel { Name = classDefinition.DisplayName };
                nodeModel.Children.Add(cm);
            }

            tlClasses.DataSource = new List<NodeModel> { nodeModel };
            tlClasses.ChildListFieldName = "Children";
            tlClasses.ExpandAll();
        }

        /// <summary>
        /// Fixed folder name that LoadPlantProject resolves next to this assembly.
        /// </summary>
        internal static string GetDirectory()
        {
            return "2024";
        }

        /// <summary>
        /// Bound row for the classes tree; ChildListFieldName "Children" tells the tree where the
        /// sub-nodes are.
        /// </summary>
        private sealed class NodeModel
        {
            public string Name { get; set; }

            public List<NodeModel> Children { get; set; } = new List<NodeModel>();
        }
        #endregion

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges
        {
            // Reads the flag held on the data node; without such a node the page reports no
            // changes.
            get => _dataNode?.GetIsChanged() ?? false;
            // The setter always notifies the owning window, even when there is no data node to
            // store the value.
            set
            {
                _dataNode?.SetIsChanged(value);
                RaiseNotifyHasChangesEvent();
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasErrors
        {
            get => _dataNode?.GetHasError() ?? false;
            set
            {
                _dataNode?.SetHasError(value);
                RaiseNotifyHasChangesEvent();
            }
        }
        #endregion
        #region Methods

        #region Methodes from PlantProjectSetupControl
        /// <summary>
        /// Nothing is kept between sessions, so this always reports success.
        /// </summary>
        public bool StoreLastSelections()
        {
            return true;
        }

        /// <summary>
        /// Refreshes the page for the setup's current tree node. The page is enabled from the
        /// general OPC page's flag if it has one, otherwise from the stored manager settings, and
        /// left unchanged if neither exists. Default mappings are seeded, the first node is
        /// refocused to reload its configuration, and the data node's Saved event is attached once.
        /// </summary>
        public bool UpdateData()
        {
            if (PlantProjectSetupOPCGeneral.IsOPCActive == null)
            {
                var opcSettings = _plantProjectSetup.PETSettings?.OPCManagerSettings;

                if (opcSettings != null)
                {
                    tableLayoutPanel1.Enabled = opcSettings.Enabled;
                }
            }
            else
            {
                tableLayoutPanel1.Enabled = PlantProjectSetupOPCGeneral.IsOPCActive.Value;
            }

            AddDefaultMappings(_opcSettings, _plantProject);

            tlClasses.FocusedNode = null;
            tlClasses.FocusedNode = tlClasses.Nodes.FirstNode;

            if (_plantProjectSetup.LockedMode)
            {
                LockUI();
            }

            // A different node type leaves _dataNode null, which makes HasChanges and HasErrors
            // read as false.
            _dataNode = _plantProjectSetup.CurrentTreeDataNode as DataNodeOffPageConnectorsMappings;

            if (_dataNode != null)
            {
                // Remove-then-add prevents a second handler when UpdateData runs again for the
                // same node.
                _dataNode.Saved -= OnDataNodeSaved;
                _dataNode.Saved += OnDataNodeSaved;
            }

            return true;
        }


        public void RaiseNotifyHasChangesEvent()
        {
            _plantProjectSetup.RaiseNotifyHasChangesEvent(this, HasChanges, HasErrors);
        }
       #endregion

        /// <summary>
        /// Binds the active configuration's own list, so grid edits, additions and deletions change
        /// that list directly. Every gridView1 column must have an entry in the caption dictionary
        /// below, or the indexer throws.
        /// </summary>
        private void UpdateMappingsGrid(List<OPCMapping> mappings)
        {
            gridControl1.DataSource = new BindingList<OPCMapping>(mappings);

            var mapColumnNamesToDisplayNames = new Dictionary<string, string>
            {
                {"PIDClass", PlantToolsResources.OPC_Settings_PIDClass},
                {"PIDProperty", PlantToolsResources.OPC_Settings_PIDProperty},
                {"Map", PlantToolsResources.OPC_Settings_Map},
                {"InconsistencyCheck", PlantToolsResources.OPC_Settings_UserForInconsistencies},
                {"MappingDirectionString", PlantToolsResources.OPCSettings_MappingDirection}
            };

            mapColumnNamesToDisplayNames["OverrideIfEmpty"] = PlantToolsResources.OPCSettings_OverrideIfEmpty;

            foreach (GridColumn column in gridView1.Columns)
            {
                column.Caption = mapColumnNamesToDisplayNames[column.FieldName];
            }
        }

        /// <summary>
        /// Rebuilds the rule editor's columns for the focused class plus the extra classes. The
        /// filter string is cleared while columns are replaced and set again afterwards, so it is
        /// parsed against the new columns. Caption and field name are both the internal
        /// "Class_Property" name.
        /// </summary>
        private void PopulateRulesEditorComboBoxItems(string filterString)
        {
            feRule.Enabled = false;
            feRule.FilterColumns.Clear();

            var classDefinition = GetSelectedClassDefinition();

            if (classDefinition == null)
            {
                return;
            }

            feRule.Enabled = true;
            feRule.FilterString = null;

            var allProperties = classDefinition.Properties.ToList();

            foreach (var extraClassDefinition in _extraClassDefinitions)
            {
                allProperties.AddRange(extraClassDefinition.AllProperties);
            }

            foreach (var prop in allProperties)
            {
                var name = prop.ClassDefinition.Name + @"_" + prop.Name;
                feRule.FilterColumns.Add(new UnboundFilterColumn(name, name, prop.DataType, new RepositoryItemTextEdit(), FilterColumnClauseClass.String));
            }
            
            feRule.FilterString = filterString;
        }

        /// <summary>
        /// Same column build as the rule editor, but each column shows the localized
        /// "Class_Property" caption over the internal field name, so the stored filter keeps
        /// internal names. RaiseFilterChanged pushes the loaded filter through OnFilterChanged into
        /// the active configuration.
        /// </summary>
        private void PopulateFilterEditorComboBoxItems(string filterString)
        {
            feFilter.Enabled = false;
            feFilter.FilterColumns.Clear();

            var classDefinition = GetSelectedClassDefinition();

            if (classDefinition == null)
            {
                return;
            }

            feFilter.Enabled = true;
            feFilter.FilterString = "";

            var allProperties = classDefinition.Properties.ToList();

            foreach (var extraClassDefinition in _extraClassDefinitions)
            {
                allProperties.AddRange(extraClassDefinition.AllProperties);
            }

            foreach (var prop in allProperties)
            {
                var name = prop.ClassDefinition.Name + @"_" + prop.Name;
                var localizedName = prop.ClassDefinition.LocalizedDisplayName + @"_" + prop.LocalizedDisplayName;
                feFilter.FilterColumns.Add(new UnboundFilterColumn(localizedName, name, prop.DataType, new RepositoryItemTextEdit(), FilterColumnClauseClass.String));
            }

            feFilter.FilterString = filterString;
            feFilter.RaiseFilterChanged();

            var parentControl = feFilter.TopLevelControl;

            if (parentControl != null)
            {
                // The window handle is read once here and captured by the popup handler below.
                var handle = parentControl.Handle;

                // Disable main window when editor opens
                feFilter.FilterControl.PopupMenuShowing += async (sender, args) =>
                {
                     // Each time the filter editor's popup menu opens, the top-level window is
                     // disabled for 1000 ms and then enabled again.
                     CommonUiUtils.EnableWindow(handle, false);

                    // Give editor time to open
                    await System.Threading.Tasks.Task.Delay(1000);

                    //Reenable the UI
                    CommonUiUtils.EnableWindow(handle, true);
                };
            }
        }

        /// <summary>
        /// Matches the focused node's text against class display names; returns null when no node
        /// is focused or no class has that display name, and the first match when several do.
        /// </summary>
        private IClassDefinition GetSelectedClassDefinition()
        {
            var node = tlClasses.FocusedNode;

            if (node == null)
            {
                return null;
            }

            return _connectorClassDefinitions.Find(o => o.DisplayName == node.GetDisplayText(0));
        }

        /// <summary>
        /// Builds expression columns named "ClassName_PropertyName", e.g. PipeLines and Size give
        /// "PipeLines_Size". The focused class contributes Properties while each extra class
        /// contributes AllProperties. It needs a focused class, because the result of
        /// GetSelectedClassDefinition is dereferenced without a check.
        /// </summary>
        private List<ExpressionColumnInfo> GetClassDefinitionProperties()
        {
            var allClassProperties = GetSelectedClassDefinition().Properties.ToList();

            foreach (var extraClassDefinition in _extraClassDefinitions)
            {
                allClassProperties.AddRange(extraClassDefinition.AllProperties);
            }

            var columnInfo = new List<ExpressionColumnInfo>();

            foreach (var property in allClassProperties)
            {
                var columnName = property.ClassDefinition.Name + "_" + property.Name;
                var columnDisplayName = property.ClassDefinition.LocalizedDisplayName + "_" + property.LocalizedDisplayName;

                var expressionColumnInfo = new ExpressionColumnInfo(columnName, columnDisplayName, property.DataType, property.Description);
                columnInfo.Add(expressionColumnInfo);
            }

            return columnInfo;
        }

        /// <summary>
        /// Also records each qualified name in the display-name map, so expressions that use
        /// drawing or project properties convert both ways.
        /// </summary>
        private List<ExpressionColumnInfo> GetDrawingAndProjectProperties()
        {
            var categorizedProperties = OPCManagerPropertyUtils.GetDrawingAndProjectProperties(PlantApplication.ProjectPart("PnId"));
            var expressionColumnInfo = new List<ExpressionColumnInfo>();

            foreach(var customProperty in categorizedProperties)
            {
                _mapExpressionColumnNamesToDisplayNames[customProperty.QualifiedName] = customProperty.QualifiedDisplayName;

                var expressionInfo = new ExpressionColumnInfo(customProperty.QualifiedName, customProperty.QualifiedDisplayName, customProperty.DataType, customProperty.Description);
                expressionColumnInfo.Add(expressionInfo);
            }

            return expressionColumnInfo;
        }

        #endregion

        #region Business Logic methods
        /// <summary>
        /// Persists the settings when the owning node saves, then clears the dirty flag, which also
        /// notifies the owning window.
        /// </summary>
        private void OnDataNodeSaved(object sender, System.EventArgs e)
        {
            _opcSettings.Save(false);
            HasChanges = false;
        }

        /// <summary>
        /// Writes the check state into the focused cell as soon as it toggles, rather than when the
        /// editor closes, so the model and the flags follow each click.
        /// </summary>
        private void OnCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            var editor = (CheckEdit) sender;

            gridView1.SetRowCellValue(gridView1.FocusedRowHandle, gridView1.FocusedColumn, editor.Checked);
        }

        private void OnComboBoxSelectedValueChanged(object sender, EventArgs e)
        {
            var value = ((ComboBoxEdit)sender).SelectedItem as string;
            gridView1.SetRowCellValue(gridView1.FocusedRowHandle, gridView1.FocusedColumn, value);

            // Null arguments are passed because the handler only recomputes HasChanges and
            // HasErrors and ignores them.
            OnMappingGridRowUpdated(null, null);
        }

        /// <summary>
        /// With no focused node, every editor is disabled. Otherwise the node text selects the
        /// configuration, which is created and added to the settings when missing, and mappings,
        /// filter, rule and expression are loaded in that order.
        /// </summary>
        private void OnClassesTree_AfterFocusNode(object sender, NodeEventArgs e)
        {
            if (e.Node == null)
            {
                expressionPanel.Enabled = false;
                gridControl1.Enabled = false;
                colorsGridControl.Enabled = false;
                feFilter.Enabled = false;
                feRule.Enabled = false;

                return;
            }

            expressionPanel.Enabled = true;
            gridControl1.Enabled = true;
            colorsGridControl.Enabled = true;
            feFilter.Enabled = true;
            feRule.Enabled = true;

            var nodeModel = (NodeModel) tlClasses.GetDataRecordByNode(e.Node);
            var nodeText = nodeModel.Name;

            _activeConfig = _opcSettings.OPCClassConfigurations.Find(o => o.Class == nodeText);

            if (_activeConfig == null)
            {
                _activeConfig = new OPCClassConfiguration { Class = nodeText };

                _opcSettings.OPCClassConfigurations.Add(_activeConfig);
            }

            UpdateMappingsGrid(_activeConfig.Mappings);

            PopulateFilterEditorComboBoxItems(_activeConfig.Filter);

            PopulateRulesEditorComboBoxItems(_activeConfig.Rule);

            UpdateExpressionEditor(_activeConfig.NodeExpression);
        }

        /// <summary>
        /// Blocks moving to another class while the mapping grid has errors, so an invalid
        /// configuration cannot be left behind; moves to or from no node are always allowed.
        /// </summary>
        private void OnClassesTree_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            if (e.OldNode == null || e.Node == null)
            {
                return;
            }

            if (HasErrors)
            {
                e.CanFocus = false;
            }
        }

        private void OnMappingGridRowUpdated(object sender, RowObjectEventArgs e)
        {
            HasChanges = IsDataChanged();
            HasErrors = MappingGridHasErrors();
        }

        private void OnMappingGrid_RowDeleted(object sender, RowDeletedEventArgs e)
        {
            HasChanges = IsDataChanged();
            HasErrors = MappingGridHasErrors();
        }

        /// <summary>
        /// Colour edits rebuild the whole stored colour list before the change check, so the
        /// comparison sees the new values.
        /// </summary>
        private void OnColorsGrid_RowDeleted(object sender, RowDeletedEventArgs e)
        {
            UpdateModelWithColorsGridData();
            HasChanges = IsDataChanged();
        }

        private void OnColorsGridRowUpdated(object sender, RowObjectEventArgs e)
        {
            UpdateModelWithColorsGridData();
            HasChanges = IsDataChanged();
        }

        /// <summary>
        /// Rebuilds the stored pairs from all grid rows: display names go back to state names
        /// through ConnectorStates.GetName, and ARGB integers become "R,G,B" strings, so alpha is
        /// dropped.
        /// </summary>
        private void UpdateModelWithColorsGridData()
        {
            var gridColors = new List<OPCColorMapping>((BindingList<OPCColorMapping>)colorsGridControl.DataSource);
            var modelColors = new List<OPCColorPair>();

            foreach (var colorMapping in gridColors)
            {
                var modelName = ConnectorStates.GetName(colorMapping.Name);

                var pair = new OPCColorPair { Name = modelName, Color = ColorToString(Color.FromArgb(colorMapping.Color)) };
                
                modelColors.Add(pair);
            }

            _opcSettings.OPCStateColors = new List<OPCColorPair>(modelColors);
        }

        /// <summary>
        /// Cancels editing of cells that IsCellReadonly reports as read-only, passing the row's
        /// class rather than the cell's value.
        /// </summary>
        private void OnMappingsGrid_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var view = gridView1;
            var rowHandle = view.FocusedRowHandle;
            var mapping = view.GetRow(rowHandle) as OPCMapping;
            e.Cancel = IsCellReadonly(view.FocusedColumn, mapping?.PIDClass);
        }

        /// <summary>
        /// Paints the same cells that ShowingEditor refuses to edit with the skin's disabled
        /// colours, so the two stay consistent.
        /// </summary>
        private void OnMappingsGrid_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (e.Column == null)
            {
                return;
            }

            var mapping = gridView1.GetRow(e.RowHandle) as OPCMapping;

            if (IsCellReadonly(e.Column, mapping?.PIDClass))
            {
                e.Appearance.BackColor = _disabledControlColor;
                e.Appearance.ForeColor = _disabledTextColor;
            }
        }

        /// <summary>
        /// PIDClass, MappingDirectionString and Map are never read-only. Any other column is
        /// read-only only when the row's class is PipeLineGroup or SignalLineGroup; for example,
        /// the PIDProperty cell of a PipeLineGroup row cannot be edited.
        /// </summary>
        private bool IsCellReadonly(GridColumn column, object cellValue)
        {
            if (column == null)
            {
                return false;
            }

            if (column.FieldName == "PIDClass")
            {
                return false;
            }

            if (column.FieldName == "MappingDirectionString")
            {
                return false;
            }

            if (column.FieldName == "Map")
            {
                return false;
            }

            if (cellValue == null)
            {
                return false;
            }

            var value = cellValue.ToString();

            if (value == "PipeLineGroup"
                || value == "SignalLineGroup")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the drop-down each time a combo editor opens, because CustomRowCellEdit creates
        /// the combo without items. Display-text handlers are attached once, so stored internal
        /// names appear localized.
        /// </summary>
        private void OnMappingsGrid_ShownEditor(object sender, EventArgs e)
        {
            if (!(gridView1.ActiveEditor is ComboBoxEdit editor))
            {
                return;
            }

            var column = gridView1.FocusedColumn;
            var rowHandle = gridView1.FocusedRowHandle;

            var repositoryItemComboBox = editor.Properties;

            repositoryItemComboBox.CustomItemDisplayText -= OnCustomItemDisplayText;
            repositoryItemComboBox.CustomItemDisplayText += OnCustomItemDisplayText;

            repositoryItemComboBox.CustomDisplayText -= RiComboBoxEdit_OnCustomDisplayText;
            repositoryItemComboBox.CustomDisplayText += RiComboBoxEdit_OnCustomDisplayText;

            // A class is offered only when no mapping of the active configuration already pairs it
            // with this row's property. Each line-group class can be used only once per
            // configuration.
            if (column.FieldName == "PIDClass")
            {
                var pipeLineGroupExists = _activeConfig.Mappings.Any(o => o.PIDClass == "PipeLineGroup");
                var signalLineGroupExists = _activeConfig.Mappings.Any(o => o.PIDClass == "SignalLineGroup");
                var classDefinition = GetSelectedClassDefinition();

                if (classDefinition == null)
                {
                    return;
                }

                var mapping = gridView1.GetRow(rowHandle) as OPCMapping;

                var existsAlready = _activeConfig.Mappings.Any(o => o.PIDClass == classDefinition.Name && o.PIDProperty == mapping?.PIDProperty);

                if (existsAlready == false)
                {
                    repositoryItemComboBox.Items.Add(classDefinition.Name);
                }

                foreach (var definition in _extraClassDefinitions)
                {
                    if (definition.Name == "PipeLineGroup" && pipeLineGroupExists)
                    {
                        continue;
                    }

                    if (definition.Name == "SignalLineGroup" && signalLineGroupExists)
                    {
                        continue;
                    }

                    var existsAlreadyInExtraClassDefinitions = _activeConfig.Mappings.Any(o => o.PIDClass == definition.Name && o.PIDProperty == mapping?.PIDProperty);

                    if (!existsAlreadyInExtraClassDefinitions)
                    {
                        repositoryItemComboBox.Items.Add(definition.Name);
                    }
                }
            }
            else if (column.FieldName == "PIDProperty")
            {
                var mapping = gridView1.GetRow(rowHandle) as OPCMapping;

                if (string.IsNullOrEmpty(mapping?.PIDClass))
                {
                    return;
                }

                var classDefinition = _connectorClassDefinitions.Union(_extraClassDefinitions).ToList().Find(o => o.Name == mapping.PIDClass);

                if (classDefinition == null)
                {
                    return;
                }

                foreach (var property in classDefinition.AllProperties)
                {
                    var existsAlready = _activeConfig.Mappings.Any(o => o.PIDClass == mapping.PIDClass && o.PIDProperty == property.Name);

                    if (!existsAlready)
                    {
                        repositoryItemComboBox.Items.Add(property.Name);
                    }
                }
            }
        }

        private void RiComboBoxEdit_OnCustomDisplayText(object sender, CustomDisplayTextEventArgs args)
        {
            var column = gridView1.FocusedColumn;
            var rowHandle = gridView1.FocusedRowHandle;

            // Negative row handles, such as the new-item row, and an unfocused grid are left with
            // the default text.
            if (column == null || rowHandle < 0)
            {
                return;
            }

            if (column.FieldName == "PIDClass")
            {
                if (string.IsNullOrEmpty(args.DisplayText))
                {
                    return;
                }

                // The cell holds the internal class name; only the text shown is localized.
                args.DisplayText = _plantProject.PnIdProjectPart.Database.GetLocalizedClassDisplayName(args.DisplayText);
            }
            else if (column.FieldName == "PIDProperty")
            {
                var mapping = gridView1.GetRow(rowHandle) as OPCMapping;

                if (mapping == null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(args.DisplayText))
                {
                    return;
                }

                // As the combo box data source is initialized through drop-down event, all items of the combo box
                // are stored internally as string and since there are no associations with class and property name
                // together, this cell got the items as only collection of English string which we store in config file.
                // Now, the string is available as our own display text. DevEx delegates drawing
                // of the combo box to itself. So, we need to subscribe to above event and have customized mapping
                // for localization. We are relying on internal mapping between REPORT tag of drawing to actual configured
                // PP class property data, in the information reference section in each drawing.
                var localizedDisplayName = _plantProject.PnIdProjectPart.Database.GetLocalizedClassPropertyDisplayName(mapping.PIDClass, args.DisplayText);
                args.DisplayText = localizedDisplayName;
            }
        }

        /// <summary>
        /// Localizes each drop-down entry as it is drawn, while the items themselves stay internal
        /// names, so the chosen value is stored unlocalized.
        /// </summary>
        private void OnCustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs args)
        {
            var column = gridView1.FocusedColumn;
            var rowHandle = gridView1.FocusedRowHandle;

            if (column.FieldName == "PIDClass")
            {
                args.DisplayText = _plantProject.PnIdProjectPart.Database.GetLocalizedClassDisplayName(args.DisplayText);
            }
            else if (column.FieldName == "PIDProperty")
            {
                var mapping = gridView1.GetRow(rowHandle) as OPCMapping;

                if (mapping == null)
                {
                    return;
                }

                // As the combo box data source is initialized through drop-down event, all items of the combo box
                // are stored internally as string and since there are no associations with class and property name
                // together, this cell got the items as only collection of English string which we store in config file.
                // Now, the string is available as our own display text. DevEx delegates drawing
                // of the combo box to itself. So, we need to subscribe to above event and have customized mapping
                // for localization. We are relying on internal mapping between REPORT tag of drawing to actual configured
                // PP class property data, in the information reference section in each drawing.
                var localizedDisplayName = _plantProject.PnIdProjectPart.Database.GetLocalizedClassPropertyDisplayName(
                    mapping.PIDClass, args.DisplayText);
                args.DisplayText = localizedDisplayName;
            }
        }
        /// <summary>
        /// Localizes the class and property names in cells that are not being edited; rows with an
        /// empty class or property keep the raw text.
        /// </summary>
        private void OnMappingsGrid_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var mapping = gridView1.GetRow(e.RowHandle) as OPCMapping;
            
            if (mapping == null)
            {
                return;
            }

            if (e.Column.FieldName == "PIDClass")
            {
                if (string.IsNullOrEmpty(mapping.PIDClass) == false)
                {
                    // As the combo box data source is initialized through drop down event, all items of the
                    // combo box are stored internally as string and since there are no associations with class and property name
                    // together, this cell got the items as only collection of English string which we store in config file.
                    // Now, the string is available as our own display text. DevEx delegates drawing
                    // of the combo box to itself. So, we need to subscribe to above event and have customized mapping
                    // for localization. We are relying on internal mapping between REPORT tag of drawing to actual configured
                    // PP class data, in the information reference section in each drawing.
                    e.DisplayText = _plantProject.PnIdProjectPart.Database.GetLocalizedClassDisplayName(mapping?.PIDClass);
                }
            }
            else if (e.Column.FieldName == "PIDProperty")
            {
                if (string.IsNullOrEmpty(mapping.PIDClass) == false && string.IsNullOrEmpty(mapping.PIDProperty) == false)
                {
                    // As the combo box data source is initialized through drop-down event, all items of the combo box
                    // are stored internally as string and since there are no associations with class and property name
                    // together, this cell got the items as only collection of English string which we store in config file.
                    // Now, the string is available as our own display text. DevEx delegates drawing
                    // of the combo box to itself. So, we need to subscribe to above event and have customized mapping
                    // for localization. We are relying on internal mapping between REPORT tag of drawing to actual configured
                    // PP class data, in the information reference section in each drawing.
                    e.DisplayText = _plantProject.PnIdProjectPart.Database.GetLocalizedClassPropertyDisplayName(mapping?.PIDClass, mapping?.PIDProperty);
                }
            }
        }

        /// <summary>
        /// Chooses the editor for each cell. Class and property cells get a fresh list-only combo
        /// that ShownEditor fills; checkbox columns get their CheckedChanged handler attached once;
        /// the direction cell gets a combo of localized direction names.
        /// </summary>
        private void OnMappingsGrid_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column == null)
            {
                return;
            }

            if (e.Column.FieldName == "PIDClass" ||
                e.Column.FieldName == "PIDProperty")
            {
                var repositoryItemComboBox = new RepositoryItemComboBox
                {
                    TextEditStyle = TextEditStyles.DisableTextEditor
                };

                repositoryItemComboBox.SelectedValueChanged += OnComboBoxSelectedValueChanged;

                e.RepositoryItem = repositoryItemComboBox;
            }
            else if (e.Column.FieldName == "InconsistencyCheck" ||
                     e.Column.FieldName == "OverrideIfEmpty" || 
                     e.Column.FieldName == "Map")
            {
                // Assumes the designer-assigned editor for these columns is a check edit; the cast
                // throws otherwise.
                var repositoryCheckEdit = (RepositoryItemCheckEdit)e.RepositoryItem;
                repositoryCheckEdit.CheckedChanged -= OnCheckBox_CheckedChanged;
                repositoryCheckEdit.CheckedChanged += OnCheckBox_CheckedChanged;
            }
            else if (e.Column.FieldName == "MappingDirectionString")
            {
                var repositoryItemComboBox = new RepositoryItemComboBox
                {
                    TextEditStyle = TextEditStyles.DisableTextEditor
                };

                e.RepositoryItem = repositoryItemComboBox;

                var mapping = gridView1.GetRow(e.RowHandle) as OPCMapping;

                var directions = new List<string>
                {
                    PlantToolsResources.OPCSettings_MappingDirection_None,
                    PlantToolsResources.OPCSettings_MappingDirection_Drag,
                    PlantToolsResources.OPCSettings_MappingDirection_Outgoing,
                    PlantToolsResources.OPCSettings_MappingDirection_Incoming
                };

                // Line-group rows are not offered the None direction, so they have three choices
                // instead of four.
                if (mapping?.PIDClass == "PipeLineGroup" ||
                    mapping?.PIDClass == "SignalLineGroup")
                {
                    directions = new List<string>
                    {
                        PlantToolsResources.OPCSettings_MappingDirection_Drag,
                        PlantToolsResources.OPCSettings_MappingDirection_Outgoing,
                        PlantToolsResources.OPCSettings_MappingDirection_Incoming
                    };
                }

                foreach (var direction in directions)
                {
                    repositoryItemComboBox.Items.Add(direction);
                }
            }
        }

        /// <summary>
        /// Deletes the focused row on Delete; RowDeleted then recomputes the flags.
        /// </summary>
        private void OnMappingsGrid_DeleteKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                var view = (GridView)sender;
                view.DeleteRow(view.FocusedRowHandle);
            }
        }

        /// <summary>
        /// Connector states that ConnectorStates reports as default cannot be deleted, only
        /// recoloured.
        /// </summary>
        private void OnColorsGrid_DeleteKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData != Keys.Delete)
            {
                return;
            }

            var view = (GridView)sender;

            var name = (string)view.GetRowCellValue(view.FocusedRowHandle, nameof(OPCColorMapping.Name));
            var connectorState = ConnectorStates.GetName(name);

            if (ConnectorStates.IsDefaultState(connectorState))
            {
                return;
            }

            view.DeleteRow(view.FocusedRowHandle);
        }

        /// <summary>
        /// Recomputes the flags first. When the class changes and the old property does not exist
        /// in the new class, the property is cleared and the page marked as erroneous. For example,
        /// a row (PipeLines, Size) switched to a class without Size keeps the new class with an
        /// empty property.
        /// </summary>
        private void OnMappingsGrid_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            HasChanges = IsDataChanged();
            HasErrors = MappingGridHasErrors();

            if (e.Column.FieldName != "PIDClass")
            {
                return;
            }

            // The currently selected item is a class. If the property selected in the Property
            // column doesn't exist in the class, reset the Property column for that mapping.
            var className = e.Value as string;

            if (string.IsNullOrEmpty(className))
            {
                return;
            }

            var classDefinition = _connectorClassDefinitions.Union(_extraClassDefinitions).ToList().Find(o => o.Name == className);

            if (classDefinition == null)
            {
                return;
            }

            var mapping = gridView1.GetRow(e.RowHandle) as OPCMapping;

            if (string.IsNullOrEmpty(mapping?.PIDProperty))
            {
                return;
            }

            var propertyExists = classDefinition.AllProperties.Any(o => o.Name == mapping.PIDProperty);

            if (propertyExists)
            {
                return;
            }

            gridView1.SetRowCellValue(e.RowHandle, "PIDProperty", string.Empty);
            HasErrors = true;
        }

        /// <summary>
        /// Stores the rule exactly as the editor produces it, since its columns already use
        /// internal names.
        /// </summary>
        private void OnRuleChanged(object sender, DevExpress.XtraEditors.FilterChangedEventArgs e)
        {
            _activeConfig.Rule = feRule.FilterString;

            HasChanges = IsDataChanged();
        }

        /// <summary>
        /// Field names are internal, so the stored filter stays unlocalized even though the columns
        /// show localized captions.
        /// </summary>
        private void OnFilterChanged(object sender, DevExpress.XtraEditors.FilterChangedEventArgs e)
        {
            _activeConfig.Filter = feFilter.FilterString;

            HasChanges = IsDataChanged();
        }

        /// <summary>
        /// Stores the expression with display names turned back into internal names, the form that
        /// UpdateExpressionEditor converts for display.
        /// </summary>
        private void OnExpressionValidated(object sender, EventArgs e)
        {
            _activeConfig.NodeExpression = ConvertColumnDisplayNameToNameInExpressionString(expressionPanel.ExpressionString);

            HasChanges = IsDataChanged();
        }

        /// <summary>
        /// The colour cell is always editable; the name cell of a default connector state is locked
        /// so the state keeps its identity.
        /// </summary>
        private void OnColorsGrid_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (gridView2.FocusedColumn.FieldName == nameof(OPCColorMapping.Color))
            {
                return;
            }

            var name = (string)gridView2.GetRowCellValue(gridView2.FocusedRowHandle, gridView2.FocusedColumn);

            var state = ConnectorStates.GetName(name);

            if (ConnectorStates.IsDefaultState(state))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Compares the whole settings object, so an edit that restores an earlier value clears the
        /// dirty flag again.
        /// </summary>
        private bool IsDataChanged()
        {
            return _opcSettings.HasChanges();
        }

        /// <summary>
        /// Reports an error for a mapping whose class is not a line group and whose property is
        /// blank, and for any repeated class/property pair. For example, two rows
        /// "PipeLines"/"Size" give one distinct key "PipeLines.Size" for two rows, so 1 &lt; 2 is
        /// an error; two PipeLineGroup rows with blank properties also collide as "PipeLineGroup.".
        /// </summary>
        private bool MappingGridHasErrors()
        {
            var mappingList = new List<OPCMapping>((BindingList<OPCMapping>)gridControl1.DataSource);

            // Not allowed to leave a PIDProperty blank with an existing PID Class unless it is a line group
            var lineGroups = mappingList.Where(o => o.PIDClass != "PipeLineGroup"
                                                    && o.PIDClass != "SignalLineGroup");
            var blankProperty = lineGroups.Any(o => string.IsNullOrWhiteSpace(o.PIDProperty));

            if (blankProperty)
            {
                return true;
            }

            // Don't allow two entries for the same Class / Property combo
            var distinctMappingClassProperties = mappingList
                .Select(o => o.PIDClass + "." + o.PIDProperty)
                .GroupBy(o => o.ToString())
                .Select(o => o.Key)
                .ToList();

            return distinctMappingClassProperties.Count < mappingList.Count;
        }

        /// <summary>
        /// Rejects a name that another colour row already uses; only the Name column is checked,
        /// and the comparison is against display names.
        /// </summary>
        private void OnColorsGrid_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (gridView2.FocusedColumn.FieldName != nameof(OPCColorMapping.Name))
            {
                return;
            }

            var colorMappings = new List<OPCColorMapping>((BindingList<OPCColorMapping>)colorsGridControl.DataSource);

            if (colorMappings.Any(o => o.Name == e.Value.ToString()))
            {
                e.ErrorText = PlantToolsResources.OPC_Settings_ColorsGrid_ErrorText;
                e.Valid = false;
            }
        }
        #endregion

        /// <summary>
        /// Releases the designer's component container, including the behavior manager registered
        /// with it.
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
        /// Builds a three-column, two-row table: classes, node text and mapping on top, colours and
        /// a filter spanning two columns below, with the rule group hidden. It also wires every
        /// grid, tree and editor handler of this form. The colour column stores ARGB integers to
        /// match OPCColorMapping.Color, and both grids allow adding rows at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            repositoryItemColorPickEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorPickEdit();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            gcColors = new DevExpress.XtraEditors.GroupControl();
            layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            colorsGridControl = new DevExpress.XtraGrid.GridControl();
            gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            gcRule = new DevExpress.XtraEditors.GroupControl();
            feRule = new DevExpress.DataAccess.UI.FilterEditorControl();
            gcFilter = new DevExpress.XtraEditors.GroupControl();
            feFilter = new CustomFilterEditorControl();
            gcNodeText = new DevExpress.XtraEditors.GroupControl();
            lcExpressionPanel = new DevExpress.XtraLayout.LayoutControl();
            expressionPanel = new FenroNor.DevExpressUtils.ExpressionPanel();
            lgExpressionPanel = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            gcClasses = new DevExpress.XtraEditors.GroupControl();
            tlClasses = new DevExpress.XtraTreeList.TreeList();
            gcMapping = new DevExpress.XtraEditors.GroupControl();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            gridControl1 = new DevExpress.XtraGrid.GridControl();
            gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            pidClassColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            pidPropertyColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            mapColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            inconsistencyCheckColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            overwriteEmptyColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            mappingDirectionColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            ((ISupportInitialize)repositoryItemColorPickEdit1).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)gcColors).BeginInit();
            gcColors.SuspendLayout();
            ((ISupportInitialize)layoutControl2).BeginInit();
            layoutControl2.SuspendLayout();
            ((ISupportInitialize)colorsGridControl).BeginInit();
            ((ISupportInitialize)gridView2).BeginInit();
            ((ISupportInitialize)layoutControlGroup1).BeginInit();
            ((ISupportInitialize)layoutControlItem3).BeginInit();
            ((ISupportInitialize)gcRule).BeginInit();
            gcRule.SuspendLayout();
            ((ISupportInitialize)gcFilter).BeginInit();
            gcFilter.SuspendLayout();
            ((ISupportInitialize)gcNodeText).BeginInit();
            gcNodeText.SuspendLayout();
            ((ISupportInitialize)lcExpressionPanel).BeginInit();
            lcExpressionPanel.SuspendLayout();
            ((ISupportInitialize)expressionPanel).BeginInit();
            ((ISupportInitialize)lgExpressionPanel).BeginInit();
            ((ISupportInitialize)layoutControlItem2).BeginInit();
            ((ISupportInitialize)gcClasses).BeginInit();
            gcClasses.SuspendLayout();
            ((ISupportInitialize)tlClasses).BeginInit();
            ((ISupportInitialize)gcMapping).BeginInit();
            gcMapping.SuspendLayout();
            ((ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((ISupportInitialize)gridControl1).BeginInit();
            ((ISupportInitialize)gridView1).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)layoutControlItem1).BeginInit();
            ((ISupportInitialize)behaviorManager).BeginInit();
            SuspendLayout();
            // 
            // repositoryItemColorPickEdit1
            // 
            repositoryItemColorPickEdit1.AutoHeight = false;
            repositoryItemColorPickEdit1.AutomaticColor = Color.Black;
            repositoryItemColorPickEdit1.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repositoryItemColorPickEdit1.Name = "repositoryItemColorPickEdit1";
            repositoryItemColorPickEdit1.StoreColorAsInteger = true;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 300F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(gcColors, 0, 1);
            tableLayoutPanel1.Controls.Add(gcRule, 2, 1);
            tableLayoutPanel1.Controls.Add(gcFilter, 1, 1);
            tableLayoutPanel1.Controls.Add(gcNodeText, 1, 0);
            tableLayoutPanel1.Controls.Add(gcClasses, 0, 0);
            tableLayoutPanel1.Controls.Add(gcMapping, 2, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(8, 8);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(1495, 620);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // gcColors
            // 
            gcColors.Controls.Add(layoutControl2);
            gcColors.Dock = DockStyle.Fill;
            gcColors.Location = new Point(3, 303);
            gcColors.MinimumSize = new Size(0, 250);
            gcColors.Name = "gcColors";
            gcColors.Padding = new System.Windows.Forms.Padding(5);
            gcColors.Size = new Size(294, 294);
            gcColors.TabIndex = 7;
            gcColors.Text = "Color Settings for Connection State";
            // 
            // layoutControl2
            // 
            layoutControl2.Controls.Add(colorsGridControl);
            layoutControl2.Dock = DockStyle.Fill;
            layoutControl2.Location = new Point(7, 28);
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup1;
            layoutControl2.Size = new Size(280, 259);
            layoutControl2.TabIndex = 0;
            layoutControl2.Text = "layoutControl2";
            // 
            // colorsGridControl
            // 
            colorsGridControl.Location = new Point(2, 2);
            colorsGridControl.MainView = gridView2;
            colorsGridControl.Name = "colorsGridControl";
            colorsGridControl.Size = new Size(276, 255);
            colorsGridControl.TabIndex = 5;
            colorsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView2 });
            // 
            // gridView2
            // 
            gridView2.Columns.AddRange(new GridColumn[] { gridColumn5, gridColumn6 });
            gridView2.GridControl = colorsGridControl;
            gridView2.Name = "gridView2";
            gridView2.OptionsBehavior.AllowAddRows = DefaultBoolean.True;
            gridView2.OptionsBehavior.AllowDeleteRows = DefaultBoolean.True;
            gridView2.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
            gridView2.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            gridView2.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            gridView2.OptionsView.ShowGroupPanel = false;
            gridView2.ShowingEditor += OnColorsGrid_ShowingEditor;
            gridView2.RowDeleted += OnColorsGrid_RowDeleted;
            gridView2.RowUpdated += OnColorsGridRowUpdated;
            gridView2.KeyUp += OnColorsGrid_DeleteKeyUp;
            gridView2.ValidatingEditor += OnColorsGrid_ValidatingEditor;
            // 
            // gridColumn5
            // 
            gridColumn5.Caption = "Name";
            gridColumn5.FieldName = "Name";
            gridColumn5.Name = "gridColumn5";
            gridColumn5.Visible = true;
            gridColumn5.VisibleIndex = 0;
            // 
            // gridColumn6
            // 
            gridColumn6.Caption = "Color";
            gridColumn6.ColumnEdit = repositoryItemColorPickEdit1;
            gridColumn6.FieldName = "Color";
            gridColumn6.Name = "gridColumn6";
            gridColumn6.Visible = true;
            gridColumn6.VisibleIndex = 1;
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem3 });
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            layoutControlGroup1.Size = new Size(280, 259);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = colorsGridControl;
            layoutControlItem3.Location = new Point(0, 0);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new Size(280, 259);
            layoutControlItem3.TextSize = new Size(0, 0);
            layoutControlItem3.TextVisible = false;
            // 
            // gcRule
            // 
            gcRule.Controls.Add(feRule);
            gcRule.Dock = DockStyle.Fill;
            gcRule.Location = new Point(3, 603);
            gcRule.MinimumSize = new Size(0, 250);
            gcRule.Name = "gcRule";
            gcRule.Padding = new System.Windows.Forms.Padding(5);
            gcRule.Size = new Size(294, 250);
            gcRule.TabIndex = 5;
            gcRule.Text = "Rule";
            gcRule.Visible = false;
            // 
            // feRule
            // 
            feRule.ActiveView = DevExpress.XtraFilterEditor.FilterEditorActiveView.Visual;
            feRule.AppearanceEmptyValueColor = Color.Empty;
            feRule.AppearanceFieldNameColor = Color.Empty;
            feRule.AppearanceGroupOperatorColor = Color.Empty;
            feRule.AppearanceOperatorColor = Color.Empty;
            feRule.AppearanceValueColor = Color.Empty;
            feRule.Dock = DockStyle.Fill;
            feRule.IsModified = false;
            feRule.Location = new Point(7, 28);
            feRule.Name = "feRule";
            feRule.NodeSeparatorHeight = 2;
            feRule.Size = new Size(280, 215);
            feRule.TabIndex = 1;
            feRule.Text = "feRule";
            feRule.UseMenuForOperandsAndOperators = false;
            feRule.FilterChanged += OnRuleChanged;
            // 
            // gcFilter
            // 
            tableLayoutPanel1.SetColumnSpan(gcFilter, 2);
            gcFilter.Controls.Add(feFilter);
            gcFilter.Dock = DockStyle.Fill;
            gcFilter.Location = new Point(303, 303);
            gcFilter.MinimumSize = new Size(0, 250);
            gcFilter.Name = "gcFilter";
            gcFilter.Padding = new System.Windows.Forms.Padding(5);
            gcFilter.Size = new Size(1189, 294);
            gcFilter.TabIndex = 4;
            gcFilter.Text = "Filter";
            // 
            // feFilter
            // 
            feFilter.ActiveView = DevExpress.XtraFilterEditor.FilterEditorActiveView.Visual;
            feFilter.AppearanceEmptyValueColor = Color.Empty;
            feFilter.AppearanceFieldNameColor = Color.Empty;
            feFilter.AppearanceGroupOperatorColor = Color.Empty;
            feFilter.AppearanceOperatorColor = Color.Empty;
            feFilter.AppearanceValueColor = Color.Empty;
            feFilter.Dock = DockStyle.Fill;
            feFilter.IsModified = false;
            feFilter.Location = new Point(7, 28);
            feFilter.Name = "feFilter";
            feFilter.NodeSeparatorHeight = 2;
            feFilter.Size = new Size(1175, 259);
            feFilter.TabIndex = 0;
            feFilter.Text = "feFilter";
            feFilter.UseMenuForOperandsAndOperators = false;
            feFilter.FilterChanged += OnFilterChanged;
            // 
            // gcNodeText
            // 
            gcNodeText.Controls.Add(lcExpressionPanel);
            gcNodeText.Dock = DockStyle.Fill;
            gcNodeText.Location = new Point(303, 3);
            gcNodeText.MinimumSize = new Size(0, 250);
            gcNodeText.Name = "gcNodeText";
            gcNodeText.Size = new Size(591, 294);
            gcNodeText.TabIndex = 2;
            gcNodeText.Text = "Node Text";
            // 
            // lcExpressionPanel
            // 
            lcExpressionPanel.Controls.Add(expressionPanel);
            lcExpressionPanel.Dock = DockStyle.Fill;
            lcExpressionPanel.Location = new Point(2, 23);
            lcExpressionPanel.Name = "lcExpressionPanel";
            lcExpressionPanel.Root = lgExpressionPanel;
            lcExpressionPanel.Size = new Size(587, 269);
            lcExpressionPanel.TabIndex = 0;
            lcExpressionPanel.Text = "layoutControl2";
            // 
            // expressionPanel
            // 
            expressionPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            expressionPanel.BorderStyle = BorderStyles.NoBorder;
            expressionPanel.ExpressionString = "";
            expressionPanel.Location = new Point(2, 2);
            expressionPanel.Name = "expressionPanel";
            expressionPanel.Size = new Size(583, 265);
            expressionPanel.TabIndex = 4;
            expressionPanel.ExpressionValidated += OnExpressionValidated;
            // 
            // lgExpressionPanel
            // 
            lgExpressionPanel.EnableIndentsWithoutBorders = DefaultBoolean.True;
            lgExpressionPanel.GroupBordersVisible = false;
            lgExpressionPanel.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem2 });
            lgExpressionPanel.Name = "lgExpressionPanel";
            lgExpressionPanel.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            lgExpressionPanel.Size = new Size(587, 269);
            lgExpressionPanel.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = expressionPanel;
            layoutControlItem2.Location = new Point(0, 0);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new Size(587, 269);
            layoutControlItem2.TextSize = new Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // gcClasses
            // 
            gcClasses.Controls.Add(tlClasses);
            gcClasses.Dock = DockStyle.Fill;
            gcClasses.Location = new Point(3, 3);
            gcClasses.MinimumSize = new Size(0, 250);
            gcClasses.Name = "gcClasses";
            gcClasses.Padding = new System.Windows.Forms.Padding(5);
            gcClasses.Size = new Size(294, 294);
            gcClasses.TabIndex = 1;
            gcClasses.Text = "Connector Classes";
            // 
            // tlClasses
            // 
            tlClasses.Appearance.FocusedCell.BackColor = SystemColors.ActiveCaption;
            tlClasses.Appearance.FocusedCell.Options.UseBackColor = true;
            tlClasses.CustomizationFormBounds = new Rectangle(1654, 689, 266, 252);
            tlClasses.Dock = DockStyle.Fill;
            tlClasses.Location = new Point(7, 28);
            tlClasses.Name = "tlClasses";
            tlClasses.OptionsBehavior.Editable = false;
            tlClasses.OptionsBehavior.PopulateServiceColumns = true;
            tlClasses.OptionsFilter.ExpandNodesOnFiltering = true;
            tlClasses.OptionsFind.AlwaysVisible = true;
            tlClasses.OptionsMenu.ShowExpandCollapseItems = false;
            tlClasses.OptionsView.ShowColumns = false;
            tlClasses.OptionsView.ShowHorzLines = false;
            tlClasses.OptionsView.ShowIndicator = false;
            tlClasses.OptionsView.ShowVertLines = false;
            tlClasses.Size = new Size(280, 259);
            tlClasses.TabIndex = 1;
            tlClasses.BeforeFocusNode += OnClassesTree_BeforeFocusNode;
            tlClasses.AfterFocusNode += OnClassesTree_AfterFocusNode;
            // 
            // gcMapping
            // 
            gcMapping.Controls.Add(layoutControl1);
            gcMapping.Dock = DockStyle.Fill;
            gcMapping.Location = new Point(900, 3);
            gcMapping.Name = "gcMapping";
            gcMapping.Padding = new System.Windows.Forms.Padding(5);
            gcMapping.Size = new Size(592, 294);
            gcMapping.TabIndex = 8;
            gcMapping.Text = "Mapping";
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(gridControl1);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Location = new Point(7, 28);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new Size(578, 259);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // gridControl1
            // 
            gridControl1.Location = new Point(2, 2);
            gridControl1.MainView = gridView1;
            gridControl1.Name = "gridControl1";
            gridControl1.Size = new Size(574, 255);
            gridControl1.TabIndex = 4;
            gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView1 });
            // 
            // gridView1
            // 
            gridView1.Appearance.HeaderPanel.Options.UseTextOptions = true;
            gridView1.Appearance.HeaderPanel.TextOptions.HAlignment = HorzAlignment.Center;
            gridView1.Appearance.HeaderPanel.TextOptions.VAlignment = VertAlignment.Top;
            gridView1.Appearance.HeaderPanel.TextOptions.WordWrap = WordWrap.NoWrap;
            gridView1.Columns.AddRange(new GridColumn[] { pidClassColumn, pidPropertyColumn, mapColumn, inconsistencyCheckColumn, overwriteEmptyColumn, mappingDirectionColumn });
            gridView1.GridControl = gridControl1;
            gridView1.Name = "gridView1";
            gridView1.OptionsBehavior.AllowAddRows = DefaultBoolean.True;
            gridView1.OptionsBehavior.AllowDeleteRows = DefaultBoolean.True;
            gridView1.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
            gridView1.OptionsView.ColumnHeaderAutoHeight = DefaultBoolean.True;
            gridView1.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            gridView1.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            gridView1.OptionsView.ShowGroupPanel = false;
            gridView1.CustomDrawCell += OnMappingsGrid_CustomDrawCell;
            gridView1.RowCellStyle += OnMappingsGrid_RowCellStyle;
            gridView1.CustomRowCellEdit += OnMappingsGrid_CustomRowCellEdit;
            gridView1.ShowingEditor += OnMappingsGrid_ShowingEditor;
            gridView1.ShownEditor += OnMappingsGrid_ShownEditor;
            gridView1.CellValueChanged += OnMappingsGrid_CellValueChanged;
            gridView1.RowDeleted += OnMappingGrid_RowDeleted;
            gridView1.RowUpdated += OnMappingGridRowUpdated;
            gridView1.KeyUp += OnMappingsGrid_DeleteKeyUp;
            // 
            // pidClassColumn
            // 
            pidClassColumn.Caption = "gridColumn1";
            pidClassColumn.FieldName = "PIDClass";
            pidClassColumn.Name = "pidClassColumn";
            pidClassColumn.Visible = true;
            pidClassColumn.VisibleIndex = 0;
            // 
            // pidPropertyColumn
            // 
            pidPropertyColumn.Caption = "gridColumn2";
            pidPropertyColumn.FieldName = "PIDProperty";
            pidPropertyColumn.Name = "pidPropertyColumn";
            pidPropertyColumn.Visible = true;
            pidPropertyColumn.VisibleIndex = 1;
            // 
            // mapColumn
            // 
            mapColumn.Caption = "gridColumn3";
            mapColumn.FieldName = "Map";
            mapColumn.Name = "mapColumn";
            // 
            // inconsistencyCheckColumn
            // 
            inconsistencyCheckColumn.Caption = "gridColumn4";
            inconsistencyCheckColumn.FieldName = "InconsistencyCheck";
            inconsistencyCheckColumn.Name = "inconsistencyCheckColumn";
            inconsistencyCheckColumn.Visible = true;
            inconsistencyCheckColumn.VisibleIndex = 2;
            // 
            // overwriteEmptyColumn
            // 
            overwriteEmptyColumn.Caption = "Override if Empty";
            overwriteEmptyColumn.FieldName = "OverrideIfEmpty";
            overwriteEmptyColumn.Name = "overwriteEmptyColumn";
            overwriteEmptyColumn.Visible = true;
            overwriteEmptyColumn.VisibleIndex = 3;
            // 
            // mappingDirectionColumn
            // 
            mappingDirectionColumn.Caption = "gridColumn7";
            mappingDirectionColumn.FieldName = "MappingDirectionString";
            mappingDirectionColumn.Name = "mappingDirectionColumn";
            mappingDirectionColumn.Visible = true;
            mappingDirectionColumn.VisibleIndex = 4;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItem1 });
            Root.Name = "Root";
            Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            Root.Size = new Size(578, 259);
            Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = gridControl1;
            layoutControlItem1.Location = new Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new Size(578, 259);
            layoutControlItem1.TextSize = new Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // PlantProjectSetupOPCMappings
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            AutoScrollMinSize = new Size(1495, 620);
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(1495, 620);
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "PlantProjectSetupOPCMappings";
            Padding = new System.Windows.Forms.Padding(8);
            Text = "PPS_PET_OPC_Tree_Settings";
            ((ISupportInitialize)repositoryItemColorPickEdit1).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)gcColors).EndInit();
            gcColors.ResumeLayout(false);
            ((ISupportInitialize)layoutControl2).EndInit();
            layoutControl2.ResumeLayout(false);
            ((ISupportInitialize)colorsGridControl).EndInit();
            ((ISupportInitialize)gridView2).EndInit();
            ((ISupportInitialize)layoutControlGroup1).EndInit();
            ((ISupportInitialize)layoutControlItem3).EndInit();
            ((ISupportInitialize)gcRule).EndInit();
            gcRule.ResumeLayout(false);
            ((ISupportInitialize)gcFilter).EndInit();
            gcFilter.ResumeLayout(false);
            ((ISupportInitialize)gcNodeText).EndInit();
            gcNodeText.ResumeLayout(false);
            ((ISupportInitialize)lcExpressionPanel).EndInit();
            lcExpressionPanel.ResumeLayout(false);
            ((ISupportInitialize)expressionPanel).EndInit();
            ((ISupportInitialize)lgExpressionPanel).EndInit();
            ((ISupportInitialize)layoutControlItem2).EndInit();
            ((ISupportInitialize)gcClasses).EndInit();
            gcClasses.ResumeLayout(false);
            ((ISupportInitialize)tlClasses).EndInit();
            ((ISupportInitialize)gcMapping).EndInit();
            gcMapping.ResumeLayout(false);
            ((ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)gridControl1).EndInit();
            ((ISupportInitialize)gridView1).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)layoutControlItem1).EndInit();
            ((ISupportInitialize)behaviorManager).EndInit();
            ResumeLayout(false);
        }
    }
}
