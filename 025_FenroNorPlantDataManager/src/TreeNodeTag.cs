/*
 * Carries what each tree node needs: its NodeView, the data view that ViewHandler.GetData creates
 * lazily and reuses, and the node's last sort settings.
 */
using FenroNor.AcPlant.DataViews;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon.Sort;

namespace FenroNor.PlantDataManager
{
    internal class TreeNodeTag
    {
        public TreeNodeTag(NodeView nodeView, PelberaDataView dataView = null)
        {
            NodeView = nodeView;
            DataView = dataView;
        }

        public PelberaDataView DataView { get; set; }

        public NodeView NodeView { get; private set; }

        public SortInfo SortInfo { get; set; }
    }
}
