using System.Collections.Specialized;
using Autodesk.ProcessPower.DataObjects;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>What the data views share: how drawings are joined to objects and how merged drawing values are separated.</summary>
    public static class DataView
    {
        /// <summary>Separates the drawing numbers (and other drawing values) of an object that stands in several drawings.</summary>
        public const string DrawingNumberDelimiter = "; ";

        /// <summary>The pipe line groups (<paramref name="lineGroups"/>, or all) joined through their data links with their drawings.</summary>
        public static PnPQuerySpecification PipeLineGroupJoinWithDrawings(PnPTableQuerySpecification lineGroups) =>
            JoinWithDrawings(lineGroups ?? new PnPTableQuerySpecification(PnP3dDatabase.PipeLineGroup));

        /// <summary>The signal line groups (<paramref name="lineGroups"/>, or all) joined through their data links with their drawings.</summary>
        public static PnPQuerySpecification SignalLineGroupJoinWithDrawings(PnPTableQuerySpecification lineGroups) =>
            JoinWithDrawings(lineGroups ?? new PnPTableQuerySpecification(PnP3dDatabase.SignalLineGroup));

        private static PnPQuerySpecification JoinWithDrawings(PnPTableQuerySpecification objects)
        {
            var linksWithDrawings = new PnPEqualJoinQuerySpecification
            {
                LeftQuerySpecification = new PnPTableQuerySpecification(PnP3dDatabase.PnPDataLinks),
                RightQuerySpecification = new PnPTableQuerySpecification(PnP3dDatabase.PnPDrawings),
                LeftJoinColumns = new StringCollection { "DwgId" },
                RightJoinColumns = new StringCollection { PnPDatabase.PnPID },
                JoinOperation = JoinType.Left
            };
            return new PnPEqualJoinQuerySpecification
            {
                LeftQuerySpecification = objects,
                RightQuerySpecification = linksWithDrawings,
                LeftJoinColumns = new StringCollection { PnPDatabase.PnPID },
                RightJoinColumns = new StringCollection { "RowId" },
                JoinOperation = JoinType.Left
            };
        }
    }
}
