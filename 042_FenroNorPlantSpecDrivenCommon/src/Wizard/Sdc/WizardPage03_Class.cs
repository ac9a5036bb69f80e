using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
  /// <summary>
  /// Class for the "Class" page of the configuration wizard providing UI to select the desired class of objects to be (re)linked in plant specification.
  /// </summary>
  internal class WizardPage03_Class : LinkConfigWizardPage
  {
    #region Members
    /// <summary>
    /// Gets the logger.
    /// </summary>
    private static ILog Log
    {
      get
      {
        return LogHelper.Log();
      }
    }

    /// <summary>
    /// Its value serves as the disabled marker compared in the event handlers.
    /// </summary>
    private static Color _disabledForeColor = SystemColors.InactiveCaption;

    /// <summary>
    /// Deepest level ExploreNode expands to, counting the root's direct children as level 1.
    /// </summary>
    private static readonly int _exploreToLevel = 3;
    internal static readonly string _levelIndentationString = "...";

    private bool _loading = false;

    private System.ComponentModel.IContainer components = null;
    private TreeView _classTreeView;
    private DBufferedTableLayoutPanel _tableLayoutPanel;
    private Label _selectedClassNameLbl;
    private Label _selectedClassLbl;
    private DBufferedTableLayoutPanel _classTypeTableLayoutPanel;
    private Label _classTreeViewLabel;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="WizardPage03_Class"/>.
    /// </summary>
    /// <param name="wizard">The wizard.</param>
    public WizardPage03_Class(LinkConfigWizard wizard)
      : base(wizard)
    {
      // when language changed, refresh all labels
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
      Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

      InitializeComponent();
      Localize();

      _classTreeView.CheckBoxes = true;
      ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
      ControlUtils.SetControlDoubleBuffer(_classTreeView);
      ControlUtils.SetControlDoubleBuffer(_classTypeTableLayoutPanel);
    }
    #endregion

    #region IWizardPage Member
    /// <summary>
    /// Gets the IsCompleted flag to indicate whether the configuration requirements fulfilled.
    /// </summary>
    public override bool IsCompleted
    {
      get
      {
        // Complete only when at least one node is checked. The whole tree is walked on every call.
        return LookupChecks().Count > 0;
      }
    }

    /// <summary>
    /// Gets the page name.
    /// </summary>
    public override string PageName
    {
      get
      {
        return PlantToolsResources.ClassPage_Title;
      }
    }

    /// <summary>
    /// Gets the description of this wizard page.
    /// </summary>
    public override string PageDescription
    {
      get
      {
        return PlantToolsResources.ClassPage_Description;
      }
    }

    /// <summary>
    /// Gets the title of this wizard page.
    /// </summary>
    public override string PageTitle
    {
      get
      {
        return this.Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";
      }
    }

    /// <summary>
    /// Handles the enter wizard page event.
    /// </summary>
    public override void OnEnterWizardPage()
    {
      try
      {
        // avoid unnecessary wizard page tab page flickering by explicitly doing a Refresh()
        // otherwise maybe three wizards pages with different CLI state are re-drawn subsequently
        this.Refresh();

        // Set before the early return so the finally block always resets it, including when there
        // is no project.
        _loading = true;
        if (null == this.Wizard.Project)
          return;

        // populate tree view with class types
        PopulateClassTree();
        UpdateClassesTreeView();
        UpdateSelectedClassLabel();
      }
      finally
      {
        _loading = false;
      }
    }
    #endregion

    #region LinkConfigWizardPage Member
    /// <summary>
    /// Returns True if next WizardPage switch shall be allowed in current DrawingLayout, else False. 
    /// </summary>
    /// <returns>
    /// False to prevent the wizard from displaying the  next page. Returning True permits the wizard to open.
    /// </returns>
    public override bool OnLeaveWizardPage()
    {
      // Leaving the page is always allowed. The selection is written to the configuration as each
      // check changes.
      return true;
    }
    #endregion

    #region UI BACK END
    /// <summary>
    /// Localizes the UI.
    /// </summary>
    private void Localize()
    {
      _selectedClassLbl.Text = PlantToolsResources.ClassPage_SelectedClass;
    }

    /// <summary>
    /// Called when the current UI language changes.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="LanguageCultureEventArgs"/> instance containing the event data.</param>
    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }
    #endregion

    #region Class TreeView
    /// <summary>
    /// Registers class nodes to <see cref="TreeView"/> cntrl.
    /// </summary>
    /// <param name="treeNodeCollection">Class tree node collection.</param>
    /// <param name="classDefinition">Class defintion.</param>
    /// <returns>Class tree node register as class object tag.</returns>
    private static TreeNode AddClassTreeNode(TreeNodeCollection treeNodeCollection, IClassDefinition classDefinition, SpecDrivenLinkConfiguration specDrivenConfig)
    {
      TreeNode node = CreateClassTreeNode(classDefinition);
      // Classes that cannot be spec-linked are greyed out. The BeforeSelect and BeforeCheck
      // handlers rely on this colour to block them.
      if (!SpecDrivenLinkConfiguration.PossibleSpecLinkClasses.Contains(classDefinition.Name))
      {
        node.ForeColor = _disabledForeColor;
      }

      // check node if class name is in a list of configurated class names
      if (specDrivenConfig.ClassSelectedSettings.ClassNames.Contains(classDefinition.Name))
        node.Checked = true;
      treeNodeCollection.Add(node);
      return node;
    }

    /// <summary>
    /// Populates list of available class object.
    /// </summary>
    private void PopulateClassTree()
    {
      if (null == this.Wizard.Project)
        return;

      _classTreeView.Nodes.Clear();
      // Must be set before ExploreNode runs, because ExploreNode reads the configuration from
      // here.
      _classTreeView.Tag = SpecDrivenConfig;
      IClassDefinition clsDefinition = this.Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();

      // populate next level
      if (clsDefinition != null)
      {
        foreach (IClassDefinition clsDef in clsDefinition.GetDerivedClasses())
        {
          // Top classes start at level 2 with _exploreToLevel 3. Their children are added and
          // explored at level 3, and the grandchildren are added but not explored. The tree
          // therefore shows three levels below the root.
          ExploreNode(AddClassTreeNode(_classTreeView.Nodes, clsDef, SpecDrivenConfig), 2, _levelIndentationString);
        }
      }
    }

    /// <summary>
    /// Update selected class label.
    /// </summary>
    private void UpdateSelectedClassLabel()
    {
      // Cleared first so the label is empty when there is no project.
      _selectedClassNameLbl.Text = null;
      if (null == this.Wizard.Project)
        return;

      string selectedClasses = null;
      foreach (TreeNode node in LookupChecks())
      {
        IClassDefinition clsDefinition = node.Tag as IClassDefinition;
        if (null != clsDefinition)
          selectedClasses += (string.IsNullOrWhiteSpace(selectedClasses) ? string.Empty : ", ") + clsDefinition.LocalizedDisplayName;
      }
      _selectedClassNameLbl.Text = selectedClasses;
    }

    /// <summary>
    /// Looks up checked nodes in a class tree view boundle.
    /// </summary>
    /// <returns>Checked node collection of class trees.</returns>
    private List<TreeNode> LookupChecks()
    {
      List<TreeNode> list = new List<TreeNode>();
      LookupChecks(_classTreeView.Nodes, list);
      return list;
    }

    /// <summary>
    /// Looks up checked nodes in a class tree view boundle.
    /// </summary>
    /// <param name="nodes">Tree nodes.</param>
    /// <param name="list">Checked list of tree nodes.</param>
    private void LookupChecks(TreeNodeCollection nodes, List<TreeNode> list)
    {
      foreach (TreeNode node in nodes)
      {
        if (node.Checked)
          list.Add(node);
        // Children are visited even under unchecked nodes, because any level can be checked on its
        // own.
        LookupChecks(node.Nodes, list);
      }
    }

    /// <summary>
    /// Updates class tree view.
    /// </summary>
    private void UpdateClassesTreeView()
    {
      // Selecting each linkable class makes the tree expand its parents so it becomes visible. The
      // selection is then cleared below, so the page opens with nothing selected.
      if (_loading)
      {
        // select each class node which fits a possible spec link class, making it visible and expanding its parent's layer(s)
        foreach (string className in SpecDrivenLinkConfiguration.PossibleSpecLinkClasses)
        {
          TreeNode node = FindNode(_classTreeView.Nodes, className);
          if (null != node)
            _classTreeView.SelectedNode = node;
        }
      }
      // Leaves no node selected. This runs whether or not the page is loading.
      _classTreeView.SelectedNode = null;
      this.ActiveControl = _classTreeView;
    }

    /// <summary>
    /// Finds class tree node in tree view.
    /// </summary>
    /// <param name="nodes">Tree nodes.</param>
    /// <param name="className">Class name.</param>
    /// <returns>The found class tree node or null.</returns>
    private static TreeNode FindNode(TreeNodeCollection nodes, string className)
    {
      // This level is searched fully before descending, so the match closest to the top is
      // returned. Returns null when no node carries the class name.
      foreach (TreeNode node in nodes)
      {
        IClassDefinition clsDefinition = node.Tag as IClassDefinition;
        if (null != clsDefinition && clsDefinition.Name == className)
          return node;
      }
      foreach (TreeNode node in nodes)
      {
        TreeNode treeNode = FindNode(node.Nodes, className);
        if (null != treeNode)
          return treeNode;
      }
      return null;
    }

    /// <summary>
    /// Creates schema tree node.
    /// </summary>
    /// <param name="clsDef">Class defintion.</param>
    /// <returns>Class tree node register as class object tag.</returns>
    private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
    {
      TreeNode node = new TreeNode(clsDef.LocalizedDisplayName);
      node.Tag = clsDef;
      return node;
    }

    /// <summary>
    /// Explores subnodes of schema tree.
    /// </summary>
    /// <param name="node">Class tree node.</param>
    /// <param name="currentLevel">Current schema level.</param>
    private static void ExploreNode(TreeNode node, int currentLevel, string levelIndentationString = "")
    {
      // A node that already has children was explored before and is left as is.
      if (node.Nodes.Count > 0)
        return;

      // The configuration is read from TreeView.Tag. This only works because AddClassTreeNode adds
      // the node to the tree before it is explored, and PopulateClassTree sets the Tag before the
      // first ExploreNode call.
      SpecDrivenLinkConfiguration specDrivenConfig = node.TreeView.Tag as SpecDrivenLinkConfiguration;
      IClassDefinition clsDefinition = node.Tag as IClassDefinition;
      if (null != clsDefinition)
      {
        foreach (IClassDefinition derivedClsDefinition in clsDefinition.GetDerivedClasses())
        {
          TreeNode derivedNode = AddClassTreeNode(node.Nodes, derivedClsDefinition, specDrivenConfig);
          if (currentLevel < _exploreToLevel)
            ExploreNode(derivedNode, currentLevel + 1, levelIndentationString + _levelIndentationString);
        }
      }
    }

    #region Event Handler
    /// <summary>
    /// Called when the user selects class type tree node.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event arguments.</param>
    private void OnClassTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      // Node colour doubles as the "disabled" marker. Only classes outside PossibleSpecLinkClasses
      // get _disabledForeColor, so selecting a greyed node is cancelled. Colouring any other node
      // with the same colour would also block it.
      if (_disabledForeColor == e.Node.ForeColor)
      {
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Prevents check changes of disabled class tree nodes.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event arguments.</param>
    private void OnClassTreeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
    {
      // While the page is loading, checks come from the saved configuration and must not be
      // cancelled, even on greyed nodes.
      if (_loading)
        return;
      if (_disabledForeColor == e.Node.ForeColor)
      {
        e.Cancel = true;
      }
    }
    
    /// <summary>
    /// Updates IsCompleted state on Wizard.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event arguments.</param>
    private void OnClassTreeView_AfterCheck(object sender, TreeViewEventArgs e)
    {
      // Skipped while loading, so that filling the tree from the configuration does not write back
      // into it or raise completion events.
      if (_loading)
        return;

      IClassDefinition clsDefinition = e.Node.Tag as IClassDefinition;
      if (null != clsDefinition)
      {
        if (e.Node.Checked)
        {
          // Only adds the name if absent, so the configured class names never hold duplicates.
          if (!SpecDrivenConfig.ClassSelectedSettings.ClassNames.Contains(clsDefinition.Name))
            SpecDrivenConfig.ClassSelectedSettings.ClassNames.Add(clsDefinition.Name);
        }
        else
        {
          // Only removes a name that is present.
          if (SpecDrivenConfig.ClassSelectedSettings.ClassNames.Contains(clsDefinition.Name))
            SpecDrivenConfig.ClassSelectedSettings.ClassNames.Remove(clsDefinition.Name);
        }
        UpdateSelectedClassLabel();
        // Lets the wizard re-read IsCompleted after a check changes.
        RaiseCompletedStatusChangedEvent();
      }
    }
    #endregion
    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this._classTreeView = new TreeView();
      this._selectedClassNameLbl = new Label();
      this._selectedClassLbl = new Label();
      this._classTypeTableLayoutPanel = new DBufferedTableLayoutPanel();
      this._classTreeViewLabel = new Label();
      this._tableLayoutPanel = new DBufferedTableLayoutPanel();
      this._classTypeTableLayoutPanel.SuspendLayout();
      this._tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _classTreeView
      // 
      this._classTreeView.CheckBoxes = true;
      this._tableLayoutPanel.SetColumnSpan(this._classTreeView, 2);
      this._classTreeView.Dock = DockStyle.Fill;
      this._classTreeView.Location = new Point(13, 35);
      this._classTreeView.Name = "_classTreeView";
      this._classTreeView.Size = new Size(342, 324);
      this._classTreeView.TabIndex = 0;
      this._classTreeView.BeforeCheck += new TreeViewCancelEventHandler(this.OnClassTreeView_BeforeCheck);
      this._classTreeView.AfterCheck += new TreeViewEventHandler(this.OnClassTreeView_AfterCheck);
      this._classTreeView.BeforeSelect += new TreeViewCancelEventHandler(this.OnClassTreeView_BeforeSelect);
      // 
      // _selectedClassNameLbl
      // 
      this._selectedClassNameLbl.AutoSize = true;
      this._selectedClassNameLbl.Location = new Point(98, 365);
      this._selectedClassNameLbl.Margin = new Padding(3, 3, 3, 0);
      this._selectedClassNameLbl.Name = "_selectedClassNameLbl";
      this._selectedClassNameLbl.Size = new Size(0, 13);
      this._selectedClassNameLbl.TabIndex = 3;
      // 
      // _selectedClassLbl
      // 
      this._selectedClassLbl.AutoSize = true;
      this._selectedClassLbl.Location = new Point(13, 365);
      this._selectedClassLbl.Margin = new Padding(3, 3, 3, 0);
      this._selectedClassLbl.Name = "_selectedClassLbl";
      this._selectedClassLbl.Size = new Size(79, 13);
      this._selectedClassLbl.TabIndex = 2;
      this._selectedClassLbl.Text = "Selected class:";
      // 
      // _classTypeTableLayoutPanel
      // 
      this._classTypeTableLayoutPanel.AutoSize = true;
      this._classTypeTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this._classTypeTableLayoutPanel.ColumnCount = 3;
      this._tableLayoutPanel.SetColumnSpan(this._classTypeTableLayoutPanel, 2);
      this._classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      this._classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this._classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 228F));
      this._classTypeTableLayoutPanel.Controls.Add(this._classTreeViewLabel, 1, 0);
      this._classTypeTableLayoutPanel.Dock = DockStyle.Fill;
      this._classTypeTableLayoutPanel.Location = new Point(13, 13);
      this._classTypeTableLayoutPanel.Name = "_classTypeTableLayoutPanel";
      this._classTypeTableLayoutPanel.RowCount = 1;
      this._classTypeTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this._classTypeTableLayoutPanel.Size = new Size(342, 16);
      this._classTypeTableLayoutPanel.TabIndex = 4;
      // 
      // _classTreeViewLabel
      // 
      this._classTreeViewLabel.AutoSize = true;
      this._classTreeViewLabel.Dock = DockStyle.Fill;
      this._classTreeViewLabel.Location = new Point(3, 0);
      this._classTreeViewLabel.Margin = new Padding(3, 0, 3, 3);
      this._classTreeViewLabel.Name = "_classTreeViewLabel";
      this._classTreeViewLabel.Size = new Size(108, 13);
      this._classTreeViewLabel.TabIndex = 2;
      this._classTreeViewLabel.Text = "P&&ID Classes:";
      // 
      // _tableLayoutPanel
      // 
      this._tableLayoutPanel.ColumnCount = 2;
      this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this._tableLayoutPanel.Controls.Add(this._classTreeView, 0, 1);
      this._tableLayoutPanel.Controls.Add(this._selectedClassNameLbl, 1, 2);
      this._tableLayoutPanel.Controls.Add(this._selectedClassLbl, 0, 2);
      this._tableLayoutPanel.Controls.Add(this._classTypeTableLayoutPanel, 0, 0);
      this._tableLayoutPanel.Dock = DockStyle.Fill;
      this._tableLayoutPanel.Location = new Point(0, 0);
      this._tableLayoutPanel.Name = "_tableLayoutPanel";
      this._tableLayoutPanel.Padding = new Padding(10);
      this._tableLayoutPanel.RowCount = 3;
      this._tableLayoutPanel.RowStyles.Add(new RowStyle());
      this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
      this._tableLayoutPanel.Size = new Size(368, 402);
      this._tableLayoutPanel.TabIndex = 5;
      // 
      // WizardPage03_Class
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this._tableLayoutPanel);
      this.Name = "ClassWizardPage";
      this.Size = new Size(368, 402);
      this._classTypeTableLayoutPanel.ResumeLayout(false);
      this._classTypeTableLayoutPanel.PerformLayout();
      this._tableLayoutPanel.ResumeLayout(false);
      this._tableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
