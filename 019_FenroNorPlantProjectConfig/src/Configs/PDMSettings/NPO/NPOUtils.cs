using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using log4net;

using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO
{
    /// <summary>
    /// Helper methods for the NPO get and set values.
    /// (Non-database Propert Object)
    /// </summary>
    public class NPOUtils : INPOUtils, IDisposable
    {
        #region Constructors and destructor

        /// <summary>
        /// CleanUp also clears the static _instance, so the assignment after it is what makes this
        /// new object the singleton. Reversing the two lines would leave Instance null until the
        /// next lazy creation.
        /// </summary>
        public NPOUtils()
        {
            // Starts from an empty state: every cache is null and each method creates its
            // dictionary on first use.
            CleanUp();
            _instance = this;
        }

        #endregion

        #region Properties and methods

        private static ILog Log => LogHelper.Log();

        private static NPOUtils _instance;

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static NPOUtils Instance 
        {
            // Lazily creates the singleton. CleanUp and Dispose both reset _instance to null, so
            // the next read after either builds a fresh, empty NPOUtils.
            get
            {
                if (_instance == null)
                {
                    _instance = new NPOUtils();
                }
                return _instance;
            }
            // Lets callers install a specific instance. Building any NPOUtils through its
            // constructor also replaces the current singleton.
            set { _instance = value; }
        }
        /// <summary>
        /// Cleans up the non managed resources.
        /// </summary>
        public void Dispose()
        {
            // CleanUp drops every in-memory task and drawing and clears the singleton. Pending
            // edits that were not saved are lost, and the next Instance read starts empty.
            try
            {
                CleanUp();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Holds the NPO Drawing data internal.
        /// </summary>
        private Dictionary<string, NPODrawing> _npoDrawings;

        /// <summary>
        /// Holds the NPO Drawing, ProjectPart data internal.
        /// </summary>
        private Dictionary<string, ProjectPart> _npoDrawingsProjectPart;

        /// <summary>
        /// Holds the NPO Task (data) internal.
        /// </summary>
        private Dictionary<Guid, NPOTask> _npoTasks;

        /// <summary>
        /// Holds the plant object ids of remove tasks. Used for "zero-task" task objects so they will be removed from the xml if BlackBox matches with memory.
        /// </summary>
        private List<string> _removedNpoTaskRowGuids;

        /// <summary>
        /// Loads the NPO drawing relevant data.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <returns>bool.</returns>
        /// <exception cref="System.Exception"></exception>
        public bool LoadNPODrawing(string drawingId, ProjectPart projectPart)
        {
            // Returns false only when no stored data exists for the drawing. Loading never creates
            // new drawing data, because createNew is false.
            var retVal = false;
            try
            {
                // Goes through the drawing cache, so a second load of the same drawing reuses the
                // cached NPODrawing and does not read it again.
                var npoDrawing = GetNPODrawing(drawingId, projectPart, false);
                if (npoDrawing != null)
                {
                    // Adds the drawing's tasks to the global task registry by task id. A task id
                    // that is already registered is overwritten, so loading twice does not create
                    // duplicates.
                    if (npoDrawing.HasNPOTasks)
                    {
                        if (_npoTasks == null)
                        {
                            _npoTasks = new Dictionary<Guid, NPOTask>();
                        }
                        foreach (var npoTask in npoDrawing.NPOTasks)
                        {
                            _npoTasks[npoTask.Id] = npoTask;
                        }
                        _removedNpoTaskRowGuids = null;
                    }

                    retVal = true;
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an NPO drawing relevant data.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <param name="createNew">
        /// If create new is true and the the drawing data not exist then create data and return with it;
        /// if create new is false and the the drawing data not exist then return null
        /// </param>
        /// <returns>NPODrawing.</returns>
        /// <exception cref="System.Exception"></exception>
        public NPODrawing GetNPODrawing(string drawingId, ProjectPart projectPart, bool createNew = true)
        {
            // Returns the cached drawing when one exists. Otherwise it asks NPODrawing to load it,
            // and with createNew it creates empty drawing data. Only a non-null result is cached.
            NPODrawing retVal = null;
            try
            {
                // Both caches are created lazily together, so code further down can assume both
                // exist once a drawing has been fetched here.
                if (_npoDrawings == null)
                {
                    _npoDrawings = new Dictionary<string, NPODrawing>();
                }
                if (_npoDrawingsProjectPart == null)
                {
                    _npoDrawingsProjectPart = new Dictionary<string, ProjectPart>();
                }

                // The drawing id is the key. The projectPart argument is ignored when the drawing
                // is already cached, so a later call cannot change the project part of a cached
                // drawing.
                if (_npoDrawings.ContainsKey(drawingId))
                {
                    retVal = _npoDrawings[drawingId];
                }
                else
                {
                    // With createNew false this can return null. In that case nothing is cached,
                    // and the next call tries to load again.
                    retVal = NPODrawing.Instance.Load(drawingId, projectPart, createNew);
                    if (retVal != null)
                    {
                        _npoDrawings[drawingId] = retVal;
                        // Records the project part the loaded drawing reports, which may differ
                        // from the projectPart argument. GetDrawingProjectPart reads this value
                        // first.
                        _npoDrawingsProjectPart[drawingId] = retVal.ProjectPart;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an NPO drawing relevant data.
        /// </summary>
        /// <param name="drawingIdOrFilePath">The drawing id.</param>
        /// <returns>NPODrawing.</returns>
        /// <exception cref="System.Exception"></exception>
        public NPODrawing GetNPODrawing(string drawingIdOrFilePath)
        {
            // Looks only at drawings already in memory and never loads or creates one. It returns
            // null when nothing is cached or nothing matches.
            NPODrawing retVal = null;
            try
            {
                if (_npoDrawings != null)
                {
                    // Tries an exact drawing-id match first. If that fails, it falls back to
                    // comparing against each drawing's XML file name.
                    if (_npoDrawings.ContainsKey(drawingIdOrFilePath))
                    {
                        retVal = _npoDrawings[drawingIdOrFilePath];
                    }
                    else
                    {
                        // The file-name match ignores case under the current culture. When several
                        // drawings share a file name, the first one in dictionary enumeration
                        // order is returned.
                        retVal = _npoDrawings
                        .Where(o => o.Value.FileName.Equals(drawingIdOrFilePath, StringComparison.CurrentCultureIgnoreCase))
                        .Select(x => x.Value).FirstOrDefault();
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the drawing name data.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <param name="name">The name.</param>
        /// <param name="drawingNumber">Sets the drawing number.</param>
        /// <returns>Returns the npo drawing file name.</returns>
        /// <exception cref="System.Exception"></exception>
        public string SetDrawingName(string drawingId, ProjectPart projectPart, string name, string drawingNumber)
        {
            // Returns null, and changes nothing, when the drawing has no stored data. Because
            // createNew is false, this never creates drawing data.
            string retVal = null;
            try
            {
                var npoDrawing = GetNPODrawing(drawingId, projectPart, false);
                if (npoDrawing != null)
                {
                    // Only changes the in-memory drawing. The new name and number reach the XML
                    // file on the next Save.
                    npoDrawing.DwgName = name;
                    npoDrawing.DwgNumber = drawingNumber;
                    retVal = npoDrawing.FileName;
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds a task to an Object - for NPO handling.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <returns>Returns the npo task id.</returns>
        /// <exception cref="System.Exception"></exception>
        public Guid AddTask(string className, 
                            string drawingId, 
                            ProjectPart projectPart)
        {
            // Every call creates a new Add task. There is no lookup for an existing task of the
            // same class or drawing, so two calls give two separate objects.
            var retVal = Guid.Empty;
            try
            {
                // createNew is true, so the drawing data is created if needed and the NPOTasks
                // access below cannot hit a null drawing.
                var npoDrawing = GetNPODrawing(drawingId, projectPart, true);
                if (npoDrawing.NPOTasks == null)
                {
                    npoDrawing.NPOTasks = new List<NPOTask>();
                }

                NPOTask npoTask = null;
                if (npoTask == null)
                {
                    npoTask = new NPOTask(className, 
                                          drawingId, 
                                          NPOTaskAction.Add);
                    // Each task must be in both the drawing's NPOTasks list and the _npoTasks
                    // registry. The drawing list is what gets saved; the registry is what the
                    // lookups search.
                    npoDrawing.NPOTasks.Add(npoTask);
                }

                // The returned id is the task's Guid. For an object created here, this Guid also
                // serves as its row guid in later lookups, which match rowGuid against the task Id
                // string.
                retVal = npoTask.Id;
                if (_npoTasks == null)
                {
                    _npoTasks = new Dictionary<Guid, NPOTask>();
                }
                _npoTasks[retVal] = npoTask;
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Removes a task of an Object. - for NPO handling.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <returns>Returns the npo task id.</returns>
        /// <exception cref="System.Exception"></exception>
        public Guid RemoveTask(PlantObjectId plantObjId, 
                               string drawingId, 
                               ProjectPart projectPart)
        {
            // Returns Guid.Empty when an existing XML-cached task was removed, because no new task
            // exists. It returns the new task id only when a Remove task was recorded.
            var retVal = Guid.Empty;
            NPODrawing npoDrawing = null;
            NPOTask npoTask = null;
            try
            {
                npoDrawing = GetNPODrawing(drawingId, projectPart, true);
                string checkOwnerId = null;
                // Two cases. An object that lives only in the XML cache is deleted outright by
                // dropping its task. A database object instead gets a Remove task, so the deletion
                // can be applied later.
                if (_npoTasks != null &&
                    plantObjId.IsInXmlDataCache)
                {
                    // If the XML-cached object's task is not registered, nothing is removed here
                    // and checkOwnerId stays null.
                    if (_npoTasks.ContainsKey(plantObjId.TaskGuid))
                    {
                        checkOwnerId = plantObjId.TaskGuid.ToString();
                        // update npo task
                        npoTask = _npoTasks[plantObjId.TaskGuid];
                        // The task is taken out of both the drawing list and the registry, so it
                        // is neither saved nor found by later lookups.
                        npoDrawing.NPOTasks.Remove(npoTask);
                        _npoTasks.Remove(plantObjId.TaskGuid);
                    }
                }
                else
                {
                    if (npoDrawing.NPOTasks == null)
                    {
                        npoDrawing.NPOTasks = new List<NPOTask>();
                    }
                    //create a new one
                    checkOwnerId = plantObjId.RowGuid;
                    // Row id and row guid are stored so the saved Remove task still identifies the
                    // database row.
                    npoTask = new NPOTask(plantObjId.ClassName, 
                                          drawingId, 
                                          NPOTaskAction.Remove, 
                                          plantObjId.RowId, 
                                          plantObjId.RowGuid);
                    npoDrawing.NPOTasks.Add(npoTask);
                    retVal = npoTask.Id;
                    if (_npoTasks == null)
                    {
                        _npoTasks = new Dictionary<Guid, NPOTask>();
                    }
                    _npoTasks[retVal] = npoTask;
                    // Records the row guid so HasRemoveTask answers without another scan. The
                    // cached list is built from the Remove tasks already registered, and this task
                    // is already registered, so the guid may be listed twice; Contains is
                    // unaffected.
                    RemovedNpoTaskRowGuids.Add(plantObjId.RowGuid);
                }

                // We have to remove the ownerid if exists in other npo tasks
                var npoTasks = _npoTasks
                .Where(o => o.Value.Action == NPOTaskAction.Add &&
                            !string.IsNullOrWhiteSpace(o.Value.OwnerId) &&
                             o.Value.OwnerId.Equals(checkOwnerId))
                .Select(x => x.Value).ToList();
                // Only OwnerId is cleared. The Add tasks themselves stay registered.
                if (npoTasks != null &&
                    npoTasks.Count > 0)
                {
                    foreach (var npoTask1 in npoTasks)
                    {
                        npoTask1.OwnerId = null;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Changes a task of an Object. - for NPO handling.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="previousValue">The previous value.</param>
        /// <returns>Returns the npo task id.</returns>
        /// <exception cref="System.Exception"></exception>
        public Guid ChangeTask(PlantObjectId plantObjId,
                               string drawingId,
                               ProjectPart projectPart,
                               string propertyName, 
                               object newValue, 
                               object previousValue)
        {
            // Forwards with a null property type; the value type is then left to SetValue.
            var retVal = Guid.Empty;
            try
            {
                return ChangeTask(plantObjId,
                                  drawingId,
                                  projectPart,
                                  propertyName,
                                  newValue,
                                  null,
                                  previousValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Changes a task of an Object. - for NPO handling.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="propertyType">Name of the property type.</param>
        /// <param name="previousValue">The previous value.</param>
        /// <returns>Returns the npo task id.</returns>
        /// <exception cref="System.Exception"></exception>
        public Guid ChangeTask(PlantObjectId plantObjId, 
                               string drawingId, 
                               ProjectPart projectPart, 
                               string propertyName, 
                               object newValue, 
                               Type propertyType, 
                               object previousValue)
        {
            // Guid.Empty is returned when newValue and previousValue are the same reference, and
            // nothing is recorded.
            var retVal = Guid.Empty;
            try
            {
                // The operands are object, so != is reference equality. Two separately boxed equal
                // values, for example two boxed 5s, count as different and a change is recorded.
                if (newValue != previousValue)
                { 
                    NPOTask npoTask = null;
                    // Reuses an existing Add or Change task for the object, so one task gathers
                    // all of its property edits. A new Change task is created only when none
                    // exists.
                    var taskIds = GetAddOrChangeTask(plantObjId);
                    if (_npoTasks != null &&
                        taskIds != null)
                    {
                        // Takes the last id in the list. The list follows dictionary enumeration
                        // order, so "last" means last enumerated.
                        npoTask = _npoTasks[taskIds.Last()];
                        retVal = npoTask.Id;
                    }
                    else
                    {
                        var npoDrawing = GetNPODrawing(drawingId, projectPart, true);
                        if (npoDrawing.NPOTasks == null)
                        {
                            npoDrawing.NPOTasks = new List<NPOTask>();
                        }
                        // The Change task carries the database row id and guid, so the edit can be
                        // matched to its row when applied.
                        npoTask = new NPOTask(plantObjId.ClassName, 
                                              drawingId, 
                                              NPOTaskAction.Change,
                                              plantObjId.RowId,
                                              plantObjId.RowGuid);
                        npoDrawing.NPOTasks.Add(npoTask);
                        retVal = npoTask.Id;
                        if (_npoTasks == null)
                        {
                            _npoTasks = new Dictionary<Guid, NPOTask>();
                        }
                        _npoTasks[retVal] = npoTask;
                    }

                    // get value and store it into npo drawing cache...
                    SetObjectProperty(retVal, 
                                      propertyName, 
                                      newValue, 
                                      propertyType, 
                                      previousValue);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Relates a task of an Object. - for NPO handling.
        /// </summary>
        /// <param name="relationshipType">Type of the relationship.</param>
        /// <param name="ownedPlantObjId">The owned plant object identifier.</param>
        /// <param name="ownerPlantObjId">The owner plant object identifier.</param>
        /// <param name="isRelate">if set to <c>true</c> [is relate].</param>
        /// <param name="ownedDrawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <returns>Returns the npo task id.</returns>
        /// <exception cref="System.Exception"></exception>
        public Guid RelateTask(string relationshipType, 
                               PlantObjectId ownedPlantObjId, 
                               PlantObjectId ownerPlantObjId, 
                               bool isRelate,
                               string ownedDrawingId, 
                               ProjectPart projectPart)
        {
            // Every call adds a new relation task. Duplicate checks belong to Relate and Unrelate,
            // which call this only when their checks allow it.
            var retVal = Guid.Empty;
            try
            {
                NPOTask npoTask = null;
                var npoDrawing = GetNPODrawing(ownedDrawingId, projectPart, true);
                if (npoDrawing.NPOTasks == null)
                {
                    npoDrawing.NPOTasks = new List<NPOTask>();
                }
                // isRelate chooses between a relation Add and a relation Remove. The owned
                // object's row id and guid and the owner's row guid are stored on the task.
                npoTask = new NPOTask(isRelate ? NPOTaskActionRelationMode.Add : NPOTaskActionRelationMode.Remove, 
                                      relationshipType, 
                                      ownedPlantObjId.RowId,
                                      ownedPlantObjId.RowGuid,
                                      ownerPlantObjId.RowGuid,
                                      ownedDrawingId);
                npoDrawing.NPOTasks.Add(npoTask);
                retVal = npoTask.Id;

                // The owner's numeric database id is stored only for a database owner. An owner
                // that exists only in the XML cache has no such id, and is identified by its guid
                // alone.
                if (!ownerPlantObjId.IsInXmlDataCache)
                {
                    // The cast to int drops the high bits of a row id above int.MaxValue.
                    npoTask.OwnerPnPId = (int)ownerPlantObjId.RowId;
                }

                if (_npoTasks == null)
                {
                    _npoTasks = new Dictionary<Guid, NPOTask>();
                }
                _npoTasks[retVal] = npoTask;
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets an object property.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <param name="previousValue">The previous value.</param>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetObjectProperty(PlantObjectId plantObjId,
                                      string propertyName,
                                      object propertyValue,
                                      object previousValue = null,
                                      string drawingId = null, 
                                      ProjectPart projectPart = ProjectPart.Unknown)
        {
            // Forwards with a null property type.
            try
            {
                SetObjectProperty(plantObjId,
                                  propertyName,
                                  propertyValue,
                                  null,
                                  previousValue,
                                  drawingId,
                                  projectPart);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Sets an object property.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <param name="propertyType">Name of the property type.</param>
        /// <param name="previousValue">The previous value.</param>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetObjectProperty(PlantObjectId plantObjId, 
                                      string propertyName, 
                                      object propertyValue, 
                                      Type propertyType, 
                                      object previousValue = null, 
                                      string drawingId = null, 
                                      ProjectPart projectPart = ProjectPart.Unknown)
        {
            try
            {
                var taskId = Guid.Empty;
                // A null object id or a blank property name is ignored without an error.
                if (!plantObjId.IsNull && !string.IsNullOrWhiteSpace(propertyName))
                {
                    // XML-cached objects are addressed through their own task guid, so no task has
                    // to be looked up or created.
                    if (plantObjId.IsInXmlDataCache)
                    {
                        // Add
                        SetObjectProperty(plantObjId.TaskGuid, 
                                          propertyName, 
                                          propertyValue, 
                                          propertyType, 
                                          previousValue);
                    }
                    else
                    {
                        var taskIds = GetAddOrChangeTask(plantObjId);
                        // No pending task exists for this database object. One is created only
                        // when a drawing id is given and the project part is not Database.
                        if (taskIds == null)
                        {
                            // With the default arguments (no drawing id, ProjectPart.Unknown) a
                            // database object with no pending task gets no task, and the value is
                            // dropped without an error.
                            if (!string.IsNullOrWhiteSpace(drawingId) && 
                                projectPart != ProjectPart.Unknown)
                            {
                                ChangeTask(plantObjId, 
                                           drawingId, 
                                           projectPart, 
                                           propertyName, 
                                           propertyValue, 
                                           propertyType, 
                                           previousValue);
                            }
                        }
                        else
                        {
                            // Writes into the most recent Add or Change task found for the object.
                            SetObjectProperty(taskIds.Last(), 
                                              propertyName, 
                                              propertyValue,
                                              propertyType,
                                              previousValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets an object property.
        /// </summary>
        /// <param name="taskId">The task unique identifier for the node data.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <param name="previousValue">The previous value.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetObjectProperty(Guid taskId, 
                                      string propertyName, 
                                      object propertyValue, 
                                      object previousValue = null)
        {
            try
            {
                // Forwards with a null property type.
                SetObjectProperty(taskId,
                                  propertyName,
                                  propertyValue,
                                  null,
                                  previousValue);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Sets an object property.
        /// </summary>
        /// <param name="taskId">The task unique identifier for the node data.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <param name="propertyType">Name of the property type.</param>
        /// <param name="previousValue">The previous value.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetObjectProperty(Guid taskId, 
                                      string propertyName, 
                                      object propertyValue, 
                                      Type propertyType, 
                                      object previousValue = null)
        {
            try
            {
                // An unknown or empty task id is ignored without an error, and the value is not
                // stored anywhere.
                if (_npoTasks != null &&
                    _npoTasks.ContainsKey(taskId))
                {
                    // The property is reached through the task indexer by name, and SetValue
                    // records both the new and the previous value.
                    _npoTasks[taskId][propertyName].SetValue(propertyValue, 
                                                             previousValue, 
                                                             propertyType);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }        

        /// <summary>
        /// Gets an object property. 
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyHasChanges">Not used here see the pnp solution.</param>
        /// <returns>The npo task and it's properties dictionary</returns>
        /// <exception cref="System.Exception"></exception>
        public object GetObjectProperty(PlantObjectId plantObjId, string propertyName, out bool propertyHasChanges)
        {
            // Returns null when the object has no pending task or the property was never set.
            // propertyHasChanges is true only when a value was found in a task.
            object retVal = null;
            propertyHasChanges = false;
            try
            {
                if (!plantObjId.IsNull &&
                    !string.IsNullOrWhiteSpace(propertyName))
                {
                    // XML-cached objects are read straight from their own task. Database objects
                    // fall back to their most recent Add or Change task.
                    if (plantObjId.IsInXmlDataCache)
                    {
                        // do not store this further
                        return  GetObjectProperty(plantObjId.TaskGuid, 
                                                  propertyName, 
                                                  out propertyHasChanges);
                    }
                    var taskIds = GetAddOrChangeTask(plantObjId);
                    if (taskIds != null)
                    {
                        return GetObjectProperty(taskIds.Last(), 
                                                 propertyName, 
                                                 out propertyHasChanges);
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an object property.
        /// </summary>
        /// <param name="taskId">The property value.</param>
        /// <param name="propName">Name of the property.</param>
        /// <param name="propertyHasChanges">Not used here see the pnp solution.</param>
        /// <returns>The npo task and it's properties dictionary</returns>
        /// <exception cref="System.Exception"></exception>
        public object GetObjectProperty(Guid taskId, string propName, out bool propertyHasChanges)
        {
            object retVal = null;
            propertyHasChanges = false;
            try
            {
                // The empty Guid is rejected first, so a default task id never matches a task.
                if (_npoTasks != null &&
                    !taskId.Equals(Guid.Empty) &&
                    _npoTasks.ContainsKey(taskId) &&
                    !string.IsNullOrWhiteSpace(propName))
                {
                    var npoTask = _npoTasks[taskId];
                    if (npoTask != null)
                    {
                        var pdict = npoTask.PropertiesAsDict;
                        // Property names must match exactly, because they are dictionary keys.
                        if (pdict != null &&
                            pdict.ContainsKey(propName))
                        {
                            retVal = pdict[propName];
                            propertyHasChanges = true;
                        }

                        // PnPGuid gets a fallback: a task with no database guid reports its own
                        // task id, the same identity used for objects that are not yet in the
                        // database.
                        if (retVal == null)
                        {
                            if ("PnPGuid".Equals(propName))
                            {
                                retVal = string.IsNullOrWhiteSpace(npoTask.PnPGuid)
                                             ? npoTask.Id.ToString()
                                             : npoTask.PnPGuid;
                            }
                        }
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Changes a task of an Object - for NPO handling.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="previousValue">The previous value.</param>
        /// <returns>Returns the npo task id.</returns>
        /// <exception cref="System.Exception"></exception>
        public Guid ChangeAcquisitionMode(PlantObjectId plantObjId,
                                          string drawingId,
                                          ProjectPart projectPart,
                                          string propertyName,
                                          AcquisitionMode newValue,
                                          AcquisitionMode previousValue)
        {
            // Returns Guid.Empty when nothing changed, and also when the stored mode was reset
            // instead of set.
            var retVal = Guid.Empty;
            try
            {
                // AcquisitionMode is an enum, so this compares values, unlike the object
                // comparison in ChangeTask.
                if (newValue != previousValue)
                { 
                    AcquisitionMode curAcquisitionMode;
                    // Reads the mode already stored in the task. It is Default when the object has
                    // no task or the property has no stored mode.
                    GetAcquisitionMode(plantObjId, propertyName, out curAcquisitionMode);
                    // A new mode that equals the stored mode means the edit is being undone, so
                    // the stored mode is cleared in the else branch instead of written again.
                    if (curAcquisitionMode != newValue)
                    { 
                        NPOTask npoTask = null;
                        // Same task reuse as ChangeTask: the most recent Add or Change task for
                        // the object, or a new Change task.
                        var taskIds = GetAddOrChangeTask(plantObjId);
                        if (_npoTasks != null && 
                            taskIds != null)
                        {
                            npoTask = _npoTasks[taskIds.Last()];
                            retVal = npoTask.Id;
                        }
                        else
                        {
                            var npoDrawing = GetNPODrawing(drawingId, projectPart, true);
                            if (npoDrawing.NPOTasks == null)
                            {
                                npoDrawing.NPOTasks = new List<NPOTask>();
                            }
                            npoTask = new NPOTask(plantObjId.ClassName, 
                                                  drawingId, 
                                                  NPOTaskAction.Change,
                                                  plantObjId.RowId,
                                                  plantObjId.RowGuid);
                            npoDrawing.NPOTasks.Add(npoTask);
                            retVal = npoTask.Id;
                            if (_npoTasks == null)
                            {
                                _npoTasks = new Dictionary<Guid, NPOTask>();
                            }
                            _npoTasks[retVal] = npoTask;
                        }

                        // get value and store it into npo drawing cache...
                        npoTask[propertyName].SetAcquisitionModeValue(newValue, previousValue);
                    }
                    else
                    { 
                        // Resets both the current and the previous mode to Default. No task is
                        // created, and no task is removed, even if it has no other edits.
                        RemoveAcquisitionMode(plantObjId, propertyName);
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the acquisition mode value from the npo task.
        /// </summary>
        /// <param name="plantObjId">The plant object id.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="previousAcquisitionMode">The previous acquisition mode.</param>
        /// <returns>The current acquisition mode value.</returns>
        /// <exception cref="System.Exception"></exception>
        public AcquisitionMode GetAcquisitionMode(PlantObjectId plantObjId, string propertyName, out AcquisitionMode previousAcquisitionMode)
        {
            // Default is returned, with Default as the previous mode, when no task or no matching
            // property exists.
            AcquisitionMode retVal = AcquisitionMode.None;
            previousAcquisitionMode = AcquisitionMode.None;
            try
            {
                if (!plantObjId.IsNull &&
                    !string.IsNullOrWhiteSpace(propertyName))
                {
                    if (plantObjId.IsInXmlDataCache)
                    {
                        // do not store this further
                        return GetAcquisitionMode(plantObjId.TaskGuid, propertyName, out previousAcquisitionMode);
                    }
                    var taskIds = GetAddOrChangeTask(plantObjId);
                    if (taskIds != null)
                    {
                        return GetAcquisitionMode(taskIds.Last(), propertyName, out previousAcquisitionMode);
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Gets the acquisition mode value from the npo task.
        /// </summary>
        /// <param name="taskId">The task unique identifier.</param>
        /// <param name="propName">Name of the property.</param>
        /// <param name="previousAcquisitionMode">The previous acquisition mode.</param>
        /// <returns>The current acquisition mode value.</returns>
        /// <exception cref="System.Exception"></exception>
        public AcquisitionMode GetAcquisitionMode(Guid taskId, 
                                                  string propName,
                                                  out AcquisitionMode previousAcquisitionMode)
        {
            AcquisitionMode retVal = AcquisitionMode.None;
            previousAcquisitionMode = AcquisitionMode.None;
            try
            {
                if (_npoTasks != null &&
                    !taskId.Equals(Guid.Empty) &&
                    _npoTasks.ContainsKey(taskId) &&
                    !string.IsNullOrWhiteSpace(propName))
                {
                    var npoTask = _npoTasks[taskId];
                    if (npoTask != null &&
                        npoTask.Properties != null)
                    {
                        // Name match is ordinal and case-sensitive, and the first property with
                        // the name wins.
                        var npoProperty =
                        npoTask.Properties.FirstOrDefault(
                            o => o.Name.Equals(propName));
                        if (npoProperty != null)
                        {
                            retVal = npoProperty.AcquisitionModeValue;
                            previousAcquisitionMode = npoProperty.AcquisitionModePreviousValue;
                        }
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Removes the acquisition mode value from the npo task.
        /// </summary>
        /// <param name="plantObjId">The plant object id.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <exception cref="System.Exception"></exception>
        public void RemoveAcquisitionMode(PlantObjectId plantObjId, string propertyName)
        {
            try
            {
                if (!plantObjId.IsNull &&
                    !string.IsNullOrWhiteSpace(propertyName))
                {
                    if (plantObjId.IsInXmlDataCache)
                    {
                        RemoveAcquisitionMode(plantObjId.TaskGuid, propertyName);
                    }
                    else
                    {
                        // Only existing tasks are touched. A database object without a pending
                        // task is left as it is.
                        var taskIds = GetAddOrChangeTask(plantObjId);
                        if (taskIds != null)
                        {
                            RemoveAcquisitionMode(taskIds.Last(), 
                                                  propertyName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Removes the acquisition mode value from the npo task.
        /// </summary>
        /// <param name="taskId">The task unique identifier.</param>
        /// <param name="propName">Name of the property.</param>
        /// <exception cref="System.Exception"></exception>
        public void RemoveAcquisitionMode(Guid taskId, string propName)
        {
            try
            {
                if (_npoTasks != null &&
                    !taskId.Equals(Guid.Empty) &&
                    _npoTasks.ContainsKey(taskId) &&
                    !string.IsNullOrWhiteSpace(propName))
                {
                    var npoTask = _npoTasks[taskId];
                    if (npoTask != null &&
                        npoTask.Properties != null)
                    {
                        var npoProperty =
                        npoTask.Properties.FirstOrDefault(
                            o => o.Name.Equals(propName));
                        if (npoProperty != null)
                        {
                            // Only the acquisition mode is reset. The property stays in the task,
                            // so it still counts as changed for HasXmlProperty and
                            // GetObjectProperty.
                            npoProperty.AcquisitionModeValue = AcquisitionMode.None;
                            npoProperty.AcquisitionModePreviousValue = AcquisitionMode.None;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }


        /// <summary>
        /// Gets an Object Guid from RowId.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <returns>Returns the row guid.</returns>
        /// <exception cref="System.Exception"></exception>
        public string GetObjectGuid(PlantObjectId plantObjId)
        {
            string retVal = null;
            try
            {
                // A guid already on the id wins. The task registry is searched only when the id
                // has no row guid.
                retVal = plantObjId.RowGuid;
                if (string.IsNullOrWhiteSpace(retVal))
                {
                    // The cast to int drops the high bits of a row id above int.MaxValue.
                    retVal = GetObjectGuid((int)plantObjId.RowId);
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an Object Guid from RowId. Should relate to the object id attribute from the *.npo.xml. 
        /// </summary>
        /// <param name="rowId">The row identifier. Should relate to the object id attribute from the *.npo.xml.</param>
        /// <returns>Returns the row guid.</returns>
        /// <exception cref="System.Exception"></exception>
        public string GetObjectGuid(long rowId)
        {
            try
            {
                // Narrowing cast to the int overload. Row ids outside the int range wrap and can
                // match an unrelated task.
                return GetObjectGuid((int) rowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Gets an Object Guid from RowId. Should relate to the object id attribute from the *.npo.xml. 
        /// </summary>
        /// <param name="rowId">The row identifier.</param>
        /// <returns>Returns the row guid.</returns>
        /// <exception cref="System.Exception"></exception>
        public string GetObjectGuid(int rowId)
        {
            // Returns null when no task carries the row id.
            string retVal = null;
            try
            {
                NPOTask npoTask = null;
                if (_npoTasks != null)
                {
                    // Matches either the temporary row id given to an object that is not yet
                    // stored, or the database id recorded after it was stored. The first match in
                    // dictionary enumeration order is used.
                    var npoTasks = _npoTasks
                    .Where(o => rowId == o.Value.DummyRowId || rowId == o.Value.PnPID)
                    .Select(x => x.Value).ToList();
                    if (npoTasks != null &&
                        npoTasks.Count > 0)
                    {
                        npoTask = npoTasks.First();
                    }
                }

                if (npoTask != null)
                {
                    retVal = npoTask.PlantObjectId.RowGuid;
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an Object RowId from RowGuid.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <returns>Returns a row id from the RowGuid.</returns>
        /// <exception cref="System.Exception"></exception>
        public long GetObjectId(PlantObjectId plantObjId)
        {
            // -1 is the "no row id" value, both on input and as the result when nothing matches.
            var retVal = -1L;
            try
            {
                retVal = plantObjId.RowId;
                // Only an id of exactly -1 triggers the guid lookup. Other ids are returned as
                // they are, without checking them against any task.
                if (retVal == -1)
                {
                    retVal = GetObjectId(plantObjId.RowGuid);
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an Object RowId from RowGuid.
        /// </summary>
        /// <param name="rowGuid">The guid string-representation.</param>
        /// <returns>Returns a row id from the guid string-representation.</returns>
        /// <exception cref="System.Exception"></exception>
        public long GetObjectId(string rowGuid)
        {
            var retVal = -1L;
            try
            {
                if (!string.IsNullOrWhiteSpace(rowGuid))
                {
                    NPOTask npoTask = null;
                    if (_npoTasks != null)
                    {
                        // Guid text is matched ignoring case, so upper- and lower-case guid
                        // strings find the same task.
                        var npoTasks = _npoTasks
                        .Where(o => rowGuid.Equals(o.Value.PlantObjectId.RowGuid,
                                                       StringComparison.InvariantCultureIgnoreCase))
                        .Select(x => x.Value).ToList();
                        if (npoTasks != null &&
                            npoTasks.Count > 0)
                        {
                            npoTask = npoTasks.First();
                        }
                    }

                    if (npoTask != null)
                    {
                        retVal = npoTask.PlantObjectId.RowId;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Whether the RowId of the object is valid
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <returns>Whether the RowId of the object is valid</returns>
        /// <exception cref="System.Exception"></exception>
        public bool IsObjectValid(PlantObjectId plantObjId)
        {
            // Valid here means that at least one pending task of any action, including Remove,
            // refers to the guid. It does not check the database.
            var retVal = false;
            try
            {
                var rowGuid = plantObjId.RowGuid;
                // An object without a row guid is never valid here, even when it has a row id.
                if (!string.IsNullOrEmpty(rowGuid))
                {
                    retVal = IsObjectValid(rowGuid);
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Whether the RowId of the object is valid
        /// </summary>
        /// <param name="rowGuid">The RowGuid.</param>
        /// <returns>Whether the RowId of the object is valid</returns>
        /// <exception cref="System.Exception"></exception>
        public bool IsObjectValid(string rowGuid)
        {
            var retVal = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(rowGuid) &&
                    _npoTasks != null)
                {
                    // The whole list is built only to test whether it is empty.
                    var npoTasks = _npoTasks
                    .Where(o => rowGuid.Equals(o.Value.PlantObjectId.RowGuid,
                                                       StringComparison.InvariantCultureIgnoreCase))
                    .Select(x => x.Value).ToList();
                    retVal = npoTasks != null && npoTasks.Count > 0;
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an object identifier from RowId.
        /// </summary>
        /// <param name="rowId">The row id. Useful for objects in *.npo.xml - not in database.</param>
        /// <param name="dwgGuid">The drawing unique identifier.</param>
        /// <param name="objTypeString">The object type string. Not used here (database object search).</param>
        /// <returns>PlantObjectId.</returns>
        /// <exception cref="System.Exception"></exception>
        public PlantObjectId GetPlantObjectId(long rowId, out string dwgGuid, string objTypeString = null)
        {
            // dwgGuid is always assigned, and stays null when no task is found.
            dwgGuid = null;
            var retVal = PlantObjectId.Null;
            try
            {
                // Resolves the row id to a guid first, so only objects known to a pending task are
                // found. The long id passes through the narrowing int overload.
                var rowGuid = GetObjectGuid(rowId);
                return GetPlantObjectId(rowGuid, out dwgGuid, objTypeString);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an object identifier from RowId.
        /// </summary>
        /// <param name="rowId">The row id. Useful for objects in *.npo.xml - not in database.</param>
        /// <param name="dwgGuid">The drawing unique identifier.</param>
        /// <param name="objTypeString">The object type string. Not used here (database object search).</param>
        /// <returns>PlantObjectId.</returns>
        /// <exception cref="System.Exception"></exception>
        public PlantObjectId GetPlantObjectId(int rowId, out string dwgGuid, string objTypeString = null)
        {
            dwgGuid = null;
            var retVal = PlantObjectId.Null;
            try
            {
                // Same two steps as the long overload: row id to guid, then guid to object id.
                var rowGuid = GetObjectGuid(rowId);
                return GetPlantObjectId(rowGuid, out dwgGuid, objTypeString);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets an object identifier from RowId.
        /// </summary>
        /// <param name="rowGuid">The row unique identifier. Should relate to the object guid attribute from the *.npo.xml</param>
        /// <param name="dwgGuid">The drawing unique identifier.</param>
        /// <param name="objTypeString">The object type string. Not used here (database object search).</param>
        /// <returns>PlantObjectId.</returns>
        public PlantObjectId GetPlantObjectId(string rowGuid, out string dwgGuid, string objTypeString = null)
        {
            dwgGuid = null;
            var retVal = PlantObjectId.Null;
            try
            {
                if (_npoTasks != null)
                {
                    // Only Add and Change tasks resolve. An object that has only a Remove task or
                    // a relation task gives PlantObjectId.Null.
                    var taskIds = GetAddOrChangeTask(rowGuid);
                    if (taskIds != null &&
                        taskIds.Count > 0)
                    {
                        // Uses the first matching task, while the property methods use the last.
                        // With several tasks for one object, this can return the id stored on a
                        // different task from the one that holds the properties.
                        var taskId = taskIds[0];
                        if (_npoTasks.ContainsKey(taskId))
                        {
                            var npoTask = _npoTasks[taskId];
                            if (npoTask != null)
                            {
                                retVal = npoTask.PlantObjectId;
                                // The drawing guid is the drawing of the chosen task.
                                dwgGuid = GetDrawingGuid(taskId);
                            }
                        }
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #region Reset a change property in task. If no property exists remove the task.

        /// <summary>
        /// Removes the change property by objectId and property name from npo storage.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <exception cref="System.Exception"></exception>
        public void RemoveChangeObjectProperty(PlantObjectId plantObjId, string propertyName)
        {
            // Only database objects that have a Change task are affected. XML-cached objects keep
            // their properties, because their task is the object itself.
            try
            {
                if (_npoTasks != null &&
                    !plantObjId.IsNull && 
                    !string.IsNullOrWhiteSpace(propertyName) &&
                    !plantObjId.IsInXmlDataCache)
                {
                    // Change tasks only. A property recorded in an Add task is not removed through
                    // this overload.
                    var taskIds = GetChangeTask(plantObjId);
                    if (taskIds != null)
                    {
                        // The most recent Change task for the object is the one edited.
                        RemoveChangeObjectProperty(taskIds.Last(), propertyName);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Removes the change property by taskId and property name from npo storage.
        /// </summary>
        /// <param name="taskId">The task unique identifier.</param>
        /// <param name="propName">Name of the property.</param>
        /// <exception cref="System.Exception"></exception>
        public void RemoveChangeObjectProperty(Guid taskId, string propName)
        {
            try
            {
                // Unlike the object overload, this works on any registered task, including Add and
                // relation tasks.
                if (_npoTasks != null &&
                    !taskId.Equals(Guid.Empty) &&
                    _npoTasks.ContainsKey(taskId) &&
                    !string.IsNullOrWhiteSpace(propName))
                {
                    var curTask = _npoTasks[taskId];
                    if (curTask != null)
                    {
                        var properties = curTask.Properties;
                        if (properties != null && 
                            curTask.ContainsProperty(propName))
                        {
                            // The property is looked up by name only after ContainsProperty
                            // confirmed it exists.
                            var curProperty = curTask[propName];
                            properties.Remove(curProperty);
                            // A task left with no properties is dropped from both the drawing list
                            // and the registry, so an undone edit leaves no empty task to save.
                            if (properties.Count == 0)
                            {
                                // Assumes the task's drawing is loaded in _npoDrawings. Tasks
                                // reach the registry only through loaded or created drawings.
                                _npoDrawings[curTask.DrawingId].NPOTasks.Remove(curTask);
                                _npoTasks.Remove(taskId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Gets an Object type of null-value. If no type is defined the defaultPlantObjectType will be used.
        /// </summary>
        /// <param name="plantObjId">The plant object The plant object id.</param>
        /// <param name="defaultPlantObjectType">Type of the default if no type is defined.</param>
        /// <returns>Returns the plant object id type.</returns>
        /// <exception cref="System.Exception"></exception>
        public PlantObjectType GetPlantObjectType(PlantObjectId plantObjId, 
                                                  PlantObjectType defaultPlantObjectType = PlantObjectType.None)
        {
            // Falls back to the given default when no task holds a PT_ObjectType property.
            var retVal = defaultPlantObjectType;
            try
            {
                // Checks first, so a missing property returns the default instead of converting
                // null.
                if (HasXmlProperty(plantObjId, 
                                   "PT_ObjectType"))
                {
                    bool curPhase;
                    // The type is stored as a string and converted back here, the reverse of
                    // ToStringFromType in SetPlantObjectType.
                    retVal = PlantObjectTypeExtension.ToTypeFromObject(
                        GetObjectProperty(plantObjId, 
                                          "PT_ObjectType",
                                          out curPhase));
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the object type.
        /// </summary>
        /// <param name="plantObjId">The plant object id.</param>
        /// <param name="plantObjectType">The plant object type.</param>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <param name="databasePlantObjectType">The database plant object type from the current /  database plant object id.</param>
        public void SetPlantObjectType(PlantObjectId plantObjId, 
                                       PlantObjectType plantObjectType, 
                                       string drawingId, 
                                       ProjectPart projectPart, 
                                       PlantObjectType databasePlantObjectType = PlantObjectType.None)
        {
            try
            {
                // XML-cached objects always store the type, because there is no database value to
                // fall back on.
                if (plantObjId.IsInXmlDataCache)
                {
                    SetObjectProperty(plantObjId,
                                      "PT_ObjectType",
                                      plantObjectType.ToStringFromType(),
                                      typeof(string),
                                      previousValue: null);
                }
                else
                {
                    // Setting a database object back to its database type removes the override, so
                    // an undone change leaves no entry behind.
                    if (databasePlantObjectType == plantObjectType)
                    {
                        RemoveChangeObjectProperty(plantObjId, 
                                                   "PT_ObjectType");
                    }
                    else
                    {
                        // Passing the drawing id and project part lets SetObjectProperty create a
                        // Change task when the object has none. With ProjectPart.Unknown no task
                        // is created and nothing is stored.
                        SetObjectProperty(plantObjId,
                                          "PT_ObjectType",
                                          plantObjectType.ToStringFromType(),
                                          typeof(string),
                                          null,
                                          drawingId,
                                          projectPart);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Whether in the tasks there are xml-properties defined for an object or not.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <param name="propName">Name of the property.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasXmlProperty(PlantObjectId plantObjId, string propName)
        {
            // True only when a task for the object holds the property. A property reset to its
            // acquisition default still counts.
            var retVal = false;
            try
            {
                if (!plantObjId.IsNull &&
                    !string.IsNullOrWhiteSpace(propName))
                {
                    if (plantObjId.IsInXmlDataCache)
                    {
                        // do not store this further
                        return HasXmlProperty(plantObjId.TaskGuid, 
                                              propName);
                    }
                    var taskIds = GetAddOrChangeTask(plantObjId);
                    if (taskIds != null)
                    {
                        return HasXmlProperty(taskIds.Last(), 
                                              propName);
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Whether in the tasks there are xml-properties defined for an object or not.
        /// </summary>
        /// <param name="taskId">The task unique identifier.</param>
        /// <param name="propName">Name of the property.</param>
        /// <returns>bool</returns>
        public bool HasXmlProperty(Guid taskId, string propName)
        {
            var retVal = false;
            try
            {
                if (_npoTasks != null &&
                    !taskId.Equals(Guid.Empty) && 
                    _npoTasks.ContainsKey(taskId) &&
                    !string.IsNullOrWhiteSpace(propName))
                {
                    var curTask = _npoTasks[taskId];
                    if (curTask != null)
                    {
                        var pdict = curTask.PropertiesAsDict;
                        if (pdict != null &&
                            pdict.ContainsKey(propName))
                        {
                            retVal = true;
                        }
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Updates the tags values from the tasks.
        /// </summary>
        /// <param name="acpDatabase">The acp database.</param>
        /// <returns>The plant objectId/string tag name dictionary.</returns>
        /// <exception cref="System.Exception"></exception>
        public Dictionary<PlantObjectId, string> GetTagValues(IACPDatabase acpDatabase)
        {
            // Returns null, not an empty dictionary, when nothing has a tag. When two tasks share
            // a PlantObjectId, the one enumerated later overwrites the other.
            Dictionary< PlantObjectId, string > retVal = null;
            try
            {
                if (acpDatabase != null &&
                    _npoTasks != null)
                {
                    // Covers all classes that have Add or Change tasks.
                    Dictionary<Guid, ObjectTagInfo> tagDefs = GetTagDefinitions(acpDatabase);
                    if (tagDefs != null)
                    {
                        foreach (var item in tagDefs)
                        {
                            if (retVal == null)
                            {
                                retVal = new Dictionary<PlantObjectId, string>();
                            }
                            retVal[item.Value.ObjectId] = item.Value.Tag;
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Updates the tags values from the tasks.
        /// </summary>
        /// <param name="acpDatabase">The acp database.</param>
        /// <param name="primaryClassName">Name of the primary class.</param>
        /// <returns>The plant objectId/string tag name dictionary.</returns>
        /// <exception cref="System.Exception"></exception>
        public Dictionary<PlantObjectId, string> GetTagValues(IACPDatabase acpDatabase, string primaryClassName)
        {
            // Returns null when no database is given, no tasks exist, or no task of the class has
            // a tag.
            Dictionary<PlantObjectId, string> retVal = null;
            try
            {
                if (acpDatabase != null &&
                    _npoTasks != null)
                {
                    // A blank class name means every class.
                    if (string.IsNullOrWhiteSpace(primaryClassName))
                    {
                        retVal = GetTagValues(acpDatabase);
                    }
                    else
                    {
                        var tagDefs = GetTagDefinitions(acpDatabase, 
                                                        primaryClassName);
                        if (tagDefs != null)
                        {
                            foreach (var item in tagDefs)
                            {
                                if (retVal == null)
                                {
                                    retVal = new Dictionary<PlantObjectId, string>();
                                }
                                retVal[item.Value.ObjectId] = item.Value.Tag;
                            }
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the tag value definitions from the tasks
        /// </summary>
        /// <param name="acpDatabase">The acp database.</param>
        /// <returns>The plant objectId/ObjectTagInfo dictionary.</returns>
        /// <exception cref="System.Exception"></exception>
        public Dictionary<Guid, ObjectTagInfo> GetTagDefinitions(IACPDatabase acpDatabase)
        {
            // Collects the distinct classes of pending Add and Change tasks and merges their tag
            // definitions by task id. Tasks of subclasses can show up under more than one class;
            // the merge keeps a single entry per task.
            Dictionary<Guid, ObjectTagInfo> retVal = null;
            try
            {
                if (acpDatabase != null &&
                    _npoTasks != null)
                {
                    // Remove and relation tasks carry no tag and are skipped.
                    var primClassNames = _npoTasks
                            .Where(o => o.Value.Action == NPOTaskAction.Add || 
                                        o.Value.Action == NPOTaskAction.Change)
                            .Select(x => x.Value.ClassName).Distinct().ToList();
                    if (primClassNames.Count > 0)
                    {
                        foreach (var primClassName in primClassNames)
                        {
                            var dict = GetTagDefinitions(acpDatabase, 
                                                         primClassName);
                            if (dict != null &&
                                dict.Count > 0)
                            {
                                if (retVal == null)
                                {
                                    retVal = new Dictionary<Guid, ObjectTagInfo>();
                                }
                                dict.ToList().ForEach(x => retVal[x.Key] = x.Value);
                            }
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Gets the tag value definitions from the tasks
        /// </summary>
        /// <param name="acpDatabase">The acp database.</param>
        /// <param name="primaryClassName">Name of the primary class.</param>
        /// <returns>The plant objectId/ObjectTagInfo dictionary.</returns>
        /// <exception cref="System.Exception"></exception>
        public Dictionary<Guid, ObjectTagInfo> GetTagDefinitions(IACPDatabase acpDatabase, string primaryClassName)
        {
            // Keys are task ids. Returns null when no matching task has a Tag value.
            Dictionary<Guid, ObjectTagInfo> retVal = null;
            try
            {
                if (acpDatabase != null &&
                    _npoTasks != null)
                {
                    // A blank class name means all classes, through the overload that loops over
                    // them.
                    if (string.IsNullOrWhiteSpace(primaryClassName))
                    {
                        retVal = GetTagDefinitions(acpDatabase);
                    }
                    else
                    {
                        var taskIds = _npoTasks
                        .Where(o => o.Value.Action == NPOTaskAction.Add ||
                                    o.Value.Action == NPOTaskAction.Change)
                        .Select(x => x.Key).ToList();
                        if (taskIds != null && 
                            taskIds.Count > 0)
                        {
                            // Exclude the task ids of removed nodes
                            var removedNodeIds = _npoTasks
                            .Where(o => o.Value.Action == NPOTaskAction.Remove &&
                                        !string.IsNullOrEmpty(o.Value.PlantObjectId.RowGuid))
                            .Select(x => x.Value.PlantObjectId.RowGuid).ToList();
                            if (removedNodeIds != null &&
                                removedNodeIds.Count > 0)
                            {
                                foreach (var removedNodeId in removedNodeIds)
                                {
                                    taskIds.RemoveAll(t => removedNodeId.Equals(_npoTasks[t].PnPGuid) ||
                                                           removedNodeId.Equals(t.ToString()));
                                }
                            }
                        }

                        if (taskIds != null && 
                            taskIds.Count > 0)
                        {
                            foreach (var taskId in taskIds)
                            {
                                if (_npoTasks.ContainsKey(taskId))
                                {
                                    var npoTask = _npoTasks[taskId];
                                    if (!string.IsNullOrWhiteSpace(primaryClassName))
                                    {
                                        // check if class is of type primaryClassName
                                        var isKindOfClass = acpDatabase.IsKindOf(npoTask.ClassName,
                                                                                 primaryClassName);
                                        // A task is kept when its class is exactly the requested
                                        // class or derived from it, as the database reports.
                                        if (!primaryClassName.Equals(npoTask.ClassName) &&
                                            !isKindOfClass)
                                        {
                                            continue;
                                        }
                                    }
                                    bool hasChanges;
                                    var tagValue = GetObjectProperty(taskId, 
                                                                     "Tag", 
                                                                     out hasChanges);
                                    // Tasks without a Tag property are left out, not listed with
                                    // an empty tag.
                                    if (tagValue != null)
                                    {
                                        if (retVal == null)
                                        {
                                            retVal = new Dictionary<Guid, ObjectTagInfo>();
                                        }
                                        // Uses the drawing number. A drawing without one gets a
                                        // temporary number built from the drawing's file name
                                        // without its folder.
                                        var dwgNumber = GetDrawingNumber(npoTask.Id);
                                        if (string.IsNullOrWhiteSpace(dwgNumber))
                                        {
                                            dwgNumber =
                                                FormatUtils.FormatTempDrawingNumber(
                                                    GetDrawingName(npoTask.Id, false));
                                        }
                                        retVal[taskId] = new ObjectTagInfo(npoTask.PlantObjectId, 
                                                                           tagValue.ToString(),
                                                                           npoTask.ClassName,
                                                                           dwgNumber);
                                    }
                                }
                            }
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether objects of a primary class are available or not.
        /// </summary>
        /// <param name="acpDatabase">The acp database.</param>
        /// <param name="primaryClassName">Name of the primary class.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasObjectsOfType(IACPDatabase acpDatabase, string primaryClassName)
        {
            // Only Add tasks count, so objects that exist only in pending edits are found and
            // database objects with changes are not.
            var retVal = false;
            try
            {
                if (_npoTasks != null)
                {
                    foreach (var pair in _npoTasks)
                    {
                        var taskId = pair.Key;
                        var npoTask = pair.Value;
                        if (npoTask.Action != NPOTaskAction.Add)
                        {
                            continue;
                        }
                        // A blank class name never matches, so the result is false.
                        if (!string.IsNullOrWhiteSpace(primaryClassName))
                        {
                            // The loop stops at the first Add task whose class is of the requested
                            // kind.
                            if (acpDatabase.IsKindOf(npoTask.ClassName, primaryClassName))
                            {
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Gets the tasks.
        /// </summary>
        /// <param name="action">The NPO task action.</param>
        /// <param name="acpDatabase">The acp database.</param>
        /// <param name="primaryClassName">Name of the primary class.</param>
        /// <param name="dwgGuids">The DWG unique identifiers.</param>
        /// <param name="filteredObjectIds">The filtered object ids.</param>
        /// <param name="dataViewObjectType">The data view object type.</param>
        /// <returns>List&lt;NPOTransferClass&gt;.</returns>
        /// <exception cref="System.Exception"></exception>
        public List<NPOTransferClass> GetRelatedTaskObjectIds(NPOTaskAction action,
                                                              IACPDatabase acpDatabase,
                                                              string primaryClassName,
                                                              // all objects of drawings
                                                              StringCollection dwgGuids = null,
                                                              List<PlantObjectId> filteredObjectIds = null,
                                                              DataViewObjectType dataViewObjectType = DataViewObjectType.Placed | DataViewObjectType.NonGraphicalNotPlaced | DataViewObjectType.GraphicalNotPlaced)
        {
            // Returns null when nothing passes the filters.
            List<NPOTransferClass> retVal = null;
            try
            {
                // Only continue if tasks of the given action exist
                var actionTasks = GetRelatedTaskObjectIds(action);
                if (_npoTasks != null && 
                    actionTasks != null)
                {
                    var taskIds = _npoTasks
                        .Where(x => x.Value.Action == action)
                        .Select(x => x.Key).ToList();
                    if (taskIds != null &&
                        taskIds.Count > 0)
                    {
                        foreach (var npoTask in taskIds.Select(taskId => _npoTasks[taskId]).Where(npoTask => npoTask != null))
                        {
                            // The filters run in order: class kind, drawing, object type, then the
                            // explicit id filter. Each applies only to tasks that passed the ones
                            // before.
                            var isValid = true;
                            if (!string.IsNullOrWhiteSpace(primaryClassName))
                            {
                                // check if class is of type primaryClassName
                                isValid = acpDatabase.IsKindOf(npoTask.ClassName,
                                                               primaryClassName);
                            }

                            // Only object related to drawing
                            if (isValid &&
                                dwgGuids != null)
                            {
                                // dwgGuids limits the result to tasks whose drawing id is in the
                                // collection. Null means all drawings.
                                isValid = dwgGuids.Contains(npoTask.DrawingId);
                            }

                            if (isValid)
                            {
                                // dataViewObjectType is a bit set. A task passes when its object
                                // type is Placed, NonGraphicalNotPlaced or GraphicalNotPlaced and
                                // that type's bit is set. Other object types never pass.
                                if (npoTask.PlantObjectId.ObjectType == PlantObjectType.Placed &&
                                    ((int) dataViewObjectType & (int) DataViewObjectType.Placed) == (int) DataViewObjectType.Placed ||
                                    npoTask.PlantObjectId.ObjectType == PlantObjectType.NonGraphicalNotPlaced &&
                                    ((int) dataViewObjectType & (int) DataViewObjectType.NonGraphicalNotPlaced) == (int) DataViewObjectType.NonGraphicalNotPlaced ||
                                    npoTask.PlantObjectId.ObjectType == PlantObjectType.GraphicalNotPlaced &&
                                    ((int) dataViewObjectType & (int) DataViewObjectType.GraphicalNotPlaced) == (int) DataViewObjectType.GraphicalNotPlaced)
                                {
                                    isValid = true;
                                }
                                else
                                {
                                    isValid = false;
                                }
                            }

                            if (isValid && filteredObjectIds != null)
                            {
                                // A listed id matches a task through its temporary row id, through
                                // the task's owner guid, or through the task id.
                                isValid = filteredObjectIds.Any(o => o.RowId == npoTask.DummyRowId ||
                                                                     o.RowGuid.Equals(npoTask.OwnerId) ||
                                                                     o.TaskGuid.Equals(npoTask.Id));
                            }

                            if (isValid)
                            {
                                // Finally valid object ... pick out the properties...
                                var npoProperties = npoTask.PropertiesAsDict;
                                // Assumes the task's drawing is in _npoDrawings, which holds for
                                // tasks added through this class.
                                var dwgNumber = _npoDrawings[npoTask.DrawingId].DwgNumber;
                                var dwgName = _npoDrawings[npoTask.DrawingId].DwgNameInternal;
                                var npoTransferClass = new NPOTransferClass(npoTask.PlantObjectId, 
                                                                            npoProperties, 
                                                                            dwgNumber, 
                                                                            dwgName, 
                                                                            npoTask.Action);
                                if (retVal == null)
                                {
                                    retVal = new List<NPOTransferClass>();
                                }
                                // Only these object to handle when updating - others can/must be added by pnp
                                retVal.Add(npoTransferClass);
                            }
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the tasks.
        /// </summary>
        /// <param name="action">The NPO task action action.</param>
        /// <returns>List&lt;NPOTransferClass&gt;.</returns>
        /// <exception cref="System.Exception"></exception>
        public List<NPOTransferClass> GetRelatedTaskObjectIds(NPOTaskAction action)
        {
            // Lists every task with the action, with no filtering. Returns null when none exist.
            List<NPOTransferClass> retVal = null;
            try
            {
                if (_npoTasks != null)
                {
                    var taskIds = _npoTasks
                    .Where(x => x.Value.Action == action)
                    .Select(x => x.Key).ToList();
                    if (taskIds != null)
                    {
                        foreach (var taskId in taskIds)
                        {
                            // Each task is paired with its drawing's number and internal name.
                            var npoTask = _npoTasks[taskId];
                            // Finally valid object ... pick out the properties...
                            var npoProperties = npoTask.PropertiesAsDict;
                            var dwgNumber = _npoDrawings[npoTask.DrawingId].DwgNumber;
                            var dwgName = _npoDrawings[npoTask.DrawingId].DwgNameInternal;
                            var npoTransferClass = new NPOTransferClass(npoTask.PlantObjectId, 
                                                                        npoProperties, 
                                                                        dwgNumber, 
                                                                        dwgName, 
                                                                        npoTask.Action);
                            if (retVal == null)
                            {
                                retVal = new List<NPOTransferClass>();
                            }
                            // Only these object to handle when updating - others can/must be added by pnp
                            retVal.Add(npoTransferClass);
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether an object has an add or change task.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <returns>List&lt; Guid &gt;.</returns>
        /// <exception cref="System.Exception"></exception>
        public List<Guid> GetAddOrChangeTask(PlantObjectId plantObjId)
        {
            // Returns null when there are no tasks, the id is null, or no task matches. It never
            // returns an empty list, so callers can test for null and then call Last() safely.
            List<Guid> retVal = null;
            try
            {
                if (_npoTasks != null &&
                    !plantObjId.IsNull)
                {
                    var rowGuid = plantObjId.RowGuid;
                    retVal = GetAddOrChangeTask(rowGuid);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether an object has an add or change task.
        /// </summary>
        /// <param name="rowGuid">The row unique identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public List<Guid> GetAddOrChangeTask(string rowGuid)
        {
            // The match on PnPGuid or task id is ordinal and case-sensitive, unlike the guid
            // lookups in GetObjectId and IsObjectValid.
            List<Guid> retVal = null;
            try
            {
                if (_npoTasks != null &&
                    !string.IsNullOrEmpty(rowGuid))
                {
                    // A database object is found through the PnPGuid on its task, and an object
                    // not yet in the database through its task id.
                    var addTaskIds = _npoTasks
                        .Where(o => (o.Value.Action == NPOTaskAction.Add ||
                                    o.Value.Action == NPOTaskAction.Change) &&
                                    (rowGuid.Equals(o.Value.PnPGuid) ||
                                     rowGuid.Equals(o.Value.Id.ToString())))
                        .Select(x => x.Key).ToList();
                    if (addTaskIds != null && addTaskIds.Count > 0)
                    {
                        var removedNodeIds = _npoTasks
                            .Where(o => o.Value.Action == NPOTaskAction.Remove &&
                                        (rowGuid.Equals(o.Value.PnPGuid) ||
                                         rowGuid.Equals(o.Value.Id.ToString())))
                            .Select(x => x.Key).ToList();
                        if (removedNodeIds != null && removedNodeIds.Count > 0)
                        {
                            foreach (var removedNodeId in removedNodeIds)
                            {
                                if (addTaskIds.Contains(removedNodeId))
                                {
                                    addTaskIds.Remove(removedNodeId);
                                }
                            }
                        }
                    }
                    retVal = addTaskIds;
                }

                // An empty result becomes null, which the Has… methods and the Last() callers rely
                // on.
                if (retVal != null && retVal.Count == 0)
                {
                    retVal = null;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether an object has an add or change task.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasAddOrChangeTask(PlantObjectId plantObjId)
        {
            var retVal = false;
            try
            {
                if (_npoTasks != null &&
                    !plantObjId.IsNull)
                {
                    var rowGuid = plantObjId.RowGuid;
                    retVal = HasAddOrChangeTask(rowGuid);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether an object has an add or change task.
        /// </summary>
        /// <param name="rowGuid">The row unique identifier.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasAddOrChangeTask(string rowGuid)
        {
            // True when GetAddOrChangeTask finds at least one Add or Change task.
            var retVal = false;
            try
            {
                if (_npoTasks != null &&
                    !string.IsNullOrEmpty(rowGuid))
                {
                    retVal = GetAddOrChangeTask(rowGuid) != null;
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether an object has a change task.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <returns>List&lt;Guid&gt;.</returns>
        /// <exception cref="System.Exception"></exception>
        public List<Guid> GetChangeTask(PlantObjectId plantObjId)
        {
            List<Guid> retVal = null;
            try
            {
                if (_npoTasks != null &&
                    !plantObjId.IsNull)
                {
                    var rowGuid = plantObjId.RowGuid;
                    retVal = GetChangeTask(rowGuid);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether an object has a change task.
        /// </summary>
        /// <param name="rowGuid">The row unique identifier.</param>
        /// <returns>List&lt;Guid&gt;.</returns>
        /// <exception cref="System.Exception"></exception>
        public List<Guid> GetChangeTask(string rowGuid)
        {
            // Same contract as GetAddOrChangeTask, limited to Change tasks: null instead of an
            // empty list.
            List<Guid> retVal = null;
            try
            {
                if (_npoTasks != null &&
                    !string.IsNullOrEmpty(rowGuid))
                {
                    var changeTaskIds = _npoTasks
                        .Where(o => o.Value.Action == NPOTaskAction.Change &&
                                    (rowGuid.Equals(o.Value.PnPGuid) ||
                                     rowGuid.Equals(o.Value.Id.ToString())))
                        .Select(x => x.Key).ToList();
                    if (changeTaskIds != null && changeTaskIds.Count > 0)
                    {
                        var removedNodeIds = _npoTasks
                            .Where(o => o.Value.Action == NPOTaskAction.Remove &&
                                        (rowGuid.Equals(o.Value.PnPGuid) ||
                                         rowGuid.Equals(o.Value.Id.ToString())))
                            .Select(x => x.Key).ToList();
                        if (removedNodeIds != null && removedNodeIds.Count > 0)
                        {
                            foreach (var removedNodeId in removedNodeIds)
                            {
                                if (changeTaskIds.Contains(removedNodeId))
                                {
                                    changeTaskIds.Remove(removedNodeId);
                                }
                            }
                        }
                    }
                    retVal = changeTaskIds;
                }

                if (retVal != null && retVal.Count == 0)
                {
                    retVal = null;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether an object has a change task.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasChangeTask(PlantObjectId plantObjId)
        {
            var retVal = false;
            try
            {
                if (_npoTasks != null &&
                    !plantObjId.IsNull)
                {
                    var rowGuid = plantObjId.RowGuid;
                    retVal = HasChangeTask(rowGuid);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether an object has a change task.
        /// </summary>
        /// <param name="rowGuid">The row unique identifier.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasChangeTask(string rowGuid)
        {
            // True when at least one Change task refers to the guid.
            var retVal = false;
            try
            {
                if (_npoTasks != null &&
                    !string.IsNullOrEmpty(rowGuid))
                {
                    retVal = GetChangeTask(rowGuid) != null;
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the removed npo task guids of type plant object ids of row guids
        /// Used for "zero-task" task objects so they will be removed from the xml if BlackBox matches with memory.
        /// </summary>
        /// <value>The removed npo task row guids.</value>
        /// <exception cref="System.Exception"></exception>
        public List<string> RemovedNpoTaskRowGuids
        {
            // The list is built from the Remove tasks registered at that moment and cached until
            // a drawing is loaded or refreshed. Remove tasks added in between appear in it because
            // RemoveTask adds their guid directly.
            get
            {
                if (_npoTasks != null)
                {
                    if (_removedNpoTaskRowGuids == null)
                    {
                        _removedNpoTaskRowGuids = _npoTasks.Where(x => x.Value.Action == NPOTaskAction.Remove)
                                                           .Select(x => x.Value.PlantObjectId.RowGuid)
                                                           .ToList();
                    }
                    return _removedNpoTaskRowGuids;
                }

                // When no tasks exist, a new empty list is returned and not cached. Anything added
                // to that list is lost.
                return new List<string>();
            }
        }

        /// <summary>
        /// Determines whether an object has a remove task. Used for "zero-task" task objects so they will be removed from the xml if BlackBox matches with memory.
        /// </summary>
        /// <param name="plantObjId">The plant object identifier.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasRemoveTask(PlantObjectId plantObjId)
        {
            var retVal = false;
            try
            {
                if (_npoTasks != null &&
                    !plantObjId.IsNull)
                {
                    var rowGuid = plantObjId.RowGuid;
                    retVal = HasRemoveTask(rowGuid);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether an object has a remove task. Used for "zero-task" task objects so they will be removed from the xml if BlackBox matches with memory.
        /// </summary>
        /// <param name="rowGuid">The row unique identifier.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasRemoveTask(string rowGuid)
        {
            // Case-sensitive Contains against the cached list of removed row guids.
            var retVal = false;
            try
            {
                if (_npoTasks != null &&
                    !string.IsNullOrEmpty(rowGuid))
                {
                    retVal = RemovedNpoTaskRowGuids.Contains(rowGuid);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Relates the specified relationship type.
        /// </summary>
        /// <param name="relationshipType">Type of the relationship.</param>
        /// <param name="ownedPlantObjectId">The owned plant object identifier.</param>
        /// <param name="ownerPlantObjectId">The owner plant object identifier.</param>
        /// <param name="ownedDrawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <exception cref="System.Exception"></exception>
        public void Relate(string relationshipType, PlantObjectId ownedPlantObjectId, PlantObjectId ownerPlantObjectId, string ownedDrawingId, ProjectPart projectPart)
        {
            try
            {
                // A new relation task is created unless one of the existing relation tasks for the
                // owned object already covers the link.
                var doTask = true;
                if (_npoTasks != null &&
                    ownedPlantObjectId.IsValid &&
                    !string.IsNullOrEmpty(ownedPlantObjectId.RowGuid))
                {
                    // Looks at relation tasks of every kind, both Add and Remove, whose owned
                    // object is this one.
                    var relationTasks = _npoTasks
                        .Where(o => o.Value.Action == NPOTaskAction.Relationship &&
                                    (ownedPlantObjectId.RowGuid.Equals(o.Value.PnPGuid) ||
                                     ownedPlantObjectId.RowGuid.Equals(o.Value.Id.ToString())))
                        .Select(x => x.Value).ToList();
                    if (relationTasks != null &&
                        relationTasks.Count > 0)
                    {
                        foreach (var relationTask in relationTasks)
                        {
                            // The last task enumerated decides. A later non-matching task sets
                            // doTask back to true, even when an earlier one matched.
                            if (ownerPlantObjectId.RowGuid.Equals(relationTask.OwnerId))
                            {
                                doTask = false;
                            }
                            else if (relationTask.PlantObjectId.IsInXmlDataCache &&
                                     string.IsNullOrWhiteSpace(relationTask.OwnerId))
                            {
                                // An XML-cached relation task with no owner takes this owner
                                // instead of a second task being created.
                                relationTask.OwnerId = ownerPlantObjectId.RowGuid;
                                doTask = false;
                            }
                            else
                            {
                                doTask = true;
                            }
                        }
                    }
                }

                if (doTask)
                {
                    RelateTask(relationshipType,
                               ownedPlantObjectId,
                               ownerPlantObjectId,
                               true,
                               ownedDrawingId,
                               projectPart);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Unrelates the specified relationship type.
        /// </summary>
        /// <param name="relationshipType">Type of the relationship.</param>
        /// <param name="ownedPlantObjectId">The owned plant object identifier.</param>
        /// <param name="ownerPlantObjectId">The owner plant object identifier.</param>
        /// <param name="ownedDrawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <exception cref="System.Exception"></exception>
        public void Unrelate(string relationshipType, PlantObjectId ownedPlantObjectId, PlantObjectId ownerPlantObjectId,
                             string ownedDrawingId, ProjectPart projectPart)
        {
            try
            {
                // Tries to cancel a pending link before it records a relation Remove. An unrelate
                // that undoes a pending relate leaves no task behind.
                var doTask = true;
                if (_npoTasks != null &&
                    ownedPlantObjectId.IsValid &&
                    !string.IsNullOrEmpty(ownedPlantObjectId.RowGuid))
                {
                    // Only tasks whose owned object is this object and whose owner is this owner
                    // are considered.
                    var relationTasks = _npoTasks
                        .Where(o => !string.IsNullOrWhiteSpace(o.Value.OwnerId) &&
                                    ownerPlantObjectId.RowGuid.Equals(o.Value.OwnerId) &&
                                    (ownedPlantObjectId.RowGuid.Equals(o.Value.PnPGuid) ||
                                     ownedPlantObjectId.RowGuid.Equals(o.Value.Id.ToString())))
                        .Select(x => x.Value).ToList();
                    if (relationTasks != null &&
                        relationTasks.Count > 0)
                    {
                        // First stage: an Add task that was created with this owner just loses its
                        // owner link.
                        var npoTasks = relationTasks.Where(o => o.Action == NPOTaskAction.Add).ToList();
                        try
                        {
                            if (npoTasks != null &&
                                npoTasks.Count > 0)
                            {
                                foreach (var npoTask in npoTasks)
                                {
                                    if (ownerPlantObjectId.RowGuid.Equals(npoTask.OwnerId))
                                    {
                                        doTask = false;
                                        npoTask.OwnerId = null;
                                    }
                                    else
                                    {
                                        doTask = true;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex.Message, ex);
                            throw;
                        }

                        // Second stage, run only when the first did not settle it: a pending
                        // relation Add for this owner is deleted from both the drawing and the
                        // registry.
                        if (doTask)
                        {
                            var npoTasks1 = relationTasks.Where(o => o.Action == NPOTaskAction.Relationship &&
                                                                     o.RelationMode == NPOTaskActionRelationMode.Add).ToList();
                            try
                            {
                                if (npoTasks1 != null &&
                                    npoTasks1.Count > 0)
                                {
                                    foreach (var npoTask1 in npoTasks1)
                                    {
                                        if (ownerPlantObjectId.RowGuid.Equals(npoTask1.OwnerId))
                                        {
                                            doTask = false;
                                            _npoDrawings[npoTask1.DrawingId].NPOTasks.Remove(npoTask1);
                                            _npoTasks.Remove(npoTask1.Id);
                                        }
                                        else
                                        {
                                            doTask = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex.Message, ex);
                                throw;
                            }
                        }

                        // Third stage: an existing relation Remove for this owner means the
                        // unrelate is already recorded, so no duplicate is added.
                        if (doTask)
                        {
                            var npoTasks2 = relationTasks.Where(o => o.Action == NPOTaskAction.Relationship &&
                                                                     o.RelationMode == NPOTaskActionRelationMode.Remove).ToList();
                            try
                            {
                                if (npoTasks2 != null &&
                                    npoTasks2.Count > 0)
                                {
                                    foreach (var npoTask2 in npoTasks2)
                                    {
                                        if (ownerPlantObjectId.RowGuid.Equals(npoTask2.OwnerId))
                                        {
                                            doTask = false;
                                        }
                                        else
                                        {
                                            doTask = true;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex.Message, ex);
                                throw;
                            }
                        }
                    }
                }

                // A relation Remove is recorded only when none of the stages found a pending link
                // or an existing Remove.
                if (doTask)
                {
                    RelateTask(relationshipType, 
                               ownedPlantObjectId, 
                               ownerPlantObjectId, 
                               false, 
                               ownedDrawingId,
                               projectPart);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the relationships.
        /// </summary>
        /// <param name="referenceId">The reference id.</param>
        /// <param name="objIdRole">The object id role. Which object should be returned?</param>
        /// <returns>the Plantobject id collection with it's identifer in the key.</returns>
        /// <exception cref="System.Exception"></exception>
        public Dictionary<PlantObjectId, string> GetRelationships(string referenceId, 
                                                                  RelationshipGetRole objIdRole)
        {
            // Returns null when no relationship is found. Keys are the related objects, and values
            // are their Tag property or null.
            Dictionary<PlantObjectId, string> retVal = null;
            try
            {
                if (_npoTasks != null)
                {
                    List<Guid> taskIds = null;
                    // ObjectIdA collects the owners of the reference object, ObjectIdB the objects
                    // it owns, and NoRole both.
                    if (objIdRole == RelationshipGetRole.Owner)
                    {
                        GetRelationshipAddKeys(referenceId, true, ref taskIds);
                    }
                    else if (objIdRole == RelationshipGetRole.Child)
                    {
                        GetRelationshipAddKeys(referenceId, false, ref taskIds);
                    }
                    else if (objIdRole == RelationshipGetRole.Any)
                    {
                        GetRelationshipAddKeys(referenceId, true, ref taskIds);
                        GetRelationshipAddKeys(referenceId, false, ref taskIds);
                    }

                    if (taskIds != null)
                    {
                        foreach (var taskId in taskIds)
                        {
                            if (retVal == null)
                            {
                                retVal = new Dictionary<PlantObjectId, string>();
                            }
                            // Related ids that have no task of their own produce a placeholder
                            // with row id -1, the guid text, and an Unknown type.
                            if (_npoTasks.ContainsKey(taskId))
                            {
                                var npoTask = _npoTasks[taskId];
                                if (npoTask != null)
                                {
                                    string tag = null;
                                    var p = npoTask.PropertiesAsDict;
                                    if (p != null &&
                                        p.ContainsKey("Tag"))
                                    {
                                        // A direct cast: a Tag value stored as anything other than
                                        // a string throws here.
                                        tag = (string) p["Tag"];
                                    }
                                    retVal[npoTask.PlantObjectId] = tag;
                                }
                            }
                            else
                            {
                                // Should only happen if child wasn't splitted... (e.g. transformation from executerelationtocad...)
                                retVal[new PlantObjectId(-1, 
                                                         taskId.ToString(), 
                                                         PlantObjectType.None)] = null;
                            }
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the relationship add keys.
        /// </summary>
        /// <param name="referenceId">The reference id.</param>
        /// <param name="getOwner">if set to <c>true</c> [get owner].</param>
        /// <param name="keys">The keys.</param>
        /// <exception cref="System.Exception"></exception>
        private void GetRelationshipAddKeys(string referenceId, 
                                            bool getOwner, 
                                            ref List<Guid> keys)
        {
            // Appends to keys, creating the list when it is null, so two calls can fill one list.
            try
            {
                if (_npoTasks != null &&
                    !string.IsNullOrWhiteSpace(referenceId))
                {
                    if (getOwner)
                    {
                        // Owner direction: Add tasks and relation Add tasks of the reference
                        // object that have an owner.
                        var kvpTasks = _npoTasks
                            .Where(o => (o.Value.Action == NPOTaskAction.Add ||
                                         o.Value.Action == NPOTaskAction.Relationship &&
                                         o.Value.RelationMode == NPOTaskActionRelationMode.Add) &&
                                        !string.IsNullOrWhiteSpace(o.Value.OwnerId) &&
                                        (referenceId.Equals(o.Value.PnPGuid) ||
                                         referenceId.Equals(o.Value.Id.ToString())))
                            .ToList();
                        if (kvpTasks != null &&
                            kvpTasks.Count > 0)
                        {
                            // Guid.Parse throws when OwnerId is not guid text.
                            var guids = kvpTasks.Select(x => Guid.Parse(x.Value.OwnerId)).ToList();
                            if (guids != null &&
                                guids.Count > 0)
                            {
                                if (keys == null)
                                {
                                    keys = guids;
                                }
                                else
                                {
                                    keys.AddRange(guids);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Owned direction: tasks whose owner is the reference object.
                        var kvpTasks = _npoTasks
                            .Where(o => (o.Value.Action == NPOTaskAction.Add ||
                                         o.Value.Action == NPOTaskAction.Relationship &&
                                         o.Value.RelationMode == NPOTaskActionRelationMode.Add) &&
                                        !string.IsNullOrWhiteSpace(o.Value.OwnerId) &&
                                        referenceId.Equals(o.Value.OwnerId))
                            .ToList();
                        if (kvpTasks != null &&
                            kvpTasks.Count > 0)
                        {
                            // Owned objects are reported by their database guid, or by their task
                            // id when they are not in the database yet.
                            var guids = kvpTasks
                                .Select(x => string.IsNullOrWhiteSpace(x.Value.PnPGuid)
                                                 ? x.Value.Id
                                                 : Guid.Parse(x.Value.PnPGuid)
                                       ).ToList();
                            if (guids != null &&
                                guids.Count > 0)
                            {
                                if (keys == null)
                                {
                                    keys = guids;
                                }
                                else
                                {
                                    keys.AddRange(guids);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether a relationship has a remove task.  Used for "zero-task" relationships so they will be removed from the xml if BlackBox matches with memory.
        /// </summary>
        /// <param name="mainObjId">The main plant object identifier.</param>
        /// <param name="relatedObjId">The related plant object identifier.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasRelationshipsRemoveTask(PlantObjectId mainObjId, PlantObjectId relatedObjId)
        {
            // False when either id is null or when no tasks are loaded.
            var retVal = false;
            try
            {
                if (_npoTasks != null &&
                    !mainObjId.IsNull &&
                    !relatedObjId.IsNull)
                {
                    var mainRowGuid = mainObjId.RowGuid;
                    var relatedRowGuid = relatedObjId.RowGuid;
                    retVal = HasRelationshipsRemoveTask(mainRowGuid, 
                                                        relatedRowGuid);
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether a relationship has a remove task. Used for "zero-task" relationships so they will be removed from the xml if BlackBox matches with memory.
        /// </summary>
        /// <param name="mainRowGuid">The main row unique identifier.</param>
        /// <param name="relatedRowGuid">The related row unique identifier.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasRelationshipsRemoveTask(string mainRowGuid, string relatedRowGuid)
        {
            var retVal = false;
            try
            {
                if (_npoTasks != null &&
                    !string.IsNullOrEmpty(mainRowGuid) &&
                    !string.IsNullOrEmpty(relatedRowGuid))
                {
                    // The check runs in both directions, so a relation Remove is found whichever
                    // object was stored as the owner.
                    retVal = _npoTasks.Any(o => o.Value.Action == NPOTaskAction.Relationship &&
                                                o.Value.RelationMode == NPOTaskActionRelationMode.Remove &&
                                                !string.IsNullOrWhiteSpace(o.Value.OwnerId) &&
                                               (
                                                      (relatedRowGuid.Equals(o.Value.PnPGuid) ||
                                                      relatedRowGuid.Equals(o.Value.Id.ToString())) &&
                                                      mainRowGuid.Equals(o.Value.OwnerId)
                                               ));
                    retVal = retVal || _npoTasks.Any(o => o.Value.Action == NPOTaskAction.Relationship &&
                                                          o.Value.RelationMode == NPOTaskActionRelationMode.Remove &&
                                                          !string.IsNullOrWhiteSpace(o.Value.OwnerId) &&
                                                          (
                                                                 (mainRowGuid.Equals(o.Value.PnPGuid) ||
                                                                 mainRowGuid.Equals(o.Value.Id.ToString())) &&
                                                                 relatedRowGuid.Equals(o.Value.OwnerId)
                                                          ));
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the drawing unique identifier.
        /// </summary>
        /// <param name="taskId">The task unique identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string GetDrawingGuid(Guid taskId)
        {
            // Returns null for an unknown task id.
            string retVal = null;
            try
            {
                if (_npoTasks != null &&
                    _npoTasks.ContainsKey(taskId))
                {
                    retVal = _npoTasks[taskId].DrawingId;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the npo drawing guids.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public List<string> GetNpoDrawingIds()
        {
            // Returns null, not an empty list, when no drawing is loaded.
            List<string> retVal = null;
            try
            {
                if (_npoDrawings != null &&
                    _npoDrawings.Count > 0)
                {
                    retVal = _npoDrawings.Keys.ToList();
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }


        /// <summary>
        /// Gets the project part from the npo drawing guid.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <returns>ProjectPart.</returns>
        /// <exception cref="System.Exception"></exception>
        public ProjectPart GetDrawingProjectPart(string drawingId)
        {
            // Database is the default result for an unknown drawing.
            var retVal = ProjectPart.Unknown;
            try
            {
                if (_npoDrawingsProjectPart != null && 
                   _npoDrawingsProjectPart.ContainsKey(drawingId))
                {
                    // The project part cache is checked before the drawing itself. If the drawing
                    // is found there, the cache is filled for the next call.
                    retVal = _npoDrawingsProjectPart[drawingId];
                }
                else if (_npoDrawings != null && 
                        _npoDrawings.ContainsKey(drawingId))
                {
                    var npoDrawing = _npoDrawings[drawingId];
                    if (npoDrawing != null)
                    {
                        retVal = npoDrawing.ProjectPart;
                        if (_npoDrawingsProjectPart == null)
                        {
                            _npoDrawingsProjectPart = new Dictionary<string, ProjectPart>();
                        }
                        _npoDrawingsProjectPart[drawingId] = retVal;
                    }
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the project part from the npo drawing guid from the task id.
        /// </summary>
        /// <param name="taskId">The task unique identifier.</param>
        /// <returns>ProjectPart.</returns>
        /// <exception cref="System.Exception"></exception>
        public ProjectPart GetDrawingProjectPart(Guid taskId)
        {
            // Database is returned for an unknown task.
            var retVal = ProjectPart.Unknown;
            try
            {
                if (_npoTasks != null &&
                    _npoTasks.ContainsKey(taskId))
                {
                    var npoTask = _npoTasks[taskId];
                    retVal = GetDrawingProjectPart(npoTask.DrawingId);
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the drawing number string representation from the npo drawing guid.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string GetDrawingNumber(string drawingId)
        {
            // Returns null when the drawing is not loaded.
            string retVal = null;
            try
            {
                if (_npoDrawings != null && 
                    _npoDrawings.ContainsKey(drawingId))
                {
                    retVal = _npoDrawings[drawingId].DwgNumber;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the drawing number from the npo drawing guid from the task id.
        /// </summary>
        /// <param name="taskId">The task unique identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string GetDrawingNumber(Guid taskId)
        {
            string retVal = null;
            try
            {
                NPOTask npoTask = null;
                if (_npoTasks != null &&
                    _npoTasks.ContainsKey(taskId))
                {
                    npoTask = _npoTasks[taskId];
                    // Assumes the task's drawing is loaded in _npoDrawings.
                    retVal = _npoDrawings[npoTask.DrawingId].DwgNumber;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the drawing name from the npo drawing guid.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="fullPath">if set to <c>true</c> [full path].</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string GetDrawingName(string drawingId, bool fullPath = true)
        {
            string retVal = null;
            try
            {
                if (_npoTasks != null &&
                    _npoDrawings.ContainsKey(drawingId))
                {
                    // The full internal name by default. With fullPath false, only the file name
                    // part goes through Path.GetFileName.
                    if (fullPath)
                    {
                        retVal = _npoDrawings[drawingId].DwgNameInternal;
                    }
                    else
                    {
                        retVal = Path.GetFileName(_npoDrawings[drawingId].DwgNameInternal);
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the drawing name from the npo drawing guid from the task id.
        /// </summary>
        /// <param name="taskId">The task unique identifier.</param>
        /// <param name="fullPath">if set to <c>true</c> [full path].</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string GetDrawingName(Guid taskId, bool fullPath = true)
        {
            string retVal = null;
            try
            {
                NPOTask npoTask = null;
                if (_npoTasks != null &&
                    _npoTasks.ContainsKey(taskId))
                {
                    npoTask = _npoTasks[taskId];
                    if (fullPath)
                    {
                        retVal = _npoDrawings[npoTask.DrawingId].DwgNameInternal;
                    }
                    else
                    {
                        retVal = Path.GetFileName(_npoDrawings[npoTask.DrawingId].DwgNameInternal);
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the filename from the npo drawing guid.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string GetDrawingNpoXmlFileName(string drawingId)
        {
            string retVal = null;
            try
            {
                if (_npoDrawings != null &&
                    _npoDrawings.ContainsKey(drawingId))
                {
                    // Returns null when the drawing is not loaded.
                    retVal = _npoDrawings[drawingId]?.FileName;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the dummy row id from the npo drawing guid from the task id.
        /// </summary>
        /// <param name="taskId">The task unique identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public int GetDummyRowId(Guid taskId)
        {
            // -1 means that the task is unknown or that it has no temporary row id.
            int retVal = -1;
            try
            {
                if (_npoTasks != null &&
                    _npoTasks.ContainsKey(taskId))
                {
                    retVal = _npoTasks[taskId].DummyRowId;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether the specified whole drawing (all npo drawings) has changes.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <returns>bool</returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasChanges(string drawingId = null)
        {
            // With no drawing id, the result is true when any loaded drawing has changes. With an
            // id, only that drawing is checked, and an unloaded drawing gives false.
            var retVal = false;
            try
            {
                if (_npoDrawings != null)
                {
                    if (string.IsNullOrWhiteSpace(drawingId))
                    {
                        foreach (var pair in _npoDrawings)
                        {
                            if (pair.Value.HasChanges())
                            {
                                retVal = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (_npoDrawings.ContainsKey(drawingId))
                        {
                            retVal = _npoDrawings[drawingId].HasChanges();
                        }
                    }
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the npo task guids from the drawing guids.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <returns>List&lt;string&gt;.</returns>
        /// <exception cref="System.Exception"></exception>
        public List<Guid> GetTaskIds(string drawingId = null)
        {
            // No try/catch here. Returns null when nothing is loaded, when the drawing is unknown,
            // or when the drawing has no tasks.
            List<Guid> retVal = null;
            if (_npoTasks != null)
            {
                if (string.IsNullOrWhiteSpace(drawingId))
                {
                    // A blank id returns every registered task id across all drawings.
                    retVal = _npoTasks.Keys.ToList();
                }
                else if (_npoDrawings.ContainsKey(drawingId))
                {
                    var npoTasks = _npoDrawings[drawingId].NPOTasks;
                    if (npoTasks != null && 
                        npoTasks.Count > 0)
                    {
                        retVal = npoTasks.Select(x => x.Id).ToList();
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Determine if tasks are available or not
        /// </summary>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public bool HasTasks()
        {
            try
            {
                return (_npoTasks != null && _npoTasks.Count > 0);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Refreshes the storage after last save all.
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        public void RefreshStorageAfterLastSave()
        {
            try
            {
                // The drawing ids and drawings are kept before CleanUp, because CleanUp sets the
                // drawing dictionaries to null.
                List<string> popKeys = null;
                var popDrawings = _npoDrawings;
                var popProjectParts = _npoDrawingsProjectPart;
                if (_npoDrawings != null)
                {
                    popKeys = _npoDrawings.Keys.ToList();
                }
                // CleanUp also clears the singleton reference, as in the constructor.
                CleanUp();
                if (popKeys != null)
                {
                    _npoDrawings = popDrawings;
                    _npoDrawingsProjectPart = popProjectParts;
                    foreach (var popKey in popKeys)
                    {
                        // fromRemoveAll is true, so removing the drawing's old registry entries is
                        // skipped, because the registry was just cleared. The load registers the
                        // tasks of a drawing without changes again.
                        RefreshStorageAfterLastSave(popKey, true);
                        LoadNPODrawing(popKey, popDrawings[popKey].ProjectPart);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Refreshes the storage after last save all.
        /// fromRemovedAll true means that not all tasks are removed from the storage, 
        /// but it can be refreshed after last save but with changes for further processing
        /// </summary>
        /// <param name="npoDrawing">The current npo drawing</param>
        /// <param name="fromRemoveAll">If set to <c>true</c> [from remove all].</param>
        /// <exception cref="System.Exception"></exception>
        private void RefreshStorageAfterLastSave(NPODrawing npoDrawing, bool fromRemoveAll = false)
        {
            // Nothing happens unless the drawing reports changes.
            try
            {
                if (npoDrawing != null)
                {
                    var fileGuid = npoDrawing.DwgGuid;
                    if (npoDrawing.HasChanges())
                    {
                        // Remove old tasks
                        npoDrawing.RemoveChangesAfterLastSave();
                        _npoDrawings[fileGuid] = npoDrawing;
                        _npoDrawingsProjectPart[npoDrawing.DwgGuid] = npoDrawing.ProjectPart;
                        if (_npoTasks == null)
                        {
                            _npoTasks = new Dictionary<Guid, NPOTask>();
                        }
                        // Without fromRemoveAll, every registry entry for this drawing is removed
                        // first, so tasks dropped from the drawing do not stay findable.
                        if (!fromRemoveAll)
                        {
                            // Remove old tasks...
                            List<Guid> removableTaskIds = null;
                            try
                            {
                                // The drawing id match ignores case. An exception while building
                                // the list is swallowed, and then no entries are removed.
                                removableTaskIds = _npoTasks
                                    .Where(o => o.Value.DrawingId.Equals(fileGuid,
                                                                     StringComparison.InvariantCultureIgnoreCase))
                                    .Select(o => o.Key)
                                    .ToList();
                            }
                            catch (Exception)
                            {
                            }
                            if (removableTaskIds != null &&
                                removableTaskIds.Count > 0)
                            {
                                foreach (var removableTaskId in removableTaskIds)
                                {
                                    _npoTasks.Remove(removableTaskId);
                                }
                            }
                        }
                        var npoTasks = npoDrawing.NPOTasks;
                        // Re-registers the drawing's remaining tasks by id, which restores the
                        // rule that the drawing list and the registry agree.
                        foreach (var npoTask in npoTasks)
                        {
                            _npoTasks[npoTask.Id] = npoTask;
                        }
                        _removedNpoTaskRowGuids = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Refreshes the storage after last save all.
        /// fromRemoveAll true means that not all tasks are removed from the storage, 
        /// but it can be refreshed after last save but with changes for further processing
        /// </summary>
        /// <param name="drawingId">The file-id related to the related drawing.</param>
        /// <param name="fromRemoveAll">If set to <c>true</c> [from remove all].</param>
        /// <exception cref="System.Exception"></exception>
        public void RefreshStorageAfterLastSave(string drawingId, bool fromRemoveAll = false)
        {
            try
            {
                if (!string.IsNullOrEmpty(drawingId))
                {
                    // A drawing that is not loaded is passed on as null, which makes the refresh
                    // do nothing.
                    NPODrawing npoDrawing = _npoDrawings != null &&
                                            _npoDrawings.ContainsKey(drawingId) 
                                                ? _npoDrawings[drawingId] 
                                                : null;
                    RefreshStorageAfterLastSave(npoDrawing, 
                                                fromRemoveAll);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Updates the owned ids.
        /// </summary>
        /// <param name="previousPlantObjectId">The previous plant object id.</param>
        /// <param name="newPlantObjectId">The new plant object id.</param>
        /// <param name="changedPlantObjectIds">The changed plant object ids.</param>
        /// <exception cref="System.Exception"></exception>
        public void UpdatedOwnedIds(PlantObjectId previousPlantObjectId, 
                                    PlantObjectId newPlantObjectId, 
                                    ref Dictionary<string, PlantObjectId> changedPlantObjectIds)
        {
            try
            {
                // Both ids need a row guid. Otherwise nothing is changed.
                if (_npoTasks != null &&
                    previousPlantObjectId.IsValid &&
                    !string.IsNullOrEmpty(previousPlantObjectId.RowGuid) &&
                    newPlantObjectId.IsValid &&
                    !string.IsNullOrEmpty(newPlantObjectId.RowGuid))
                {
                    // Three passes, all keyed on the previous guid: tasks whose id is that guid,
                    // tasks whose PnPGuid is that guid, and tasks whose owner is that guid. Each
                    // pass moves them to the new object id.
                    Dictionary<string, PlantObjectId> dict = null;
                    var npoTasks = _npoTasks
                    .Where(o => previousPlantObjectId.RowGuid.Equals(o.Value.Id.ToString()))
                    .Select(x => x.Value).ToList();
                    UpdatedTaskIds(npoTasks, 
                                   previousPlantObjectId, 
                                   newPlantObjectId, 
                                   ref dict);

                    npoTasks = _npoTasks
                    .Where(o => !string.IsNullOrWhiteSpace(o.Value.PnPGuid) &&
                                 previousPlantObjectId.RowGuid.Equals(o.Value.PnPGuid))
                    .Select(x => x.Value).ToList();
                    UpdatedPnPGuids(npoTasks,
                                    previousPlantObjectId,
                                    newPlantObjectId,
                                    ref dict);

                    npoTasks = _npoTasks
                    .Where(o => !string.IsNullOrWhiteSpace(o.Value.OwnerId) &&
                                 previousPlantObjectId.RowGuid.Equals(o.Value.OwnerId))
                    .Select(x => x.Value).ToList();
                    UpdatedOwnerGuids(npoTasks,
                                    previousPlantObjectId,
                                    newPlantObjectId,
                                    ref dict);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Updates the owned ids.
        /// </summary>
        /// <param name="phase1NpoDrawing">The phase1 npo drawing.</param>
        /// <param name="previousPlantObjectId">The previous plant object id.</param>
        /// <param name="newPlantObjectId">The new plant object id.</param>
        /// <exception cref="System.Exception"></exception>
        public static void UpdatedOwnedIds(NPODrawing phase1NpoDrawing, 
                                           PlantObjectId previousPlantObjectId, 
                                           PlantObjectId newPlantObjectId)
        {
            // Same three passes as the instance method, applied to a single drawing's task list
            // instead of the registry.
            try
            {
                if (phase1NpoDrawing != null &&
                    phase1NpoDrawing.NPOTasks != null &&
                    previousPlantObjectId.IsValid &&
                    !string.IsNullOrEmpty(previousPlantObjectId.RowGuid) &&
                    newPlantObjectId.IsValid &&
                    !string.IsNullOrEmpty(newPlantObjectId.RowGuid))
                {
                    Dictionary<string, PlantObjectId> dict = null;
                    var npoTasks = phase1NpoDrawing.NPOTasks.Where(o => previousPlantObjectId.RowGuid.Equals(o.Id.ToString())).ToList();
                    UpdatedTaskIds(npoTasks, 
                                   previousPlantObjectId, 
                                   newPlantObjectId, 
                                   ref dict);

                    npoTasks = phase1NpoDrawing.NPOTasks.Where(o => !string.IsNullOrWhiteSpace(o.PnPGuid) &&
                                                                     previousPlantObjectId.RowGuid.Equals(o.PnPGuid)).ToList();
                    UpdatedPnPGuids(npoTasks, 
                                    previousPlantObjectId,
                                    newPlantObjectId,
                                    ref dict);

                    npoTasks = phase1NpoDrawing.NPOTasks.Where(o => !string.IsNullOrWhiteSpace(o.OwnerId) &&
                                                                     previousPlantObjectId.RowGuid.Equals(o.OwnerId)).ToList();
                    UpdatedOwnerGuids(npoTasks,
                                    previousPlantObjectId,
                                    newPlantObjectId,
                                    ref dict);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        // Method updates the owner guid of the stored npo tasks 
        // 1. g1 is phase 1 object which has to be updated g2 is the derived phase 2 object
        // 2. oid is phase 2 object which has to be updated og is the phase 1 object
        // 3. changedPlantObjectIds captures the changes of an object. 
        // later on these data are set in the AcDatabase.cs with the old Guid in the key
        /// <summary>
        /// Updateds the owner guids.
        /// </summary>
        /// <param name="npoTaskCollection">The npo task dictionary.</param>
        /// <param name="previousPlantObjectId">The previous plant object id.</param>
        /// <param name="newPlantObjectId">The new plant object id.</param>
        /// <param name="changedPlantObjectIds">The changed plant object ids.</param>
        /// <exception cref="System.Exception"></exception>
        private static void UpdatedOwnerGuids(List<NPOTask> npoTaskCollection, 
                                              PlantObjectId previousPlantObjectId, 
                                              PlantObjectId newPlantObjectId, 
                                              ref Dictionary<string, PlantObjectId> changedPlantObjectIds)
        {
            try
            {
                // Both the owner guid and the owner's numeric id are replaced. RowId is cast to
                // int.
                if (npoTaskCollection != null &&
                    npoTaskCollection.Count > 0)
                {
                    foreach (var npoTask in npoTaskCollection)
                    {
                        npoTask.OwnerId = newPlantObjectId.RowGuid; // Guid
                        npoTask.OwnerPnPId = (int)newPlantObjectId.RowId;
                    }
                }
                // The new id is recorded even when no task matched.
                if (changedPlantObjectIds == null)
                {
                    changedPlantObjectIds = new Dictionary<string, PlantObjectId>();
                }
                changedPlantObjectIds[newPlantObjectId.RowGuid] = newPlantObjectId;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        // Method updates 
        // 1. a npo task (like executerelationtocad). oid is content of dummy-, PnPGuid and PnPId changed
        // changedPlantObjectIds captures the changes of an object. 
        // later on these data are set in the AcDatabase.cs with the old Guid in the key
        /// <summary>
        /// Updateds the pn p guids.
        /// </summary>
        /// <param name="npoTaskCollection">The npo task dictionary.</param>
        /// <param name="previousPlantObjectId">The previous plant object id.</param>
        /// <param name="newPlantObjectId">The new plant object id.</param>
        /// <param name="changedPlantObjectIds">The changed plant object ids.</param>
        /// <exception cref="System.Exception"></exception>
        private static void UpdatedPnPGuids(List<NPOTask> npoTaskCollection,
                                            PlantObjectId previousPlantObjectId,
                                            PlantObjectId newPlantObjectId,
                                            ref Dictionary<string, PlantObjectId> changedPlantObjectIds)
        {
            try
            {
                if (npoTaskCollection != null &&
                    npoTaskCollection.Count > 0)
                {
                    // The task now points at the database row, so its temporary row id is cleared
                    // to -1.
                    foreach (var npoTask in npoTaskCollection)
                    {
                        npoTask.PnPGuid = newPlantObjectId.RowGuid; // Guid
                        npoTask.PnPID = (int)newPlantObjectId.RowId;
                        npoTask.DummyRowId = -1;
                    }
                }
                if (changedPlantObjectIds == null)
                {
                    changedPlantObjectIds = new Dictionary<string, PlantObjectId>();
                }
                changedPlantObjectIds[newPlantObjectId.RowGuid] = newPlantObjectId;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Updateds the task ids.
        /// </summary>
        /// <param name="npoTaskCollection">The npo task dictionary.</param>
        /// <param name="previousPlantObjectId">The previous plant object id.</param>
        /// <param name="newPlantObjectId">The new plant object id.</param>
        /// <param name="changedPlantObjectIds">The changed plant object ids.</param>
        /// <exception cref="System.Exception"></exception>
        private static void UpdatedTaskIds(List<NPOTask> npoTaskCollection, 
                                           PlantObjectId previousPlantObjectId, 
                                           PlantObjectId newPlantObjectId, 
                                           ref Dictionary<string, PlantObjectId> changedPlantObjectIds)
        {
            try
            {
                if (npoTaskCollection != null &&
                    npoTaskCollection.Count > 0)
                {
                    // The task id becomes the new row guid. Guid.Parse throws when the guid text
                    // is not a valid guid.
                    foreach (var npoTask in npoTaskCollection)
                    {
                        // Only the Id stored on the task changes; the key under which the task is
                        // registered in _npoTasks stays the same.
                        npoTask.Id = Guid.Parse(newPlantObjectId.RowGuid);
                        npoTask.PnPID = (int)newPlantObjectId.RowId;
                        npoTask.DummyRowId = -1;
                    }
                }
                if (changedPlantObjectIds == null)
                {
                    changedPlantObjectIds = new Dictionary<string, PlantObjectId>();
                }
                changedPlantObjectIds[newPlantObjectId.RowGuid] = newPlantObjectId;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Resolves the drawing by id or by XML file name among loaded drawings only. Nothing is
        /// deleted when it is not loaded.
        /// </summary>
        public void DeleteFile(string drawingIdOrFilePath)
        {
            try
            {
                NPODrawing npoDrawing = GetNPODrawing(drawingIdOrFilePath);
                if (npoDrawing != null)
                {
                    npoDrawing.DeleteFile(npoDrawing.FileName);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the all npo drawings with the forceSave value
        /// </summary>
        /// <param name="emptyNpoXmls">All empty npo xml tasks</param>
        /// <param name="forceSave">if set to <c>true</c> [force save].</param>
        /// <returns>the list of not empty xml files, the complete xml files are returned by the emptyNpoXmls reference list object</returns>
        public List<string> SaveAll(ref List<string> emptyNpoXmls, 
                                    bool forceSave = false)
        {
            // Both result lists are null until something is added to them.
            emptyNpoXmls = null;
            List<string> retVal = null;
            try
            {
                //find and save all npo xml files
                if (_npoDrawings != null &&
                   _npoDrawings.Count > 0)
                {
                    // No distinction between drawing and databse necassary, tasks are stored in the npo drawing
                    foreach (var pair in _npoDrawings.ToList())
                    {
                        var npoDrawing = pair.Value;
                        if (npoDrawing != null)
                        {
                            // Only drawings whose Save returns true are refreshed and reported.
                            // Drawings with nothing saved are left out of both lists.
                            if (npoDrawing.Save(forceSave, true))
                            {
                                RefreshStorageAfterLastSave(npoDrawing.DwgGuid, false);
                                // A saved file with tasks goes into the return value, and a saved
                                // file with no tasks goes into emptyNpoXmls.
                                if ((npoDrawing.NPOTasks?.Count ?? 0) > 0)
                                {
                                    if (retVal == null)
                                    {
                                        retVal = new List<string>();
                                    }
                                    retVal.Add(npoDrawing.SettingsFullFileName);
                                }
                                else
                                {
                                    if (emptyNpoXmls == null)
                                    {
                                        emptyNpoXmls = new List<string>();
                                    }
                                    emptyNpoXmls.Add(npoDrawing.SettingsFullFileName);
                                }
                            }
                        }//npoDrawing != null
                    }
                }//_npoDrawings

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the specified npo drawing.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <param name="forceSave">if set to <c>true</c> [force save].</param>
        /// <exception cref="System.Exception"></exception>
        public void Save(string drawingId, 
                         ProjectPart projectPart, 
                         bool forceSave = false)
        {
            try
            {
                // createNew is true, so saving a drawing that has no data yet creates empty data
                // for it first.
                var npoDrawing = GetNPODrawing(drawingId, projectPart, true);
                if (npoDrawing != null)
                {
                    npoDrawing.Save(forceSave, true);
                    // The refresh uses the drawing's own guid, not the drawingId argument.
                    RefreshStorageAfterLastSave(npoDrawing.DwgGuid, false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the specified npo drawing.
        /// </summary>
        /// <param name="drawingId">The drawing id.</param>
        /// <param name="projectPart">The project part.</param>
        /// <param name="drawingName">Name of the drawing.</param>
        /// <param name="drawingNumber">The drawing number.</param>
        /// <param name="forceSave">if set to <c>true</c> [force save].</param>
        /// <exception cref="System.Exception"></exception>
        public void Save(string drawingId, 
                         ProjectPart projectPart,
                         string drawingName,
                         string drawingNumber,
                         bool forceSave = false)
        {
            try
            {
                var npoDrawing = GetNPODrawing(drawingId, projectPart, true);
                if (npoDrawing != null)
                {
                    npoDrawing.DwgName = drawingName;
                    npoDrawing.DwgNumber = drawingNumber;
                    // Unlike the other Save, this overload writes the project part and skips the
                    // refresh after saving.
                    npoDrawing.ProjectPart = projectPart;
                    npoDrawing.Save(forceSave, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Cleans up non database resources.
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        public void CleanUp()
        {
            try
            {
                _npoDrawings = null;
                _npoDrawingsProjectPart = null;
                _npoTasks = null;
                _removedNpoTaskRowGuids = null;
                // Clearing _instance makes the next Instance read build a new object. A reference
                // to this object held elsewhere keeps working with empty caches.
                _instance = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
    }
}
