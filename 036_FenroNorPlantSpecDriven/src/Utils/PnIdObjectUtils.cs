/*
 * Static helpers for Plant P&ID drawings, built on AutoCAD transactions and the Plant data-links
 * manager. They find which line segment an asset's attachment point lies on and read the line's
 * direction or orientation at a point. They locate an asset and its neighbours in a line segment's
 * ordered line-object collection, optionally after dropping objects without data links and setting
 * flow arrows aside. GetOppositeObjectAndLineForPort combines these steps to resolve what sits
 * across a port, stepping over a piping spec break onto the other line segment when needed. The
 * class also maps attachment-point indices to port names and compares pipe sizes. Unlinked objects
 * skipped while filtering are recorded in two static, handle-keyed collections that callers drain
 * with TakeUnreportedUnlinkedObjectDescriptions.
 */
using System;
using System.Collections.Generic;
using FenroNor.AcPlant.Project;
using log4net;
using System.Windows.Forms;

using Autodesk.AutoCAD.ApplicationServices.Core;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDObjects;
using FenroNor.ElriTor;
using FenroNor.PluginUtils;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;

namespace FenroNor.PlantSpecDriven.Utils
{
    /// <summary>
    /// Stateless apart from the two static unlinked-object collections, which are shared by every
    /// caller in the process.
    /// </summary>
    public static class PnIdObjectUtils
    {
        #region LOGGER
        /// <summary>
        /// Application Log4Net
        /// </summary>
        static ILog Log
        {
            get
            {
                // The logger is fetched again from the shared helper on each access instead of
                // being cached in a field.
                return PlantToolLogger.LogHelper.Log();
            }
        }

        #endregion

        #region Tolerance Method(s)

        /// <summary>
        /// Tolerance pour comparer les points
        /// </summary>
        public static readonly Tolerance DefaultTolerance = new Tolerance(ToleranceValue, ToleranceValue);
        /// <summary>
        /// A const is substituted at compile time, so DefaultTolerance above receives 0.1 for both
        /// of its values even though it is declared first.
        /// </summary>
        public const double ToleranceValue = 0.1;
        /// <summary>
        /// Maps an object handle string to a readable description of an object skipped for lacking
        /// a data link; keys compare case-insensitively, and RememberUnlinkedObject adds at most
        /// one entry per handle.
        /// </summary>
        private static readonly Dictionary<string, string> _ignoredUnlinkedObjects = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Handles whose descriptions were already returned by
        /// TakeUnreportedUnlinkedObjectDescriptions; ClearIgnoredUnlinkedObjects does not empty
        /// this set.
        /// </summary>
        private static readonly HashSet<string> _reportedUnlinkedObjectHandles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Attachment Point

        /// <summary>
        /// Retourne l'Id de la LineSegment à partir de l'Attachment Point
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="asset"></param>
        /// <param name="ap"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static ObjectId GetAssetLineSegmentForAttachmentPoint(this Transaction tr, Asset asset, Point3d ap, Tolerance tolerance)
        {
            // Check point arrive sur une LineSegment
            foreach (ObjectId lineObjId in asset.LineSegmentIds)
            {
                // Invalid or erased ids are skipped before opening, so stale entries in
                // LineSegmentIds do not throw.
                if (lineObjId.IsValid && ! lineObjId.IsErased)
                {
                    LineSegment lineSeg = null;
                    // Any failure to open or cast, for example an id that is not a LineSegment, is
                    // swallowed and leaves lineSeg null so that segment is simply skipped.
                    try
                    {
                        lineSeg = (LineSegment)tr.GetObject(lineObjId, OpenMode.ForRead, false);
                    }
                    catch (Exception) { }
                    if (lineSeg != null)
                    {
                        if (PnIdObjectUtils.IsPointOnLineSegment(lineSeg, ap, tolerance))
                        {
                            // The first segment in LineSegmentIds order that passes the test wins,
                            // even if the point also touches a later one.
                            return lineObjId;
                        }
                    }
                }
            }
            // ObjectId.Null means no segment of the asset passes through the point.
            return ObjectId.Null;
        }

        /// <summary>
        /// Return true if both point are equal
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool ArePointsEqual(Point3d pt1, Point3d pt2, double tolerance)
        {
            // Each axis is checked separately with a strict comparison, so this is a box test
            // rather than a distance test; with tolerance 0.1, an X difference of exactly 0.1
            // already makes the points unequal.
            return Math.Abs(pt1.X - pt2.X) < tolerance
                && Math.Abs(pt1.Y - pt2.Y) < tolerance
                && Math.Abs(pt1.Z - pt2.Z) < tolerance;
        }

