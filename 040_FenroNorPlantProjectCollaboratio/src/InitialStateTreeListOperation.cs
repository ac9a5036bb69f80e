using System;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using log4net;
using System.Windows.Forms;

namespace FenroNor.PlantProjectCollaboration
{
    public class InitialStateTreeListOperation : TreeListOperation
    {
        private readonly bool _downloadRequired;
        private readonly bool _isSwitched;
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        public InitialStateTreeListOperation(bool downloadRequired, bool isSwitched = false)
        {
            _downloadRequired = downloadRequired;
            _isSwitched = isSwitched;
        }

        /// <summary>
        /// Runs once per node. It ticks nodes whose data is checked and checkable, with their
        /// subtree, and marks unticked parents Indeterminate; other nodes keep their state unless
        /// such a walk reaches them.
        /// </summary>
        public override void Execute(TreeListNode node)
        {
            try
            {
                var nodeData = (CollaborationDataNodeBase)node.TreeList.GetDataRecordByNode(node);
                if (nodeData != null)
                {
                    var checkable = nodeData.CanGetCheckedMode();
                    var gotchecked = nodeData.Checked;
                    // Both the data's checked flag and its checkable mode must be true; either one
                    // false leaves the node untouched.
                    if (gotchecked & checkable)
                    {
                        node.CheckState = CheckState.Checked;
                        UpdateChildren(node);
                        // Children are ticked before the parent walk. Each step of that walk reads
                        // the state of the parent of the node it is given.
                        UpdateParent(node);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void UpdateParent(TreeListNode node)
        {
            try
            {
                var nodeData = (CollaborationDataNodeBase)node.TreeList.GetDataRecordByNode(node);
                if (nodeData != null)
                {
                    var checkable = nodeData.CanGetCheckedMode();
                    var gotchecked = nodeData.Checked;
                    // Climbs only while the node is checked and checkable in data and its parent is
                    // not shown as Checked. Each parent it reaches becomes Indeterminate, and the
                    // climb stops at the root.
                    if (node.ParentNode != null & gotchecked & checkable && node.ParentNode.CheckState != CheckState.Checked)
                    {
                        node.ParentNode.CheckState = CheckState.Indeterminate;
                        UpdateParent(node.ParentNode);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void UpdateChildren(TreeListNode node)
        {
            try
            {
                var nodeData = (CollaborationDataNodeBase)node.TreeList.GetDataRecordByNode(node);
                if (nodeData != null)
                {
                    var checkable = nodeData.CanGetCheckedMode();
                    var gotchecked = nodeData.Checked;
                    // Recursion ends at leaves, or at a child whose own data is unchecked or not
                    // checkable. Children of such a node keep their state.
                    if (node.HasChildren & gotchecked & checkable)
                    {
                        foreach (TreeListNode childNode in node.Nodes)
                        {
                            childNode.CheckState = CheckState.Checked;
                            UpdateChildren(childNode);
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
    }
}
