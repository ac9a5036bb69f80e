/*
 * Carries the outcome of a placing operation: a status plus up to five pairs of row id lists
 * (inserted and changed pipes, elbows, additions, other additions and base objects), catalog and
 * new-object flags, and, for one overload, an insertion point and a zoom length. The constructors
 * chain: each longer overload passes through to the one with one pair fewer and then sets its own
 * pair, so any pair a caller does not supply stays null. All values are fixed once built. RowId
 * gives the first inserted pipe, and ToString prints the status, each list with its count, and the
 * flags.
 */
using FenroNor.PlantToolLogger;

using Autodesk.AutoCAD.Geometry;

using log4net;

using System.Collections.Generic;

namespace FenroNor.PlantSpecDriven
{
    internal class PlacingCompletedEventArgs : System.EventArgs
    {
        #region Private Properties

        private static ILog Log => LogHelper.Log();

        #endregion

        #region Constructor

        /// <summary>
        /// The defaults of true and 1 apply only where a constructor leaves the value unset; every
        /// constructor sets AssignCatalogData, and only the insertion-point overload sets
        /// ZoomLength.
        /// </summary>
        public bool AssignCatalogData { get; } = true;
        public double ZoomLength { get; } = 1;

        public PlacingCompletedEventArgs(PlacingStatus status, bool assignCatalogData, bool isNewObject = false)
        {
            Status = status;
            AssignCatalogData = assignCatalogData;
            IsNewObject = isNewObject;
        }

        /// <summary>
        /// Wraps the single row id in a new one-item list, so RowId returns it.
        /// </summary>
        public PlacingCompletedEventArgs(PlacingStatus status, int rowId, bool assignCatalogData, bool isNewObject = false) : this(status, assignCatalogData, isNewObject)
        {
            InsertedPipes = new() { rowId };
        }
        /// <summary>
        /// The caller's list is stored itself rather than copied, so later changes to it show
        /// through InsertedPipes.
        /// </summary>
        public PlacingCompletedEventArgs(PlacingStatus status, List<int> rowIds, bool assignCatalogData, bool isNewObject = false) : this(status, assignCatalogData, isNewObject)
        {
            InsertedPipes = rowIds;
        }

        public PlacingCompletedEventArgs(PlacingStatus status, List<int> rowIds, List<int> changedRowIds, bool assignCatalogData, bool isNewObject = false) : this(status, rowIds, assignCatalogData, isNewObject)
        {
            ChangedPipes = changedRowIds;
        }
        public PlacingCompletedEventArgs(PlacingStatus status, List<int> rowIds, List<int> changedRowIds, List<int> secondRowIds, List<int> secondChangedRowIds, bool assignCatalogData, bool isNewObject = false) : this(status, rowIds, changedRowIds, assignCatalogData, isNewObject)
        {
            InsertedElbows = secondRowIds;
            ChangedElbows = secondChangedRowIds;
        }

        public PlacingCompletedEventArgs(PlacingStatus status, List<int> rowIds, List<int> changedRowIds, List<int> secondRowIds, List<int> secondChangedRowIds, List<int> thirdRowIds, List<int> thirdChangedRowIds, bool assignCatalogData, bool isNewObject = false) : this(status, rowIds, changedRowIds, secondRowIds, secondChangedRowIds, assignCatalogData, isNewObject)
        {
            InsertedAdditions = thirdRowIds;
            ChangedAdditions = thirdChangedRowIds;
        }

        public PlacingCompletedEventArgs(PlacingStatus status, List<int> rowIds, List<int> changedRowIds, List<int> secondRowIds, List<int> secondChangedRowIds, List<int> thirdRowIds, List<int> thirdChangedRowIds, List<int> fourthRowIds, List<int> fourthChangedRowIds, bool assignCatalogData, bool isNewObject = false) : this(status, rowIds, changedRowIds, secondRowIds, secondChangedRowIds, thirdRowIds, thirdChangedRowIds, assignCatalogData, isNewObject)
        {
            InsertedOtherAdditions = fourthRowIds;
            ChangedOtherAdditions = fourthChangedRowIds;
        }

