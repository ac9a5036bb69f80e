using System.Collections.Generic;
using FenroNor.AcPlant.DataViews;
using FenroNor.AcPlant;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManager.Reports
{
    /// <summary>
    /// Node view for a single report, or the root "PR Reports" node when no report is set.
    /// </summary>
    class PlantReporterNodeView : NodeView
    {        
        private readonly PlantReporterDataView.ReportInfo _reportInfo;

        private static log4net.ILog Log {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        internal PlantReporterNodeView(HierarchicalDataView parentDataView, PlantReporterNodeView baseView, PelberaDataTable pelberaDataTable, PlantReporterDataView.ReportInfo reportProjectItem)
            : base(parentDataView, baseView, pelberaDataTable)
        {
            _reportInfo = reportProjectItem;
        }

        #region NodeView Interface

        public override string Name
        {
            get
            {
                if (_reportInfo != null)
                {
                    return _reportInfo.Name;
                }
                // With no report set, the parentless node is the root "PR Reports" node. Any other
                // node without a report has an empty name.
                if (ParentNode == null)
                {
                    return "PR Reports";
                }

                return string.Empty;
            }
        }

        public override string DisplayName
        {
            get
            {
                if (_reportInfo != null)
                {
                    return _reportInfo.Name;
                }
                if (ParentNode == null)
                {
                    return "PR Reports";
                }

                return string.Empty;
            }
        }

        public override bool HasHierarchicalData
        {
            // Report nodes are always leaves, because all report nodes hang directly under the
            // parent data view.
            get
            {
                // False because we can't have children nodes. Children nodes should only be in the parent DataView.
                // For example: NodeViews with HasHierarchicalData of true are "container" nodes (something with children).
                return false;
            }
        }

        /// <summary>
        /// Get the PlantObjectId's of the visible data rows.
        /// </summary>
        /// <returns></returns>
        public override List<PlantObjectId> GetRowIds()
        {
            // A report node exposes no plant object rows, so this list is always empty.
            return new List<PlantObjectId>();
        }

        internal PlantReporterDataView.ReportInfo ReportInfo
        {
            get { return _reportInfo; }
        }

        #endregion //NodeView Interface
    }
}
