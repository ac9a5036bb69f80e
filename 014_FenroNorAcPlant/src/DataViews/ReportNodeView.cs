namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// A node of a <see cref="ProjectReportsDataView"/>: the root ("Project Reports") or one report.
    /// </summary>
    public class ReportNodeView : NodeView
    {
        public ReportNodeView(ProjectReportsDataView parentDataView, NodeView parentNode, ProjectReportsDataView.ReportInfo reportInfo)
            : base(parentDataView, parentNode, null)
        {
            ReportInfo = reportInfo;
        }

        /// <summary>The report of the node; null at the root.</summary>
        public ProjectReportsDataView.ReportInfo ReportInfo { get; }

        public override string Name => ReportInfo?.Name ?? "Project Reports";

        public override string DisplayName => Name;

        public override bool HasHierarchicalData => ReportInfo == null;
    }
}
