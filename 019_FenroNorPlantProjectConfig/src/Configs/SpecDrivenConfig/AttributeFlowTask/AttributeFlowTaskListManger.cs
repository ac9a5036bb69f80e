/*
 * Loads, migrates, prunes and saves the project's list of attribute flow tasks, stored as an XML
 * file in the project PSD folder. GetAttributeFlowTaskList is the shared read path: it reads the
 * file, remaps row ids for collaboration projects, migrates version-1 change flags into property
 * entries, prunes entries the database no longer backs, and then saves or deletes the file.
 * StoreAttributeFlowTask and RemoveAttributeFlowTaskDrawingData run that read path, change the
 * list, then save or delete it. The public save also raises a PSDModule event carrying the
 * serialized list; internal saves only write the file.
 */
using System;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using log4net;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask
{
    /// <summary>
    /// Holds no task list between calls: every public operation re-reads the file from
    /// _projectPsdFolder, so changes made by other code to that file are picked up on the next
    /// call.
    /// </summary>
    public sealed class AttributeFlowTaskListManger
    {
        private readonly Project _project;
        /// <summary>
        /// Supplies the PnP database for row id and guid updates, and answers the link, OPC pair
        /// and property queries used when pruning.
        /// </summary>
        private readonly DataLinksManager _dlm;
        /// <summary>
        /// May be null; migration then drops spec changes instead of turning them into properties.
        /// </summary>
        private readonly SpecDrivenLinkConfiguration _specDrivenLinkConfiguration;
        /// <summary>
        /// Every file operation (Exists, FromXml, ToXmlFile, DeleteStorageFile, RenameObsoleteFile)
        /// takes this folder, so it decides which file the manager reads and writes.
        /// </summary>
        private readonly string _projectPsdFolder;

        /// <summary>
        /// Resolved through LogHelper on every access rather than cached in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        public AttributeFlowTaskListManger(Project project, DataLinksManager dlm,
            SpecDrivenLinkConfiguration linkConfiguration, string projectPsdFolder)
        {
            _project = project;
            _dlm = dlm;
            _specDrivenLinkConfiguration = linkConfiguration;
            _projectPsdFolder = projectPsdFolder;
        }

        /// <summary>
        /// Returns null when createIfDoesNotExist is false and there is no file, FromXml gives
        /// null, or pruning empties and deletes the file; with true, a new empty list replaces null
        /// in those cases. Exceptions from reading, migrating or pruning are not caught here.
        /// </summary>
        public AttributeFlowTaskList GetAttributeFlowTaskList(bool createIfDoesNotExist)
        {
            AttributeFlowTaskList attributeFlowTaskList = null;
            if (AttributeFlowTaskList.Exists(_projectPsdFolder))
            {
                attributeFlowTaskList = AttributeFlowTaskList.FromXml(_projectPsdFolder);

                if (attributeFlowTaskList != null)
                {
                    // The null-conditional compared with true treats a missing CollaborationUtils
                    // as a non-collaboration project, so row ids are then not remapped.
                    if (SettingsManager.Instance.CollaborationUtils?.IsCollaborationProject() == true)
                    {
                        // A false result means the stored row ids could not be matched to the
                        // current database. The file is renamed aside and an unsaved empty list is
                        // returned whatever createIfDoesNotExist says, so migration and pruning
                        // never run on stale ids.
                        if (!attributeFlowTaskList.UpdateRowIds(_dlm.GetPnPDatabase()))
                        {
                            ShowObsoleteAttributeFlowTaskListFileDialog();
                            AttributeFlowTaskList.RenameObsoleteFile(_projectPsdFolder);
                            return new AttributeFlowTaskList();
                        }
                    }

                    // Migration must run before pruning. Pruning removes every line whose
                    // Properties is null or empty, so a version-1 line carrying only SizeChanged
                    // or SpecChanged flags would be discarded before its change became a property.
                    if (MigrateAttributeFlowTaskList(attributeFlowTaskList))
                    {
                        SaveAttributeFlowTaskListInternal(attributeFlowTaskList);
                    }

                    // Saves after pruning go through the internal writer, so no saved event is
                    // raised. When no tasks remain, the file is deleted and the local set to null,
                    // which lets the createIfDoesNotExist branch below supply a fresh list.
                    if (RemoveAttributeFlowTaskListInvalidData(attributeFlowTaskList))
                    {
                        if (attributeFlowTaskList.Tasks.Count == 0)
                        {
                            DeleteAttributeFlowTaskList(attributeFlowTaskList);
                            attributeFlowTaskList = null;
                        }
                        else
                        {
                            SaveAttributeFlowTaskListInternal(attributeFlowTaskList);
                        }
                    }
                }
            }

            if (attributeFlowTaskList == null && createIfDoesNotExist)
            {
                attributeFlowTaskList = new AttributeFlowTaskList();
            }

            return attributeFlowTaskList;
        }

        /// <summary>
        /// Creates the list when none exists, appends the task and saves with the saved event. Any
        /// failure, including one while reading the file, is logged and shown as an error dialog
        /// rather than rethrown.
        /// </summary>
        public void StoreAttributeFlowTask(AttributeFlowTask attribFlowTask)
        {
            try
            {
                var taskList = GetAttributeFlowTaskList(true);
                if (taskList == null)
                {
                    return;
                }

                taskList.AddAttributeFlowTask(attribFlowTask);
                SaveAttributeFlowTaskList(taskList);
            }
            catch (Exception ex)
            {
                Log.Error("[StoreAttributeFlowTask]", ex);
                GenericDialog.ShowError((int)DevexErrorCode.StoreAttributeFlowTask, PlantToolsResources.ErrorText, "Failed to save attribute flow task.", ex);
            }
            
        }

        /// <summary>
        /// Strips the drawing's data from the first task whose guid matches and drops that task
        /// once it has no drawings left. An unknown guid changes nothing, but the list is still
        /// saved, or deleted if it is empty.
        /// </summary>
        public void RemoveAttributeFlowTaskDrawingData(string taskGuid, int dwgId)
        {
            try
            {
                var taskList = GetAttributeFlowTaskList(true);

                foreach (var task in taskList.Tasks)
                {
                    if (task.TaskGuid == taskGuid)
                    {
                        task.RemoveDrawingData(dwgId);

                        if (task.DrawingList.Count == 0)
                        {
                            taskList.Tasks.Remove(task);
                        }

                        // The break also ends the foreach right after Tasks may have been changed
                        // by Remove, so enumeration does not continue over a modified collection.
                        break;
                    }
                }

                // Deleting the file raises no saved event, unlike the save branch.
                if (taskList.Tasks.Count == 0)
                {
                    DeleteAttributeFlowTaskList(taskList);
                }
                else
                {
                    SaveAttributeFlowTaskList(taskList);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[RemoveAttributeFlowTaskDrawingData]", ex);
                GenericDialog.ShowError((int)DevexErrorCode.RemoveAttributeFlowTaskDrawingData, PlantToolsResources.ErrorText, "Failed to remove attribute flow task.", ex);
            }
        }

        /// <summary>
        /// Writes the file first and raises the saved event only after a successful write; if
        /// writing throws, the event is skipped and a dialog is shown instead.
        /// </summary>
        public void SaveAttributeFlowTaskList(AttributeFlowTaskList taskList)
        {
            try
            {
                SaveAttributeFlowTaskListInternal(taskList);
                PSDModule.RaiseAttributeFlowTaskListSaved(SerializationUtils.SerializeObject(taskList));
            }
            catch (Exception ex)
            {
                string mainInstruction = PlantToolsResources.Msg_AttributeFlowTaskList_Save_MainInstruction;
                string content0 = PlantToolsResources.Msg_AttributeFlowTaskList_Save_Content0;

                // With one element the join returns content0 unchanged; the pipe separates content
                // sections, as in the two-part obsolete-file dialog below.
                var content = string.Join("|", new[] { content0 });

                GenericDialog.ShowError((int)DevexErrorCode.SaveAttributeFlowTaskList,
                    mainInstruction,
                    content, ex);

                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Every save path funnels through here, so guids are refreshed from the current PnP
        /// database immediately before each write.
        /// </summary>
        private void SaveAttributeFlowTaskListInternal(AttributeFlowTaskList taskList)
        {
            taskList.UpdateGuids(_dlm.GetPnPDatabase());
            taskList.ToXmlFile(_projectPsdFolder);
        }

        /// <summary>
        /// Only version-1 lists are converted. Each SizeChanged or SpecChanged flag becomes a
        /// PropertyData entry and is cleared, so running the method again adds nothing; Version
        /// itself is not changed. Example: SizeChanged true, PreviousSize "4", NewSize "6" gives a
        /// ("Size", "4", "6") entry and a true result.
        /// </summary>
        private bool MigrateAttributeFlowTaskList(AttributeFlowTaskList taskList)
        {
            bool wasUpdated = false;
            if (taskList.Version != 1) { return wasUpdated; }
            if (taskList.Tasks == null) { return wasUpdated; }

            foreach (var task in taskList.Tasks)
            {
                if (task.DrawingList != null)
                {
                    foreach (var drawing in task.DrawingList)
                    {
                        // Null drawings, null line lists and null lines are skipped instead of
                        // failing the whole migration.
                        if (drawing?.Lines == null) { continue; }
                        foreach (var line in drawing.Lines)
                        {
                            if (line != null)
                            {
                                if (line.SizeChanged)
                                {
                                    wasUpdated = true;
                                    line.SizeChanged = false;
                                    if (line.Properties is null) { line.Properties = new(); }
                                    var sizeProperty = new AttributeFlowTask.PropertyData("Size", line.PreviousSize, line.NewSize);
                                    line.Properties.Add(sizeProperty);
                                }
                                if (line.SpecChanged)
                                {
                                    wasUpdated = true;
                                    line.SpecChanged = false;
                                    if (line.Properties is null) { line.Properties = new(); }
                                    // Without a configured spec column the flag is still cleared
                                    // and wasUpdated set, so the spec change is lost rather than
                                    // recorded under an empty property name.
                                    if (_specDrivenLinkConfiguration != null 
                                        && !string.IsNullOrEmpty(_specDrivenLinkConfiguration.LinkedFieldsSettings.SpecColumn))
                                    {
                                        var specProperty = new AttributeFlowTask.PropertyData(_specDrivenLinkConfiguration.LinkedFieldsSettings.SpecColumn, line.PreviousSpec, line.NewSpec);
                                        line.Properties.Add(specProperty);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return wasUpdated;
        }

        /// <summary>
        /// Prunes bottom-up: properties, then lines, drawings and tasks that end up empty. Every
        /// RemoveAt is followed by decrementing its index so the element shifted into that slot is
        /// examined. Example: removing index 1 of [A, B, C] sets j to 0, the loop raises it to 1,
        /// and C is checked next.
        /// </summary>
        public bool RemoveAttributeFlowTaskListInvalidData(AttributeFlowTaskList taskList)
        {
            if (taskList == null)
            {
                Log.Info("Task list is null.");
                return false;
            }

            bool wasTaskListRemoveDataFromTaskList = false;

            Log.Info($"Number of tasks in tasks list file: {taskList.Tasks.Count}");

            for (int i = 0; i < taskList.Tasks.Count; i++)
            {
                var task = taskList.Tasks[i];
                Log.Info($"TaskGuid: {task.TaskGuid}");

                // A task with a null DrawingList is skipped by continue and so never reaches the
                // empty-task check; it stays in the list.
                if (task.DrawingList == null)
                {
                    Log.Info("Task.DrawingList is empty.");
                    continue;
                }

                for (int j = 0; j < task.DrawingList.Count; j++)
                {
                    var drawingData = task.DrawingList[j];
                    // A drawing whose project item is missing, is not a drawing, or throws on
                    // lookup is removed with all of its lines.
                    if (!IsValidDrawing(drawingData.DrawingRowId))
                    {
                        Log.Info($"Drawing ({drawingData.DrawingRowId}) is removed.");
                        task.DrawingList.RemoveAt(j);
                        j--;
                        wasTaskListRemoveDataFromTaskList = true;
                        continue;
                    }

                    // Skipping here also bypasses the empty-drawing check below, which would fail
                    // on a null Lines list, so such a drawing is kept.
                    if (drawingData.Lines == null)
                    {
                        Log.Info($"Drawing ({drawingData.DrawingRowId}) contains no Lines.");
                        continue;
                    }

                    for (int k = 0; k < drawingData.Lines.Count; k++)
                    {
                        var line = drawingData.Lines[k];
                        // A line that no longer has links in this drawing is removed together with
                        // all of its properties.
                        bool isLineConnectedToDrawing = _dlm.HasLinksInDwg(line.LineRowId, drawingData.DrawingRowId);
                        if (!isLineConnectedToDrawing)
                        {
                            Log.Info($"Line ({line.LineRowId}) has no links in Drawing ({drawingData.DrawingRowId}).");
                            Log.Info($"Line ({line.LineRowId}) is removed.");
                            drawingData.Lines.RemoveAt(k);
                            k--;
                            wasTaskListRemoveDataFromTaskList = true;
                            continue;
                        }

                        if (line.Properties != null)
                        {
                            for (int m = 0; m < line.Properties.Count; m++)
                            {
                                var property = line.Properties[m];
                                bool propertyDataShallBeRemoved = false;
                                // Null property entries are neither checked nor removed, so a line
                                // holding only null entries keeps a non-zero count and survives.
                                if (property != null)
                                {
                                    // The OPC checks run only for a positive OpcRowId. A property
                                    // survives them only if its OPC is linked in this drawing, has
                                    // a pair OPC (not -1), and that pair is connected to a line
                                    // (not -1).
                                    if (property.OpcRowId > 0)
                                    {
                                        bool isOpcConnectedToDrawing = _dlm.HasLinksInDwg(property.OpcRowId, drawingData.DrawingRowId);
                                        if (!isOpcConnectedToDrawing)
                                        {
                                            Log.Info($"OPC ({property.OpcRowId}) has not links in Drawing ({drawingData.DrawingRowId}).");
                                            Log.Info($"Property ({property.PropertyName}) is removed.");
                                            propertyDataShallBeRemoved = true;
                                        }
                                        else
                                        {
                                            var pairOpcRowId = _dlm.GetPairOPC(property.OpcRowId);
                                            if (pairOpcRowId == -1)
                                            {
                                                Log.Info($"OPC ({property.OpcRowId}) has no connected pair.");
                                                Log.Info($"Property ({property.PropertyName}) is removed.");
                                                propertyDataShallBeRemoved = true;
                                            }
                                            else
                                            {
                                                var lineRowId = _dlm.GetConnectedLine(pairOpcRowId);
                                                if (lineRowId == -1)
                                                {
                                                    Log.Info($"OPC ({pairOpcRowId}) has no connected Line.");
                                                    Log.Info($"Property ({property.PropertyName}) is removed.");
                                                    propertyDataShallBeRemoved = true;
                                                }
                                            }
                                        }
                                    }

                                    if (!propertyDataShallBeRemoved)
                                    {
                                        PnPRow associatedPnPRow = default;
                                        // A property whose current database value already equals
                                        // NewValue needs no further flow and is removed.
                                        var propertyValue = _dlm.GetObjectProperty(line.LineRowId, property.PropertyName, ref associatedPnPRow);
                                        if (propertyValue == property.NewValue)
                                        {
                                            Log.Info($"Property {property.PropertyName} has already the same value as in the database.");
                                            Log.Info($"Property ({property.PropertyName}) is removed.");
                                            propertyDataShallBeRemoved = true;
                                        }
                                    }

                                    if (propertyDataShallBeRemoved)
                                    {
                                        line.Properties.RemoveAt(m);
                                        m--;
                                        wasTaskListRemoveDataFromTaskList = true;
                                    }
                                    
                                }
                            }
                        }

                        // A line left with no properties has nothing to apply and is removed.
                        if ((line.Properties == null) || (line.Properties.Count == 0))
                        {
                            drawingData.Lines.RemoveAt(k);
                            k--;
                            wasTaskListRemoveDataFromTaskList = true;
                        }
                    }

                    // A drawing whose lines were all removed is dropped, and a task whose drawings
                    // were all dropped is removed below.
                    if (drawingData.Lines.Count == 0) 
                    {
                        Log.Info($"Drawing ({drawingData.DrawingRowId}) contains no more Lines. The drawing is removed.");
                        task.DrawingList.RemoveAt(j);
                        j--;
                        wasTaskListRemoveDataFromTaskList = true;
                    }
                }

                if (task.DrawingList.Count == 0)
                {
                    Log.Info($"The task ({task.TaskGuid}) contains no more drawings. The task is removed.");
                    taskList.Tasks.RemoveAt(i);
                    i--;
                    wasTaskListRemoveDataFromTaskList = true;
                }
            }

            return wasTaskListRemoveDataFromTaskList;
        }

        /// <summary>
        /// Failures are shown and logged, not rethrown. GetAttributeFlowTaskList still nulls its
        /// local afterwards, so a file that failed to delete is read again on the next call.
        /// </summary>
        private void DeleteAttributeFlowTaskList(AttributeFlowTaskList taskList)
        {
            try
            {
                taskList.DeleteStorageFile(_projectPsdFolder);
            }
            catch (Exception ex)
            {
                string mainInstruction = PlantToolsResources.Msg_AttributeFlowTaskList_Delete_MainInstruction;
                string content0 = PlantToolsResources.Msg_AttributeFlowTaskList_Delete_Content0;

                var content = string.Join("|", new[] { content0 });

                GenericDialog.ShowError((int)DevexErrorCode.DeleteAttributeFlowTaskList,
                    mainInstruction,
                    content, ex);

                Log.Error(ex.Message, ex);
            }
        }

        private static void ShowObsoleteAttributeFlowTaskListFileDialog()
        {
            var mainInstruction = PlantToolsResources.Msg_AttributeFlowTaskList_ObsoleteFile_Main;
            var content0 = PlantToolsResources.Msg_AttributeFlowTaskList_ObsoleteFile_Content00;
            var content1 = PlantToolsResources.Msg_AttributeFlowTaskList_ObsoleteFile_Content01;
            // The first section joins two resource lines. The second joins three entries, the
            // first two already ending in "\r\n", so on Windows a blank line separates them. The
            // pipe then splits the dialog content into these two sections.
            var c = string.Join(Environment.NewLine, new[] { content0, content1 });
            var cc = PlantToolsResources.Msg_AttributeFlowTaskList_ObsoleteFile_Content10 + "\r\n";
            var ccc = PlantToolsResources.Msg_AttributeFlowTaskList_ObsoleteFile_Content11 + "\r\n";
            var cccc = PlantToolsResources.Msg_AttributeFlowTaskList_ObsoleteFile_Content12;
            var d = string.Join(Environment.NewLine, new[] { cc, ccc, cccc });
            var content = string.Join("|", new[] { c, d });
            GenericDialog.ShowInfo((int)DevexErrorCode.AttributeFlowTaskListFileIsObsolete, null, mainInstruction, content);
        }

        /// <summary>
        /// Returns true only when the project item exists and is a PnPProjectDrawing. A null item,
        /// any other item type, or an exception during lookup all return false, so a drawing whose
        /// lookup fails is pruned.
        /// </summary>
        private bool IsValidDrawing(int dwgId)
        {
            try
            {
                var pPnPProjectItem = _project.GetProjectItem(dwgId);
                Log.Info($"Checking validity of Drawing: {dwgId}");
                if (pPnPProjectItem == null)
                {
                    Log.Info($"Drawing {dwgId} does not exist!");
                    return false;
                }
                if (pPnPProjectItem is PnPProjectDrawing)
                {
                    Log.Info($"Drawing {dwgId} is valid.");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error($"[IsValidDrawing] - caught ex", ex);
                Log.Info($"Drawing {dwgId} is invalid.");
            }

            Log.Info($"Drawing {dwgId} is invalid.");
            return false;
        }
    }
}
