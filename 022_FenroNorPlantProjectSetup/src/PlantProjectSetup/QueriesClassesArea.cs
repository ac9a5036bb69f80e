/*
 * Shows the class hierarchy of the database chosen by the query's Mode as a checkable tree;
 * checking a class adds it to the query and unchecking removes its entry. ModelChanged is raised
 * after each check change made by the user, and SelectedClassChanged on each selection and after
 * each rebind, so the other areas can reload. Initialize must supply the context before BindQuery,
 * or the tree stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// The classes area of the Data View setup: the class tree of the query's project part, the
    /// checked classes being the classes of the query. The selected class is the one the filter,
    /// properties and link areas show.
    /// </summary>
    internal sealed class QueriesClassesArea : XtraUserControl
    {
        private readonly TreeView _tree;
        private QueriesProjectContext _context;
        private ProjectQuery _query;
        /// <summary>
        /// Set during BindQuery so check states set while building are not taken as user edits.
        /// </summary>
        private bool _updating;

        private static log4net.ILog Log => LogHelper.Log();

        public event EventHandler ModelChanged;

        public event EventHandler SelectedClassChanged;

        public QueriesClassesArea()
        {
            _tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, HideSelection = false };
            _tree.AfterCheck += OnTree_AfterCheck;
            _tree.AfterSelect += (s, e) => SelectedClassChanged?.Invoke(this, EventArgs.Empty);
            Controls.Add(_tree);
        }

        /// <summary>The class of the selected tree node, or null.</summary>
        public IClassDefinition SelectedClass =>
            _query == null || _context == null || _tree.SelectedNode == null
                ? null
                : _context.GetClassDefinition(_query.Mode, _tree.SelectedNode.Name);

        public void Initialize(QueriesProjectContext context)
        {
            _context = context;
        }

        /// <summary>Shows the class tree of the query's part with the query's classes checked.</summary>
        public void BindQuery(ProjectQuery query)
        {
            _query = query;
            _updating = true;
            _tree.BeginUpdate();
            try
            {
                _tree.Nodes.Clear();
                // A null query or a missing context gives an empty tree.
                IDatabase_ database = query == null ? null : _context?.GetDatabase(query.Mode);
                IClassDefinition root = database?.GetRootClassDefinition();
                if (root != null)
                {
                    _tree.Nodes.Add(CreateNode(root));
                    _tree.Nodes[0].Expand();
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. The root is added only after its whole subtree is
                // built, so a failure leaves the tree empty.
                Log.Error(ex.Message, ex);
            }
            finally
            {
                _tree.EndUpdate();
                _updating = false;
            }
            // Raised even when no node is selected, so listeners clear their view for the new
            // query; after Clear, SelectedClass is null.
            SelectedClassChanged?.Invoke(this, EventArgs.Empty);
        }

        private TreeNode CreateNode(IClassDefinition classDefinition)
        {
            // Classes without a localized name show their internal name.
            var node = new TreeNode(classDefinition.LocalizedDisplayName ?? classDefinition.Name)
            {
                Name = classDefinition.Name,
                Checked = _query.ContainsClass(classDefinition.Name)
            };
            // Children are sorted by name with current-culture, case-insensitive comparison.
            foreach (IClassDefinition derived in classDefinition.GetDerivedClasses().OrderBy(c => c.Name, StringComparer.CurrentCultureIgnoreCase))
            {
                node.Nodes.Add(CreateNode(derived));
            }
            if (node.Checked)
            {
                for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent)
                {
                    parent.Expand();
                }
            }
            return node;
        }

        private void OnTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_updating || _query == null || e.Node == null)
            {
                return;
            }

            string className = e.Node.Name;
            if (e.Node.Checked)
            {
                _query.GetOrCreateClass(className);
            }
            else
            {
                // Removing the entry also drops whatever filter it held, because the filter area
                // keeps the filter in this entry.
                ProjectQueryClass entry = _query.GetClass(className);
                if (entry != null)
                {
                    _query.Classes.Remove(entry);
                }
            }
            // Selecting the node just checked makes the filter and other areas show that class;
            // checking a child does not change its parent's check state.
            _tree.SelectedNode = e.Node;
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
