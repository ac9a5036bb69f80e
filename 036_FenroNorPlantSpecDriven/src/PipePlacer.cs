/*
 * Starts the AutoCAD pipe-add command with a given size and spec, then reports through the
 * Completed event whether any pipe rows were created while it ran. PipePlacer subscribes to the 3D
 * document's command events, has its PlacerEvents instance hook the data-links tables, and queues
 * the command string. When that command ends or is cancelled, or any command fails, it unhooks
 * both sets of handlers and raises Completed. PlacerEvents resolves the Pipe, Elbow, Reducer,
 * SingleBranchFitting and PipeRunComponent tables, or one named class table, when it is built. It
 * records the ids of new rows and of existing rows whose Length column changed. Insert must be
 * called after construction, and Dispose stops any later Completed call.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using System;
using System.Windows.Forms;
using AcPlantCommon = FenroNor.ElriTor;
using PlantToolsResources = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PlantSpecDriven
{
    internal class PipePlacer : IPipePlacer
    {
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// The initializer is overwritten by the constructor, so the value passed in is what
        /// PnIdObjId exposes.
        /// </summary>
        private readonly AcPlantCommon.PlantObjectId _pnIdObjId = AcPlantCommon.PlantObjectId.Null;
        private readonly Document _p3dDoc;
        private readonly Document _pidDoc;
        /// <summary>
        /// Size and spec name are inserted as-is into the command line built by Insert; a value
        /// containing a newline would end that prompt answer early.
        /// </summary>
        private readonly string _size;
        private readonly string _specName;

        /// <summary>
        /// Created in the constructor and kept for the placer's lifetime; its row-id lists are
        /// handed to Completed subscribers on success.
        /// </summary>
        private readonly PlacerEvents _placerEvents;

        /// <summary>
        /// Used both to build the command string and to recognise the matching CommandEnded and
        /// CommandCancelled events, compared without regard to case.
        /// </summary>
        private const string CommandName = "PlantPipeAdd";

        /// <summary>
        /// Carried unchanged into every PlacingCompletedEventArgs this class raises.
        /// </summary>
        private readonly bool _assignCatalogData = true;

        /// <summary>
        /// Guards against subscribing the four document handlers twice, which would make each
        /// command event run InsertFinished twice.
        /// </summary>
        private bool _documentEventsConnected;
        /// <summary>
        /// Set by Dispose, and checked before every Completed call so that no subscriber is
        /// notified after disposal.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Building PlacerEvents here resolves the class tables from the data-links manager's
        /// database, so a drawing without one of them throws ArgumentException out of this
        /// constructor.
        /// </summary>
        public PipePlacer(Document p3dDoc, Document pidDoc,
            DataLinksManager dlm,
            AcPlantCommon.PlantObjectId pnIdObjId,
            string size, string specName,
            bool assignCatalogData = true)
        {
            _p3dDoc = p3dDoc;
            _pidDoc = pidDoc;
            _pnIdObjId = pnIdObjId;
            _size = size;
            _specName = specName;
            _assignCatalogData = assignCatalogData;

            _placerEvents = new PlacerEvents(dlm);
        }

        public event EventHandler<PlacingCompletedEventArgs> Completed;

        public AcPlantCommon.PlantObjectId PnIdObjId => _pnIdObjId;

        public Document P3DDocument => _p3dDoc;

        public Document PIDDocument => _pidDoc;

        public bool AssignCatalogData => _assignCatalogData;

        /// <summary>
        ///     Start the inserting
        /// </summary>
        /// <returns>true: succeeded, False: failed</returns>
        public bool Insert()
        {
            // Any exception is logged and rethrown, so the method returns only true; the outcome
            // of the placement itself arrives later through Completed.
            try
            {
                // Handlers are hooked before the command is queued so that no CommandEnded,
                // CommandCancelled or CommandFailed for it can be missed.
                ConnectDocEvents();
                // Table events must be live before the command creates rows, otherwise
                // InsertedPipes stays empty and InsertFinished reports failure.
                _placerEvents.ConnectTableEvent();

                // The command goes to whatever document is active, while the events are watched on
                // _p3dDoc; the two must be the same document for completion to be seen.
                var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                // The leading underscore asks AutoCAD for the global command and option names, and
                // each newline answers one prompt. For size 6 and spec CS150, the size option is
                // followed by 6 and Enter, and the spec option by CS150 and Enter.
                var cmd =
                    $"_{CommandName} _{PlantToolsResources.PlaceCmdSizeArg_en} {_size}\n" +
                    $"_{PlantToolsResources.PlaceCmdSpecificationArg_en} {_specName}\n";

                // SendStringToExecute queues the text without activating the document and echoes
                // it; the command runs after this method returns.
                doc.SendStringToExecute(cmd, false, false, true);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Dispose only removes handlers; it does not clear PlacerEvents' row lists, so results
        /// already passed to subscribers stay readable.
        /// </summary>
        public void Dispose()
        {
            // The flag is set before cleanup, so any handler that runs during or after cleanup
            // returns without raising Completed.
            _isDisposed = true;
            CleanUp();
        }

        private void RaiseInsertCancelled()
        {
            try
            {
                // After Dispose no event is raised, so a subscriber that has already let go of the
                // placer is not called back.
                if (_isDisposed)
                {
                    return;
                }

                // A Cancel status with -1 in the second argument, the same value the failure path
                // passes.
                Completed?.Invoke(this, new PlacingCompletedEventArgs(PlacingStatus.Cancel, -1, AssignCatalogData, true));
            }
            catch (Exception ex)
            {
                // Exceptions thrown by subscribers are logged here instead of reaching the AutoCAD
                // event that triggered the call.
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Used both when a command fails and when the pipe-add command ends with no new pipe rows.
        /// </summary>
        private void RaiseInsertFailed()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                Completed?.Invoke(this, new PlacingCompletedEventArgs(PlacingStatus.Fail, -1, AssignCatalogData, true));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// On success the PlacerEvents instance itself is passed on, giving subscribers all ten
        /// inserted and changed id lists.
        /// </summary>
        private void RaiseInsertSucceeded(PlacerEvents placerEvents)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                Completed?.Invoke(this, new PlacingCompletedEventArgs(PlacingStatus.Success, placerEvents, AssignCatalogData, true));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        #region Clean up the DocEvents and TableEvents

        /// <summary>
        /// Unhooks both the document and table handlers but keeps the table references and row
        /// lists, so ConnectTableEvent could hook them again.
        /// </summary>
        private void CleanUp()
        {
            try
            {
                // Each disconnect is guarded by its own flag, so repeated cleanup from Dispose and
                // InsertFinished does nothing harmful.
                DisconnectDocEvents();
                _placerEvents.DisconnectTableEvent();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        #region Handle and Disconnect Doc events

        /// <summary>
        /// Subscribes to the document that was passed in, not the active one, so command events
        /// from other documents are not seen.
        /// </summary>
        private void ConnectDocEvents()
        {
            if (_documentEventsConnected == true)
            {
                return;
            }

            _p3dDoc.CommandWillStart += OnDoc_CommandWillStart;
            _p3dDoc.CommandEnded += OnDoc_CommandEnded;
            _p3dDoc.CommandFailed += OnDoc_CommandFailed;
            _p3dDoc.CommandCancelled += OnDoc_CommandCancelled;

            _documentEventsConnected = true;
        }

        private void DisconnectDocEvents()
        {
            // The null check lets cleanup run even when no 3D document was supplied, because the
            // flag stays false in that case.
            if (_documentEventsConnected == true && _p3dDoc != null)
            {
                _p3dDoc.CommandWillStart -= OnDoc_CommandWillStart;
                _p3dDoc.CommandEnded -= OnDoc_CommandEnded;
                _p3dDoc.CommandFailed -= OnDoc_CommandFailed;
                _p3dDoc.CommandCancelled -= OnDoc_CommandCancelled;

                _documentEventsConnected = false;
            }
        }

        /// <summary>
        /// Polls the running command names; whenever they differ from the pipe-add command, the
        /// placement is treated as finished with that name.
        /// </summary>
        private void OnConnectTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // CMDNAMES holds the names of the active and nested commands, so a nested command also
            // differs from the plain command name.
            var commandName = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("CMDNAMES");
            if (commandName != null)
            {
                var commandNameString = commandName.ToString();
                if (!commandNameString.Equals(CommandName, StringComparison.InvariantCultureIgnoreCase))
                {
                    InsertFinished(commandNameString);
                }
            }
        }

        private void OnDoc_CommandWillStart(object sender, CommandEventArgs e)
        {
        }

        private void OnDoc_CommandEnded(object sender, CommandEventArgs e)
        {
            // Only the pipe-add command finishes the placement; other commands ending in the same
            // document are ignored.
            if (!e.GlobalCommandName.Equals(CommandName, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            InsertFinished(e.GlobalCommandName);
        }

        /// <summary>
        /// A cancel follows the same path as a normal end, so a cancelled run that already created
        /// pipe rows is reported as Success, and one without rows as Fail.
        /// </summary>
        private void OnDoc_CommandCancelled(object sender, CommandEventArgs e)
        {
            if (!e.GlobalCommandName.Equals(CommandName, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            InsertFinished(e.GlobalCommandName);
        }

        /// <summary>
        /// No name filter is applied here, so a failure of any command in the watched document ends
        /// the placement as failed.
        /// </summary>
        private void OnDoc_CommandFailed(object sender, CommandEventArgs e)
        {
            // Handlers are removed before raising the event so that a subscriber starting a new
            // command cannot re-enter this placer.
            CleanUp();

            if (_isDisposed)
            {
                return;
            }

            RaiseInsertFailed();
        }

        #endregion Handle and Disconnect Doc events

        #endregion Clean up the DocEvents and TableEvents

        /// <summary>
        /// Decides the result only by InsertedPipes: for example, two new pipe rows give Success
        /// even if no elbow was added, while only new elbows give Fail.
        /// </summary>
        private void InsertFinished(string globalCommandName)
        {
            // Table handlers are detached first, so rows created by later commands cannot change
            // the lists subscribers are reading.
            CleanUp();

            if (_isDisposed)
            {
                return;
            }

            if (_placerEvents.InsertedPipes.Count > 0)
            {
                RaiseInsertSucceeded(_placerEvents);
            }
            else
            {
                RaiseInsertFailed();
            }
        }
    }

    /// <summary>
    /// Collects row ids from the project's data-links class tables while a placement runs, split by
    /// part group into newly inserted rows and pre-existing rows whose Length changed.
    /// </summary>
    internal class PlacerEvents
    {
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Taken from the data-links manager once at construction; every table lookup and class
        /// check uses this database.
        /// </summary>
        public PnPDatabase PnPDatabase { get; }

        public DataLinksManager Dlm { get; }

        /// <summary>
        /// Requires all five default class tables; each Init method throws ArgumentException naming
        /// the first table it fails to find, and later tables are not checked.
        /// </summary>
        public PlacerEvents(DataLinksManager dlm)
        {
            // At this point no tables are held and the event flag is false, so this call only sets
            // the table fields to null.
            CleanUp();
            Dlm = dlm;
            PnPDatabase = Dlm.GetPnPDatabase();

            InitPipeTables();
            InitElbowTables();

            // Reducer and SingleBranchFitting are resolved before PipeRunComponent, so
            // IsNotValidOtherAdditionalPart can exclude rows of those classes.
            InitAdditionalPartTables();
            InitOtherAdditionalPartTables();
        }

        /// <summary>
        /// Watches one named class plus PipeRunComponent; pipe, elbow and additional-part lists
        /// stay null, so the Is checks for those groups return false.
        /// </summary>
        public PlacerEvents(DataLinksManager dlm, string objectClassName)
        {
            CleanUp();
            Dlm = dlm;
            PnPDatabase = Dlm.GetPnPDatabase();

            InitBaseObjectTables(objectClassName);

            InitOtherAdditionalPartTables();
        }

        /// <summary>
        /// To make sure there is such Pipe class in the drawing
        /// </summary>
        /// <exception cref="ArgumentException"></exception>
        private void InitPipeTables()
        {
            // Reads the table through the database's Tables collection, the same source the Is
            // checks use at event time.
            if (PnPDatabase.Tables.Contains("Pipe"))
            {
                _pipeTable = PnPDatabase.Tables["Pipe"];
                _defaultTables.Add(_pipeTable.Name);

                // The list is created only when first needed; CleanUp sets it back to null.
                _pipeTables ??= new System.Collections.Generic.List<string>();
                _pipeTables.Add(_pipeTable.Name);
            }
            else
            {
                // The message text comes from resources and has the class name filled into its
                // placeholder.
                throw new ArgumentException(string.Format(PlantToolsResources.Msg_ClassDoesntExistInDB, "Pipe"));
            }
        }


        /// <summary>
        /// To make sure there is such Elbow class in the drawing
        /// </summary>
        /// <exception cref="ArgumentException"></exception>
        private void InitElbowTables()
        {
            // Same pattern as the pipe table: a missing Elbow table stops construction before the
            // additional-part tables are looked up.
            if (PnPDatabase.Tables.Contains("Elbow"))
            {
                _elbowTable = PnPDatabase.Tables["Elbow"];
                _defaultTables.Add(_elbowTable.Name);

                _elbowTables ??= new System.Collections.Generic.List<string>();
                _elbowTables.Add(_elbowTable.Name);
            }
            else
            {
                throw new ArgumentException(string.Format(PlantToolsResources.Msg_ClassDoesntExistInDB, "Elbow"));
            }
        }

        /// <summary>
        /// To make sure we have the following classes in the drawing:
        /// 
        /// Reducer
        /// SingleBranchFitting
        /// </summary>
        /// <exception cref="ArgumentException"></exception>
        private void InitAdditionalPartTables()
        {
            // Both classes go into one list and share one pair of handlers, so their new rows land
            // together in InsertedAdditions.
            if (PnPDatabase.Tables.Contains("Reducer"))
            {
                _reducerTable = PnPDatabase.Tables["Reducer"];
                _defaultTables.Add(_reducerTable.Name);

                // Null-coalescing assignment keeps the list already created, so Reducer and
                // SingleBranchFitting end up in the same list.
                _additionalPartTables ??= new System.Collections.Generic.List<string>();
                _additionalPartTables.Add(_reducerTable.Name);
            }
            else
            {
                throw new ArgumentException(string.Format(PlantToolsResources.Msg_ClassDoesntExistInDB, "Reducer"));
            }

            if (PnPDatabase.Tables.Contains("SingleBranchFitting"))
            {
                _singleBranchFittingTable = PnPDatabase.Tables["SingleBranchFitting"];
                _defaultTables.Add(_singleBranchFittingTable.Name);

                _additionalPartTables ??= new System.Collections.Generic.List<string>();
                _additionalPartTables.Add(_singleBranchFittingTable.Name);
            }
            else
            {
                throw new ArgumentException(string.Format(PlantToolsResources.Msg_ClassDoesntExistInDB, "SingleBranchFitting"));
            }
        }

        /// <summary>
        /// To make sure we have the following class in the drawing:
        /// 
        /// PipeRunComponent
        /// </summary>
        /// <exception cref="ArgumentException"></exception>
        private void InitOtherAdditionalPartTables()
        {
            // Rows from this table pass through the class filter in the handlers, so only classes
            // outside the pipe, elbow and additional-part groups are counted here.
            if (PnPDatabase.Tables.Contains("PipeRunComponent"))
            {
                _pipeRunComponentTable = PnPDatabase.Tables["PipeRunComponent"];
                _defaultTables.Add(_pipeRunComponentTable.Name);

                _otherAdditionalPartTables ??= new System.Collections.Generic.List<string>();
                _otherAdditionalPartTables.Add(_pipeRunComponentTable.Name);
            }
            else
            {
                throw new ArgumentException(string.Format(PlantToolsResources.Msg_ClassDoesntExistInDB, "PipeRunComponent"));
            }
        }

        /// <summary>
        /// To make sure we have the following class in the drawing:
        /// BaseObject
        /// </summary>
        /// <param name="objectClassName"></param>
        /// <exception cref="ArgumentException"></exception>
        private void InitBaseObjectTables(string objectClassName)
        {
            // The table is kept only for event hooking; it is not added to _defaultTables or to
            // any list used by the Is checks.
            if (PnPDatabase.Tables.Contains(objectClassName))
            {
                _baseObjectTable = PnPDatabase.Tables[objectClassName];
            }
            else
            {
                throw new ArgumentException(string.Format(PlantToolsResources.Msg_ClassDoesntExistInDB, objectClassName));
            }
        }

        /// <summary>
        /// Unlike PipePlacer.CleanUp, this drops every table reference, after which
        /// ConnectTableEvent hooks nothing.
        /// </summary>
        public void Dispose()
        {
            CleanUp();
        }

        private void CleanUp()
        {
            try
            {
                // Handlers are removed while the table fields still point at their tables;
                // clearing the fields first would leave the handlers attached.
                DisconnectTableEvent();

                _pipeTable = null;
                _pipeTables = null;

                _elbowTable = null;
                _elbowTables = null;

                _reducerTable = null;
                _singleBranchFittingTable = null;
                _additionalPartTables = null;

                _pipeRunComponentTable = null;
                _otherAdditionalPartTables = null;

                _baseObjectTable = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }


        #region DataLinks Table Events

        #region ConnectTableEvent / DisconnectTableEvent

        /// <summary>
        /// Only tables resolved by the chosen constructor are hooked; the null checks cover the
        /// groups the other constructor does not resolve.
        /// </summary>
        public void ConnectTableEvent()
        {
            // A second call while connected would otherwise subscribe each handler twice and
            // record every row id twice.
            if (_tableEventsConnected == true)
            {
                return;
            }

            if (_pipeTable != null)
            {
                _pipeTable.TableNewRow += OnPipeTable_TableNewRow;
                _pipeTable.ColumnChanged += OnPipeTable_ColumnChanged;
            }

            if (_elbowTable != null)
            {
                _elbowTable.TableNewRow += OnElbowTable_TableNewRow;
                _elbowTable.ColumnChanged += OnElbowTable_ColumnChanged;
            }

            if (_reducerTable != null)
            {
                // Reducer and SingleBranchFitting share handlers, so their row ids cannot be told
                // apart once they are in the Additions lists.
                _reducerTable.TableNewRow += OnAdditionalTable_TableNewRow;
                _reducerTable.ColumnChanged += OnAdditionalTable_ColumnChanged;
            }

            if (_singleBranchFittingTable != null)
            {
                _singleBranchFittingTable.TableNewRow += OnAdditionalTable_TableNewRow;
                _singleBranchFittingTable.ColumnChanged += OnAdditionalTable_ColumnChanged;
            }

            if (_pipeRunComponentTable != null)
            {
                _pipeRunComponentTable.TableNewRow += OnOtherAdditionalTable_TableNewRow;
                _pipeRunComponentTable.ColumnChanged += OnOtherAdditionalTable_ColumnChanged;
            }

            if (_baseObjectTable != null)
            {
                _baseObjectTable.TableNewRow += OnBaseObjectTable_TableNewRow;
                _baseObjectTable.ColumnChanged += OnBaseObjectTable_ColumnChanged;
            }

            // The flag is set even when no table was hooked, which lets DisconnectTableEvent run
            // its null-checked branch safely.
            _tableEventsConnected = true;
        }

        public void DisconnectTableEvent()
        {
            // Nothing is done unless ConnectTableEvent ran, so calling this from the constructor's
            // CleanUp is harmless.
            if (_tableEventsConnected == true)
            {
                if (_pipeTable != null)
                {
                    _pipeTable.TableNewRow -= OnPipeTable_TableNewRow;
                    _pipeTable.ColumnChanged -= OnPipeTable_ColumnChanged;
                }

                if (_elbowTable != null)
                {
                    _elbowTable.TableNewRow -= OnElbowTable_TableNewRow;
                    _elbowTable.ColumnChanged -= OnElbowTable_ColumnChanged;
                }

                if (_reducerTable != null)
                {
                    _reducerTable.TableNewRow -= OnAdditionalTable_TableNewRow;
                    _reducerTable.ColumnChanged -= OnAdditionalTable_ColumnChanged;
                }

                if (_singleBranchFittingTable != null)
                {
                    _singleBranchFittingTable.TableNewRow -= OnAdditionalTable_TableNewRow;
                    _singleBranchFittingTable.ColumnChanged -= OnAdditionalTable_ColumnChanged;
                }

                if (_pipeRunComponentTable != null)
                {
                    _pipeRunComponentTable.TableNewRow -= OnOtherAdditionalTable_TableNewRow;
                    _pipeRunComponentTable.ColumnChanged -= OnOtherAdditionalTable_ColumnChanged;
                }

                if (_baseObjectTable != null)
                {
                    _baseObjectTable.TableNewRow -= OnBaseObjectTable_TableNewRow;
                    _baseObjectTable.ColumnChanged -= OnBaseObjectTable_ColumnChanged;
                }

                _tableEventsConnected = false;
            }
        }
        #endregion ConnectTableEvent / DisconnectTableEvent

        #region Field Definitions

        /// <summary>
        /// Row ids in the order their TableNewRow events arrived; the lists are never cleared, so
        /// they grow across repeated connect cycles.
        /// </summary>
        public System.Collections.Generic.List<int> InsertedPipes { get; } = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Ids of existing rows whose Length column changed; a row changed twice appears twice.
        /// </summary>
        public System.Collections.Generic.List<int> ChangedPipes { get; } = new System.Collections.Generic.List<int>();

        public System.Collections.Generic.List<int> InsertedElbows { get; } = new System.Collections.Generic.List<int>();

        public System.Collections.Generic.List<int> ChangedElbows { get; } = new System.Collections.Generic.List<int>();

        public System.Collections.Generic.List<int> InsertedAdditions { get; } = new System.Collections.Generic.List<int>();

        public System.Collections.Generic.List<int> ChangedAdditions { get; } = new System.Collections.Generic.List<int>();

        public System.Collections.Generic.List<int> InsertedOtherAdditions { get; } = new System.Collections.Generic.List<int>();

        public System.Collections.Generic.List<int> ChangedOtherAdditions { get; } = new System.Collections.Generic.List<int>();

        public System.Collections.Generic.List<int> InsertedBaseObjects { get; } = new System.Collections.Generic.List<int>();

        public System.Collections.Generic.List<int> ChangedBaseObjects { get; } = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Gathers the name of each resolved default table; only the first constructor fills it.
        /// </summary>
        private readonly System.Collections.Generic.List<string> _defaultTables = new System.Collections.Generic.List<string>();

        private System.Collections.Generic.List<string> _pipeTables;
        private PnPTable _pipeTable;

        private System.Collections.Generic.List<string> _elbowTables;
        private PnPTable _elbowTable;

        private PnPTable _reducerTable;
        private PnPTable _singleBranchFittingTable;
        private System.Collections.Generic.List<string> _additionalPartTables;

        private PnPTable _pipeRunComponentTable;
        private System.Collections.Generic.List<string> _otherAdditionalPartTables;

        private PnPTable _baseObjectTable;

        /// <summary>
        /// Shared by ConnectTableEvent and DisconnectTableEvent so that subscribe and unsubscribe
        /// stay paired.
        /// </summary>
        private bool _tableEventsConnected;
        #endregion Field Definitions


        #region Pipe Table Events
        /// <summary>
        /// True when the named class table is a kind of any class in _pipeTables, so subclasses of
        /// Pipe also count.
        /// </summary>
        private bool IsPipe(string classTableName)
        {
            var result = false;

            if (_pipeTables != null)
            {
                foreach (var pipeTable in _pipeTables)
                {
                    // The indexer is used without a Contains check, so a class name missing from
                    // the database fails here and the caller logs the exception.
                    if (PnPDatabase.Tables[classTableName].IsKindOf(pipeTable))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        private void OnPipeTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            try
            {
                // Each new pipe row is recorded without a class filter; InsertFinished counts this
                // list to decide success.
                InsertedPipes.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnPipeTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
        {
            try
            {
                // Ignores rows created during this placement and any column other than Length. For
                // example, setting Length on new row 42 is skipped, while a Length change on older
                // row 7 adds 7.
                if (InsertedPipes.Contains(e.Row.RowId) || !"Length".Equals(e.Column.Name))
                {
                    return;
                }

                ChangedPipes.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion Pipe Table Events


        #region Elbow Table Events
        /// <summary>
        /// Same subclass test as IsPipe, against the Elbow table list.
        /// </summary>
        private bool IsElbow(string classTableName)
        {
            var result = false;

            if (_elbowTables != null)
            {
                foreach (var elbowTable in _elbowTables)
                {
                    if (PnPDatabase.Tables[classTableName].IsKindOf(elbowTable))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        private void OnElbowTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            try
            {
                // Recorded for subscribers only; elbows alone do not make InsertFinished report
                // success.
                InsertedElbows.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnElbowTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
        {
            try
            {
                // The Length filter and the check for rows already inserted match the pipe
                // handler.
                if (InsertedElbows.Contains(e.Row.RowId) || !"Length".Equals(e.Column.Name))
                {
                    return;
                }

                ChangedElbows.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion Elbow Table Events


        #region Additional Part Table Events
        /// <summary>
        /// Checks against both Reducer and SingleBranchFitting, so a subclass of either counts.
        /// </summary>
        private bool IsAdditionalPart(string classTableName)
        {
            var result = false;

            if (_additionalPartTables != null)
            {
                foreach (var additionalPartTable in _additionalPartTables)
                {
                    if (PnPDatabase.Tables[classTableName].IsKindOf(additionalPartTable))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        private void OnAdditionalTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            try
            {
                // Reducer and SingleBranchFitting rows both arrive here through the shared
                // subscription.
                InsertedAdditions.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnAdditionalTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
        {
            try
            {
                // A new row's later Length update is not counted as a change of an existing row.
                if (InsertedAdditions.Contains(e.Row.RowId) || !"Length".Equals(e.Column.Name))
                {
                    return;
                }

                ChangedAdditions.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion Additional Part Table Events


        #region Other Additional Part Table Events

        /// <summary>
        /// Only PipeRunComponent is in the list, so this tests whether the class derives from it.
        /// </summary>
        private bool IsOtherAdditionalPart(string classTableName)
        {
            var result = false;

            if (_otherAdditionalPartTables != null)
            {
                foreach (var otherAdditionalPartTable in _otherAdditionalPartTables)
                {
                    if (PnPDatabase.Tables[classTableName].IsKindOf(otherAdditionalPartTable))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Valid rows are a kind of PipeRunComponent and belong to no other group. A class that is
        /// a kind of both PipeRunComponent and Reducer gives true and is skipped; one that is a
        /// kind of PipeRunComponent only gives false and is recorded.
        /// </summary>
        private bool IsNotValidOtherAdditionalPart(string classTableName)
        {
            return !IsOtherAdditionalPart(classTableName)
                || IsAdditionalPart(classTableName)
                || IsElbow(classTableName)
                || IsPipe(classTableName);
        }

        private void OnOtherAdditionalTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            try
            {
                // The filter keeps a row from being counted both here and in the pipe, elbow or
                // additional-part lists.
                if (IsNotValidOtherAdditionalPart(e.Row.ClassName))
                {
                    return;
                }

                InsertedOtherAdditions.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnOtherAdditionalTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
        {
            try
            {
                // Rows inserted in this run and changes to other columns are dropped first, before
                // the more expensive class lookup.
                if (InsertedOtherAdditions.Contains(e.Row.RowId) || !"Length".Equals(e.Column.Name))
                {
                    return;
                }

                // Only the PipeRunComponent test is applied here, so a changed row of a class that
                // also belongs to another group is still recorded.
                if (!IsOtherAdditionalPart(e.Row.ClassName))
                {
                    return;
                }

                ChangedOtherAdditions.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion Other Additional Part Table Events


        #region Base Object Table Events

        private void OnBaseObjectTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            try
            {
                // No class filter here, so rows arriving from the named class table are all
                // recorded.
                InsertedBaseObjects.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnBaseObjectTable_ColumnChanged(object sender, PnPColumnChangeEventArgs e)
        {
            try
            {
                // Same Length and already-inserted filtering as the other groups.
                if (InsertedBaseObjects.Contains(e.Row.RowId) || !"Length".Equals(e.Column.Name))
                {
                    return;
                }

                ChangedBaseObjects.Add(e.Row.RowId);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion Base Object Table Events
        #endregion DataLinks Table Events

        public override string ToString()
        {
            // Counts are shown as inserted/changed per group, followed by the data-links manager
            // and its name; the null-conditional forms give 0 and blank text instead of throwing.
            return
                $"{base.ToString()}" +
                $" Pipes: {InsertedPipes?.Count ?? 0}/{ChangedPipes?.Count ?? 0}, Elbows: {InsertedElbows?.Count ?? 0})/{ChangedElbows?.Count ?? 0}," +
                $" Additions: {InsertedAdditions?.Count ?? 0}/{ChangedAdditions?.Count ?? 0}," +
                $" OtherAdditions: {InsertedOtherAdditions?.Count ?? 0}/{ChangedOtherAdditions?.Count ?? 0}," +
                $" BaseObjects: {InsertedBaseObjects?.Count ?? 0}/{ChangedBaseObjects?.Count ?? 0}," +
                $" <{Dlm}> (" +
                $"{Dlm?.Name})";
        }
    }

}
