/*
 * A class tree view limited to the drawings whose ids it is given, optionally filtered to certain
 * objects, which sets the same row-merging options that ProjectDataView sets.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// The objects of the selected drawings along the class tree (see <see cref="ClassTreeDataView"/>).
    /// </summary>
    public class DrawingDataView : ClassTreeDataView
    {
        /// <summary>
        /// Passes null for filteredObjectIds, so this view gets no object filter.
        /// </summary>
        public DrawingDataView(IDatabase_ database, bool readOnlyMode, StringCollection drawingIds, DataViewObjectType dataViewObjectTypeFlag,
            bool groupPipeLineGroups, string drawingNumberDelimiter, bool groupSymbols, string symbolDrawingNumberDelimiter, INPOUtils npoxUtils)
            : this(database, readOnlyMode, drawingIds, null, dataViewObjectTypeFlag, groupPipeLineGroups, drawingNumberDelimiter, groupSymbols, symbolDrawingNumberDelimiter, npoxUtils)
        {
        }

        /// <summary>
        /// The drawing ids go on to the base, where ProjectDataView passes null.
        /// </summary>
        public DrawingDataView(IDatabase_ database, bool readOnlyMode, StringCollection drawingIds, List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectTypeFlag,
            bool groupPipeLineGroups, string drawingNumberDelimiter, bool groupSymbols, string symbolDrawingNumberDelimiter, INPOUtils npoxUtils)
            : base(database, readOnlyMode, drawingIds, filteredObjectIds, dataViewObjectTypeFlag, npoxUtils)
        {
            // Line group rows and symbol rows are each merged or not on their own flag, each with
            // its own delimiter for the drawing values it joins.
            MergeLineGroupRows = groupPipeLineGroups;
            LineGroupDrawingNumberDelimiter = drawingNumberDelimiter;
            MergeSymbolRows = groupSymbols;
            SymbolRowsDrawingNumberDelimiter = symbolDrawingNumberDelimiter;
        }
    }
}