        /// <summary>
        /// Retourne l'Id de la LineSegment par rapport à l'Attachment Point
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="assetObjId"></param>
        /// <param name="ap"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static ObjectId GetAssetLineSegmentForAttachmentPoint(Document doc, ObjectId assetObjId, Point3d ap, Tolerance tolerance)
        {
            // Unlike the extension overload, this one opens and disposes its own transaction, so
            // the returned id stays valid while the opened objects are not kept.
            ObjectId lineSegId = ObjectId.Null;
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                // An id that is not an Asset yields null here, and the method then returns
                // ObjectId.Null.
                Asset asset = tr.GetObject(assetObjId, OpenMode.ForRead) as Asset;
                if (asset != null)
                {
                    // Check point arrive sur une LineSegment
                    foreach (ObjectId lineObjId in asset.LineSegmentIds)
                    {
                        if (lineObjId.IsValid && ! lineObjId.IsErased)
                        {
                            LineSegment lineSeg = null;
                            try
                            {
                                lineSeg = (LineSegment)tr.GetObject(lineObjId, OpenMode.ForRead, false);
                            }
                            catch (Exception) { }
                            if (lineSeg != null)
                            {
                                if (PnIdObjectUtils.IsPointOnLineSegment(lineSeg, ap, tolerance))
                                {
                                    // L'Attachment Point est bien connecté à la line
                                    lineSegId = lineObjId;
                                    // Stops at the first matching segment, in the same order as
                                    // the transaction overload.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return lineSegId;
        }

        /// <summary>
        /// Return true of the point is located on the line segment with the specified tolerance
        /// </summary>
        /// <param name="ls"></param>
        /// <param name="ap"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsPointOnLineSegment(LineSegment ls, Point3d ap, Tolerance tolerance)
        {
            bool isOnLineSeg = false;
            // First tries the segment's own geometry; the line-object fallback below catches
            // points that lie at the ends of objects placed on the line.
            if (AcadUtils.IsPointOnCurve(ls, ap, tolerance))
            {
                isOnLineSeg = true;
            }
            else
            {
                // A point counts as on the segment when it matches an endline object's position or
                // either end of an inline entity within tolerance.
                foreach (LineObject lineObj in ls.GetLineObjectCollection(null))
                {
                    EndlineObject endLine = lineObj as EndlineObject;
                    InlineEntity inlineEntity = lineObj as InlineEntity;
                    if (endLine != null)
                    {
                        if (endLine.Position.IsEqualTo(ap, tolerance))
                        {
                            isOnLineSeg = true;
                        }
                    }
                    else if (inlineEntity != null)
                    {
                        if ((inlineEntity.StartPoint.IsEqualTo(ap, tolerance)) || (inlineEntity.EndPoint.IsEqualTo(ap, tolerance)))
                        {
                            isOnLineSeg = true;
                        }
                    }
                    // Stops scanning the collection as soon as one object matches.
                    if (isOnLineSeg)
                    {
                        break;
                    }
                }
            }
            return isOnLineSeg;
        }

        /// <summary>
        /// Retourne l'angle de la LineSegment au niveau du point avec le sens
        /// </summary>
        /// <returns>Nullable&lt;System.Double&gt;.</returns>
        public static double? GetLineAngleNearPoint(Transaction tr, ObjectId lineObjId, Point3d point)
        {
            // Unlike GetLineOrientationNearPoint, no exception from opening the object or from
            // GetIndexAtPoint is caught here.
            var lineSegment = tr.GetObject(lineObjId, OpenMode.ForRead) as LineSegment;
            if (lineSegment != null)
            {
                // The returned index is used below as a vertex index, and the bounds check rejects
                // negative or too-large results.
                var index = lineSegment.GetIndexAtPoint(false, point, Tolerance.Global.EqualPoint);
                if (index >= 0
                   && index < lineSegment.Vertices.Count)
                {
                    Point3d currentPoint = lineSegment.Vertices[index];
                    Point3d? nearbyPoint = null;
                    // The next vertex is preferred, so the angle points forward along the line;
                    // only at the last vertex is the previous one used, which gives the backward
                    // direction. Example: vertices (0,0),(10,0): index 0 gives atan2(0,10) = 0°,
                    // index 1 gives atan2(0,-10) = 180°.
                    if (index < lineSegment.Vertices.Count - 1)
                    {
                        nearbyPoint = lineSegment.Vertices[index + 1];
                    }
                    else if (index > 0)
                    {
                        nearbyPoint = lineSegment.Vertices[index - 1];
                    }
                    // With a single vertex there is no neighbour and the method falls through to
                    // null.
                    if (nearbyPoint != null)
                    {
                        Point3d np = (Point3d) nearbyPoint;
                        double dx = np.X - currentPoint.X;
                        double dy = np.Y - currentPoint.Y;
                        double r = Math.Atan2(dy, dx);
                        // Converts radians to degrees; Atan2 puts the result in the range -180 to
                        // 180.
                        return r * (180.0 / Math.PI);
                    }
                    // Couldnt fetch adjacent point to calculate the angle
                }
            }
            return null;
        }

        /// <summary>
        /// Determines if the LineSegment at the position of the point is Horizontal
        /// or Vertical.
        /// </summary>
        /// <returns>&lt;c&gt;true&gt; if it could determine the 
        /// orientation, otherwise &lt;c&gt;false&gt;.&lt;/c&gt;</returns>
        public static bool GetLineOrientationNearPoint(LineSegment ls, Point3d point,
            out bool isHorizontal, out bool isVertical)
        {
            // Uses the global EqualPoint tolerance both to find the index and to judge the Y
            // difference.
            return GetLineOrientationNearPoint(ls, point, out isHorizontal, out isVertical, Tolerance.Global.EqualPoint);
        }

        /// <summary>
        /// Determines if the LineSegment at the position of the point is Horizontal
        /// or Vertical.
        /// </summary>
        /// <returns>&lt;c&gt;true&gt; if it could determine the 
        /// orientation, otherwise &lt;c&gt;false&gt;.&lt;/c&gt;</returns>
        public static bool GetLineOrientationNearPoint(LineSegment ls, Point3d point,
            out bool isHorizontal, out bool isVertical, Tolerance tolerance)
        {
            // Only the EqualPoint part of the tolerance is used.
            return GetLineOrientationNearPoint(ls, point, out isHorizontal, out isVertical, tolerance.EqualPoint);
        }

        /// <summary>
        /// Determines if the LineSegment at the position of the point is Horizontal
        /// or Vertical.
        /// </summary>
        /// <returns>&lt;c&gt;true&gt; if it could determine the 
        /// orientation, otherwise &lt;c&gt;false&gt;.&lt;/c&gt;</returns>
        public static bool GetLineOrientationNearPoint(LineSegment ls, Point3d point,
            out bool isHorizontal, out bool isVertical, double equalPoint = -1)
        {
            isHorizontal = false;
            isVertical = false;

            var index = -1;
            // Any value of -1 or below, including the default, selects the global EqualPoint
            // tolerance.
            if (equalPoint <= -1)
            {
                equalPoint = Tolerance.Global.EqualPoint;
            }
            try
            {
                // A failure to locate the point is reported as false instead of propagating.
                index = ls.GetIndexAtPoint(false, point, equalPoint);
            }
            catch (Exception)
            {
                return false;
            }
            if (index >= 0
               && index < ls.Vertices.Count)
            {
                Point3d currentPoint = ls.Vertices[index];
                Point3d? nearbyPoint = null;
                // Neighbour choice matches GetLineAngleNearPoint: the next vertex when there is
                // one, otherwise the previous one.
                if (index < ls.Vertices.Count - 1)
                {
                    nearbyPoint = ls.Vertices[index + 1];
                }
                else if (index > 0)
                {
                    nearbyPoint = ls.Vertices[index - 1];
                }
                if (nearbyPoint != null)
                {
                    // Only the Y difference is tested: within equalPoint means horizontal, and
                    // anything else, diagonals included, is reported as vertical. Example: (0,0)
                    // to (5,5) sets isVertical.
                    if (Math.Abs(currentPoint.Y - ((Point3d) nearbyPoint).Y) < equalPoint)
                    {
                        isHorizontal = true;
                        return true;
                    }
                    else
                    {
                        isVertical = true;
                        return true;
                    }
                }
            }
            // False when the index is out of range or the segment has a single vertex; both out
            // flags then stay false.
            return false;
        }

        #endregion

        #region LineObject(s)

        /// <summary>
        /// Finds the first entry with assetObjId and returns its neighbours by position in the
        /// unfiltered collection.
        /// </summary>
        public static bool GetLineObjectAndNeighbours(LineObjectCollection col, ObjectId assetObjId,
            out LineObject assetObj, out LineObject prevObj, out LineObject nextObj)
	    {
            assetObj = null;
            prevObj = null;
            nextObj = null;
            for (var i = 0; i < col.Count; i++)
            {
                LineObject obj = (LineObject)col[i];
                if (obj.ObjectId == assetObjId)
                {
                    assetObj = obj;
                    if (i > 0)
                    {
                        prevObj = (LineObject)col[i-1];
                    }
                    if (i < col.Count -1)
                    {
                        nextObj = (LineObject)col[i+1];
                        // When the same id appears in two consecutive entries, the second entry
                        // becomes the asset and the entry after it becomes next. Example: [A, X,
                        // X, B] searching X gives prev A, asset the second X, next B.
                        if (nextObj.ObjectId == assetObjId)
                        {
                            assetObj = nextObj;
                            if (i < col.Count - 2)
                            {
                                // Peek the next next
                                nextObj = (LineObject)col[i+2];
                            }
                            else
                            {
                                nextObj = null;
                            }
                        }
                    }
                    // True once the id is found, even when one or both neighbours are null at the
                    // ends of the collection.
                    return true;
                }
            }
            return false;
	    }

        internal static void ClearIgnoredUnlinkedObjects()
        {
            // Only the description map is emptied; handles already reported stay in the reported
            // set and are not returned again.
            _ignoredUnlinkedObjects.Clear();
        }

        internal static List<string> TakeUnreportedUnlinkedObjectDescriptions()
        {
            var descriptions = new List<string>();
            foreach (var ignoredObject in _ignoredUnlinkedObjects)
            {
                // HashSet.Add returns false for a handle already reported, so each handle's
                // description is handed out at most once.
                if (_reportedUnlinkedObjectHandles.Add(ignoredObject.Key))
                {
                    descriptions.Add(ignoredObject.Value);
                }
            }
            return descriptions;
        }

        private static void RememberUnlinkedObject(LineObject lineObject)
        {
            try
            {
                // The handle string is the deduplication key, so repeated filtering of the same
                // collection records each object once.
                var handle = lineObject.ObjectId.Handle.ToString();
                if (_ignoredUnlinkedObjects.ContainsKey(handle))
                {
                    return;
                }

                string name = null;
                string layer = null;
                // A separate open-close transaction on the object's own database reads the name
                // and layer without depending on any transaction the caller holds.
                using (var tr = lineObject.ObjectId.Database.TransactionManager.StartOpenCloseTransaction())
                {
                    name = ProjectUtils.GetAssetSymbolName(tr, lineObject.ObjectId);
                    var entity = tr.GetObject(lineObject.ObjectId, OpenMode.ForRead, false) as Entity;
                    if (entity != null)
                    {
                        layer = entity.Layer;
                        if (string.IsNullOrWhiteSpace(name))
                        {
                            // Falls back to the runtime type name when no symbol name is found.
                            name = entity.GetType().Name;
                        }
                    }
                    // Committed only because nothing was changed; the commit just ends the read.
                    tr.Commit();
                }

                string location = null;
                var inlineEntity = lineObject as InlineEntity;
                var endlineObject = lineObject as EndlineObject;
                if (inlineEntity != null)
                {
                    // Only X and Y are reported, to two decimals: the start point for inline
                    // entities, the position for endline objects.
                    location = string.Format("{0:F2}, {1:F2}", inlineEntity.StartPoint.X, inlineEntity.StartPoint.Y);
                }
                else if (endlineObject != null)
                {
                    location = string.Format("{0:F2}, {1:F2}", endlineObject.Position.X, endlineObject.Position.Y);
                }

                // Builds text such as "name on layer L at 12.50, 3.00 (handle 1F)"; missing parts
                // are left out, and a missing name becomes "unknown object".
                var description = string.IsNullOrWhiteSpace(name) ? "unknown object" : name;
                if (!string.IsNullOrWhiteSpace(layer))
                {
                    description = description + " on layer " + layer;
                }
                if (!string.IsNullOrWhiteSpace(location))
                {
                    description = description + " at " + location;
                }

                _ignoredUnlinkedObjects.Add(handle, description + " (handle " + handle + ")");
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so filtering continues and the object is
                // simply not recorded.
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns the collection's objects in their original order, dropping null and invalid
        /// entries. When ignoreFlowArrow is false, nothing else is removed and flowArrowCollection
        /// comes back empty. Because order is kept, neighbours found in the result are adjacent
        /// only after removals, so a skipped object between two assets does not hide one from the
        /// other.
        /// </summary>
        private static List<LineObject>UpdateLineObjectCollection(LineObjectCollection collection,
            DataLinksManager dlm, bool ignoreFlowArrow, out List<LineObject> flowArrowCollection)
        {
            var theList = new List<LineObject>();
            // Check if its a valid flow
            try
            {
                flowArrowCollection = new List<LineObject>();
                for (var i = 0; i < collection.Count; i++)
                {
                    LineObject? obj = (LineObject)collection[i];
                    if (obj == null)
                    {
                        continue;
                    }
                    if (! obj.ObjectId.IsValid)
                    {
                        continue;
                    }
                    if (ignoreFlowArrow)
                    {
                        // Objects without a data-links row are recorded for reporting and left out
                        // of both outputs.
                        if (!dlm.HasLinks(obj.ObjectId))
                        {
                            RememberUnlinkedObject(obj);
                            Log.Warn($"[UpdateLineObjectCollection] - object without data link ignored: <{obj.ObjectId}> (handle: <{obj.ObjectId.Handle}>)");
                            continue;
                        }
                        else
                        {
                            var rowId = dlm.FindAcPpRowId(obj.ObjectId);
                            // Objects for which the "LineFlowArrow" relation query returns any row
                            // ids go to flowArrowCollection and are left out of the main list.
                            var flowArrowIds = dlm.GetRelatedRowIds("LineFlowArrow", "Arrow", rowId, "Line");
                            if (flowArrowIds != null
                                && flowArrowIds.Count > 0)
                            {
                                flowArrowCollection.Add(obj);
                                continue;
                            }
                        }
                    }
                    // normal behavior
                    theList.Add(obj);
                }
                return theList;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // The error is logged here and then rethrown, so callers still see the exception.
                throw;
            }
        }

        /// <summary>
        /// Retourne l'objet précédent un objet connecté à la LineSegment
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="assetObjId"></param>
        /// <param name="dlm"></param>
        /// <param name="ignoreFlowArrow">if set to <c>true</c> [ignore flow arrow].</param>
        /// <param name="assetObj"></param>
        /// <param name="prevObj"></param>
        /// <returns><c>true</c> if the object was found in the collection.</returns>
        public static bool GetLineObjectAndPreviousNeighbour(LineObjectCollection collection,
            ObjectId assetObjId, DataLinksManager dlm, bool ignoreFlowArrow,
            out LineObject assetObj, out LineObject prevObj, out List<LineObject> flowArrowCollection)
        {
            bool found = false;
            assetObj = null;
            prevObj = null;
            // Initialised first so the out value is assigned before the call below replaces it.
            flowArrowCollection = new List<LineObject>();
            // Check if its a valid flow
            try
            {
                // Neighbours are looked up in the filtered list, so with ignoreFlowArrow the
                // previous object is the nearest remaining one.
                var col = UpdateLineObjectCollection(collection, dlm, ignoreFlowArrow, out flowArrowCollection);
                for (var i = 0; i < col.Count; i++)
                {
                    LineObject obj = col[i];
                    if (obj.ObjectId == assetObjId)
                    {
                        assetObj = obj;
                        if (i > 0)
                        {
                            // Unlike the next-neighbour lookup, a repeated id is not collapsed:
                            // the first occurrence is the asset and prev is the entry before it.
                            prevObj = col[i - 1];
                        }
                        found = true;
                        break;
                    }
                }
                return found;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Rethrows after logging; UpdateLineObjectCollection has already logged the same
                // exception once.
                throw;
            }
        }

        /// <summary>
        /// Retourne l'objet suivant un objet connecté à la LineSegment
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="assetObjId"></param>
        /// <param name="dlm"></param>
        /// <param name="ignoreFlowArrow">if set to <c>true</c> [ignore flow arrow].</param>
        /// <param name="assetObj"></param>
        /// <param name="nextObj"></param>
        /// <returns><c>true</c> if the object was found in the collection.</returns>
        public static bool GetLineObjectAndNextNeighbour(
            LineObjectCollection collection, ObjectId assetObjId,  DataLinksManager dlm, bool ignoreFlowArrow,
            out LineObject assetObj, out LineObject nextObj, 
            out List<LineObject> flowArrowCollection)
        {
            assetObj = null;
            nextObj = null;
            bool found = false;
            flowArrowCollection = new List<LineObject>();
            // There is no catch here; errors from the filtering step are logged there and
            // propagate.
            var col = UpdateLineObjectCollection(collection, dlm, ignoreFlowArrow, out flowArrowCollection);
            for (var i = 0; i < col.Count; i++)
            {
                var obj = col[i];
                if (obj.ObjectId == assetObjId)
                {
                    assetObj = obj;
                    if (i < col.Count - 1)
                    {
                        nextObj = col[i + 1];
                        // Handles a repeated id the same way as GetLineObjectAndNeighbours, but on
                        // the filtered list.
                        if (nextObj.ObjectId == assetObjId)
                        {
                            assetObj = nextObj;
                            if (i < col.Count - 2)
                            {
                                // Peek the next next
                                nextObj = col[i + 2];
                            }
                            else
                            {
                                nextObj = null;
                            }
                        }
                    }
                    found = true;
                    break;
                }
            }
            return found;
        }

        #endregion

        #region Port(s)
        public static string GetPortNameFromAttachmentPointIndex(int attachmentPointIndex)
        {
            // The index is not range-checked: 0 gives "S1", 5 gives "S6", and -1 would give "S0".
            return string.Format("S{0}", attachmentPointIndex + 1);
        }

        public static PortName GetPortNumberFromAttachmentPointIndex(int attachmentPointIndex)
        {
            // Only indices 0 to 5 map to a PortName; any other index throws.
            switch (attachmentPointIndex)
            {
                case 0:
                    return PortName.S1;
                case 1:
                    return PortName.S2;
                case 2:
                    return PortName.S3;
                case 3:
                    return PortName.S4;
                case 4:
                    return PortName.S5;
                case 5:
                    return PortName.S6;
                default:
                    throw new ArgumentOutOfRangeException("attachmentPointIndex");
            }
        }

        public static int GetAttachmentPointIndexFromPortName(this string portName)
        {
            // Exact, case-sensitive inverse of the two methods above for S1 to S6; "s1", other
            // names and null all return -1.
            switch (portName)
            {
                case "S1":
                    return 0;
                case "S2":
                    return 1;
                case "S3":
                    return 2;
                case "S4":
                    return 3;
                case "S5":
                    return 4;
                case "S6":
                    return 5;
                default:
                    return -1;
            }
        }

        #endregion

        #region PipeSpec

        public static bool IsSpecBreak(Transaction tr, ObjectId objId)
        {
            // Non-asset objects return false rather than throwing on the cast.
            Asset asset = tr.GetObject(objId, OpenMode.ForRead) as Asset;
            if (asset != null)
            {
                if (asset.Type == AssetType.PipingSpecBreak)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Pipe

        public static bool IsLeftSymbol(string symbolName)
        {
            // symbolName must not be null, since StartsWith is called on it directly.
            return symbolName.StartsWith("L_", StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsRightSymbol(string symbolName)
        {
            return symbolName.StartsWith("R_", StringComparison.InvariantCultureIgnoreCase);
        }

        public static string GetHighestSize(string size1, string size2)
        {
            // A blank side yields the other one as given, so two blanks return size2.
            if (string.IsNullOrWhiteSpace(size1))
            {
                return size2;
            }
            if (string.IsNullOrWhiteSpace(size2))
            {
                return size1;
            }
            try
            {
                double? v1 = FormatUtils.TryGetMmOrInchValue(size1);
                double? v2 = FormatUtils.TryGetMmOrInchValue(size2);
                if (v1 != null && v2 != null)
                {
                    // Equal values return size2, and size1 is returned when either string does not
                    // parse.
                    return (((double)v1 > (double)v2) ? size1 : size2);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("[GetHighestSize] - size1={0} size2={1}", size1, size2), ex);
            }
            // size1 is also the result after a logged exception.
            return size1;
        }

        public static double? GetHighestSizeAsValue(object mmOrInchSize1, object mmOrInchSize2)
        {
            double? result = null;
            // Values are converted with ToString, so numeric and string inputs go through the same
            // parser.
            var size1 = (mmOrInchSize1 == null) ? null : mmOrInchSize1.ToString();
            var size2 = (mmOrInchSize2 == null) ? null : mmOrInchSize2.ToString();
            try
            {
                double? v1 = FormatUtils.TryGetMmOrInchValue(size1);
                double? v2 = FormatUtils.TryGetMmOrInchValue(size2);
                if (v1 != null && v2 != null)
                {
                    // Null unless both values parse; on a tie v2 is returned, which has the same
                    // value.
                    result = (((double)v1 > (double)v2) ? (double?)v1 : (double?)v2);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("[GetHighestSizeAsValue] - mmOrInchSize1={0} mmOrInchSize1={1}", mmOrInchSize1, mmOrInchSize2), ex);
            }
            return result;
        }

        public static double? GetLowestSizeAsValue(object mmOrInchSize1, object mmOrInchSize2)
        {
            double? result = null;
            var size1 = (mmOrInchSize1 == null) ? null : mmOrInchSize1.ToString();
            var size2 = (mmOrInchSize2 == null) ? null : mmOrInchSize2.ToString();
            try
            {
                double? v1 = FormatUtils.TryGetMmOrInchValue(size1);
                double? v2 = FormatUtils.TryGetMmOrInchValue(size2);
                if (v1 != null && v2 != null)
                {
                    // Mirror of GetHighestSizeAsValue: the smaller value, or null unless both
                    // parse.
                    result = (((double)v1 < (double)v2) ? (double?)v1 : (double?)v2);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("[GetLowestSizeAsValue] - mmOrInchSize1={0} mmOrInchSize2={1}", mmOrInchSize1, mmOrInchSize2), ex);
            }
            return result;
        }

        public static bool AreSizesEqual(string size1, string size2)
        {
            if (string.IsNullOrWhiteSpace(size1))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(size2))
            {
                return false;
            }
            double? v1 = FormatUtils.TryGetMmOrInchValue(size1);
            double? v2 = FormatUtils.TryGetMmOrInchValue(size2);
            // Equal when both parse to values within 1e-6 of each other; blank or unparsable input
            // gives false.
            return (v1 != null) && (v2 != null) && Math.Abs((double)v1 - (double)v2) <= 1.0E-06;
        }

        public static void GetOppositeObjectAndLineForPort(this Transaction transaction, ObjectId assetObjId, ObjectId assetLineSegmentObjId, Point3d portPoint, Tolerance tolerance,
            DataLinksManager dlm, bool ignoreFlowArrow,
            out ObjectId oppositeObjectId, out ObjectId oppositeLineSegmentId, out List<LineObject> flowArrowCollection)
        {
            // Both outputs stay ObjectId.Null when no neighbour touches the port.
            oppositeLineSegmentId = ObjectId.Null;
            oppositeObjectId = ObjectId.Null;
            flowArrowCollection = new List<LineObject>();
            var lineSegment = transaction.GetObject(assetLineSegmentObjId, OpenMode.ForRead) as LineSegment;
            if (lineSegment != null)
            {
                var lineObjCol = lineSegment.GetLineObjectCollection(null);
                // Check the previous and the next LineObject to find the opposite port
                LineObject alo;
                LineObject pre;
                List<LineObject> preFlowArrowCollection;
                // The previous and next lookups each filter the collection on their own, and each
                // returns its own flow-arrow list.
                var foundPrevious = PnIdObjectUtils.GetLineObjectAndPreviousNeighbour(lineObjCol, assetObjId, dlm, ignoreFlowArrow, out alo, out pre, out preFlowArrowCollection);
                LineObject alon;
                LineObject nextObj;
                List<LineObject> nextFlowArrowCollection;
                var foundNext = PnIdObjectUtils.GetLineObjectAndNextNeighbour(lineObjCol, assetObjId, dlm, ignoreFlowArrow, out alon, out nextObj, out nextFlowArrowCollection);
                if (foundPrevious || foundNext)
                {
                    // The previous neighbour is tested first, so when both neighbours touch the
                    // port point the previous one is used.
                    if (pre != null && PnIdObjectUtils.IsObjectNearby(portPoint, pre, tolerance))
                    {
                        CheckPreviousNeighbor(transaction, alo, pre, assetLineSegmentObjId, tolerance, dlm, ignoreFlowArrow, out oppositeLineSegmentId, out oppositeObjectId);
                        flowArrowCollection = preFlowArrowCollection;
                        return;
                    }
                    else if (nextObj != null && PnIdObjectUtils.IsObjectNearby(portPoint, nextObj, tolerance))
                    {
                        CheckNextNeighbour(transaction, alon, nextObj, assetLineSegmentObjId, tolerance, dlm, ignoreFlowArrow, out oppositeLineSegmentId, out oppositeObjectId);
                        flowArrowCollection = nextFlowArrowCollection;
                        return;
                    }
                }
                else
                {
                    // Logged only when the asset is missing from the filtered list, for example
                    // after being dropped for having no data link.
                    Log.Error("[GetOppositeObjectAndLineForPort]: object not on line segment");
                }
            }
        }

        // Previous neighbor
        private static void CheckPreviousNeighbor(Transaction tr, LineObject assetLineObj, LineObject prevLineObj, ObjectId assetLineSegmentId, Tolerance tolerance, 
            DataLinksManager dlm, bool ignoreFlowArrow,
            out ObjectId neighborLineSegmentId, out ObjectId neighborObjectId)
        {
            // The asset is either an endline object or an inline entity; for any other kind both
            // outputs stay Null.
            var assetLo = assetLineObj as EndlineObject;
            var assetIo = assetLineObj as InlineEntity;
            neighborLineSegmentId = ObjectId.Null;
            neighborObjectId = ObjectId.Null;
            if (assetLo != null)
            {
                var prevIo = prevLineObj as InlineEntity;
                // For an endline asset, only an inline asset whose end point meets the asset's
                // position counts, and the line segment is set only on that match.
                if (prevIo != null && prevIo.IsAsset)
                {
                    // Check if this is a inline or endline
                    if (prevIo.EndPoint.IsEqualTo(assetLo.Position, tolerance))
                    {
                        neighborObjectId = prevLineObj.ObjectId;
                        neighborLineSegmentId = assetLineSegmentId;
                    }
                }
            }
            else if (assetIo != null)
            {
                // For an inline asset, the line segment is set to the asset's own even when no
                // neighbour object is found.
                neighborLineSegmentId = assetLineSegmentId;
                if (prevLineObj == null)
                {
                    return;
                }
                var prevIo = prevLineObj as InlineEntity;
                var prevLo =prevLineObj as EndlineObject;
                if (prevIo != null && prevIo.IsAsset)
                {
                    // Check if its on the left side of the current line
                    if (prevIo.EndPoint.IsEqualTo(assetIo.StartPoint, tolerance))
                    {
                        neighborObjectId = prevIo.ObjectId;
                    }
                } 
                else if (prevLo != null && prevLo.IsAsset)
                {
                    // Check if its on the left side of the current line
                    if (prevLo.Position.IsEqualTo(assetIo.StartPoint, tolerance))
                    {
                        // L'opération se passe de l'autre coté de la spec break
                        ObjectId specBreakLineSegmentId;
                        ObjectId specBreakObjId;
                        // An endline neighbour at the start point that is a spec break is replaced
                        // by the object across it on the other segment; any other endline asset is
                        // returned as it is.
                        if (IsSpecBreak(tr, prevLo.ObjectId, assetIo.StartPoint, assetLineSegmentId, tolerance, dlm, ignoreFlowArrow, out specBreakLineSegmentId, out specBreakObjId))
                        {
                            neighborLineSegmentId = specBreakLineSegmentId;
                            neighborObjectId = specBreakObjId;
                        }
                        else
                        {
                            neighborObjectId = prevLo.ObjectId;
                        }
                    }
                }
            }
        }

        private static void CheckNextNeighbour(Transaction tr, LineObject assetLineObj, LineObject nextLineObj, ObjectId assetLineSegmentId, Tolerance tolerance, 
            DataLinksManager dlm, bool ignoreFlowArrow,
            out ObjectId neighborLineSegmentId, out ObjectId neighborObjectId)
        {
            // Mirror of CheckPreviousNeighbor: the asset's end point is compared with the next
            // object's start point or position.
            var assetEo = assetLineObj as EndlineObject;
            var assetIo = assetLineObj as InlineEntity;
            neighborLineSegmentId = ObjectId.Null;
            neighborObjectId = ObjectId.Null;
            if (assetEo != null)
            {
                var nextIo = nextLineObj as InlineEntity;
                if (nextIo != null && nextIo.IsAsset)
                {
                    // Check if this is a inline or endline
                    if (nextIo.StartPoint.IsEqualTo(assetEo.Position, tolerance))
                    {
                        neighborObjectId = nextIo.ObjectId;
                        // For an endline asset, the line segment is set only when an inline asset
                        // starts at the asset's position.
                        neighborLineSegmentId = assetLineSegmentId;
                    }
                }
            }
            else if (assetIo != null)
            {
                neighborLineSegmentId = assetLineSegmentId;
                var nextIo = nextLineObj as InlineEntity;
                var nextLo =nextLineObj as EndlineObject;
                if (nextIo != null && nextIo.IsAsset)
                {
                    // Check if its on the right side of the current line
                    if (nextIo.StartPoint.IsEqualTo(assetIo.EndPoint, tolerance))
                    {
                        neighborObjectId = nextIo.ObjectId;
                    }
                } 
                else if (nextLo != null && nextLo.IsAsset)
                {
                    // Check if its on the right side of the current line
                    if (assetIo.EndPoint.IsEqualTo(nextLo.Position, tolerance) )
                    {
                        // L'opération se passe de l'autre coté de la spec break
                        ObjectId specBreakLineSegmentId;
                        ObjectId specBreakObjId;
                        // As in the previous case, a spec break sends the result to the other
                        // segment; its outputs may be Null if the break could not be crossed.
                        if (IsSpecBreak(tr, nextLo.ObjectId, assetIo.EndPoint, assetLineSegmentId, tolerance, dlm, ignoreFlowArrow, out specBreakLineSegmentId, out specBreakObjId))
                        {
                            neighborLineSegmentId = specBreakLineSegmentId;
                            neighborObjectId = specBreakObjId;
                        }
                        else
                        {
                            neighborObjectId = nextLo.ObjectId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for any piping spec break, even when it cannot be crossed. The opposite
        /// segment is resolved only when the break lists exactly two line segments and one of them
        /// is assetLineSegmentId. Example: a break with segments [L1, L2], reached from L1, opens
        /// L2 and returns the break's neighbour on L2 that touches point. Otherwise the outputs
        /// stay Null.
        /// </summary>
        private static bool IsSpecBreak(Transaction tr, ObjectId assetObjId, Point3d point, ObjectId assetLineSegmentId, 
            Tolerance tolerance, DataLinksManager dlm, bool ignoreFlowArrow,
            out ObjectId nearbyLineSegmentId, out ObjectId nearbyObjectId)
        {
            nearbyLineSegmentId = ObjectId.Null;
            nearbyObjectId = ObjectId.Null;
            Asset specBreak = tr.GetObject(assetObjId, OpenMode.ForRead) as Asset;
            if (specBreak != null)
            {
                if (specBreak.Type == AssetType.PipingSpecBreak)
                {
                    // Open the other line if there is only a couple
                    var oppositeLineId = ObjectId.Null;
                    // Retourner la line opposee
                    if (specBreak.LineSegmentIds.Count == 2)
                    {
                        // When assetLineSegmentId is neither entry, oppositeLineId stays Null and
                        // only that Null is reported.
                        if (specBreak.LineSegmentIds[0] == assetLineSegmentId)
                        {
                            oppositeLineId = specBreak.LineSegmentIds[1];
                        }
                        else if (specBreak.LineSegmentIds[1] == assetLineSegmentId)
                        {
                            oppositeLineId = specBreak.LineSegmentIds[0];
                        }
                        nearbyLineSegmentId = oppositeLineId;
                        if (oppositeLineId.IsValid)
                        {
                            var lineSegment = tr.GetObject(oppositeLineId, OpenMode.ForRead) as LineSegment;
                            if (lineSegment != null)
                            {
                                var lineObjCol = lineSegment.GetLineObjectCollection(null);
                                LineObject alo;
                                LineObject pre;
                                List<LineObject> preFlowArrowCollection;
                                // The spec break is looked up in the opposite segment's own
                                // collection, with the same filtering as the asset's segment.
                                var foundPrevious = PnIdObjectUtils.GetLineObjectAndPreviousNeighbour(lineObjCol, assetObjId, dlm, ignoreFlowArrow, out alo, out pre, out preFlowArrowCollection);
                                LineObject alon;
                                LineObject nextObj;
                                List<LineObject> nextFlowArrowCollection;
                                var foundNext = PnIdObjectUtils.GetLineObjectAndNextNeighbour(lineObjCol, assetObjId, dlm, ignoreFlowArrow, out alon, out nextObj, out nextFlowArrowCollection);
                                if (foundPrevious || foundNext)
                                {
                                    // Check previous
                                    var foundNeighbor = false;
                                    if (pre != null)
                                    {
                                        if (IsObjectNearby(point, pre, tolerance))
                                        {
                                            nearbyObjectId = pre.ObjectId;
                                            foundNeighbor = true;
                                        }
                                    }
                                    // The next neighbour is tried only when the previous one does
                                    // not touch the point, so the previous one wins a tie.
                                    if (!foundNeighbor && nextObj != null)
                                    {
                                        if ( PnIdObjectUtils.IsObjectNearby(point, nextObj, tolerance) )
                                        {
                                            nearbyObjectId = nextObj.ObjectId;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Returned whenever the object is a spec break, whether or not a neighbour was
                    // found.
                    return true;
                }
            }
            return false;
        }

        private static bool IsObjectNearby(Point3d point, LineObject neighborLineObj, Tolerance tolerance)
        {
            var document = Application.DocumentManager.MdiActiveDocument;
            var inLineEntity = neighborLineObj as InlineEntity;
            var endLineObject = neighborLineObj as EndlineObject;
            if (inLineEntity != null)
            {
                // Inline entities match at either end; endline objects match at their position;
                // any other object kind is never nearby.
                if (inLineEntity.EndPoint.IsEqualTo(point, tolerance) || inLineEntity.StartPoint.IsEqualTo(point, tolerance))
                {
                    return true;
                }
            }
            else if (endLineObject != null)
            {
                if (endLineObject.Position.IsEqualTo(point, tolerance))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
