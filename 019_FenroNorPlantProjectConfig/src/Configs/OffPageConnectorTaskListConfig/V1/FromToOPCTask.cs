/*
 * Holds one off-page connector task in the V1 XML layout as a GUID and a list of per-drawing data.
 * Drawings are found, removed and merged by DrawingRowId. CloneAs converts the task into the
 * FromToOPCTask type of the parent namespace, and each drawing entry is converted with its own
 * CloneAs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.V1
{

    [XmlRoot("FromToOPCTask")]
    public class FromToOPCTask
    {
        private string? _taskGuid = null;
        private List<DrawingData>? _drawingList = null;
        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        /// <summary>
        /// A new GUID is generated on the first read when none is set, so every task has an id even
        /// if it was never assigned.
        /// </summary>
        public string TaskGuid
        {
            get
            {
                if (string.IsNullOrEmpty(_taskGuid))
                    _taskGuid = System.Guid.NewGuid().ToString();
                return _taskGuid;
            }
            set => _taskGuid = value;
        }

        [XmlArray("DrawingList")]
        [XmlArrayItem("DrawingData")]
        public List<DrawingData> DrawingList
        {
            get
            {
                if (_drawingList == null)
                    _drawingList = new List<DrawingData>();
                return _drawingList;
            }
            set => _drawingList = value;
        }

        //Operation with DrawingData object
        public DrawingData? GetDrawingData(int dwgId)
        {
            foreach (DrawingData drw in DrawingList)

                if (drw.DrawingRowId.Equals(dwgId))
                    return drw;

            return null;
        }

        public void RemoveDrawingData(int dwgId)
        {
            // Searches again after each removal until nothing matches, so every duplicate with
            // that id is removed. The getter call in GetDrawingData has already created
            // _drawingList before it is used here.
            for (DrawingData? drw = GetDrawingData(dwgId); drw != null; drw = GetDrawingData(dwgId))
                _drawingList.Remove(drw);
        }

        //Merge two FromToOPCTask objects (DrawingList). If there is a drawing specified since the first object
        //to merge then its copy in the first object is removed.
        public void MergeWith(FromToOPCTask fromToOPCTask)
        {
            // Entries from the other task replace every entry here with the same id and are added
            // at the end as the same object references, not copies.
            foreach (DrawingData drw in fromToOPCTask.DrawingList)
            {
                if (GetDrawingData(drw.DrawingRowId) != null)
                    RemoveDrawingData(drw.DrawingRowId);

                DrawingList.Add(drw);
            }
        }

        public FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.FromToOPCTask CloneAs(bool makeSaveCopy = false)
        {
            FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.FromToOPCTask objClone = new FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.FromToOPCTask();
            AssignAs(objClone, makeSaveCopy);
            return objClone;
        }

        /// <summary>
        /// The getter always returns a list, so the clone always gets a new list whose entries are
        /// converted with CloneAs; null entries stay null.
        /// </summary>
        public void AssignAs(FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.FromToOPCTask clone, bool makeSaveCopy = false)
        {
            clone.TaskGuid = this.TaskGuid.StringCopy();
            clone.DrawingList = null;
            if (this.DrawingList != null)
            {
                clone.DrawingList = new List<FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.DrawingData>();
                foreach (DrawingData obj in this.DrawingList)
                {
                    clone.DrawingList.Add(obj?.CloneAs(false));
                }
            }
        }
    }

}
