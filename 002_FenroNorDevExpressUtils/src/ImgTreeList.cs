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
    public class ImgTreeList : TreeList
    {
        public ImgTreeList()
        {
            // Drops the expand/collapse items from the context menu.
            OptionsMenu.ShowExpandCollapseItems = false;
        }

        /// <summary>
        /// Uses view info that reserves no space for absent images.
        /// </summary>
        protected override TreeListViewInfo CreateViewInfo()
        {
            return new ImgTreeListViewInfo(this);
        }
    }
}
