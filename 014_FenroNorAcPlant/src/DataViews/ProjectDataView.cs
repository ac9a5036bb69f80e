using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// The objects of the whole project part along its class tree (see <see cref="ClassTreeDataView"/>).
    /// </summary>
    public class ProjectDataView : ClassTreeDataView
    {
        public ProjectDataView(IDatabase_ database, bool readOnlyMode, DataViewObjectType dataViewObjectTypeFlag,
            bool groupPipeLineGroups, string drawingNumberDelimiter, bool groupSymbols, string symbolDrawingNumberDelimiter, INPOUtils npoxUtils)
            : this(database, readOnlyMode, null, dataViewObjectTypeFlag, groupPipeLineGroups, drawingNumberDelimiter, groupSymbols, symbolDrawingNumberDelimiter, npoxUtils)
        {
        }

        public ProjectDataView(IDatabase_ database, bool readOnlyMode, List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectTypeFlag,
            bool groupPipeLineGroups, string drawingNumberDelimiter, bool groupSymbols, string symbolDrawingNumberDelimiter, INPOUtils npoxUtils)
            : base(database, readOnlyMode, null, filteredObjectIds, dataViewObjectTypeFlag, npoxUtils)
        {
            MergeLineGroupRows = groupPipeLineGroups;
            LineGroupDrawingNumberDelimiter = drawingNumberDelimiter;
            MergeSymbolRows = groupSymbols;
            SymbolRowsDrawingNumberDelimiter = symbolDrawingNumberDelimiter;
        }

        /// <summary>
        /// Whether the tables get a drawing number column of their own; the class tree tables carry
        /// the drawing columns of their query only, which is what the data manager asks for (false).
        /// </summary>
        public bool AddDrawingNumberColumnFlag { get; set; }
    }
}
