/*
 * Places one data object flagged IsGraphicalNotPlaced into the drawing by running a tool built
 * from its class's asset style. The constructor resolves the class, table, symbol, style and tool,
 * and throws when any of them is missing. Place attaches the command and new-row handlers, forces
 * the style's tag type to AlwaysPrompt and executes the tool. The outcome arrives later through
 * the command events. Each outcome handler detaches the handlers, restores the tag type and raises
 * the matching Insert event. On success, the new row id is found, values are copied from the old
 * object, and the data layer is told about the newly placed object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows.ToolPalette;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDGUIUtil;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.Styles;
using log4net;

using FenroNor.PlantDataManagerCommon;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.AcPlant.Extensions;
using System.Windows.Interop;

namespace FenroNor.PlantDataManagerPlugin
{
    internal class ObjectPlacerGraphicalObject : ObjectPlacerBase
    {
        #region Static Fields

        /// <summary>
        /// This is the runtime class of Entity, which GetLastEntities uses to accept only objects
        /// derived from Entity.
        /// </summary>
        private static readonly RXClass EntityClass = RXObject.GetClass(typeof(Entity));

        #endregion


        #region Fields

        private readonly DataLinksManager _dataLinksManager;
        private readonly PnPTable _table;
        /// <summary>
        /// The tool is not readonly because CleanUp disposes it and sets it to null, after which
        /// Place does nothing.
        /// </summary>
        private Tool _tool;
        private readonly PlantObjectId _objectId;
        private readonly string _symbolName;
        /// <summary>
        /// _resetTag is set only when DisableStyleTagPrompt actually changed the style, so
        /// ResetStyleTagPrompt restores _previousStyleTagType only in that case. It is never set
        /// back to false, so each later reset writes the saved value again.
        /// </summary>
        private bool _resetTag;
        private TagType _previousStyleTagType;
        /// <summary>
        /// A value of -1 means no row has been seen. The first TableNewRow event sets it and
        /// GetNewItemRowId reads it, and nothing resets it afterwards.
        /// </summary>
        private int _newRowId = -1;

        /// <summary>
        /// The object id of the style corresponding to <see cref="_symbolName"/>.
        /// It is used for setting the behavior of tag assignment while placing.
        /// </summary>
        private ObjectId _styleObjId = ObjectId.Null;

        /// <summary>
        /// The PnPDatabase containing PnPTable objects.
        /// </summary>
        private readonly PnPDatabase _pnpDatabase;

        /// <summary>
        /// The name of the class this item belongs to. 
        /// PnPTable objects have this same name.
        /// </summary>
        private readonly string _className;
        /// <summary>
        /// This is the handseed captured when EXECUTETOOL starts. Handles from this value up to the
        /// current handseed belong to objects created after that point.
        /// </summary>
        private long _lastHandSeedValue;
        /// <summary>
        /// This array holds the entities found by the fallback scan and is only read inside
        /// GetNewItemRowId.
        /// </summary>
        private ObjectId[] _newEntityIdCollection;

        #endregion


        #region Constructors

        /// <summary>
        /// Constructs an instance of this class.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="database"></param>
        /// <param name="doc">The document in which to place the object.</param>
        /// <param name="dwgGuid">The guid of the document.</param>
        /// <param name="objectId">The object to be placed.</param>
        /// <exception cref="PDMException">Thrown when the data is not in the expected shape.</exception>
        public ObjectPlacerGraphicalObject(Project project, IDatabase_ database, 
                                             Document doc, string dwgGuid, PlantObjectId objectId)
            : base(project, database, doc, dwgGuid)
        {
            try
            {
                _objectId = objectId;

                // The check runs after _objectId is stored but before any database lookup. An
                // object without the flag fails with ArgumentException, which is logged and
                // rethrown below.
                if (!objectId.IsGraphicalNotPlaced)
                {
                    throw new ArgumentException("Object is not of type GNPO", "objectId");
                }

                _className = database.GetObjectClassName(objectId);

                _dataLinksManager = project.DataLinksManager;
                _pnpDatabase = _dataLinksManager.GetPnPDatabase();
                // The class name is also the table name, so a class with no table in the PnP
                // database is rejected.
                if (!_pnpDatabase.Tables.Contains(_className))
                {
                    throw new PDMException(string.Format(PlantToolsResources.Msg_ClassDoesNotExistInProject, _className));
                }
                _table = _pnpDatabase.Tables[_className];

                // The class's graphical symbol name serves as the style name for both the style
                // lookup and the tool XML.
                _symbolName = database.GetClassGraphicalSymbol(_className);
                if (string.IsNullOrEmpty(_symbolName))
                {
                    throw new PDMException(string.Format(PlantToolsResources.Msg_ClassDoesNotHaveGraphicalStyleDefined, _className));
                }

                // Collect the ObjectId for the style underlying the symbol. This is used for setting the behavior of
                // numerical tag assignment
                using (_doc.LockDocument())
                using (var tr = _doc.TransactionManager.StartTransaction())
                {
                    // The lookup runs under a document lock and a transaction. Any exception from
                    // it is echoed to the command line and replaced with the same PDMException
                    // used for an invalid id, so callers see one error type. Commit is reached
                    // only on success.
                    try
                    {
                        _styleObjId = StyleUtil.GetStyleIdFromName(_symbolName, StyleType.Asset);
                        if (!_styleObjId.IsValid)
                        {
                            throw new PDMException(string.Format(PlantToolsResources.Msg_SymbolNotFoundInTheProject, _symbolName));
                        }
                    }
                    catch (System.Exception ex)
                    {
                        AcPlant.EditorHelper.WriteMessage(ex.Message);
                        throw new PDMException(string.Format(PlantToolsResources.Msg_SymbolNotFoundInTheProject, _symbolName));
                    }

                    tr.Commit();
                }

                // The asset template is always used here, because isLine is passed as false.
                _tool = CreateToolData(_symbolName, false);
                if (_tool == null)
                {
                    throw new PDMException(PlantToolsResources.Msg_FailedToCreateToolForPlacingObject);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion


        #region Properties

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Places the item by executing the corresponding AutoCAD tool.
        /// </summary>
        public override void Place()
        {
            try
            {
                // A null tool means CleanUp has already run, so Place returns without raising any
                // event.
                if (_tool != null)
                {
                    try
                    {
                        // The handlers are attached before execution because the outcome is
                        // reported through command events after the tool starts. The tag type is
                        // switched before the tool runs so the new setting is in place during
                        // placement.
                        ConnectDocEvents();
                        ConnectTableEvent();
                        DisableStyleTagPrompt();

                        // Execute starts the tool. The result comes back through the document's
                        // command events handled below, not from this call.
                        _tool.Execute(0, _doc.Window, new Point(100, 100), 0);
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error(ex.Message, ex);

                        // If Execute throws, no command event will fire, so the handlers are
                        // detached, the style's tag type is restored and the failure is reported
                        // (the owner then drops this placer) here.
                        DisconnectDocEvents();
                        DisconnectTableEvent();
                        ResetStyleTagPrompt(); 
                        RaiseInsertFailed();

                        throw;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Places the item.
        /// </summary>
        public override void Eval()
        {
            try
            {
                // This places again until cleanup drops the tool; it never checks whether the item
                // is already placed.
                Place();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Dispose only calls CleanUp. It does not restore the style's tag type; that is done by
        /// the command handlers and the failure path in Place.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                CleanUp();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion


        #region Private Methods

        private void CleanUp()
        {
            try
            {
                // The handlers are removed first, so command events raised after cleanup no longer
                // reach this placer.
                DisconnectDocEvents();
                DisconnectTableEvent();

                // After disposal, cleanup runs again from each command event, so repeated
                // disconnects and disposal must be harmless; the disposed tool is dropped, so a
                // later Place or Eval runs no tool.
                if (_tool != null)
                {
                    _tool.Dispose();
                    _tool = null;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void ConnectDocEvents()
        {
            try
            {
                // Only CommandWillStart filters by command name. The other three handlers act on
                // whichever command next ends, fails or is cancelled.
                _doc.CommandEnded += OnDoc_CommandEnded;
                _doc.CommandFailed += OnDoc_CommandFailed;
                _doc.CommandCancelled += OnDoc_CommandCancelled;
                _doc.CommandWillStart += OnDoc_CommandWillStart;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void DisconnectDocEvents()
        {
            try
            {
                if (_doc != null)
                {
                    _doc.CommandEnded -= OnDoc_CommandEnded;
                    _doc.CommandFailed -= OnDoc_CommandFailed;
                    _doc.CommandCancelled -= OnDoc_CommandCancelled;
                    _doc.CommandWillStart -= OnDoc_CommandWillStart;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void ConnectTableEvent()
        {
            try
            {
                // Removing the handler before adding it keeps it attached at most once, even if
                // Place runs again.
                _table.TableNewRow -= OnTable_TableNewRow;
                _table.TableNewRow += OnTable_TableNewRow;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void DisconnectTableEvent()
        {
            try
            {
                _table.TableNewRow -= OnTable_TableNewRow;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void DisableStyleTagPrompt()
        {
            try
            {
                // The style is opened for read and upgraded only when a change is needed, and the
                // transaction is committed only then. AssetStyle is tested first, and any other
                // Style is handled the same way. For example, a style with another tag type has
                // that type saved in _previousStyleTagType and is switched to AlwaysPrompt.
                if (_styleObjId.IsValid)
                {
                    using (_doc.LockDocument())
                    using (Transaction tr = _doc.TransactionManager.StartTransaction())
                    {
                        DBObject dbObj = tr.GetObject(_styleObjId, OpenMode.ForRead);
                        if (dbObj is AssetStyle assetStyle)
                        {
                            if (assetStyle.TagType != TagType.AlwaysPrompt)
                            {
                                _previousStyleTagType = assetStyle.TagType;
                                assetStyle.UpgradeOpen();
                                assetStyle.TagType = TagType.AlwaysPrompt;
                                tr.Commit();
                                _resetTag = true;
                            }
                        }
                        else if (dbObj is Style style)
                        {
                            if (style.TagType != TagType.AlwaysPrompt)
                            {
                                _previousStyleTagType = style.TagType;
                                style.UpgradeOpen();
                                style.TagType = TagType.AlwaysPrompt;
                                tr.Commit();
                                _resetTag = true;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error($"Failed to disable tag prompt - {ex.Message}", ex);
                throw;
            }
        }

        private void ResetStyleTagPrompt()
        {
            try
            {
                // This runs only if DisableStyleTagPrompt changed the style. The style is opened
                // for write directly and given back the saved tag type.
                if (_resetTag && _styleObjId.IsValid)
                {
                    using (_doc.LockDocument())
                    using (Transaction tr = _doc.TransactionManager.StartTransaction())
                    {
                        if (tr.GetObject(_styleObjId, OpenMode.ForWrite) is Style style)
                        {
                            style.TagType = _previousStyleTagType;

                            tr.Commit();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error($"Failed to reset tag prompt - {ex.Message}", ex);
                throw;
            }
        }

        private void OnDoc_CommandWillStart(object sender, CommandEventArgs e)
        {
            // Only the names in CommandNames record the handseed, so GetLastEntities starts its
            // scan from that command's start.
            if (CommandNames.Contains(e.GlobalCommandName))
            {
                _lastHandSeedValue = _doc.Database.Handseed.Value;
            }
        }

        private void OnDoc_CommandCancelled(object sender, CommandEventArgs e)
        {
            try
            {
                // The order is cleanup, then restore, then notify, so listeners see the handlers
                // already detached and the style already restored.
                CleanUp();

                ResetStyleTagPrompt();

                RaiseInsertCancelled();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnDoc_CommandFailed(object sender, CommandEventArgs e)
        {
            try
            {
                // The order is the same as in the cancel handler, ending with InsertFailed.
                CleanUp();

                ResetStyleTagPrompt();

                RaiseInsertFailed();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnDoc_CommandEnded(object sender, CommandEventArgs e)
        {
            try
            {
                // Cleanup detaches the table handler before the row id is read. Any row caught
                // during the command is already stored in _newRowId.
                CleanUp();

                ResetStyleTagPrompt();

                // A result of -1 means neither the table event nor the entity scan found a row of
                // this class.
                int newRowId = GetNewItemRowId();

                if (newRowId != -1)
                {
                    // Values are copied from the original object to the new row with no
                    // exclusions. The data layer is then told that the original now has a placed
                    // counterpart.
                    TransferProperties(_project, _database, _table, _objectId, newRowId, null);

                    // A plant id is built from the new row and marked Placed before it is passed
                    // to HandleGNPOPlaced.
                    PlantObjectId newObjId = _database.ACPDatabase.GenerateId(newRowId);
                    newObjId.ObjectType = PlantObjectType.Placed;

                    _database.ACPDatabase.HandleGNPOPlaced(_dwgGuid, _objectId, newObjId);

                    RaiseInsertSucceeded();
                }
                else
                {
                    string msg = "Error: Failed to retrieve new object id";
                    AcPlant.EditorHelper.WriteMessage(msg);
                    Log.Error(msg);

                    RaiseInsertFailed();
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            try
            {
                _newRowId = e.Row.RowId;
                // The table's event may be raised more than once while placing
                // a single item (ex: when item has reprensentation and tag -
                // in this case 3 events are raised). We only need the first.
                DisconnectTableEvent();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// The method prefers the row id caught by the table event. Only when none arrived does it
        /// scan the entities created since the handseed snapshot and keep one whose class matches
        /// this item. With several matches the last one scanned wins; for example, matching
        /// entities on rows 12 and then 15 yield 15.
        /// </summary>
        private int GetNewItemRowId()
        {
            int num = _newRowId;
            try
            {
                if (num == -1)
                {                    
                    _newEntityIdCollection = GetLastEntities(_doc.Database).ToArray();
                    if (_newEntityIdCollection?.Length > 0 && !string.IsNullOrEmpty(_className))
                    {
                        foreach (ObjectId objId in _newEntityIdCollection)
                        {
                            // A null result fails the type pattern, so that entity is skipped.
                            if (_dataLinksManager.ObjectIdToPlantObjectId(objId) is PlantObjectId plantObjId)
                            {
                                string objClassName = _database.GetObjectClassName(plantObjId);
                                if (!string.IsNullOrEmpty(objClassName) && _className.Equals(objClassName))
                                {
                                    num = (int)plantObjId.RowId;
                                }
                            }
                        }
                    }
                }
                return num;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// This iterator checks handles one by one from the snapshot up to the current handseed. It
        /// yields objects that exist, are not erased, derive from Entity and are owned by the
        /// current space. For example, a snapshot of 0x200 with a handseed of 0x205 tests handles
        /// 0x200 to 0x204. The ToArray call in GetNewItemRowId runs the whole scan while the
        /// transaction is open.
        /// </summary>
        private IEnumerable<ObjectId> GetLastEntities(Database db)
        {
            using (OpenCloseTransaction tr = new OpenCloseTransaction())
            {
                long i = _lastHandSeedValue;
                while (i < db.Handseed.Value)
                {
                    // The conditions short-circuit, so an object is opened only after the cheaper
                    // checks pass.
                    if (db.TryGetObjectId(new Handle(i), out ObjectId objectId)
                        && !objectId.IsEffectivelyErased
                        && objectId.ObjectClass.IsDerivedFrom(EntityClass)
                        && ((Entity)tr.GetObject(objectId, OpenMode.ForWrite)).OwnerId == db.CurrentSpaceId)
                    {
                        yield return objectId;
                    }

                    long num = i;
                    i = num + 1;
                }
            }
        }
        #endregion

        /// <summary>
        /// These are the global command names that trigger the handseed snapshot in
        /// OnDoc_CommandWillStart.
        /// </summary>
        private static readonly HashSet<string> CommandNames = new HashSet<string>
        {
            "EXECUTETOOL"
        };
    }
}
