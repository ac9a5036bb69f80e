/*
 * Orders tree nodes for sorting. Objects that are not TreeNodes come first, then nodes whose Tag
 * is a PnPProjectItem of the default item type, and the remaining ties are broken by
 * string.Compare on the node text.
 */
using System.Collections;
using System.Windows.Forms;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PluginUtils
{
    public class ProjectItemTreeNodeComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            TreeNode tx = x as TreeNode;
            TreeNode ty = y as TreeNode;
            if (tx == null && ty == null)
            {
                return 0;
            }

            if (tx == null)
            {
                return -1;
            }

            if (ty == null)
            {
                return 1;
            }

            // The item-type rule applies only when both tags are non-null. A tag that is not a
            // PnPProjectItem counts as not being of the default type.
            if ((tx.Tag != null) && (ty.Tag != null))
            {
                PnPProjectItem l = tx.Tag as PnPProjectItem;
                PnPProjectItem compareTo = ty.Tag as PnPProjectItem;
                bool isWorkItemX = l != null && (l.ItemType == default(PnPProjectItemType));
                bool isWorkItemY = compareTo != null && (compareTo.ItemType == default(PnPProjectItemType));
                if (isWorkItemX && !isWorkItemY)
                {
                    return -1;
                }

                if (!isWorkItemX & isWorkItemY)
                {
                    return 1;
                }
            }

            return string.Compare(tx.Text, ty.Text);
        }
    }
}
