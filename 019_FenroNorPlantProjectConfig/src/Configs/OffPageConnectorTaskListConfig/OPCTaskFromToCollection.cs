/*
 * Keeps a per-project list of off-page connector tasks, each a GUID-keyed group of drawing
 * entries, and reads and writes it as XML settings. OPCTaskFromToCollection holds the
 * FromToOPCTask list and exposes a lazily created static Instance that Load replaces. It tracks
 * edits by comparing itself with a SaveCopy snapshot, which is taken on load and refreshed after
 * each Save. Equality runs down the tree: the == operators call static Equals, which calls
 * Compare, which pairs tasks by GUID and then drawing entries by name and row id.
 * AddAttributeFlowTask either merges into the task with the same GUID or takes the new task's
 * drawings out of the other tasks before appending it. The V1 FromToOPCTaskList is a separate
 * format with its own XML file handling, and the collection's constructor can convert it.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.V1;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraEditors;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig
{

#region Attribute Settings

    /// <summary>
    /// One task: a GUID plus the drawing entries it covers. Equality compares only the drawing
    /// entries, so TaskGuid takes no part in Compare or GetHashCode.
    /// </summary>
    [XmlRoot("FromToOPCTask")]
    public class FromToOPCTask
    {
        #region Variables

        /// <summary>
        /// Snapshot made by MakeSaveCopy; HasChanges compares the task against it.
        /// </summary>
        private FromToOPCTask _saveCopy;


        private string _taskGuid;

        private List<DrawingData> _drawingList;

        #endregion

        #region Properties

        [XmlAttribute]
        public string TaskGuid
        {
            // A missing GUID is created on first read and kept. Reading TaskGuid on a fresh
            // object, including when the serializer writes it out, therefore fixes its identity.
            get
            {
                if (string.IsNullOrEmpty(_taskGuid))
                {
                    _taskGuid = Guid.NewGuid().ToString();
                }
                return _taskGuid;
            }
            set
            {
                _taskGuid = value;
            }
        }

        [XmlArray("Drawings")]
        [XmlArrayItem("Data")]
        public List<DrawingData> DrawingList
        {
            // The getter never returns null. A null stored through the setter is replaced by an
            // empty list on the next read.
            get
            {
                if (_drawingList == null)
                {
                    _drawingList = new List<DrawingData>();
                }
                return _drawingList;
            }
            set { _drawingList = value; }
        }

        /// <summary>
        /// Linear search that returns the first entry with this row id, or null. Only the row id is
        /// checked, not the name.
        /// </summary>
        public DrawingData GetDrawingData(int dwgId)
        {
            foreach (var dwgData in DrawingList)
            {
                if (dwgData.DrawingRowId == dwgId)
                {
                    return dwgData;
                }
            }
            return null;
        }

        public void RemoveDrawingData(int dwgId)
        {
            var dwgData = GetDrawingData(dwgId);
            // Remove drops only the first match, so the lookup repeats until no entry with the row
            // id is left. _drawingList is non-null here because GetDrawingData went through the
            // DrawingList getter.
            while (dwgData != null)
            {
                _drawingList.Remove(dwgData);
                dwgData = GetDrawingData(dwgId);
            }
        }

        /// <summary>
        /// Each incoming entry replaces every entry with the same row id and is appended at the
        /// end. The incoming objects themselves are stored, not clones. Example: this holds rows 3
        /// and 5 and the incoming task holds 5, so the list becomes 3 followed by the incoming 5.
        /// </summary>
        public void MergeWith(FromToOPCTask fromToOPCTask)
        {
            foreach (var dwg in fromToOPCTask.DrawingList)
            {
                if (GetDrawingData(dwg.DrawingRowId) != null)
                {
                    RemoveDrawingData(dwg.DrawingRowId);
                }
                DrawingList.Add(dwg);
            }
        }
        #endregion

        #region ConfigsBase Methods
        [XmlIgnore]
        public FromToOPCTask SaveCopy
        {
            get
            {
                return _saveCopy;
            }
            set
            {
                _saveCopy = value;
            }
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get { return false; }
        }

        public bool HasChanges()
        {
            // != goes through static Equals and Compare. A null SaveCopy counts as a change, since
            // Equals(this, null) is false.
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            // Clone(true) also asks each source drawing entry to make its own save copy.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public FromToOPCTask Clone(bool makeSaveCopy = false)
        {
            var clone = new FromToOPCTask();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// Replaces this object's contents with copies from src: the GUID string and a new list of
        /// cloned entries, with null entries kept as null. With makeSaveCopy set, each entry of
        /// src, not of the copy, is asked to make its own save copy.
        /// </summary>
        public void AssignFrom(FromToOPCTask src, bool makeSaveCopy = false)
        {
            TaskGuid = src.TaskGuid.StringCopy();
            DrawingList = null;
            if (src.DrawingList != null)
            {
                DrawingList = new List<DrawingData>();
                foreach (var dwg in src.DrawingList)
                {
                    DrawingList.Add(dwg?.Clone());
                    if (makeSaveCopy)
                    {
                        dwg?.MakeSaveCopy();
                    }
                }
            }
        }

        /// <summary>
        /// Only reports whether the task differs from its save copy. Nothing is written, and
        /// prjDbChanges keeps its incoming value because it is OR-ed with false.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var hasChanges = HasChanges();
            var prjDbChangesTemp = false;
            prjDbChanges = prjDbChanges || prjDbChangesTemp;
            return hasChanges;
        }

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            return false;
        }

        /// <summary>
        /// Pairs each entry here with an entry in second that has the same name (current culture,
        /// ignoring case) and the same row id, then requires the pair to compare equal. Example:
        /// {A/3, B/5} against {b/5, a/3} is equal, because order and name case do not matter; {A/3}
        /// against {A/4} is not.
        /// </summary>
        public bool Compare(FromToOPCTask second)
        {
            if (second == null)
            {
                return false;
            }

            if (DrawingList != null && second.DrawingList != null)
            {
                if (DrawingList.Count != second.DrawingList.Count)
                {
                    return false;
                }
                foreach (var drawingDataBase in DrawingList)
                {
                    var drawingOfSecond = second.DrawingList.FirstOrDefault(o => o.DrawingName.Equals(drawingDataBase.DrawingName, StringComparison.CurrentCultureIgnoreCase)
                      && o.DrawingRowId == drawingDataBase.DrawingRowId);
                    if (drawingOfSecond == null || drawingDataBase != drawingOfSecond)
                    {
                        return false;
                    }
                }
            }
            else if ((DrawingList == null && second.DrawingList != null) || (DrawingList != null && second.DrawingList == null))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) inside this class, so the == and != operators reach
        /// Compare. Two nulls are equal and a single null is not. The casts throw
        /// InvalidCastException when an argument is not a FromToOPCTask.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            return ((FromToOPCTask)first).Compare((FromToOPCTask)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            // The type test keeps other objects away from the cast into Compare.
            return (second is FromToOPCTask && Compare((FromToOPCTask)second));
        }

        public static bool operator ==(FromToOPCTask first, FromToOPCTask second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(FromToOPCTask first, FromToOPCTask second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Folds entry hashes in list order: start at 7, then hash = hash*3 XOR entryHash, with
            // 0 for a null entry. Example with entry hashes 5 and 2: 21^5 = 16, then 48^2 = 50.
            var hash = 7;
            if (DrawingList != null)
            {
                foreach (var dwg in DrawingList)
                {
                    hash = (hash * 3) ^ (dwg != null ? dwg.GetHashCode() : 0);
                }
            }
            return hash;
        }
        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            // Shows the GUID and the entry count, with 0 when the list is null.
            return $"{base.ToString()}: <{TaskGuid}>, <{DrawingList?.Count ?? 0}>";
        }

        #endregion

        #region Methods
        /// <summary>
        /// Resolved through LogHelper on each access rather than cached.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion
    }

    /// <summary>
    /// Project-wide task list stored as an XML settings file under the project folder. The
    /// ConfigsBase base receives the settings id, the file path and the version when the object is
    /// constructed.
    /// </summary>
    [XmlRoot("OPCTaskList")]
    public class OPCTaskFromToCollection : ConfigsBase
    {
        #region Variables
        private OPCTaskFromToCollection _saveCopy;
        private static OPCTaskFromToCollection _instance;

        /// <summary>
        /// Passed to the ConfigsBase constructor as the id of this settings block.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("B6372561-E73F-45ee-9C41-662122769AA5");

        /// <summary>
        /// File name of the current storage location; FileName joins it with
        /// FromToOPCTaskListFolder under the project folder.
        /// </summary>
        public const string FromToOPCTaskListnFile = "OPCTask.Collection.xml";
        public const string FromToOPCTaskListFolder = @"ACPlantTools\PlantExpressTools\OffPageConnectors";


        /// <summary>
        /// File name and folder that the FileNameOld path properties build on.
        /// </summary>
        public const string FromToOPCTaskListnFileOld = "FromToOPCTaskList.xml";
        public const string FromToOPCTaskListFolderOld = @"ACPlantTools\PlantExpressTools";

        private bool _isLoaded;

        private List<FromToOPCTask> _tasks;

        #endregion

        #region Properties

        [XmlArray("Tasks")]
        [XmlArrayItem("FromTo")]
        public List<FromToOPCTask> Tasks
        {
            get
            {
                if (_tasks == null)
                {
                    _tasks = new List<FromToOPCTask>();
                }
                return _tasks;
            }
            set { _tasks = value; }
        }

        /// <summary>
        /// Returns every task that has an entry for the row id. A task is added once per matching
        /// entry, so duplicate entries make it appear more than once. It reads _tasks directly, so
        /// an unset list gives an empty result.
        /// </summary>
        public List<FromToOPCTask> GetTasksForDrawing(int dwgId)
        {
            List<FromToOPCTask> tasksForDrawing = new List<FromToOPCTask>();
            if (_tasks != null)
            {
                foreach (var task in _tasks)
                {
                    foreach (var drawing in task.DrawingList)
                    {
                        if (drawing.DrawingRowId == dwgId)
                        {
                            tasksForDrawing.Add(task);
                        }
                    }
                }
            }
            return tasksForDrawing;
        }

        /// <summary>
        /// Collects the distinct row ids across all tasks, in the order they are first seen; the
        /// Contains check makes this quadratic in the number of entries.
        /// </summary>
        public List<int> GetDrawingsWithTasks()
        {
            var result = new List<int>();
            // Reads through Tasks, so an empty list is used when none has been read or set.
            foreach (var task in Tasks)
            {
                foreach (var dwg in task.DrawingList)
                {
                    if (!result.Contains((int)dwg.DrawingRowId))
                    {
                        result.Add((int)dwg.DrawingRowId);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Exact, case-sensitive GUID match through ==, unlike Compare, which ignores case. Returns
        /// null when no task matches.
        /// </summary>
        public FromToOPCTask GetTask(string taskGuid)
        {
            if (_tasks != null)
            {
                foreach (var frToTaskTemp in _tasks)
                {
                    if (frToTaskTemp.TaskGuid == taskGuid)
                    {
                        return frToTaskTemp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// When a task with the same GUID exists, the new entries are merged into it. Otherwise the
        /// new task takes over its drawings: the other tasks lose their entries for those row ids,
        /// tasks left empty are dropped, and the new object is appended as is.
        /// </summary>
        public void AddAttributeFlowTask(FromToOPCTask fromToOPCTask)
        {
            var task = GetTask(fromToOPCTask.TaskGuid);
            if (task != null)
            {
                task.MergeWith(fromToOPCTask);
            }
            else
            {
                if (_tasks != null && _tasks.Count > 0)
                {
                    // Emptied tasks are collected and removed after the loops, because removing
                    // from _tasks inside the foreach would invalidate its enumerator.
                    List<FromToOPCTask> tasksToRemove = new List<FromToOPCTask>();
                    foreach (var dwg in fromToOPCTask.DrawingList)
                    {
                        foreach (var frToTaskTemp in _tasks)
                        {
                            // Matching entries are gathered first for the same reason, then
                            // removed from that task's list.
                            var dwgsToRemove = new List<DrawingData>();
                            foreach (var tempTaskDwg in frToTaskTemp.DrawingList)
                            {
                                if (tempTaskDwg.DrawingRowId == dwg.DrawingRowId)
                                {
                                    dwgsToRemove.Add(tempTaskDwg);
                                }
                            }
                            if (dwgsToRemove.Count > 0)
                            {
                                foreach (var dwgToRemove in dwgsToRemove)
                                {
                                    frToTaskTemp.DrawingList.Remove(dwgToRemove);
                                }
                                // Example: task A has rows 3 and 5, task B has row 5, and the new
                                // task has row 5. A keeps row 3, B becomes empty and is listed for
                                // removal, and the new task is appended. A task that is already
                                // empty yields no further matches, so it is listed only once.
                                if (frToTaskTemp.DrawingList.Count == 0)
                                {
                                    tasksToRemove.Add(frToTaskTemp);
                                }
                            }
                        }
                    }
                    if (tasksToRemove.Count > 0)
                    {
                        foreach (var taskToRemove in tasksToRemove)
                        {
                            _tasks.Remove(taskToRemove);
                        }
                    }
                }
                // Goes through the Tasks getter, so a null _tasks is turned into a new list first.
                Tasks.Add(fromToOPCTask);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Static, so handlers hear about any instance. It is raised with a null sender and no
        /// data, and nothing in this class raises it.
        /// </summary>
        public static event EventHandler FromToOPCTaskListConfigurationChanged;

        public static void RaiseFromToOPCTaskListConfigurationChanged()
        {
            FromToOPCTaskListConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }
        #endregion

        #region ConfigsBase Methods

        /// <summary>
        /// FileName is evaluated here, so the path handed to the base reflects the project folder
        /// at the time of construction.
        /// </summary>
        public OPCTaskFromToCollection() : base(_settingsId, FileName, ActualSettingsVersion)
        {
        }

        /// <summary>
        /// Builds a current collection from a V1 list through AssignFrom.
        /// </summary>
        public OPCTaskFromToCollection(FromToOPCTaskList src) : this()
        {
            AssignFrom(src);
        }

        [XmlIgnore]
        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
            set
            {
                _isLoaded = value;
            }
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get { return false; }
        }

        public bool HasChanges()
        {
            // A null SaveCopy counts as a change, since Equals(this, null) is false.
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public OPCTaskFromToCollection Clone(bool makeSaveCopy = false)
        {
            // The chained assignment sets IsCloning on both this object and the clone, so
            // IsBaseAction reports true on each while the copy is made; both flags are cleared
            // afterwards. The clone is stamped with ActualSettingsVersion, which overrides the
            // version AssignFrom copied.
            var clone = new OPCTaskFromToCollection { IsCloning = IsCloning = true };
            clone.AssignFrom(this, makeSaveCopy);
            clone.SettingsVersion = ActualSettingsVersion;
            clone.IsCloning = IsCloning = false;
            return clone;
        }

        /// <summary>
        /// Deep-copies the task list through FromToOPCTask.Clone and copies SettingsVersion. With
        /// makeSaveCopy set, each source task also refreshes its own SaveCopy.
        /// </summary>
        public void AssignFrom(OPCTaskFromToCollection src, bool makeSaveCopy = false)
        {
            Tasks = null;
            if (src.Tasks != null)
            {
                Tasks = new List<FromToOPCTask>();
                foreach (var task in src.Tasks)
                {
                    Tasks.Add(task?.Clone());
                    if (makeSaveCopy)
                    {
                        task?.MakeSaveCopy();
                    }
                }
            }
            SettingsVersion = src.SettingsVersion;
        }
        /// <summary>
        /// Fills Tasks from a V1 list by calling CloneAs on each task. SettingsVersion is left as
        /// it was.
        /// </summary>
        public void AssignFrom(FromToOPCTaskList src)
        {
            Tasks = null;
            if (src.Tasks != null)
            {
                Tasks = new List<FromToOPCTask>();
                foreach (var task in src.Tasks)
                {
                    Tasks.Add(task?.CloneAs());
                }
            }
        }

        /// <summary>
        /// Writes the file only when the collection differs from its save copy, and Save checks
        /// ReadyForSave again. prjDbChanges keeps its incoming value.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var hasChanges = HasChanges();
            if (hasChanges)
            {
                Save();
            }
            bool prjDbChangesTemp = false;
            prjDbChanges = prjDbChanges || prjDbChangesTemp;
            return hasChanges;
        }

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }

        /// <summary>
        /// IsComparing stays raised for the whole comparison, so IsBaseAction reads true, and
        /// finally clears it on every return path. Tasks are paired by GUID ignoring case
        /// (invariant culture), and each pair must be equal under FromToOPCTask's ==, which means
        /// matching drawing entries. Example: the same two GUIDs in any order with equal entries
        /// give true; one extra task gives false at the count check.
        /// </summary>
        public bool Compare(OPCTaskFromToCollection second)
        {
            IsComparing = true;
            try
            {
                if (second == null)
                {
                    return false;
                }

                if (Tasks != null && second.Tasks != null)
                {
                    if (Tasks.Count != second.Tasks.Count)
                    {
                        return false;
                    }
                    foreach (var fromToOPCTaskListBase in Tasks)
                    {
                        var fromToOPCTaskList = second.Tasks.FirstOrDefault(o => o.TaskGuid.Equals(fromToOPCTaskListBase.TaskGuid, StringComparison.InvariantCultureIgnoreCase));
                        if (fromToOPCTaskList == null || fromToOPCTaskListBase != fromToOPCTaskList)
                        {
                            return false;
                        }
                    }
                }
                else if ((Tasks == null && second.Tasks != null) || (Tasks != null && second.Tasks == null))
                {
                    return false;
                }
                return true;
            }
            finally
            {
                IsComparing = false;
            }
        }

        /// <summary>
        /// Hides object.Equals(object, object) here, so the operators reach Compare. Two nulls are
        /// equal, a single null is not, and a non-collection argument makes the cast throw.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            return ((OPCTaskFromToCollection)first).Compare((OPCTaskFromToCollection)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            return (second is OPCTaskFromToCollection && Compare((OPCTaskFromToCollection)second));
        }

        public static bool operator ==(OPCTaskFromToCollection first, OPCTaskFromToCollection second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(OPCTaskFromToCollection first, OPCTaskFromToCollection second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Same fold as for tasks: start at 7, then hash*3 XOR each task's hash in list order,
            // with 0 for a null task.
            var hash = 7;
            if (Tasks != null)
            {
                foreach (var task in Tasks)
                {
                    hash = (hash * 3) ^ (task != null ? task.GetHashCode() : 0);
                }
            }
            return hash;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Created empty on the first read when nothing has been set. Load replaces it, with null
        /// as well; after that the next read creates a fresh, unloaded empty collection.
        /// </summary>
        [XmlIgnore]
        public static OPCTaskFromToCollection Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new OPCTaskFromToCollection();
                }
                return _instance;
            }
            internal set
            {
                _instance = value;
            }
        }

        #region Current

        [XmlIgnore]
        public OPCTaskFromToCollection SaveCopy
        {
            get
            {
                return _saveCopy;
            }
            set
            {
                _saveCopy = value;
            }
        }

        [XmlIgnore]
        public static string ProjectFromToOPCTaskListSettingsFolder
        {
            get
            {
                // Without a project folder the relative folder constant is returned as is;
                // otherwise it is placed under the project folder.
                var projectFolder = PlantProject_.ProjectFolderPath;
                return string.IsNullOrEmpty(projectFolder)
                    ? FromToOPCTaskListFolder
                    : Path.Combine(projectFolder, FromToOPCTaskListFolder);
            }
        }

        [XmlIgnore]
        public static string FileName
        {
            // Each read rebuilds the path from the current project folder and stores it in the
            // shared _fileName. Any exception from the folder lookup or Path.Combine makes it
            // return null.
            get
            {
                try
                {
                    _fileName = Path.Combine(ProjectFromToOPCTaskListSettingsFolder, FromToOPCTaskListnFile);
                }
                catch (Exception)
                {
                    return null;
                }
                return _fileName;
            }
            internal set
            {
                _fileName = value;
            }
        }

        /// <summary>
        /// Instance access to the static path. The setter writes the shared static field, which
        /// affects every instance.
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            get
            {
                return FileName;
            }
            set { _fileName = value; }
        }
        #endregion

        #region Obsolete

        [XmlIgnore]
        public static string ProjectFromToOPCTaskListSettingsFolderOld
        {
            get
            {
                // Records the current project folder in _projectFolderPathOld whenever that folder
                // is non-empty and different; FileNameOld compares against this record.
                var projectFolder = PlantProject_.ProjectFolderPath;
                if (!string.IsNullOrEmpty(projectFolder) && projectFolder != _projectFolderPathOld)
                {
                    _projectFolderPathOld = projectFolder;
                }
                return string.IsNullOrEmpty(projectFolder)
                    ? FromToOPCTaskListFolder
                    : Path.Combine(projectFolder, FromToOPCTaskListFolderOld);
            }
        }

        /// <summary>
        /// Last project folder seen by ProjectFromToOPCTaskListSettingsFolderOld.
        /// </summary>
        private static string _projectFolderPathOld;


        /// <summary>
        /// Shared by all instances; the FileName getter and the setters write it.
        /// </summary>
        private static string _fileName;
        private static string _fileNameOld;
        [XmlIgnore]
        public static string FileNameOld
        {
            // The path is rebuilt when _fileName is empty or the project folder differs from the
            // recorded one. Rebuilding goes through the Old folder property, which updates the
            // record, so a later read in the same project returns the cached _fileNameOld.
            // Exceptions make it return null.
            get
            {
                try
                {
                    var projectFolder = PlantProject_.ProjectFolderPath;
                    if (string.IsNullOrEmpty(_fileName) || projectFolder != _projectFolderPathOld)
                    {
                        _fileNameOld = Path.Combine(ProjectFromToOPCTaskListSettingsFolderOld, FromToOPCTaskListnFileOld);
                    }
                }
                catch (Exception)
                {
                    return null;
                }
                return _fileNameOld;
            }
        }
        /// <summary>
        /// Instance access to the static old path; the setter writes the shared _fileNameOld.
        /// </summary>
        [XmlIgnore]
        public string InternalFileNameOld
        {
            get
            {
                return FileNameOld;
            }
            set { _fileNameOld = value; }
        }

        #endregion

        #endregion

        #region Serialize

        /// <summary>
        /// True while a compare, a clone or any load is running. IsLoading is static, so a load on
        /// any instance counts.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseAction
        {
            get
            {
                return (IsComparing || IsLoading || IsCloning);
            }
        }

        [XmlIgnore]
        public bool IsComparing { get; set; }

        /// <summary>
        /// Static, so a Load on one instance makes IsBaseAction true on every instance until it
        /// finishes.
        /// </summary>
        [XmlIgnore]
        public static bool IsLoading { get; set; }

        [XmlIgnore]
        internal bool IsCloning { get; set; }

        /// <summary>
        /// Reads the file into a new object, not into this one, and returns it. A file is
        /// deserialized only if it exists and GetVersion reports more than 1; otherwise, or on any
        /// exception, the result is null, and exceptions are logged, not rethrown. A loaded object
        /// is stamped with ActualSettingsVersion and given a save copy, so HasChanges is false
        /// right after loading. Instance is replaced by the result, null included, and IsLoading is
        /// cleared in finally.
        /// </summary>
        public OPCTaskFromToCollection Load()
        {
            OPCTaskFromToCollection loadedSettings = null;
            try
            {
                IsLoading = true;
                try
                {
                    var fileName = FileName;
                    if (FileExists(InternalFileName) && GetVersion(fileName, ActualSettingsVersion, 1) > 1)
                    {
                        loadedSettings = FromXmlFile<OPCTaskFromToCollection>(fileName, false);
                        loadedSettings.IsLoaded = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("[Load] - ex", ex);
                }
                if (loadedSettings != null)
                {
                    loadedSettings.SettingsVersion = ActualSettingsVersion;
                    loadedSettings?.MakeSaveCopy();
                }

                _instance = loadedSettings;
                return loadedSettings;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Saving is due when forced or when the collection differs from _saveCopy, and a null copy
        /// counts as a difference. An empty task list is not written when no file exists yet, but
        /// it is written over an existing file. Example: Tasks empty and no file gives false; Tasks
        /// empty, file present and changed gives true.
        /// </summary>
        bool ReadyForSave(bool forceSave = false)
        {
            var readyForSave = (forceSave || (this != _saveCopy));
            if (readyForSave)
            {
                if (Tasks == null || Tasks.Count == 0)
                {

                    if (!FileExists(FileName))
                    {
                        readyForSave = false;
                    }
                }
            }
            return readyForSave;
        }

        /// <summary>
        /// Stamps the current version, writes through ToXmlFile, then refreshes _saveCopy with
        /// Clone() so HasChanges turns false. Write failures are logged and rethrown before
        /// _saveCopy is touched, so the changes still show as pending.
        /// </summary>
        public void Save(bool forceSave = false)
        {
            if (ReadyForSave(forceSave))
            {
                try
                {
                    SettingsVersion = ActualSettingsVersion;
                    this.ToXmlFile<OPCTaskFromToCollection>(this, FileName);
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
                _saveCopy = Clone();
            }
        }

        #endregion

        #region Methods

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Current settings format version: passed to ConfigsBase and stamped by Save, Clone and
        /// Load.
        /// </summary>
        public const int ActualSettingsVersion = 2;
        #region Delete

        /// <summary>
        /// Passes the current file path to RemoveFileFromZip.
        /// </summary>
        public void DeleteStorageFile()
        {
            RemoveFileFromZip(InternalFileName);
        }

        #endregion

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            // Shows the task count, with 0 when the list is null.
            return $"{base.ToString()}: <{Tasks?.Count ?? 0}>";
        }

        #endregion
    }

    #endregion Connector Settings
}

namespace FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.V1
{
    #region Obsolete

    /// <summary>
    /// Separate task-list format with its own file handling. It writes and reads FileName inside a
    /// given folder directly through XmlSerializer and tags itself with a Version value.
    /// </summary>
    [XmlRoot("FromToOPCTaskList")]
    public class FromToOPCTaskList
    {
        #region Fields

        public const string FileName = "FromToOPCTaskList.xml";
        /// <summary>
        /// Only Version1 exists, and CurrentVersion is an alias of it.
        /// </summary>
        public enum FromToOPCTaskListVersion : int
        {
            Version1 = 1,
            CurrentVersion = Version1
        }

        private int _version;

        private List<FromToOPCTask> _tasks;
        #endregion Fields

        #region Properties
        /// <summary>
        /// ToXmlFile overwrites it with the minimum required version on every call.
        /// </summary>
        public int Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        /// <summary>
        /// Items are written as FromToOPCTask elements, whereas the current collection names them
        /// FromTo.
        /// </summary>
        [XmlArray("Tasks")]
        [XmlArrayItem("FromToOPCTask")]
        public List<FromToOPCTask> Tasks
        {
            get
            {
                if (_tasks == null)
                {
                    _tasks = new List<FromToOPCTask>();
                }
                return _tasks;
            }
            set { _tasks = value; }
        }
        #endregion Properties

        /// <summary>
        /// Creates the folder if needed, writes the list into FileName inside it and returns the
        /// full path. Every handled failure is rethrown as a PTException with a resource message,
        /// and the original exception is kept as the inner one.
        /// </summary>
        public string ToXmlFile(string path)
        {
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (ArgumentException ex)
                {
                    throw new PTException(string.Format(PlantToolsResources.Msg_InvalidDirectory, path), ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, ex);
                }
                catch (PathTooLongException ex)
                {
                    throw new PTException(PlantToolsResources.Msg_PathTooLong, ex);
                }
                catch (DirectoryNotFoundException ex)
                {
                    throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, path), ex);
                }
                catch (IOException ex)
                {
                    // Reached only for IOExceptions other than the path-too-long and
                    // directory-not-found cases caught above, which derive from IOException.
                    throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
                }
            }
            try
            {
                FromToOPCTaskListVersion requiredMinimumVersion = GetRequiredMinimumVersion();
                Version = (int)requiredMinimumVersion;
                string text = Path.Combine(path, FileName);
                // An existing file is truncated and rewritten; otherwise CreateNew creates it.
                FileMode mode = (File.Exists(text) ? FileMode.Truncate : FileMode.CreateNew);
                using (FileStream fs = new FileStream(text, mode, FileAccess.Write))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(GetType());
                    xmlSerializer.Serialize(fs, this);
                    return text;
                }
            }
            catch (SecurityException ex2)
            {
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, ex2);
            }
            catch (InvalidOperationException ex3)
            {
                // XmlSerializer reports serialization problems as InvalidOperationException.
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex3);
            }
            catch (IOException ex4)
            {
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex4);
            }
            catch (UnauthorizedAccessException ex5)
            {
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, ex5);
            }
        }

        /// <summary>
        /// Returns null when the file is missing, blocked by permissions or path limits, or cannot
        /// be deserialized. An XmlException from malformed XML in the first pass, or a
        /// FormatException from a non-numeric Version, is not caught and reaches the caller.
        /// </summary>
        public static FromToOPCTaskList FromXml(string path)
        {
            var xmlPath = Path.Combine(path, FileName);
            try
            {
                using (var sr = new FileStream(xmlPath, FileMode.Open, FileAccess.Read))
                {
                    var readXml = new XmlDocument();
                    readXml.Load(sr);
                    // The first pass reads the Version element through XmlDocument; the file is
                    // then reopened and deserialized as a whole.
                    var nlGrp = readXml.SelectSingleNode(@"./FromToOPCTaskList/Version");
                    if (nlGrp != null)
                    {
                        var version = int.Parse(nlGrp.InnerText);
                    }
                }
                using (var fileStream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read))
                {
                    var xmlFormatter = new XmlSerializer(typeof(FromToOPCTaskList));
                    return (FromToOPCTaskList)xmlFormatter.Deserialize(fileStream);
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (FileNotFoundException)
            {
            }
            catch (SecurityException)
            {
            }
            catch (PathTooLongException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            return null;
        }

        public static bool Exists(string path)
        {
            // Checks only for FileName inside the given folder.
            return File.Exists(Path.Combine(path, FileName));
        }

        public void DeleteStorageFile(string path)
        {
            // File.Delete does nothing when the file is absent, but it throws when the folder does
            // not exist.
            File.Delete(Path.Combine(path, FileName));
        }

        /// <summary>
        /// Exact, case-sensitive GUID match; returns null when no task matches.
        /// </summary>
        public FromToOPCTask GetTask(string taskGuid)
        {
            if (_tasks != null)
            {
                foreach (var frToTaskTemp in _tasks)
                {
                    if (frToTaskTemp.TaskGuid == taskGuid)
                    {
                        return frToTaskTemp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A task is added once per entry with the row id, so duplicate entries repeat it.
        /// </summary>
        public List<FromToOPCTask> GetTasksForDrawing(int dwgId)
        {
            List<FromToOPCTask> tasksForDrawing = new List<FromToOPCTask>();
            if (_tasks != null)
            {
                foreach (var task in _tasks)
                {
                    foreach (var drawing in task.DrawingList)
                    {
                        if (drawing.DrawingRowId == dwgId)
                        {
                            tasksForDrawing.Add(task);
                        }
                    }
                }
            }
            return tasksForDrawing;
        }

        /// <summary>
        /// Distinct row ids across all tasks, in the order they are first seen.
        /// </summary>
        public List<int> GetDrawingsWithTasks()
        {
            var result = new List<int>();
            foreach (var task in _tasks)
            {
                foreach (var dwg in task.DrawingList)
                {
                    if (!result.Contains((int)dwg.DrawingRowId))
                    {
                        result.Add((int)dwg.DrawingRowId);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same rules as the current collection: merge into the task with the same GUID, or strip
        /// the new task's row ids from the other tasks, drop the emptied ones and append.
        /// </summary>
        public void AddAttributeFlowTask(FromToOPCTask fromToOPCTask)
        {
            var task = GetTask(fromToOPCTask.TaskGuid);
            if (task != null)
            {
                task.MergeWith(fromToOPCTask);
            }
            else
            {
                if (_tasks != null && _tasks.Count > 0)
                {
                    List<FromToOPCTask> tasksToRemove = new List<FromToOPCTask>();
                    foreach (var dwg in fromToOPCTask.DrawingList)
                    {
                        foreach (var frToTaskTemp in _tasks)
                        {
                            var dwgsToRemove = new List<DrawingData>();
                            foreach (var tempTaskDwg in frToTaskTemp.DrawingList)
                            {
                                if (tempTaskDwg.DrawingRowId == dwg.DrawingRowId)
                                {
                                    dwgsToRemove.Add(tempTaskDwg);
                                }
                            }
                            if (dwgsToRemove.Count > 0)
                            {
                                foreach (var dwgToRemove in dwgsToRemove)
                                {
                                    frToTaskTemp.DrawingList.Remove(dwgToRemove);
                                }
                                if (frToTaskTemp.DrawingList.Count == 0)
                                {
                                    tasksToRemove.Add(frToTaskTemp);
                                }
                            }
                        }
                    }
                    if (tasksToRemove.Count > 0)
                    {
                        foreach (var taskToRemove in tasksToRemove)
                        {
                            _tasks.Remove(taskToRemove);
                        }
                    }
                }
                Tasks.Add(fromToOPCTask);
            }
        }

        /// <summary>
        /// Always Version1, the only value the enum has.
        /// </summary>
        private static FromToOPCTaskListVersion GetRequiredMinimumVersion()
        {
            return FromToOPCTaskListVersion.Version1;
        }

        #region Methods
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion

    }

    /// <summary>
    /// Drawing entry made of a row id and a name, with a conversion to the DrawingData type of the
    /// current namespace.
    /// </summary>
    [XmlRoot("DrawingData")]
    public class DrawingData
    {
        private int _dwgRowId;

        private string _drawingName;

        public DrawingData(int dwgRowId, string dwgName)
        {
            _dwgRowId = dwgRowId;
            _drawingName = dwgName;
        }

        /// <summary>
        /// Parameterless constructor that XmlSerializer needs in order to create instances.
        /// </summary>
        public DrawingData()
        {
        }

        public int DrawingRowId
        {
            get { return _dwgRowId; }
            set { _dwgRowId = value; }
        }

        public string DrawingName
        {
            get { return _drawingName; }
            set { _drawingName = value; }
        }

        /// <summary>
        /// Creates a DrawingData of the current namespace and copies the name and row id into it
        /// through AssignAs.
        /// </summary>
        public FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.DrawingData CloneAs(bool makeSaveCopy = false)
        {
            var clone = new FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.DrawingData();
            AssignAs(clone, makeSaveCopy);
            return clone;
        }

        public void AssignAs(FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig.DrawingData clone, bool makeSaveCopy = false)
        {
            clone.DrawingName = DrawingName.StringCopy();
            clone.DrawingRowId = DrawingRowId;
        }

        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }
    }
    #endregion Obsolete
}
