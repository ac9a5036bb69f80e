/*
 * Tree list view info that removes the space reserved for select and state images in rows that
 * have no such image.
 */
using System.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Data;
using DevExpress.XtraTreeList.ViewInfo;

namespace FenroNor.DevExpressUtils
{
    public class TreeListFind_ViewInfo : TreeListViewInfo
    {
        public TreeListFind_ViewInfo(TreeList treeList) : base(treeList) { }

        // If no image, don't show a space
        protected override void CalcSelectImageBounds(RowInfo rInfo, Rectangle indentBounds)
        {
            base.CalcSelectImageBounds(rInfo, indentBounds);

            // An index of -1 means the row has no select image, and empty bounds take no width in
            // the indent.
            if (-1 == rInfo.SelectImageIndex)
            {
                rInfo.SelectImageBounds = Rectangle.Empty;
            }
        }
        // If no image, don't show a space
        protected override void CalcStateImageBounds(RowInfo rInfo, Rectangle indentBounds)
        {
            base.CalcStateImageBounds(rInfo, indentBounds);

            // State image space is cleared only when a select image size is set and the row's
            // state image index is -1.
            if (Size.Empty != RC.SelectImageSize && -1 == rInfo.StateImageIndex)
            {
                rInfo.StateImageBounds = Rectangle.Empty;
            }
        }
    }
}
