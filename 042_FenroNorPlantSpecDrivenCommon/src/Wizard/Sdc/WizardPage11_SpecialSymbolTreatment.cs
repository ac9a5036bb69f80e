/*
 * Lets the user pick classes from a tree built under the configured base class and mark, for each
 * picked class, which of the four ports S1 to S4 apply, storing the result in
 * SpecDrivenConfig.ClassesCatalogPorts. On entering the page, the tree is built and the base class
 * node is selected. The grid is then refilled from the stored config. Every check-box edit, row
 * deletion or removal rebuilds the whole config list from the grid rows. The _updatingDataGrid
 * flag stops change events from writing back while the grid is being filled in code. Tree children
 * are loaded lazily, one level at a time.
 */
using SpecDrivenConfig = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    /// WizardPage Page to add special symbol Treatment info of linked table fields.
    /// </summary>
    internal class WizardPage11_SpecialSymbolTreatment : LinkConfigWizardPage
    {
        #region Private Fields
        /// <summary>
        /// True while the grid is being filled or tagged in code, so that
        /// OnDataGridView_CellValueChanged does not rebuild the config from a half-filled grid.
        /// </summary>
        bool _updatingDataGrid = false;
        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel1;
        private TreeView _classView;
        private DataGridView _portDGV;
        private TableLayoutPanel _tableLayoutPanel2;
        private SimpleButton _removebtn;
        private SimpleButton _addbtn;
        private ErrorProvider _errorProvider;
        private DataGridViewTextBoxColumn _ClassColumn;
        private DataGridViewCheckBoxColumn _Port1Column;
        private DataGridViewCheckBoxColumn _Port2Column;
        private DataGridViewCheckBoxColumn _Port3Column;
        private DataGridViewCheckBoxColumn _Port4Column;
        #endregion

        /// <summary>
        /// Each read calls LogHelper.Log() again rather than caching a logger.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }
 
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public WizardPage11_SpecialSymbolTreatment()
        {
            // Removing before adding keeps the handler from being attached twice. The Disposed
            // handler detaches it, so the static event stops referencing a disposed page.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();

            // Apply Designer Colors
            SkinColorHelper.ApplySkinColors(this);

            Localize();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one does not subscribe to language changes,
        /// so headers are localized once here and refreshed only when UpdateLinkConfig calls
        /// Localize.
        /// </summary>
        public WizardPage11_SpecialSymbolTreatment(LinkConfigWizard wizard)
            :base(wizard)
        {
            InitializeComponent();

            // Apply Designer Colors
            SkinColorHelper.ApplySkinColors(this);

            Localize();
        }

        #endregion
        #region Wizard Page Interface Methods
        public override string PageName
        {
            get { return Resources.SpecialSymbol_PageName; }
        }

        public override string PageDescription
        {
            get { return Resources.SpecialSymbol_Description; }
        }

        public override string PageTitle
        {
            // For example, a wizard named "Link" gives "Link (" + Resources.SpecDriven + ")".
            get { return Wizard.WizardName + " (" + Resources.SpecDriven + ")"; }
        }

        public override bool IsCompleted
        {
            get
            {
                // Completion is always allowed.
                return true;
            }
        }

        /// <summary>
        /// The four controls are enabled or disabled as a group by CatalogDataEnabled.
        /// UpdatePortsInfo, called afterwards, can still disable the grid when the class or table
        /// settings are missing.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                _classView.Enabled = true;
                _portDGV.Enabled = true;
                _removebtn.Enabled = true;
                _addbtn.Enabled = true;
            }
            else if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                _classView.Enabled = false;
                _portDGV.Enabled = false;
                _removebtn.Enabled = false;
                _addbtn.Enabled = false;
            }


            // populate the class tree
            PopulateClassTree();
            // Must follow PopulateClassTree, since it searches the nodes that call just created.
            UpdateClassesTreeView();


            // Clears the grid and refills it from SpecDrivenConfig.ClassesCatalogPorts, so changes
            // from earlier pages show up on every entry.
            UpdatePortsInfo();

            // Update completion.
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Nothing is validated or saved here, because the config is already updated on each grid
        /// edit.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            return true;

        }
        #endregion
        #region Class Tree View
        /// <summary>
        /// Rebuilds the tree from scratch. Only a class derived from the external table's class
        /// definition whose name matches BaseClassName (ignoring case) becomes a root. With no
        /// project or no such class definition, the tree is left as it was or empty.
        /// </summary>
        private void PopulateClassTree()
        {
            if (Wizard.Project == null) return;

            _classView.Nodes.Clear();
            IClassDefinition topClass = null;
            topClass = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
            if (topClass != null)
            {
                foreach (IClassDefinition clsDef in topClass.GetDerivedClasses())
                {
                    // Names are compared after ToUpper on both sides, so "Valve" matches "VALVE".
                    if (clsDef.Name.ToUpper().Equals(SpecDrivenConfig.ClassSelectedSettings.BaseClassName.ToUpper()))
                    {
                        TreeNode node = CreateClassTreeNode(clsDef);
                        _classView.Nodes.Add(node);
                        ExploreNode(node);
                        node.TreeView.Select();
                    }
                }
            }
        }
        /// <summary>
        /// Port headers are the resource text with a digit appended directly, such as the resource
        /// text followed by "3" for the third column.
        /// </summary>
        public void Localize()
        {
            _ClassColumn.HeaderText = Resources.specialSymbol_classHeader;
            _Port1Column.HeaderText = Resources.specialSymbol_portHeader + "1";
            _Port2Column.HeaderText = Resources.specialSymbol_portHeader + "2";
            _Port3Column.HeaderText = Resources.specialSymbol_portHeader + "3";
            _Port4Column.HeaderText = Resources.specialSymbol_portHeader + "4";

        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Does nothing when BaseClassName is empty. When no node matches, the current selection is
        /// kept.
        /// </summary>
        private void UpdateClassesTreeView()
        {
            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName)) return;

            // Find it.
            TreeNode nodeToSelect = FindNode(_classView.Nodes, SpecDrivenConfig.ClassSelectedSettings.BaseClassName);
            if (nodeToSelect != null)
            {
                _classView.SelectedNode = nodeToSelect;
                return;
            }
        }

        /// <summary>
        /// Checks every node at one level before descending, so a match nearer the root wins.
        /// Descending calls ExploreNode, so a search can load further tree levels as a side effect.
        /// Returns null when nothing matches.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            // Look at the child nodes first.
            foreach (TreeNode node in nodes)
            {
                IClassDefinition clsDef = node.Tag as IClassDefinition;
                if (clsDef != null && clsDef.Name.ToUpper().Equals(className.ToUpper()))
                    return node;
            }

            // Search the children.
            foreach (TreeNode node in nodes)
            {
                // Children must be loaded before they can be searched, because the tree is filled
                // lazily.
                ExploreNode(node);
                TreeNode foundNode = FindNode(node.Nodes, className);
                if (foundNode != null)
                    return foundNode;

            }
            return null;
        }

        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            TreeNode node = new TreeNode(clsDef.Name);
            node.Tag = clsDef;
            return node;
        }

        /// <summary>
        /// A node that already has children is treated as loaded and skipped, so repeated calls do
        /// not duplicate entries.
        /// </summary>
        private static void ExploreNode(TreeNode node)
        {
            // Children already retrieved?
            if (node.Nodes.Count > 0)
                return;

            IClassDefinition clsDef = node.Tag as IClassDefinition;
            if (clsDef != null)
            {
                foreach (IClassDefinition derived in clsDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(derived));
                    // After the first child is added the node has children, so this nested call
                    // returns at once. Each ExploreNode call therefore adds one level.
                    ExploreNode(node);
                }
            }
        }
        #endregion

        #region Port DataGrid
        /// <summary>
        /// Clears all rows first. It then disables the grid and stops when the base class name or
        /// external table name is empty, or when the wizard has no LinkConfigClassDefinition. A
        /// missing ExternalDataSource stops it without disabling the grid.
        /// </summary>
        private void UpdatePortsInfo()
        {
            _portDGV.Rows.Clear();
            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName)
                || string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
            {
                _portDGV.Enabled = false;
                return;
            }

            if (Wizard.LinkConfigClassDefinition == null)
            {
                _portDGV.Enabled = false;
                return;
            }

            if (Wizard.ExternalDataSource == null) return;
            try
            {
                // Set before any rows are added so the CellValueChanged events raised while
                // filling are ignored. The finally block clears it even if filling throws.
                _updatingDataGrid = true;
                UpdateClassesTreeView();
               
                if (SpecDrivenConfig.ClassesCatalogPorts != null && SpecDrivenConfig.ClassesCatalogPorts.Count > 0)
                {
                    foreach (SpecDrivenConfig.ClassCatalogPorts cp in SpecDrivenConfig.ClassesCatalogPorts)
                    {
                        cp.AddToPorts();
                        DataGridViewRow newRow = _portDGV.Rows[_portDGV.Rows.Add()];
                        newRow.Tag = cp;
                        newRow.Cells[_ClassColumn.Name].Value = cp.ClassName;
                        if (cp.Ports != null && cp.Ports.Count > 0)
                        {
                            // Only checked ports get a value. Unchecked cells stay null, which
                            // UpdateLinkConfig treats as unchecked.
                            if (cp.Ports.Contains("S1"))
                                newRow.Cells[_Port1Column.Name].Value = true;
                            if (cp.Ports.Contains("S2"))
                                newRow.Cells[_Port2Column.Name].Value = true;
                            if (cp.Ports.Contains("S3"))
                                newRow.Cells[_Port3Column.Name].Value = true;
                            if (cp.Ports.Contains("S4"))
                                newRow.Cells[_Port4Column.Name].Value = true;
                        }
                    }
                }
            }
            finally
            {
                _updatingDataGrid = false;
            }

        }

        /// <summary>
        /// Rebuilds the config list from the grid alone, so the grid is the single source of truth
        /// after any edit.
        /// </summary>
        private void UpdateLinkConfig()
        {
            Localize();
            // Clearing first means deleted rows disappear from the config without any per-row
            // tracking.
            SpecDrivenConfig.ClassesCatalogPorts.Clear();
            foreach (DataGridViewRow cpRow in _portDGV.Rows)
            {
                // Rows without a class name are skipped and produce no config entry.
                if (cpRow.Cells[_ClassColumn.Name].Value != null)
                {
                    
                    SpecDrivenConfig.ClassCatalogPorts cp = new SpecDrivenConfig.ClassCatalogPorts()
                    {
                        Ports = new List<string>(),
                        ClassName = (string)cpRow.Cells[_ClassColumn.Name].Value
                    };
                    List<string> portList = new List<string>();

                    if (cpRow.Cells[_Port1Column.Name].Value != null)
                        if ((bool)cpRow.Cells[_Port1Column.Name].Value)
                        {
                            cp.Ports.Add("S1");
                            portList.Add("S1");
                        }
                    if (cpRow.Cells[_Port2Column.Name].Value != null)
                        if ((bool)cpRow.Cells[_Port2Column.Name].Value)
                        {
                            cp.Ports.Add("S2");
                            portList.Add("S2");
                        }
                    if (cpRow.Cells[_Port3Column.Name].Value != null)
                        if ((bool)cpRow.Cells[_Port3Column.Name].Value)
                        {
                            cp.Ports.Add("S3");
                            portList.Add("S3");
                        }
                    if (cpRow.Cells[_Port4Column.Name].Value != null)
                        if ((bool)cpRow.Cells[_Port4Column.Name].Value)
                        {
                            cp.Ports.Add("S4");
                            portList.Add("S4");
                        }
                    // For example, S1 and S3 checked give Ports ["S1","S3"] and Port "S1,S3". No
                    // checks give an empty list and an empty string.
                    string port = string.Join(",", portList.ToArray());
                    cp.Port = port;
                    SpecDrivenConfig.ClassesCatalogPorts.Add(cp);
                }
            }
        }


        /// <summary>
        /// Ignores changes made while the grid is filled in code. It also ignores header cells,
        /// which report index -1.
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingDataGrid) return;
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                UpdateLinkConfig();
                // Update completion.
                RaiseCompletedStatusChangedEvent();
            }
         }

        /// <summary>
        /// Tags a new row with an empty ClassCatalogPorts. The flag guards against change events
        /// raised while the row is set up.
        /// </summary>
        private void OnDataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            if (e.Row != null)
            {
                try
                {
                    _updatingDataGrid = true;
                    SpecDrivenConfig.ClassCatalogPorts sci = new SpecDrivenConfig.ClassCatalogPorts();
                    e.Row.Tag = sci;
                }
                finally
                {
                    _updatingDataGrid = false;
                }
            }
        }

        /// <summary>
        /// After the user deletes a row with the keyboard, the config is rebuilt so the deleted
        /// class is dropped.
        /// </summary>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            UpdateLinkConfig();

            RaiseCompletedStatusChangedEvent();

        }

        /// <summary>
        /// A check-box edit normally stays uncommitted until the cell loses focus. Committing at
        /// once makes CellValueChanged fire on each click, so the config is updated immediately.
        /// </summary>
        private void OnDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_portDGV.IsCurrentCellDirty && _portDGV.CurrentCell != null)
            {
                if (_portDGV.CurrentCell is DataGridViewCheckBoxCell)
                    _portDGV.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        #endregion

        /// <summary>
        /// Loads the grandchildren of the expanding node, so its children show an expand glyph when
        /// they have subclasses.
        /// </summary>
        private void OnClassView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            foreach (var node in e.Node.Nodes)
            {
                ExploreNode(node as TreeNode);
            }
        }

        /// <summary>
        /// Selects the whole clicked row, so OnRemovebtn_Click finds it in SelectedRows. Header
        /// clicks (row -1) are ignored.
        /// </summary>
        private void OnPortDGV_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            _portDGV.Rows[e.RowIndex].Selected = true;
        }

        /// <summary>
        /// Adds the selected tree class as a new grid row with no ports checked. It does nothing
        /// when no tree node is selected. A class already in the grid is not added again; an info
        /// dialog is shown instead.
        /// </summary>
        private void OnAddbtn_Click(object sender, EventArgs e)
        {
            if (_classView.SelectedNode != null)
            {
                bool exists = false;
                foreach (DataGridViewRow row in _portDGV.Rows)
                {
                    // Cell 0 is the class column. The comparison is an exact, case-sensitive match
                    // with the node text.
                    if (row.Cells[0].Value != null)
                        if (row.Cells[0].Value.ToString().Equals(_classView.SelectedNode.Text))
                        {
                            exists = true;
                            string instructions = Resources.MiscSetting_AddClassSpecialSymbol_Exists_MainInstruction;
                            string content1 = Resources.MiscSetting_AddClassSpecialSymbol_Exists_Content0_Line0;
                            string content2 =
                                Resources.MiscSetting_AddClassSpecialSymbol_Exists_Content0_Line1;
                            string allContent1 = string.Join(Environment.NewLine,
                                                             new List<string> { content1, content2 }.ToArray());
                            // With a single item, the join returns allContent1 unchanged.
                            string allContent = string.Join("|", new List<string> { allContent1 }.ToArray());
                            GenericDialog.ShowInfo(827, instructions, allContent);
                            break;
                        }
                }
                if (!exists)
                {
                    string className = _classView.SelectedNode.Text;
                    _portDGV.Rows.Add(new object[] { className });
                    RaiseCompletedStatusChangedEvent();
                }
            }
        }

        /// <summary>
        /// Removes the single selected row and rebuilds the config. When no row is selected,
        /// SelectedRows[0] throws, and the catch shows the "select a row" dialog instead.
        /// </summary>
        private void OnRemovebtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (_portDGV.SelectedRows != null)
                {
                    _portDGV.Rows.RemoveAt(_portDGV.SelectedRows[0].Index);
                    UpdateLinkConfig();
                    // Update completion.
                    RaiseCompletedStatusChangedEvent();
                }

            }
            catch (Exception)
            {
                // Any exception from the removal or the config rebuild ends here and shows the
                // same selection dialog.
                string instructions = Resources.MiscSetting_ClassRemoveSpecialSymbol_Select_MainInstruction;
                string content = Resources.MiscSetting_ClassRemoveSpecialSymbol_Select_Content0;
                string allContent = string.Join("|", new List<string> { content }.ToArray());
                GenericDialog.ShowInfo(828, instructions, allContent);
            }
        }

        #region Designer
        /// <summary>
        /// components owns the ErrorProvider, so disposing it releases the provider along with the
        /// page.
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
        /// Lays out three columns: the class tree (41%), a fixed 56-pixel button column and the
        /// port grid (59%). An 81-pixel empty first row pushes the add and remove buttons down. The
        /// grid allows no user-added rows and no multi-select, so rows come only from the add
        /// button and at most one row is selected. The class column is read-only, so only the port
        /// check boxes can be edited.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this._tableLayoutPanel1 = new TableLayoutPanel();
            this._classView = new TreeView();
            this._tableLayoutPanel2 = new TableLayoutPanel();
            this._removebtn = new SimpleButton();
            this._addbtn = new SimpleButton();
            this._portDGV = new DataGridView();
            this._ClassColumn = new DataGridViewTextBoxColumn();
            this._Port1Column = new DataGridViewCheckBoxColumn();
            this._Port2Column = new DataGridViewCheckBoxColumn();
            this._Port3Column = new DataGridViewCheckBoxColumn();
            this._Port4Column = new DataGridViewCheckBoxColumn();
            this._errorProvider = new ErrorProvider(this.components);
            this._tableLayoutPanel1.SuspendLayout();
            this._tableLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)(this._portDGV)).BeginInit();
            ((ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel1
            // 
            this._tableLayoutPanel1.AutoSize = true;
            this._tableLayoutPanel1.ColumnCount = 3;
            this._tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 41F));
            this._tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 56F));
            this._tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 59F));
            this._tableLayoutPanel1.Controls.Add(this._classView, 0, 0);
            this._tableLayoutPanel1.Controls.Add(this._tableLayoutPanel2, 1, 0);
            this._tableLayoutPanel1.Controls.Add(this._portDGV, 2, 0);
            this._tableLayoutPanel1.Cursor = Cursors.Arrow;
            this._tableLayoutPanel1.Dock = DockStyle.Fill;
            this._tableLayoutPanel1.Location = new Point(0, 0);
            this._tableLayoutPanel1.Name = "_tableLayoutPanel1";
            this._tableLayoutPanel1.Padding = new Padding(10);
            this._tableLayoutPanel1.RowCount = 1;
            this._tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel1.Size = new Size(408, 344);
            this._tableLayoutPanel1.TabIndex = 0;
            // 
            // _classView
            // 
            this._classView.Cursor = Cursors.Arrow;
            this._classView.Dock = DockStyle.Fill;
            this._classView.Location = new Point(13, 13);
            this._classView.Name = "_classView";
            this._classView.Size = new Size(130, 318);
            this._classView.TabIndex = 0;
            this._classView.BeforeExpand += new TreeViewCancelEventHandler(this.OnClassView_BeforeExpand);
            // 
            // _tableLayoutPanel2
            // 
            this._tableLayoutPanel2.AutoSize = true;
            this._tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel2.ColumnCount = 1;
            this._tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel2.Controls.Add(this._removebtn, 0, 2);
            this._tableLayoutPanel2.Controls.Add(this._addbtn, 0, 1);
            this._tableLayoutPanel2.Cursor = Cursors.Arrow;
            this._tableLayoutPanel2.Dock = DockStyle.Fill;
            this._tableLayoutPanel2.Location = new Point(149, 13);
            this._tableLayoutPanel2.Name = "_tableLayoutPanel2";
            this._tableLayoutPanel2.Padding = new Padding(1, 1, 1, 3);
            this._tableLayoutPanel2.RowCount = 4;
            this._tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 81F));
            this._tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this._tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            this._tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 43F));
            this._tableLayoutPanel2.Size = new Size(50, 318);
            this._tableLayoutPanel2.TabIndex = 3;
            // 
            // _removebtn
            // 
            this._removebtn.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._removebtn.Location = new Point(4, 117);
            this._removebtn.Name = "_removebtn";
            this._removebtn.Padding = new Padding(1);
            this._removebtn.Size = new Size(43, 26);
            this._removebtn.TabIndex = 1;
            this._removebtn.Text = "<";
            this._removebtn.Click += new EventHandler(this.OnRemovebtn_Click);
            // 
            // _addbtn
            // 
            this._addbtn.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this._addbtn.Location = new Point(4, 85);
            this._addbtn.Name = "_addbtn";
            this._addbtn.Padding = new Padding(1);
            this._addbtn.Size = new Size(43, 26);
            this._addbtn.TabIndex = 0;
            this._addbtn.Text = ">";
            this._addbtn.Click += new EventHandler(this.OnAddbtn_Click);
            // 
            // _portDGV
            // 
            this._portDGV.AllowUserToAddRows = false;
            this._portDGV.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this._portDGV.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._portDGV.Columns.AddRange(new DataGridViewColumn[] {
            this._ClassColumn,
            this._Port1Column,
            this._Port2Column,
            this._Port3Column,
            this._Port4Column});
            this._portDGV.Cursor = Cursors.Default;
            this._portDGV.Dock = DockStyle.Fill;
            this._portDGV.Location = new Point(205, 13);
            this._portDGV.MultiSelect = false;
            this._portDGV.Name = "_portDGV";
            this._portDGV.Size = new Size(190, 318);
            this._portDGV.TabIndex = 1;
            this._portDGV.CellClick += new DataGridViewCellEventHandler(this.OnPortDGV_CellClick);
            this._portDGV.CellValueChanged += new DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
            this._portDGV.CurrentCellDirtyStateChanged += new EventHandler(this.OnDataGridView_CurrentCellDirtyStateChanged);
            this._portDGV.DefaultValuesNeeded += new DataGridViewRowEventHandler(this.OnDataGridView_DefaultValuesNeeded);
            this._portDGV.UserDeletedRow += new DataGridViewRowEventHandler(this.OnDataGridView_UserDeletedRow);
            // 
            // _ClassColumn
            // 
            this._ClassColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._ClassColumn.HeaderText = "Class";
            this._ClassColumn.Name = "_ClassColumn";
            this._ClassColumn.ReadOnly = true;
            // 
            // _Port1Column
            // 
            this._Port1Column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._Port1Column.HeaderText = "Port 1";
            this._Port1Column.Name = "_Port1Column";
            // 
            // _Port2Column
            // 
            this._Port2Column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._Port2Column.HeaderText = "Port 2";
            this._Port2Column.Name = "_Port2Column";
            // 
            // _Port3Column
            // 
            this._Port3Column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._Port3Column.HeaderText = "Port 3";
            this._Port3Column.Name = "_Port3Column";
            // 
            // _Port4Column
            // 
            this._Port4Column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._Port4Column.HeaderText = "Port4";
            this._Port4Column.Name = "_Port4Column";
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // WizardPage11_SpecialSymbolTreatment
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel1);
            this.Name = "WizardPage11_SpecialSymbolTreatment";
            this.Size = new Size(408, 344);
            this._tableLayoutPanel1.ResumeLayout(false);
            this._tableLayoutPanel1.PerformLayout();
            this._tableLayoutPanel2.ResumeLayout(false);
            ((ISupportInitialize)(this._portDGV)).EndInit();
            ((ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
