/*
 * Tree list view info that clears image bounds for rows showing no image. Each override keeps the
 * base calculation, then sets the bounds to Rectangle.Empty where the row's image index is -1.
 */
namespace FenroNor.DevExpressUtils
{
    #region Using
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.ViewInfo;
    #endregion

    /// <summary>
    /// Implement a TreeList with images in selected state.
    /// <see cref="DevExpress.XtraTreeList.TreeList"/>
    /// </summary>
    public class ImgTreeListViewInfo : TreeListViewInfo
    {

        public ImgTreeListViewInfo(TreeList treeList) : base(treeList) { }

        #region Base

        protected override void CalcSelectImageBounds(RowInfo rInfo, System.Drawing.Rectangle indentBounds)
        {
            base.CalcSelectImageBounds(rInfo, indentBounds);

            // An index of -1 means the row has no select image, so its computed bounds are
            // replaced with Rectangle.Empty.
            if (-1 == rInfo.SelectImageIndex)
            {
                rInfo.SelectImageBounds = System.Drawing.Rectangle.Empty;
            }
        }

        protected override void CalcStateImageBounds(RowInfo rInfo, System.Drawing.Rectangle indentBounds)
        {
            base.CalcStateImageBounds(rInfo, indentBounds);

            // The state image bounds are cleared only when RC.SelectImageSize is not empty and the
            // row's StateImageIndex is -1; otherwise the base result stands.
            if (System.Drawing.Size.Empty != RC.SelectImageSize && -1 == rInfo.StateImageIndex)
            {
                rInfo.StateImageBounds = System.Drawing.Rectangle.Empty;
            }
        }

        #endregion

    }



}
