/*
 * Shows a modal dialog where the user picks a class from a tree of class definitions read from the
 * project database. After the dialog closes, the chosen class's internal name is available through
 * SelectedClassName. The tree is filled lazily: the constructor adds the root's direct derived
 * classes and one level below them, and each expansion loads the next level for the visible
 * children, so expand arrows appear before deeper data is fetched. Labels are re-localized
 * whenever the static language-changed event fires. Help opens in the built-in viewer, and if that
 * fails the help source is passed to Process.Start.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using log4net;
using DevExpress.XtraEditors;

namespace FenroNor.PlantSpecDrivenCommon.Wizard
{
    public class ClassSelectionForm : XtraFormWithHelpButton
    {
        private readonly IPlantProject_ _project;
        private IContainer components = null;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _selectClassLbl;
        private TreeView _classesTreeView;
        private Label _selectedClassLbl;
        private TextBox _selectedClassNameTextBox;
        private TableLayoutPanel _btnsTableLayoutPanel;
        private SimpleButton _okBtn;
        private SimpleButton _cancelBtn;
        private static ILog Log => LogHelper.Log();

        public ClassSelectionForm(IPlantProject_ project)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Must run before Localize and PopulateClassTree, because both write to controls
            // created here.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();

            _project = project;

            // Runs after _project is assigned, because it reads the database through it.
            PopulateClassTree();
        }

        public string SelectedClassName { get; private set; }

        private void Localize()
        {
            _selectClassLbl.Text = PlantToolsResources.ClassSelectionForm_SelectClass;
            _selectedClassLbl.Text = PlantToolsResources.ClassSelectionForm_SelectedClass;
            _okBtn.Text = PlantToolsResources.OKBtn;
            _cancelBtn.Text = PlantToolsResources.CancelBtn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// The node shows the localized display name, while Tag keeps the definition that the
        /// selection and expansion handlers read back.
        /// </summary>
        private TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            return new TreeNode(_project.PnIdProjectPart.Database.GetLocalizedClassDisplayName(clsDef.Name))
            {
                Tag = clsDef
            };
        }

        /// <summary>
        /// Adds a node's direct derived classes as its children. Any node that already has children
        /// counts as explored. A class with no derived classes is therefore queried again on every
        /// call, which only re-finds an empty list.
        /// </summary>
        private void ExploreNode(TreeNode node)
        {
            if (node.Nodes.Count > 0)
            {
                //Already explored!
                return;
            }

            if (node.Tag is IClassDefinition clsDef)
            {
                foreach (var derivedClsDef in clsDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(derivedClsDef));
                }
            }
        }

        /// <summary>
        /// A null project leaves the tree empty. The root class itself is never shown; its derived
        /// classes become the top-level nodes. Each top-level node is explored once so that those
        /// with subclasses show an expand arrow.
        /// </summary>
        private void PopulateClassTree()
        {
            if(_project == null)
                return;

            _classesTreeView.Nodes.Clear();

            var rootClsDef = _project.PnIdProjectPart.Database.GetRootClassDefinition();
            if (rootClsDef != null)
            {
                foreach (var derivedClsDef in rootClsDef.GetDerivedClasses())
                {
                    var node = CreateClassTreeNode(derivedClsDef);
                    _classesTreeView.Nodes.Add(node);
                    ExploreNode(node);
                }
            }
        }

        private void OnClassesTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Reset first so that a node whose Tag is not an IClassDefinition leaves
            // SelectedClassName null and empties the text box.
            SelectedClassName = null;
            string selectedClassDispName = null;

            if (e.Node != null)
            {
                if (e.Node?.Tag is IClassDefinition clsDef)
                {
                    // The property keeps the internal name, while the box shows the localized node
                    // text, so the two can differ.
                    SelectedClassName = clsDef.Name;
                    selectedClassDispName = e.Node.Text;
                }
            }

            _selectedClassNameTextBox.Text = selectedClassDispName;
        }

        /// <summary>
        /// The expanding node's children already exist from an earlier pass. Loading each child's
        /// own children makes expand arrows appear one level ahead of the user.
        /// </summary>
        private void OnClassesTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            foreach (TreeNode node in e.Node.Nodes)
            {
                ExploreNode(node);
            }
        }

        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            // OK is accepted even with nothing selected, so callers must handle a null
            // SelectedClassName.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Covers the title-bar help button, while the next handler covers F1; both use the same
        /// help source.
        /// </summary>
        private void OnClassSelectionForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
            }
        }

        private void OnClassSelectionForm_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
            }
        }

        internal void ShowHelp()

        {
            try
            {
                ShowHelp(PlantToolsResources.PSDClassSelectionForm_HelpSource);
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
            }
        }

        /// <summary>
        /// Any failure of the built-in viewer falls back to handing the url to Process.Start, and a
        /// failure there is silently ignored.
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
                    Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._tableLayoutPanel = new TableLayoutPanel();
            this._selectClassLbl = new Label();
            this._classesTreeView = new TreeView();
            this._selectedClassLbl = new Label();
            this._selectedClassNameTextBox = new TextBox();
            this._btnsTableLayoutPanel = new TableLayoutPanel();
            this._okBtn = new SimpleButton();
            this._cancelBtn = new SimpleButton();
            this._tableLayoutPanel.SuspendLayout();
            this._btnsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this._tableLayoutPanel.Controls.Add(this._selectClassLbl, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._classesTreeView, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._selectedClassLbl, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._selectedClassNameTextBox, 2, 3);
            this._tableLayoutPanel.Controls.Add(this._btnsTableLayoutPanel, 1, 5);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 7;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this._tableLayoutPanel.Size = new Size(459, 439);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _selectClassLbl
            // 
            this._selectClassLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._selectClassLbl, 2);
            this._selectClassLbl.Dock = DockStyle.Fill;
            this._selectClassLbl.Location = new Point(23, 20);
            this._selectClassLbl.Name = "_selectClassLbl";
            this._selectClassLbl.Size = new Size(413, 13);
            this._selectClassLbl.TabIndex = 0;
            this._selectClassLbl.Text = "Select Class:";
            // 
            // _classesTreeView
            // 
            this._tableLayoutPanel.SetColumnSpan(this._classesTreeView, 2);
            this._classesTreeView.Dock = DockStyle.Fill;
            this._classesTreeView.Location = new Point(23, 36);
            this._classesTreeView.Name = "_classesTreeView";
            this._classesTreeView.Size = new Size(413, 319);
            this._classesTreeView.TabIndex = 1;
            this._classesTreeView.BeforeExpand += new TreeViewCancelEventHandler(this.OnClassesTreeView_BeforeExpand);
            this._classesTreeView.AfterSelect += new TreeViewEventHandler(this.OnClassesTreeView_AfterSelect);
            // 
            // _selectedClassLbl
            // 
            this._selectedClassLbl.AutoSize = true;
            this._selectedClassLbl.Dock = DockStyle.Fill;
            this._selectedClassLbl.Location = new Point(23, 358);
            this._selectedClassLbl.Name = "_selectedClassLbl";
            this._selectedClassLbl.Size = new Size(80, 26);
            this._selectedClassLbl.TabIndex = 2;
            this._selectedClassLbl.Text = "Selected Class:";
            this._selectedClassLbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _selectedClassNameTextBox
            // 
            this._selectedClassNameTextBox.Dock = DockStyle.Fill;
            this._selectedClassNameTextBox.Location = new Point(109, 361);
            this._selectedClassNameTextBox.Name = "_selectedClassNameTextBox";
            this._selectedClassNameTextBox.ReadOnly = true;
            this._selectedClassNameTextBox.Size = new Size(327, 20);
            this._selectedClassNameTextBox.TabIndex = 3;
            // 
            // _btnsTableLayoutPanel
            // 
            this._btnsTableLayoutPanel.AutoSize = true;
            this._btnsTableLayoutPanel.ColumnCount = 5;
            this._tableLayoutPanel.SetColumnSpan(this._btnsTableLayoutPanel, 2);
            this._btnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._btnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._btnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30F));
            this._btnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._btnsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._btnsTableLayoutPanel.Controls.Add(this._okBtn, 1, 0);
            this._btnsTableLayoutPanel.Controls.Add(this._cancelBtn, 3, 0);
            this._btnsTableLayoutPanel.Dock = DockStyle.Fill;
            this._btnsTableLayoutPanel.Location = new Point(23, 397);
            this._btnsTableLayoutPanel.Name = "_btnsTableLayoutPanel";
            this._btnsTableLayoutPanel.RowCount = 1;
            this._btnsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._btnsTableLayoutPanel.Size = new Size(413, 29);
            this._btnsTableLayoutPanel.TabIndex = 4;
            // 
            // _okBtn
            // 
            this._okBtn.Dock = DockStyle.Fill;
            this._okBtn.Location = new Point(68, 3);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new Size(120, 23);
            this._okBtn.TabIndex = 0;
            this._okBtn.Text = "OK";
            this._okBtn.Click += new EventHandler(this.OnOkBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.Dock = DockStyle.Fill;
            this._cancelBtn.Location = new Point(224, 3);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new Size(120, 23);
            this._cancelBtn.TabIndex = 1;
            this._cancelBtn.Text = "Cancel";
            this._cancelBtn.Click += new EventHandler(this.OnCancelBtn_Click);
            // 
            // ClassSelectionForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(459, 439);
            this.Controls.Add(this._tableLayoutPanel);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClassSelectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "PlantSpecDriven";
            this.HelpButtonClicked += new CancelEventHandler(this.OnClassSelectionForm_HelpButtonClicked);
            this.HelpRequested += new HelpEventHandler(this.OnClassSelectionForm_HelpRequested);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._btnsTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
