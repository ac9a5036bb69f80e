/*
 * Rebuilds a tree list's check marks from its bound collaboration records. Execute ticks a node
 * whose record is Checked and allows checked mode, then pushes that state down through
 * UpdateChildren and up through UpdateParent. Nodes without a record, or whose record is not
 * Checked, are left as they are. Each method logs and rethrows any exception.
 */
using System;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using log4net;

namespace FenroNor.PlantProjectCollaboration
{
    public class InitialStateTreeListOperation : TreeListOperation
    {
        /// <summary>The logger for this class</summary>
        private static ILog Log => LogHelper.Log();

        private readonly bool _downloadRequired;

        private readonly bool _isSwitched;

        public InitialStateTreeListOperation(bool downloadRequired, bool isSwitched = false)
        {
            _downloadRequired = downloadRequired;
            _isSwitched = isSwitched;
        }

        public override void Execute(TreeListNode node)
        {
            try
            {
                // A record of another type makes this cast throw, and the handler below logs it
                // and rethrows.
                var data = (CollaborationDataNodeBase) node.TreeList.GetDataRecordByNode(node);
                if (data != null)
                {
                    var canGetChecked = data.CanGetCheckedMode();
                    if (data.Checked && canGetChecked)
                    {
                        node.CheckState = CheckState.Checked;
                        UpdateChildren(node);
                        UpdateParent(node);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        private void UpdateParent(TreeListNode node)
        {
            try
            {
                var data = (CollaborationDataNodeBase) node.TreeList.GetDataRecordByNode(node);
                if (data != null)
                {
                    var canGetChecked = data.CanGetCheckedMode();
                    var isChecked = data.Checked;

                    // Stops climbing at the root or at a parent that is already fully ticked, so a
                    // Checked parent is never demoted.
                    if (node.ParentNode != null && isChecked && canGetChecked &&
                        node.ParentNode.CheckState != CheckState.Checked)
                    {
                        node.ParentNode.CheckState = CheckState.Indeterminate;
                        // The recursive call re-reads the parent's own record, so climbing also
                        // stops at the first ancestor whose record is not Checked. For example, a
                        // Checked leaf under an unchecked parent turns only that parent
                        // Indeterminate.
                        UpdateParent(node.ParentNode);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void UpdateChildren(TreeListNode node)
        {
            try
            {
                var data = (CollaborationDataNodeBase) node.TreeList.GetDataRecordByNode(node);
                if (data != null)
                {
                    var canGetChecked = data.CanGetCheckedMode();
                    var isChecked = data.Checked;

                    if (node.HasChildren && isChecked && canGetChecked)
                        foreach (TreeListNode each in node.Nodes)
                        {
                            // Each direct child is ticked even if its own record is unchecked. The
                            // recursive call then goes deeper only when that child's record is
                            // Checked and allows checked mode.
                            each.CheckState = CheckState.Checked;
                            UpdateChildren(each);
                        }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }
    }
}
