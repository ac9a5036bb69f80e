/*
 * Holds the serializable data for one attribute flow task: drawings, their lines, and the property
 * changes on each line, each keyed by database row id. A task owns a list of DrawingData, each
 * drawing owns LineData, and each line owns PropertyData with previous and new values. Collection
 * properties create empty lists on first read, so callers can add items without null checks, while
 * a deserializer can replace them through the setters. MergeWith folds another task into this one
 * by replacing drawings that have the same row id and appending processed OPC ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask
{
    /// <summary>
    /// Represents an attribute flow task, which is used to update the size and specification
    /// of a set of drawings lines.
    /// If the drawing is a sketch, the sketch XRef containing the the drawing lines is also updated.
    /// </summary>
    public class AttributeFlowTask
    {
        public class DrawingData
        {
            private List<LineData> _lines;

            public DrawingData(int dwgRowId, string dwgName)
            {
                DrawingRowId = dwgRowId;
                DrawingName = dwgName;
            }

            /// <summary>
            /// Needed for xml serialization/deserialization.
            /// </summary>
            public DrawingData() {}

            public int DrawingRowId { get; set; }
            public string DrawingName { get; set; }

            public List<LineData> Lines
            {
                // Created on first read so a drawing never returns a null line list; the setter
                // lets XML deserialization assign the whole list at once.
                get => _lines ?? (_lines = new List<LineData>());
                set => _lines = value;
            }
        }

        public class LineData
        {
            public List<PropertyData> Properties { get; set; } = new List<PropertyData>();

            /// <summary>
            /// Needed for xml serialization/deserialization.
            /// </summary>
            public LineData() {}

            public LineData(int lineRowId)
            {
                LineRowId = lineRowId;
            }

            public int LineRowId { get; set; }
            /// <summary>
            /// Filled from LineRowId by AttributeFlowTaskList.UpdateGuids and read back by
            /// UpdateRowIds, so the line can be found again if its row id changes.
            /// </summary>
            public string LineGuid { get; set; }

            public bool SizeChanged { get; set; }
            public string PreviousSize { get; set; }
            public string NewSize { get; set; }

            public bool SpecChanged { get; set; }
            public string PreviousSpec { get; set; }
            public string NewSpec { get; set; }
        }

        public class PropertyData
        {
            public PropertyData(string propertyName, string previousValue, string newValue)
            {
                PropertyName = propertyName;
                PreviousValue = previousValue;
                NewValue = newValue;
            }

            public PropertyData() {}

            public string PropertyName { get; set; }
            public string PreviousValue { get; set; }
            public string NewValue { get; set; }

            public int OpcRowId { get; set; }
            /// <summary>
            /// GUID counterpart of OpcRowId, kept in step with it by
            /// AttributeFlowTaskList.UpdateGuids and UpdateRowIds.
            /// </summary>
            public string OpcGuid { get; set; }

            public override string ToString()
            {
                return $"{base.ToString()}: <{PropertyName}>, PreviousValue: <{PreviousValue}>, NewValue: <{NewValue}> (OpcRowId: <{OpcRowId}>, OpcGuid: <{OpcGuid}>)";
            }
        }

        private System.Collections.Generic.List<DrawingData> _drawingList;
        public List<DrawingData> DrawingList
        {
            get => _drawingList ?? (_drawingList = new List<DrawingData>());
            set => _drawingList = value;
        }

        private List<int> _processedOpcs;
        public List<int> ProcessedOPCs
        {
            get => _processedOpcs ?? (_processedOpcs = new List<int>());
            set => _processedOpcs = value;
        }

        /// <summary>
        /// Has no lazy default, so it stays null until AttributeFlowTaskList.UpdateGuids fills it
        /// from ProcessedOPCs; UpdateRowIds treats null as a failure.
        /// </summary>
        public List<string> ProcessedOpcGuids { get; set; }

        private string _taskGuid;
        public string TaskGuid
        {
            get
            {
                // The first read of a task with no GUID generates one and keeps it, so the value
                // stays the same afterwards; a deserialized value is used as it is.
                if (string.IsNullOrEmpty(_taskGuid))
                    _taskGuid = System.Guid.NewGuid().ToString();
                return _taskGuid;
            }
            set => _taskGuid = value;
        }

        public DrawingData GetDrawingData(int dwgId)
        {
            return DrawingList.FirstOrDefault(drawingData => (drawingData.DrawingRowId == dwgId));
        }

        public void RemoveDrawingData(int dwgId)
        {
            // Loops until no match is left, so every drawing entry with this id is removed.
            // _drawingList is not null here because GetDrawingData read DrawingList, which creates
            // it.
            for (DrawingData dwgData = GetDrawingData(dwgId); dwgData != null; dwgData = GetDrawingData(dwgId))
                _drawingList.Remove(dwgData);
        }

        public void MergeWith(AttributeFlowTask attribFlowTask)
        {
            foreach (DrawingData dwgData in attribFlowTask.DrawingList)
            {
                // Drawings from the incoming task replace any existing entries with the same row
                // id. Processed OPC ids are appended without a duplicate check, so an id present
                // in both tasks appears twice.
                if (GetDrawingData(dwgData.DrawingRowId) != null)
                    RemoveDrawingData(dwgData.DrawingRowId);

                DrawingList.Add(dwgData);
            }

            foreach (int opcRowId in attribFlowTask.ProcessedOPCs)
                ProcessedOPCs.Add(opcRowId);
        }
    }
}
