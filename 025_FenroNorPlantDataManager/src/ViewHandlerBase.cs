/*
 * Abstract base for the view handlers. It keeps the project part manager and view type given at
 * construction and declares the naming, control type, tree-root and refresh members each handler
 * implements.
 */
using System;
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor.ACP;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantDataManager
{
    internal abstract class ViewHandlerBase : IDisposable
    {
        protected readonly ProjectPartManager PrjPartMng;

        internal DataViewType ViewType { get; }

        internal abstract DataViewControlType ControlType { get; }

        internal abstract string Name { get; }

        //Note that this is implemented in part with a Resources file which is dependant on the user's culture.
        internal abstract string DisplayName { get; }

        internal abstract TreeListNode GetTreeRoot(bool refreshRoot, TreeList treeList);

        internal abstract void Refresh();

        protected ViewHandlerBase(ProjectPartManager projectPartManager, DataViewType dataViewType)
        {
            PrjPartMng = projectPartManager;
            ViewType = dataViewType;
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Returns the localized display name, so a handler shown in a list appears under it rather
        /// than under Name.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        internal INPOUtils NPOxUtils
        {
            get { return PrjPartMng.NPOxUtils; }
        }
    }
}