        public PlacingCompletedEventArgs(PlacingStatus status, List<int> rowIds, List<int> changedRowIds, List<int> secondRowIds, List<int> secondChangedRowIds, List<int> thirdRowIds, List<int> thirdChangedRowIds, List<int> fourthRowIds, List<int> fourthChangedRowIds, List<int> baseObjectRowIds, List<int> baseObjectChangedRowIds, bool assignCatalogData, bool isNewObject = false) : this(status, rowIds, changedRowIds, secondRowIds, secondChangedRowIds, thirdRowIds, thirdChangedRowIds, fourthRowIds, fourthChangedRowIds, assignCatalogData, isNewObject)
        {
            InsertedBaseObjects = baseObjectRowIds;
            ChangedBaseObjects = baseObjectChangedRowIds;
        }

        /// <summary>
        /// Takes all ten lists from the PlacerEvents object in one step, while the status and flags
        /// come from the parameters.
        /// </summary>
        public PlacingCompletedEventArgs(PlacingStatus status, PlacerEvents placerEvents, bool assignCatalogData, bool isNewObject = false) : this(status, assignCatalogData, isNewObject)
        {
            InsertedPipes = placerEvents.InsertedPipes;
            ChangedPipes = placerEvents.ChangedPipes;
            InsertedElbows = placerEvents.InsertedElbows;
            ChangedElbows = placerEvents.ChangedElbows;
            InsertedAdditions = placerEvents.InsertedAdditions;
            ChangedAdditions = placerEvents.ChangedAdditions;
            InsertedOtherAdditions = placerEvents.InsertedOtherAdditions;
            ChangedOtherAdditions = placerEvents.ChangedOtherAdditions;
            InsertedBaseObjects = placerEvents.InsertedBaseObjects;
            ChangedBaseObjects = placerEvents.ChangedBaseObjects;
        }

        /// <summary>
        /// This overload does not chain; it sets the single inserted pipe, the insertion point and
        /// the zoom length, and leaves every other list null.
        /// </summary>
        public PlacingCompletedEventArgs(PlacingStatus status, int rowId, bool assignCatalogData, Point3d insertPoint, double zoomLength, bool isNewObject = false)
        {
            Status = status;
            InsertedPipes = new() { rowId };
            AssignCatalogData = assignCatalogData;
            InsertionPoint = insertPoint;
            ZoomLength = zoomLength;
            IsNewObject = isNewObject;
        }

        #endregion

        #region Public Properties
        public PlacingStatus Status { get; }

        public bool IsNewObject { get; }

        public int RowId
        {
            get
            {
                // Gives -1 when no pipe was inserted, whether InsertedPipes is null or empty; when
                // several pipes were inserted, only the first is given.
                if (InsertedPipes != null && InsertedPipes.Count > 0)
                {
                    return InsertedPipes[0];
                }
                return -1;
            }
        }
        public List<int> InsertedPipes { get; }
        public List<int> ChangedPipes { get; }
        public List<int> InsertedElbows { get; }
        public List<int> ChangedElbows { get; }
        public List<int> InsertedAdditions { get; }
        public List<int> ChangedAdditions { get; }
        public List<int> InsertedOtherAdditions { get; }
        public List<int> ChangedOtherAdditions { get; }
        public List<int> InsertedBaseObjects { get; }
        public List<int> ChangedBaseObjects { get; }
        /// <summary>
        /// Null unless the insertion-point constructor was used.
        /// </summary>
        public Point3d? InsertionPoint { get; }

        public override string ToString()
        {
            // Lists print with their default ToString, which shows the type name rather than the
            // items, so each is followed by its count, or 0 when the list is null.
            return $"{base.ToString()} <{Status}>, <{InsertedPipes}> ({InsertedPipes?.Count ?? 0}), <{ChangedPipes}> ({ChangedPipes?.Count ?? 0}), <{InsertedElbows}> ({InsertedElbows?.Count ?? 0}), <{ChangedElbows}> ({ChangedElbows?.Count ?? 0}), <{InsertedAdditions}> ({InsertedAdditions?.Count ?? 0}), <{ChangedAdditions}> ({ChangedAdditions?.Count ?? 0}), <{InsertedOtherAdditions}> ({InsertedOtherAdditions?.Count ?? 0}), <{ChangedOtherAdditions}> ({ChangedOtherAdditions?.Count ?? 0}), <{InsertedBaseObjects}> ({InsertedBaseObjects?.Count ?? 0}), <{ChangedBaseObjects}> ({ChangedBaseObjects?.Count ?? 0}), <{AssignCatalogData}>, <{InsertionPoint}>, <{ZoomLength}>, <{IsNewObject}>";
        }
    }

    #endregion
}
