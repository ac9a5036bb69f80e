using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolsAllModule;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// One node of the Project Setup settings tree: its place in the tree, its texts, and the
    /// change/error/apply/reset hooks that each kind of settings page overrides.
    /// </summary>
    public class DataNodeTree
    {
        /// <summary>
        /// The kinds of nodes the setup tree holds; the dialog picks the page shown for a node by it.
        /// </summary>
        public enum NodeType
        {
            Root,
            General,
            ProjectProperties,
            DrawingProperties,
            PlantTools,
            PlantToolsGeneral,
            PlantExpressTools,
            BoltCalculation,
            BoltCalculationSetup,
            BoltCalculationLength,
            BoltCalculationParts,
            OffPageConnectors,
            OffPageConnectorsGeneral,
            OffPageConnectorsMappings,
            ChangeLogSetup,
            SymbolInsertionRules,
            VersionRevision,
            VersionRevisionGeneral,
            VersionRevisionFields,
            VersionRevisionTable,
            Queries
        }

        private DataNodeTree _parentNode;
        private readonly List<DataNodeTree> _children = new List<DataNodeTree>();

        public NodeType TypeOfNode { get; set; }

        public Guid UniqueId { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string HelpSource { get; set; }

        /// <summary>Tooltip of the tree node (why it is disabled); null for none.</summary>
        public string ToolTip { get; set; }

        public string CategoryTableName { get; set; }

        public Project CurrentProject { get; set; }

        public ModuleKey CurrentModuleKey { get; set; }

        /// <summary>Index of the item last selected on this node's page, restored when it is shown again.</summary>
        public int LastSelectedChildItem { get; set; }

        /// <summary>Setting the parent registers the node among the parent's children.</summary>
        public DataNodeTree ParentNode
        {
            get { return _parentNode; }
            set
            {
                _parentNode?._children.Remove(this);
                _parentNode = value;
                if (value != null && !value._children.Contains(this))
                {
                    value._children.Add(this);
                }
            }
        }

        public List<DataNodeTree> Children => _children;

        public bool HasChildren => _children.Count > 0;

        public bool HasErrors => ContainsErrors();

        public bool HasChanges => IsChanged();

        /// <summary>A node without settings of its own has changes when one of its children has.</summary>
        public virtual bool IsChanged()
        {
            foreach (DataNodeTree child in _children)
            {
                if (child.IsChanged())
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool ContainsErrors()
        {
            foreach (DataNodeTree child in _children)
            {
                if (child.ContainsErrors())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Writes the node's pending changes; returns true when something was saved.</summary>
        public virtual bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            return false;
        }

        public virtual void ResetChanges()
        {
        }

        public virtual bool GetIsEnabled()
        {
            return true;
        }

        public virtual void SetIsEnabled(bool value)
        {
        }

        public override string ToString()
        {
            return DisplayName ?? Name;
        }
    }
}
