/*
 * Shows the objects of an area's drawings along the class tree: both constructors pass the drawing
 * ids to ClassTreeDataView as its selected drawings, and the shorter one passes no object-id
 * filter.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;

namespace FenroNor.AcPlant.DataViews
{
    /// <summary>
    /// The objects of the drawings of an area along the class tree (see <see cref="ClassTreeDataView"/>).
    /// </summary>
    public class AreaDataView : ClassTreeDataView
    {
        public AreaDataView(StringCollection drawingIds, IDatabase_ database, bool readOnlyMode, DataViewObjectType dataViewObjectTypeFlag, INPOUtils npoxUtils)
            : this(drawingIds, database, readOnlyMode, null, dataViewObjectTypeFlag, npoxUtils)
        {
        }

        /// <summary>
        /// The base takes the same values in a different order, with the drawing ids placed after
        /// readOnlyMode.
        /// </summary>
        public AreaDataView(StringCollection drawingIds, IDatabase_ database, bool readOnlyMode, List<PlantObjectId> filteredObjectIds, DataViewObjectType dataViewObjectTypeFlag, INPOUtils npoxUtils)
            : base(database, readOnlyMode, drawingIds, filteredObjectIds, dataViewObjectTypeFlag, npoxUtils)
        {
        }
    }
}
