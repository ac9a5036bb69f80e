/*
 * Holds the connection state of one drawing object: the ids of the line segments attached to it, a
 * separately filled list of port line segments, the document and object it belongs to, and its
 * attachment-point count and segment-breaking flag. Every member is a settable property without
 * validation.
 */
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using log4net;


namespace FenroNor.PlantSpecDriven
{

    /// <summary>
    /// Easy wrapper over collection of ObjectIds of lines connected to object.
    /// </summary>
    internal class LinesConnectedToObject
    {
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// True for one or more connected lines.
        /// </summary>
        public bool HasConnectedLines => LineSegmentIds is not null && LineSegmentIds.Count > 0;

        /// <summary>
        /// Counts LineSegmentIds, giving 0 while the collection is unset.
        /// </summary>
        public int NumberOfLineConnections
        {
            get
            {
                if (LineSegmentIds is null) return 0;
                return LineSegmentIds.Count;
            }
        }

        public ObjectIdCollection LineSegmentIds { get; set; }

        public List<ObjectId> PortLineSegments { get; set; }

        /// <summary>
        /// Creates the list on first use; duplicate ids are kept.
        /// </summary>
        public void AddPortLineSegment(ObjectId objId)
        {
            if(PortLineSegments is null)
            {
                PortLineSegments = new();
            }
            PortLineSegments.Add(objId);
        }

        /// <summary>
        /// Sets the list to null rather than emptying it, so readers must handle null until the
        /// next add.
        /// </summary>
        public void ClearPortLineSegments()
        {
            PortLineSegments = null;
        }

        public Document CurrentDocument { get; set; }

        public ObjectId CurrentObjectId { get; set; } = ObjectId.Null;

        public int NumberOfAttachmentPoints { get; set; }

        public bool IsSegmentBreakingSymbol { get; set; }
    }
}
