/*
 * Persists a collection of attribute flow tasks as an XML file stored in the project's zip through
 * PTZipFileManager, and keeps the tasks consistent when new ones arrive. Writing, deleting and
 * renaming open the zip through SettingsManager only when it is not already open, close it again
 * only in that case, and notify SettingsManager after changing zip content. AddAttributeFlowTask
 * either merges a task that has the same GUID or removes from older tasks every property that the
 * new task also sets on the same drawing line. UpdateGuids and UpdateRowIds translate between
 * database row ids and row GUIDs, so stored tasks can follow rows whose ids differ.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Windows.Forms;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.DataObjects;


namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask
{
    public class AttributeFlowTaskList
    {
        public const string FileName = "AttributeFlowTaskList.xml";

        public enum AttributeFlowTaskListVersion
        {
            Version1 = 1,
            Version2 = 2, // Db independance / Row Ids changed to Row Guids

            /// <summary>
            /// Alias of the newest format; GetRequiredMinimumVersion also returns Version2.
            /// </summary>
            CurrentVersion = Version2,
        };

        public static string Folder = SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder;
        public static string RelativeFolderPath = @"ACPlantTools\PlantSpecDriven";

        /// <summary>
        /// ToXmlFile sets this to the required minimum version just before the list is serialized.
        /// </summary>
        public int Version { get; set; }
        private List<AttributeFlowTask> _tasks;

        public List<AttributeFlowTask> Tasks
        {
            // Created on first read through this property. GetTasksForDrawing,
            // GetDrawingsWithTasks and GetTask read _tasks directly and treat null as an empty
            // list.
            get => _tasks ?? (_tasks = new List<AttributeFlowTask>());
            set => _tasks = value;
        }

        internal string ToXmlFile(string folderPath)
        {
            // This path is returned in every case that does not throw, including when nothing was
            // written because the list was empty or the zip could not be opened.
            string fileFullPath = Path.Combine(folderPath, FileName);

            // Check if task list is empty,
            // if so, delete the xml file
            if (this.Tasks.Count == 0)
            {
                // Called outside the try below, so exceptions from deleting are not wrapped in
                // PSDException.
                DeleteStorageFile(folderPath);
                return fileFullPath;
            }

            // Failures of four exception types are rethrown as PSDException with a localized
            // message. Security and access errors ask for save permission, while I/O and
            // invalid-operation errors report an error during saving.
            try
            {
                var minVersion = GetRequiredMinimumVersion();
                Version = (int)minVersion;

                // Records whether this call opened the zip, so the finally block closes it only in
                // that case and leaves a zip opened by the caller open.
                bool isZipOpenedHere = false;
                if (!SettingsManager.Instance.IsZipFileOpened)
                {
                    if (!SettingsManager.Instance.OpenZipFile(true))
                        return fileFullPath;

                    isZipOpenedHere = true;
                }

                try
                {
                    // Using the PlantToolsCommon's zip file manager
                    var zipFileManager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
                    var savedToZip = zipFileManager.WriteXmlToZip(fileFullPath, this);
                    // SettingsManager is notified that the zip content changed only after a
                    // successful write.
                    if (savedToZip)
                    {
                        SettingsManager.Instance.NotifyZipContentModified();
                    }

                    return fileFullPath;
                }
                finally
                {
                    if (isZipOpenedHere)
                        SettingsManager.Instance.CloseZipFile();
                }

            }
            catch (SecurityException securityEx)
            {
                // Permission denied saving the file
                throw new PSDException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_SavePermissionRequired, securityEx, false);
            }
            catch (InvalidOperationException invalidOpEx)
            {
                // Warn about problems during saving
                throw new PSDException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_ErrorDuringFileSaving, invalidOpEx, false);
            }
            catch (IOException ioEx)
            {
                // Warn about problems during saving
                throw new PSDException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_ErrorDuringFileSaving, ioEx, false);
            }
            catch (UnauthorizedAccessException accessEx)
            {
                // Permission denied saving the file
                throw new PSDException(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_SavePermissionRequired, accessEx, false);
            }
        }

        public void DeleteStorageFile(string path)
        {
            string fileFullPath = Path.Combine(path, FileName);

            bool isZipOpenedHere = false;
            if (!SettingsManager.Instance.IsZipFileOpened)
            {
                // If the zip cannot be opened, the method returns silently and nothing is deleted.
                if (!SettingsManager.Instance.OpenZipFile(true))
                    return;

                isZipOpenedHere = true;
            }

            try
            {
                // Using the PlantToolsCommon's zip file manager
                var zipFileManager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
                zipFileManager.RemoveFileFromZip(fileFullPath, true);
                SettingsManager.Instance.NotifyZipContentModified();
            }
            finally
            {
                if (isZipOpenedHere)
                    SettingsManager.Instance.CloseZipFile();
            }
        }

        internal static AttributeFlowTaskList FromXml(string path)
        {
            string fileFullPath = Path.Combine(path, FileName);

            // Using the PlantToolsCommon's zip file manager
            var zipFileManager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
            // Reads and deserializes the list without opening the zip through SettingsManager,
            // unlike the write, delete and rename methods.
            return zipFileManager.ReadXmlFromZip<AttributeFlowTaskList>(fileFullPath);
        }

        public static bool Exists(string path)
        {
            string fileFullPath = Path.Combine(path, FileName);

            // Using the PlantToolsCommon's zip file manager
            var zipFileManager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
            // Looks the file up through PTZipFileManager rather than through the file system.
            return zipFileManager.FileExists(fileFullPath);
        }

        public List<AttributeFlowTask> GetTasksForDrawing(int dwgId)
        {
            // _tasks CAN BE null (bug if need to call Properties.Tasks)
            var tasksForDwgList = new List<AttributeFlowTask>();
            if (_tasks is null)
                return tasksForDwgList;

            // A task is added once for each of its drawing entries that carries dwgId, so the same
            // task appears twice only if its DrawingList holds that id twice.
            foreach (var task in _tasks)
            {
                foreach (var drawing in task.DrawingList)
                {
                    if (drawing.DrawingRowId == dwgId)
                        tasksForDwgList.Add(task);
                }
            }

            return tasksForDwgList;
        }

        /// <summary>
        /// Procedure to query drawings with attribute flow tasks.
        /// </summary>
        /// <returns>A list containing the unique drawings id.</returns>
        public List<int> GetDrawingsWithTasks()
        {
            var dwgTasksList = new List<int>();
            if (_tasks is null)
                return dwgTasksList;

            foreach (var task in _tasks)
            {
                foreach (var drawing in task.DrawingList)
                {
                    // Contains keeps each id once, in order of first appearance. For example,
                    // tasks with drawings 3, 5 and 5, 7 give 3, 5, 7.
                    if (!dwgTasksList.Contains(drawing.DrawingRowId))
                        dwgTasksList.Add(drawing.DrawingRowId);
                }
            }

            return dwgTasksList;
        }

        public AttributeFlowTask GetTask(string taskGuid)
        {
            // _tasks CAN BE null (bug if need to call Properties.Tasks)
            if (_tasks is null)
                return null;

            foreach (var task in _tasks)
            {
                // The first task whose GUID matches is returned. Reading TaskGuid assigns a new
                // GUID to any task that had none, so such a task does not match.
                if (task.TaskGuid == taskGuid)
                    return task;
            }

            return null;
        }

        /// <summary>
        /// Add an Attribute Flow Task.
        /// </summary>
        /// <param name="attribFlowTask"></param>
        public void AddAttributeFlowTask(AttributeFlowTask attribFlowTask)
        {
            // A task with the same GUID absorbs the incoming one through MergeWith, and no other
            // cleanup runs. Otherwise older tasks lose their overlapping work before the new task
            // is appended.
            AttributeFlowTask existingTask = GetTask(attribFlowTask.TaskGuid);
            if (existingTask != null)
            {
                existingTask.MergeWith(attribFlowTask);
            }
            else
            {
                //add to list validating other lists tasks
                if (_tasks is not null && _tasks.Count > 0)
                {
                    // Removals are collected in these lists and applied after each loop, because
                    // removing from a list during its foreach would throw.
                    var remove_tasks = new List<AttributeFlowTask>();
                    foreach (var a_dwgdata in attribFlowTask.DrawingList)
                    {
                        foreach (var o_task in _tasks)
                        {
                            var rem_dwgdata = new List<AttributeFlowTask.DrawingData>();
                            foreach (var o_dwgdata in o_task.DrawingList)
                            {
                                if (o_dwgdata.DrawingRowId == a_dwgdata.DrawingRowId)
                                {
                                    //validation of the lines
                                    var rem_lines = new List<AttributeFlowTask.LineData>();
                                    foreach (var o_linedata in o_dwgdata.Lines)
                                    {
                                        foreach (var a_linedata in a_dwgdata.Lines)
                                        {
                                            if (o_linedata.LineRowId == a_linedata.LineRowId)
                                            {
                                                if (a_linedata.Properties != null)
                                                {
                                                    foreach (var a_prop in a_linedata.Properties)
                                                    {
                                                        if (o_linedata.Properties != null)
                                                        {
                                                            foreach (var o_prop in o_linedata.Properties)
                                                            {
                                                                // Only the first property with this name is removed.
                                                                // The break also leaves the loop before the modified
                                                                // list would be enumerated again.
                                                                if (a_prop.PropertyName == o_prop.PropertyName)
                                                                {
                                                                    o_linedata.Properties.Remove(o_prop);
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // An existing line with a matching row id but no
                                                // properties is removed even when nothing was taken
                                                // from it.
                                                if (o_linedata.Properties is null || o_linedata.Properties.Count == 0)
                                                {
                                                    rem_lines.Add(o_linedata);
                                                }
                                            }
                                        }
                                    }

                                    if (rem_lines.Count > 0)
                                    {
                                        foreach (var o_rem_linedata in rem_lines)
                                        {
                                            o_dwgdata.Lines.Remove(o_rem_linedata);
                                        }

                                        // A drawing is checked for emptiness only after some of
                                        // its lines were removed, so a drawing that was already
                                        // empty stays.
                                        if (o_dwgdata.Lines.Count == 0)
                                        {
                                            rem_dwgdata.Add(o_dwgdata);
                                        }
                                    }
                                }
                            }

                            if (rem_dwgdata.Count > 0)
                            {
                                foreach (var o_rem_dwgdata in rem_dwgdata)
                                {
                                    o_task.DrawingList.Remove(o_rem_dwgdata);
                                }

                                if (o_task.DrawingList.Count == 0)
                                {
                                    remove_tasks.Add(o_task);
                                }
                            }
                        }
                    }

                    if (remove_tasks.Count > 0)
                    {
                        foreach (var o_task in remove_tasks)
                        {
                            _tasks.Remove(o_task);
                        }
                    }
                }

                // The new task is appended after cleanup, so it is never among the removed tasks.
                Tasks.Add(attribFlowTask);
            }
        }

        internal static void RenameObsoleteFile(string path)
        {
            string fileFullPath = Path.Combine(path, FileName);
            // The file keeps its base name and gets a .PnPID extension: AttributeFlowTaskList.xml
            // becomes AttributeFlowTaskList.PnPID in the same folder.
            string obsoleteFileFullPath = Path.Combine(path, Path.GetFileNameWithoutExtension(FileName) + ".PnPID");

            bool isZipOpenedHere = false;
            if (!SettingsManager.Instance.IsZipFileOpened)
            {
                // If the zip cannot be opened, nothing is renamed and no error is reported.
                if (!SettingsManager.Instance.OpenZipFile(true))
                    return;

                isZipOpenedHere = true;
            }

            try
            {
                // Using the PlantToolsCommon's zip file manager
                var zipFileManager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
                zipFileManager.RenameFileInZip(fileFullPath, obsoleteFileFullPath);
                SettingsManager.Instance.NotifyZipContentModified();
            }
            finally
            {
                if (isZipOpenedHere)
                    SettingsManager.Instance.CloseZipFile();
            }
        }

        internal void UpdateGuids(PnPDatabase db)
        {
            // Iterates _tasks directly, so the list must already exist. ProcessedOpcGuids is
            // rebuilt from scratch, and each line's and property's row id is copied into its GUID,
            // which gives UpdateRowIds the data it needs later. Lines with null Properties get
            // only their own GUID.
            foreach (var task in _tasks)
            {
                task.ProcessedOpcGuids = new List<string>();
                foreach (int opcRowId in task.ProcessedOPCs)
                    task.ProcessedOpcGuids.Add(db.GetRowGuid(opcRowId));

                foreach (var drawing in task.DrawingList)
                {
                    foreach (var line in drawing.Lines)
                    {
                        line.LineGuid = db.GetRowGuid(line.LineRowId);
                        if (line.Properties is null)
                            continue;
                        foreach (var property in line.Properties)
                            property.OpcGuid = db.GetRowGuid(property.OpcRowId);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses UpdateGuids by rewriting row ids from the stored GUIDs. Returns false when a
        /// task has no GUID list, when its GUID count differs from its row id count, or when any
        /// lookup or cast throws. Nothing is rolled back, so tasks handled before the failure keep
        /// their rewritten ids.
        /// </summary>
        internal bool UpdateRowIds(PnPDatabase db)
        {
            try
            {
                foreach (var task in _tasks)
                {
                    if (task.ProcessedOpcGuids == null)
                        return false;

                    if (task.ProcessedOpcGuids.Count != task.ProcessedOPCs.Count)
                        return false;

                    // The list is replaced rather than cleared, so the order of ProcessedOpcGuids
                    // becomes the order of ProcessedOPCs.
                    task.ProcessedOPCs = new List<int>();
                    foreach (string opcGuid in task.ProcessedOpcGuids)
                    {
                        int opcRowId = (int)db.GetRowId(opcGuid);
                        task.ProcessedOPCs.Add(opcRowId);
                    }

                    foreach (var drawing in task.DrawingList)
                    {
                        foreach (var line in drawing.Lines)
                        {
                            line.LineRowId = (int)db.GetRowId(line.LineGuid);
                            // Unlike UpdateGuids, this line throws when Properties is null, and
                            // the catch turns that into false.
                            foreach (var property in line.Properties)
                                property.OpcRowId = (int)db.GetRowId(property.OpcGuid);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        #region "Version 2"
        /// <summary>
        /// Returns Version2 for every list; ToXmlFile writes the result into Version before saving.
        /// </summary>
        private static AttributeFlowTaskListVersion GetRequiredMinimumVersion()
        {
            return AttributeFlowTaskListVersion.Version2;
        }
        #endregion

        /// <summary>
        /// Builds the message as two sections separated by '|', each made of lines joined with
        /// newlines. Lines prefixed with Environment.NewLine get a blank line before them. The
        /// first line puts the file name and the user who holds it into a format string.
        /// </summary>
        private static DialogResult ShowCannotCheckedOutAFDialog(string filename, string checkedOutByUser)
        {
            // Info only, offer Retry/Cancel
            string caption = FenroNor.PlantToolResources.Resources.PlantToolsResources.AFNotCheckedOut;

            string content0Line1 = string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.SettingsCannotBeCheckedOut_Content0, filename, checkedOutByUser);
            string content0Line2 = Environment.NewLine + FenroNor.PlantToolResources.Resources.PlantToolsResources.AFCannotCheckOutDialog_Content0Line1;
            string content0Line3 = Environment.NewLine + FenroNor.PlantToolResources.Resources.PlantToolsResources.AFCannotCheckOutDialog_Content0Line2;
            var content0Lines = new List<string>()
            {
                content0Line1,
                content0Line2,
                content0Line3,
            };
            string content0 = string.Join(Environment.NewLine, content0Lines);

            string content1Line0 = FenroNor.PlantToolResources.Resources.PlantToolsResources.AFCannotCheckOutDialog_Content1Line0;
            string content1Line1 = Environment.NewLine + FenroNor.PlantToolResources.Resources.PlantToolsResources.AFCannotCheckOutDialog_Content1Line1;
            var content1Lines = new List<string>()
            {
                content1Line0,
                content1Line1,
            };
            string content1 = string.Join(Environment.NewLine, content1Lines);

            var contentLines = new List<string>()
            {
                content0,
                content1,
            };
            string content = string.Join("|", contentLines);

            // Add mnemonic to the control for easy keyboard navigation
            Dictionary<GenericDialogButtonKey, string> userDefinedButtons = null;
            // The leading & turns the next letter into the keyboard access key for the Retry
            // button, which is the OK button renamed: OK means retry.
            GenericDialog.ChangeButtonText(GenericDialogButtonKey.OK, "&" + FenroNor.PlantToolResources.Resources.PlantToolsResources.AFCannotCheckOutDialog_Retry, ref userDefinedButtons);


            // OK in the returned result means the user chose Retry.
            return GenericDialog.ShowOkCancelInfo(1260, null, caption, content, userDefinedButtons);
        }
    } // AttributeFlowTaskList
}
