/*
 * Shows the project database's class hierarchy as a checkbox tree and keeps the spec-driven link
 * configuration's selected class names in step with the checks. On entering the page, the tree is
 * rebuilt from the root class definition down to three levels of derived classes. Nodes whose
 * names are not in PossibleSpecLinkClasses are drawn in the disabled color, and nodes already
 * listed in ClassSelectedSettings start out checked. The _loading flag brackets this rebuild so
 * the check handlers neither cancel nor record the programmatic checks. After that, each user
 * check or uncheck adds or removes a name in the configuration, refreshes the selected-classes
 * label and asks the wizard to re-read IsCompleted, which needs at least one checked node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FenroNor.BelvoViaCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;


namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
   internal class WizardPage03_Class : LinkConfigWizardPage
   {
      /// <summary>
      /// Marks a node as unavailable: the BeforeSelect and BeforeCheck handlers recognise disabled
      /// nodes only by comparing ForeColor with this value.
      /// </summary>
      private static Color _disabledForeColor = SystemColors.InactiveCaption;

      /// <summary>
      /// Deepest level ExploreNode expands to; because top-level nodes are explored from level 2,
      /// the tree holds the root's children, grandchildren and great-grandchildren.
      /// </summary>
      private static readonly int        _exploreToLevel                     = 3;
      internal static readonly string    _levelIndentationString             = "...";

      private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

      /// <summary>
      /// True while OnEnterWizardPage rebuilds the tree; the check handlers return early while it
      /// is set, and UpdateClassesTreeView walks the possible classes only while it is set.
      /// </summary>
      private bool                       _loading;

      private System.ComponentModel.IContainer components;
      private TreeView _classTreeView;
      private DBufferedTableLayoutPanel _tableLayoutPanel;
      private System.Windows.Forms.Label _selectedClassNameLbl;
      private System.Windows.Forms.Label _selectedClassLbl;
      private DBufferedTableLayoutPanel _classTypeTableLayoutPanel;
      private System.Windows.Forms.Label _classTreeViewLabel;

      public WizardPage03_Class(LinkConfigWizard wizard) : base(wizard)
      {
         // Removing before adding ensures this page's handler is attached to the static language
         // event at most once.
         PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
         PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
         InitializeComponent();
         Localize();

         this._classTreeView.CheckBoxes = true;
         this._tableLayoutPanel.SetControlDoubleBuffer();
         this._classTreeView.SetControlDoubleBuffer();
         this._classTypeTableLayoutPanel.SetControlDoubleBuffer();
      }

      /// <summary>
      /// Is page completed.
      /// </summary>
      public override bool IsCompleted => LookupChecks().Count > 0;

      /// <summary>
      /// Page name.
      /// </summary>
      public override string PageName => PlantToolsResources.ClassPage_Title;

      /// <summary>
      /// Page description.
      /// </summary>
      public override string PageDescription => PlantToolsResources.ClassPage_Description;

      /// <summary>
      /// Page title.
      /// </summary>
      public override string PageTitle => $"{Wizard.WizardName} ({PlantToolsResources.SpecDriven})";

      /// <summary>
      /// Called when entering a wizard page.
      /// </summary>
      public override void OnEnterWizardPage()
      {
         try
         {
            this.Refresh();
            // Set before any node is created so that Checked values copied from the configuration
            // are neither cancelled nor written back by the check handlers.
            _loading = true;
            if (Wizard.Project == null)
               return;

            PopulateClassTree();
            UpdateClassesTreeView();
            UpdateSelectedClassLabel();
         }
         finally { _loading = false; }
      }

      /// <summary>
      /// Called when leaving a wizard page.
      /// </summary>
      public override bool OnLeaveWizardPage()
      {
         // Always allows leaving: the selection is already written to the configuration as each
         // box is checked.
         return true;
      }

      private void Localize()
      {
         _selectedClassLbl.Text = PlantToolsResources.ClassPage_SelectedClass;
      }

      private void OnCurrentLanguageChanged(object sender, LanguageCultureEventArgs e)
      {
         Localize();
      }
 
      /// <summary>
      /// Builds one node for a class, draws it in the disabled color if its name is not a possible
      /// spec link class, checks it if the configuration already lists the name, and appends it to
      /// the given collection.
      /// </summary>
      private static TreeNode AddClassTreeNode(TreeNodeCollection treeNodeCollection, IClassDefinition classDefinition, SpecDrivenLinkConfiguration specDrivenConfig)
      {
         var newNodeTreeNode = CreateClassTreeNode(classDefinition);
         if (!SpecDrivenLinkConfiguration.PossibleSpecLinkClasses.Contains(classDefinition.Name))
            newNodeTreeNode.ForeColor = _disabledForeColor;

         if (specDrivenConfig.ClassSelectedSettings.ClassNames.Contains(classDefinition.Name))
            newNodeTreeNode.Checked = true;

         treeNodeCollection.Add(newNodeTreeNode);

         return newNodeTreeNode;
      }
      
      private void PopulateClassTree()
      {
         if (Wizard.Project == null)
            return;

         _classTreeView.Nodes.Clear();
         // ExploreNode reads the configuration back from the tree view's Tag, so it must be stored
         // before any node is added.
         _classTreeView.Tag = SpecDrivenConfig;

         var rootClassDefinition = Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();
         if (rootClassDefinition == null) return;

         foreach (var child in rootClassDefinition.GetDerivedClasses())
         {
             TreeNode childTreeNode = AddClassTreeNode(_classTreeView.Nodes, child, SpecDrivenConfig);
             // Top-level nodes start at level 2, so only two more levels are loaded below them.
             ExploreNode(childTreeNode, 2, _levelIndentationString);
         }
      }

      private void UpdateSelectedClassLabel()
      {
         _selectedClassNameLbl.Text = null;
         if (Wizard.Project == null)
            return;

         // Display names are joined in the tree's pre-order; with Pump and Valve checked the label
         // reads "Pump, Valve", and with none checked it stays null.
         var nodes = LookupChecks();

         string className = null;
         foreach (TreeNode node in nodes)
         {
            var cd = node.Tag as IClassDefinition;
            if (cd != null)
               className += (!string.IsNullOrWhiteSpace(className) ? ", " : string.Empty) + cd.LocalizedDisplayName;
         }

         _selectedClassNameLbl.Text = className;
      }

      private List<TreeNode> LookupChecks()
      {
         List<TreeNode> list = new List<TreeNode>();
         LookupChecks(_classTreeView.Nodes, list);

         return list;
      }

      /// <summary>
      /// Pre-order walk over every node, including the children of unchecked nodes, so a checked
      /// descendant counts even under an unchecked parent.
      /// </summary>
      private void LookupChecks(TreeNodeCollection nodes, List<TreeNode> list)
      {
         foreach (TreeNode node in nodes)
         {
            if (node.Checked)
            {
               list.Add(node);
            }

            LookupChecks(node.Nodes, list);
         }
      }

      private void UpdateClassesTreeView()
      {
         // Only while loading, each possible spec link class found in the tree is selected in
         // turn; the selection is then cleared, leaving no node selected and the tree focused.
         if (_loading)
         {
            foreach (var pidClassName in SpecDrivenLinkConfiguration.PossibleSpecLinkClasses)
            {
               TreeNode node = FindNode(_classTreeView.Nodes, pidClassName);
               if (node != null)
                  _classTreeView.SelectedNode = node;
            }
         }
         _classTreeView.SelectedNode = null;
         ActiveControl = _classTreeView;
      }

      /// <summary>
      /// Checks every node of one collection before descending into their children, so a direct
      /// match wins over a deeper one; returns the first node whose class Name matches, or null.
      /// </summary>
      private static TreeNode FindNode(TreeNodeCollection nodes, string className)
      {
         foreach (TreeNode node in nodes)
         {
            if (node.Tag is IClassDefinition cd && cd.Name == className)
               return node;
         }

         foreach (TreeNode node in nodes)
         {
            var child = FindNode(node.Nodes, className);
            if (child != null)
               return child;
         }

         return null;
      }

      private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
      {
         TreeNode result = new TreeNode(clsDef.LocalizedDisplayName)
         {
            Tag = clsDef
         };

         return result;
      }

      /// <summary>
      /// Returns at once for a node that already has children, so no node is filled twice. With
      /// _exploreToLevel 3, a call at level 2 adds children and recurses at level 3, which adds
      /// grandchildren and stops. The node must already belong to a TreeView whose Tag holds the
      /// configuration.
      /// </summary>
      private static void ExploreNode(TreeNode node, int currentLevel, string levelIndentationString = "")
      {
         if (node.Nodes.Count > 0)
             return;

         var config       = node.TreeView.Tag as SpecDrivenLinkConfiguration;
         var classDef     = node.Tag as IClassDefinition;

         if (classDef != null)
         {
            foreach (var child in classDef.GetDerivedClasses())
            {
               var newNode = AddClassTreeNode(node.Nodes, child, config);

               if (currentLevel < _exploreToLevel)
                  ExploreNode(newNode, currentLevel + 1, levelIndentationString + _levelIndentationString);
            }
         }
      }

      private void OnClassTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
      {
          // Selection is blocked for any node drawn in the disabled color.
          if (_disabledForeColor == e.Node.ForeColor)
           {
              e.Cancel = true;
           } 
      }

      private void OnClassTreeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
      {
         // Returns before the disabled test while loading, so programmatic checks are never
         // cancelled.
         if (_loading)
            return;

         if (_disabledForeColor == e.Node.ForeColor)
         {
            e.Cancel = true;
         }
      }

      private void OnClassTreeView_AfterCheck(object sender, TreeViewEventArgs e)
      {
         if (_loading)
            return;

         if (e.Node.Tag is IClassDefinition cd)
         {
            if (e.Node.Checked)
            {
               // The guards keep ClassNames free of duplicates and skip removing a name that is
               // not present.
               if (!SpecDrivenConfig.ClassSelectedSettings.ClassNames.Contains(cd.Name))
                  SpecDrivenConfig.ClassSelectedSettings.ClassNames.Add(cd.Name);
            }
            else
            {
               if (SpecDrivenConfig.ClassSelectedSettings.ClassNames.Contains(cd.Name))
                  SpecDrivenConfig.ClassSelectedSettings.ClassNames.Remove(cd.Name);
            }

            UpdateSelectedClassLabel();
            
            // Lets the wizard re-read IsCompleted, which turns false once the last box is
            // unchecked.
            RaiseCompletedStatusChangedEvent();
         }
      }

      protected override void Dispose( bool disposing )
      {
         // Disposes the designer components only on an explicit Dispose call, not from a
         // finalizer.
         if( disposing && (components != null) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this._classTreeView = new System.Windows.Forms.TreeView();
         this._selectedClassNameLbl = new System.Windows.Forms.Label();
         this._selectedClassLbl = new System.Windows.Forms.Label();
         this._classTypeTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
         this._classTreeViewLabel = new System.Windows.Forms.Label();
         this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
         this._classTypeTableLayoutPanel.SuspendLayout();
         this._tableLayoutPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // _classTreeView
         // 
         this._classTreeView.CheckBoxes = true;
         this._tableLayoutPanel.SetColumnSpan(this._classTreeView, 2);
         this._classTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
         this._classTreeView.Location = new System.Drawing.Point(13, 35);
         this._classTreeView.Name = "_classTreeView";
         this._classTreeView.Size = new System.Drawing.Size(342, 324);
         this._classTreeView.TabIndex = 0;
         this._classTreeView.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnClassTreeView_BeforeCheck);
         this._classTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnClassTreeView_AfterCheck);
         this._classTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnClassTreeView_BeforeSelect);
         // 
         // _selectedClassNameLbl
         // 
         this._selectedClassNameLbl.AutoSize = true;
         this._selectedClassNameLbl.Location = new System.Drawing.Point(98, 365);
         this._selectedClassNameLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
         this._selectedClassNameLbl.Name = "_selectedClassNameLbl";
         this._selectedClassNameLbl.Size = new System.Drawing.Size(0, 13);
         this._selectedClassNameLbl.TabIndex = 3;
         // 
         // _selectedClassLbl
         // 
         this._selectedClassLbl.AutoSize = true;
         this._selectedClassLbl.Location = new System.Drawing.Point(13, 365);
         this._selectedClassLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
         this._selectedClassLbl.Name = "_selectedClassLbl";
         this._selectedClassLbl.Size = new System.Drawing.Size(79, 13);
         this._selectedClassLbl.TabIndex = 2;
         this._selectedClassLbl.Text = "Selected class:";
         // 
         // _classTypeTableLayoutPanel
         // 
         this._classTypeTableLayoutPanel.AutoSize = true;
         this._classTypeTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this._classTypeTableLayoutPanel.ColumnCount = 3;
         this._tableLayoutPanel.SetColumnSpan(this._classTypeTableLayoutPanel, 2);
         this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 228F));
         this._classTypeTableLayoutPanel.Controls.Add(this._classTreeViewLabel, 1, 0);
         this._classTypeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._classTypeTableLayoutPanel.Location = new System.Drawing.Point(13, 13);
         this._classTypeTableLayoutPanel.Name = "_classTypeTableLayoutPanel";
         this._classTypeTableLayoutPanel.RowCount = 1;
         this._classTypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._classTypeTableLayoutPanel.Size = new System.Drawing.Size(342, 16);
         this._classTypeTableLayoutPanel.TabIndex = 4;
         // 
         // _classTreeViewLabel
         // 
         this._classTreeViewLabel.AutoSize = true;
         this._classTreeViewLabel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._classTreeViewLabel.Location = new System.Drawing.Point(3, 0);
         this._classTreeViewLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
         this._classTreeViewLabel.Name = "_classTreeViewLabel";
         this._classTreeViewLabel.Size = new System.Drawing.Size(108, 13);
         this._classTreeViewLabel.TabIndex = 2;
         this._classTreeViewLabel.Text = "P&&ID Classes:";
         // 
         // _tableLayoutPanel
         // 
         this._tableLayoutPanel.ColumnCount = 2;
         this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._tableLayoutPanel.Controls.Add(this._classTreeView, 0, 1);
         this._tableLayoutPanel.Controls.Add(this._selectedClassNameLbl, 1, 2);
         this._tableLayoutPanel.Controls.Add(this._selectedClassLbl, 0, 2);
         this._tableLayoutPanel.Controls.Add(this._classTypeTableLayoutPanel, 0, 0);
         this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
         this._tableLayoutPanel.Name = "_tableLayoutPanel";
         this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
         this._tableLayoutPanel.RowCount = 3;
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
         this._tableLayoutPanel.Size = new System.Drawing.Size(368, 402);
         this._tableLayoutPanel.TabIndex = 5;
         // 
         // WizardPage03_Class
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this._tableLayoutPanel);
         this.Name = "ClassWizardPage";
         this.Size = new System.Drawing.Size(368, 402);
         this._classTypeTableLayoutPanel.ResumeLayout(false);
         this._classTypeTableLayoutPanel.PerformLayout();
         this._tableLayoutPanel.ResumeLayout(false);
         this._tableLayoutPanel.PerformLayout();
         this.ResumeLayout(false);

      }
      #endregion

   }
}
