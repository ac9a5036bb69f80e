/*
 * Copies a node's current check state back into its bound collaboration record, writing both the
 * Checked flag and a three-valued CheckedState.
 */
using FenroNor.PlantToolLogger;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using log4net;

namespace FenroNor.PlantProjectCollaboration
{
    public class SetBoundFieldTreeListOperation : TreeListOperation
    {
        /// <summary>The logger for this class</summary>
        private static ILog Log => LogHelper.Log();

        public override void Execute(TreeListNode node)
        {
            var data = (CollaborationDataNodeBase) node.TreeList.GetDataRecordByNode(node);
            data.Checked = node.Checked;
            // Unchecked stays false, Indeterminate maps to null and Checked maps to true, so the
            // record can tell partial selection from full selection.
            bool? checkState = false;
            if (node.CheckState == System.Windows.Forms.CheckState.Indeterminate)
                checkState = null;
            else if (node.CheckState == System.Windows.Forms.CheckState.Checked) checkState = true;

            data.CheckedState = checkState;
        }
    }
}
