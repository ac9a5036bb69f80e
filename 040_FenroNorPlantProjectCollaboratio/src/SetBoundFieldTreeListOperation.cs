/*
 * Copies a tree node's displayed check state back into its bound data record, writing both the
 * plain Checked flag and a three-way nullable state.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using log4net;

namespace FenroNor.PlantProjectCollaboration
{
    public class SetBoundFieldTreeListOperation : TreeListOperation
    {
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        public override void Execute(TreeListNode node)
        {
            var nodeData = (CollaborationDataNodeBase)node.TreeList.GetDataRecordByNode(node);
            nodeData.Checked = node.Checked;
            // Unchecked stays false, Indeterminate becomes null, Checked becomes true.
            bool? value = false;
            if (node.CheckState == CheckState.Indeterminate)
            {
                value = null;
            }
            else if (node.CheckState == CheckState.Checked)
            {
                value = true;
            }

            nodeData.CheckedState = value;
        }
    }
}
