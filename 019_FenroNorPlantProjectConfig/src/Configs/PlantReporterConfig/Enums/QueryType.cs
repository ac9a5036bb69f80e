using FenroNor.PlantToolResources.Resources;
using System.ComponentModel;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums
{
    /// <summary>
    /// Determines object e.g. equipment, piping class and drawings.
    /// </summary>
    [TypeConverter(typeof(QueryTypeConverter))]
    public enum QueryType
    {
        Revisions,
        Piping3DParts,
        Piping3DConnections,
        ConduitRuns,
        Equipment,
        Buildings,
        Structures,
        StructuralMembers,
        PipingClass,
        SpecialPiping,
        AcConstructPiping,
        Drawing,
        Isometric,
        CuttingSheet,
        ConduitSheet,
        SupportParts,
        ConstructionDrawate,
        History,
        PIDClasses,
        Drawings,
        Plant3DClasses,
        PidInstrument,
        PipingInstrument,
        Plant,
        Steelwork,
        AreaCentric,
        PPCentric,
    }

    /// <summary>
    /// Extension helpers for <see cref="QueryType"/>.
    /// </summary>
    public static class QueryTypeExtensions
    {
        /// <summary>
        /// Returns true when this query type is a table source.
        /// </summary>
        public static bool IsTableSource(this QueryType queryType)
        {
            // Only Revisions counts as a table source.
            return queryType == QueryType.Revisions;
        }
    }
}
