/*
 * Shows the 3D class hierarchy of the project's piping database as a lazily filled tree and stores
 * the chosen class name in the non-spec-driven link config. On entering the page, the top-level
 * classes are loaded, the tree is expanded down to the configured class, and the label shows that
 * class's display name. Child nodes are only created when a node is explored. A user selection is
 * accepted only for the Equipment and Nozzle classes, and `_loading` keeps the programmatic
 * selection made while the page loads from counting as a user choice.
 */
using System;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
   internal partial class WizardPage03_P3DClass : LinkConfigWizardPage
   {
      /// <summary>
      /// While true, the AfterSelect handler ignores selection changes made by the code itself
      /// during page entry.
      /// </summary>
      private bool _loading = false;

      private static ILog Log => LogHelper.Log();

      public WizardPage03_P3DClass(LinkConfigWizard wizard) : base(wizard)
      {
         // Removing before adding leaves this instance with a single subscription to the
         // language-change event.
         PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
         PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
         InitializeComponent();
         Localize();
      }

      /// <summary>
      /// The page counts as complete as soon as any class name has been stored, not only a
      /// supported one.
      /// </summary>
      public override bool IsCompleted => NonSpecDrivenConfig != null && !string.IsNullOrEmpty(NonSpecDrivenConfig.P3DClassName);
      public override string PageName => PlantToolsResources.ClassPage_Title;
      public override string PageDescription => PlantToolsResources.ClassPage_Description;
      public override string PageTitle => $"{Wizard.WizardName} ({PlantToolsResources.NonSpecDriven})";

      public override void OnEnterWizardPage()
      {
         try
         {
            Refresh();
            // The finally block clears this flag again, including on the early return when no
            // project is loaded.
            _loading = true;
            if (Wizard.Project == null)
            {
               return;
            }

            PopulateClassTree();
            UpdateClassesTreeView();
            UpdateSelectedClassLabel();
         }
         finally
         {
            _loading = false;
         }
      }


      public override bool OnLeaveWizardPage()
      {
         return true;
      }


      private void Localize()
      {
         _selectedClassLbl.Text = PlantToolsResources.ClassPage_SelectedClass;
      }

      /// <summary>
      /// Loads the root's direct subclasses and explores each one, so the tree starts two levels
      /// deep. Deeper levels appear only through `ExploreNode` calls.
      /// </summary>
      private void PopulateClassTree()
      {
         if (Wizard.Project == null)
         {
            return;
         }

         if (Wizard.Project.PipingProjectPart == null)
         {
            return;
         }

         _classTreeView.Nodes.Clear();
         var root = Wizard.Project.PipingProjectPart.Database.GetRootClassDefinition();
         if (root != null)
         {
            foreach (var child in root.GetDerivedClasses())
            {
               var node = CreateClassTreeNode(child);
               _classTreeView.Nodes.Add(node);
               ExploreNode(node);
            }
         }
      }

      private void OnCurrentLanguageChanged(object? sender, EventArgs e)
      {
         Localize();
      }

      private void UpdateSelectedClassLabel()
      {
         // The label is cleared first, so it stays empty when the stored name matches no class
         // definition.
         _selectedClassNameLbl.Text = null;
         if (Wizard.Project == null || Wizard.Project.PipingProjectPart == null)
         {
            return;
         }

         var className = Wizard.Project.PipingProjectPart.Database.GetClassDefinition(NonSpecDrivenConfig.P3DClassName);
         if (className != null)
         {
            _selectedClassNameLbl.Text = className.LocalizedDisplayName;
         }
      }

      private void UpdateClassesTreeView()
      {
         if (string.IsNullOrEmpty(NonSpecDrivenConfig.P3DClassName))
         {
            return;
         }

         // `ExpandAll` expands only nodes that have already been created. `FindNode` loads deeper
         // levels while it searches.
         _classTreeView.ExpandAll();
         var node = FindNode(_classTreeView.Nodes, NonSpecDrivenConfig.P3DClassName);
         if (node != null)
         {
            // Setting the node raises AfterSelect, which `_loading` suppresses, so the stored
            // config is not rewritten here.
            _classTreeView.SelectedNode = node;
            _classTreeView.SelectedNode.Checked = true;
         }
      }



      /// <summary>
      /// Checks every node at one level by `IClassDefinition.Name` before going deeper. It then
      /// explores each node and recurses into its children, so the search loads the tree only as
      /// far as needed. It returns null when nothing matches.
      /// </summary>
      private static TreeNode? FindNode(TreeNodeCollection nodes, string className)
      {
         foreach (TreeNode nd in nodes)
         {
            if (nd.Tag is IClassDefinition tag)
            {
               if (tag.Name == className)
               {
                  return nd;
               }
            }
         }
         foreach (TreeNode nd in nodes)
         {
            ExploreNode(nd);
            var n = FindNode(nd.Nodes, className);
            if (n != null)
            {
               return n;
            }
         }
         return null;
      }

      private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
      {
         var n = new TreeNode(clsDef.LocalizedDisplayName)
         {
            Tag = clsDef,
         };
         return n;
      }
      private static void ExploreNode(TreeNode node)
      {
         // A node that already has children counts as explored. This keeps repeated calls from
         // adding duplicate child nodes.
         if (node.Nodes.Count > 0)
         {
            return;
         }
         if (node.Tag is IClassDefinition clsDef)
         {
            foreach (var child in clsDef.GetDerivedClasses())
            {
               node.Nodes.Add(CreateClassTreeNode(child));
            }
         }
      }

      private void OnClassTreeView_AfterSelect(object? sender, TreeViewEventArgs e)
      {
         if (_loading)
         {
            return;
         }

         var clsDef = e.Node.Tag as IClassDefinition;
         if (clsDef != null)
         {
            // Only these two class names are stored. For example, selecting the node tagged
            // "Nozzle" sets `P3DClassName` to "Nozzle" and shows its localized name in the label.
            // Any other class leaves the previous value in place.
            if(clsDef.Name.Equals("Equipment") || clsDef.Name.Equals("Nozzle"))
            {
               NonSpecDrivenConfig.P3DClassName = clsDef.Name;
               UpdateSelectedClassLabel();

            }
            else
            {
               var msg1 = PlantToolsResources.Msg_OnlyEquipmentAndNozzleConfigSupported_MainInstruction;
               var line0 = PlantToolsResources.Msg_OnlyEquipmentAndNozzleConfigSupported_Content0_Line0;
               var line1 = PlantToolsResources.Msg_OnlyEquipmentAndNozzleConfigSupported_Content0_Line0;
               var msg = string.Join(Environment.NewLine, [line0, line1]);
               var content = string.Join("|", [msg]);
               GenericDialog.ShowInfo(822, msg1, content);

            }

            // This is raised for accepted and rejected selections alike, so the wizard re-checks
            // `IsCompleted` either way.
            RaiseCompletedStatusChangedEvent();
         }
      }
   }
}
