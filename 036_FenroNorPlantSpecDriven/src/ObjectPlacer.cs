/*
 * Inserts one plant object by running a generated tool palette tool, answers the tool's point
 * prompt with a fixed position, and then reports the row id of the created object. Insert builds
 * the Tool from resource XML, hooks the document command events and the class table's TableNewRow
 * event, and starts the tool. Only after that does it hook the editor's point prompt. When a point
 * is prompted, the handler types the coordinates into the command line, and when a new row
 * appears, its id is kept. When EXECUTETOOL ends, Completed reports success with that id, or
 * failure if no row was seen. Cancellation, failure and Dispose all go through CleanUp, which
 * unhooks everything and disposes the tool.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;

using Autodesk.ProcessPower.PnP3dObjects;

using log4net;

using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;


using FenroNor.PlantToolResources.Resources;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Windows.ToolPalette;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantSpecDriven
{
    internal class ObjectPlacer : IDisposable
    {
        public readonly Autodesk.AutoCAD.ApplicationServices.Document _doc;

        public readonly DataLinksManager _dlm;

        /// <summary>
        /// This is the table for the object class given to the constructor, and its new rows
        /// identify the object the tool creates.
        /// </summary>
        public readonly PnPTable _objectTable;

        public Tool _tool;

        /// <summary>
        /// Stays null until the first new row in _objectTable is seen. Whether it holds a value
        /// decides success or failure when EXECUTETOOL ends.
        /// </summary>
        public int? _insertedObjId = null;

        /// <summary>
        /// These flags keep each Connect method from adding a handler twice and let each Disconnect
        /// method run any number of times.
        /// </summary>
        public bool _documentEventsConnected;
        public bool _editorEventsConnected;
        public bool _tableEventsConnected;

        public bool _isDisposed;

        public readonly string _symbolName;
        public readonly Point3d _insertPosition;
        public readonly bool _scaleOnInsert;

        public static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        public bool AssignCatalogData
        {
            get
            {
                return _assignCatalogData;
            }
        }
        public double ZoomLength
        {
            get { return _zoomLength; }
            set { _zoomLength = value; }
        }

        public readonly bool _assignCatalogData = true;
        /// <summary>
        /// Passed unchanged into every PlacingCompletedEventArgs; nothing else in this class reads
        /// it.
        /// </summary>
        public double _zoomLength = 1.0;

        public ObjectPlacer(Autodesk.AutoCAD.ApplicationServices.Document doc, DataLinksManager dlm, string objectClassName, string symbolName, Point3d insertPosition, bool scaleOnInsert, bool assignCatalogData = true)
        {
            this._doc = doc;
            this._dlm = dlm;

            this._symbolName = symbolName;
            this._insertPosition = insertPosition;
            this._scaleOnInsert = scaleOnInsert;
            this._assignCatalogData = assignCatalogData;

            PnPDatabase pnpDb = _dlm.GetPnPDatabase();

            // The table is resolved here, so a missing class fails before any tool is created or
            // any event is hooked.
            if (pnpDb.Tables.Contains(objectClassName))
            {
                _objectTable = pnpDb.Tables[objectClassName];
            }
            else
            {
                throw new ArgumentException(String.Format(PlantToolsResources.Msg_TableNotInDB, objectClassName));                
            }
        }

        public event EventHandler<PlacingCompletedEventArgs> Completed;

        public bool Insert()
        {
            bool result = false;
            // A null tool means the loaded catalog item was not a Tool. In that case Insert
            // returns false without hooking anything.
            this._tool = CreateToolData(_symbolName);
            if (this._tool != null)
            {
                try
                {
                    // Document and table events are hooked before Execute so that the new row and
                    // the end of the command are not missed.
                    ConnectDocEvents();
                    ConnectTableEvent();
                    _tool.Execute(0, _doc.Window, new System.Drawing.Point(0, 0), 0);
                    // The point-prompt handler is hooked after Execute, and the tool's prompt that
                    // follows is answered by OnEditor_PromptingForPoint.
                    ConnectEditorEvent();
                    result = true;
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    throw;
                }
            }
            return result;
        }
        public void Dispose()
        {
            this._isDisposed = true;
            CleanUp();
        }

        public void RaiseInsertCancelled()
        {
            try
            {
                if (_isDisposed)
                    return;

                // Cancellation and failure carry row id -1, since no created row is reported for
                // them.
                Completed?.Invoke(this, new PlacingCompletedEventArgs(PlacingStatus.Cancel, -1, AssignCatalogData, _insertPosition, _zoomLength, true));
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        public void RaiseInsertFailed()
        {
            try
            {
                if (_isDisposed)
                    return;

                Completed?.Invoke(this, new PlacingCompletedEventArgs(PlacingStatus.Fail, -1, AssignCatalogData, _insertPosition, _zoomLength, true));
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        public void RaiseInsertSucceeded(int rowId)
        {
            try
            {
                if (_isDisposed)
                    return;

                Completed?.Invoke(this, new PlacingCompletedEventArgs(PlacingStatus.Success, rowId, AssignCatalogData, _insertPosition, _zoomLength, true));
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Called from Dispose and from each command handler, so it can run more than once. The
        /// Disconnect methods skip work that is already undone, and every error is logged and
        /// swallowed.
        /// </summary>
        public void CleanUp()
        {
            try
            {
                DisconnectDocEvents();
                DisconnectTableEvent();
                DisconnectEditorEvent();

                if (this._tool != null)
                    this._tool.Dispose();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        public void ConnectDocEvents()
        {
            if (_documentEventsConnected)
                return;

            this._doc.CommandWillStart += OnDoc_CommandWillStart;
            this._doc.CommandEnded += OnDoc_CommandEnded;
            this._doc.CommandFailed += OnDoc_CommandFailed;
            this._doc.CommandCancelled += OnDoc_CommandCancelled;
            _documentEventsConnected = true;
        }

        public void DisconnectDocEvents()
        {
            if (_documentEventsConnected && this._doc != null)
            {
                this._doc.CommandWillStart -= OnDoc_CommandWillStart;
                this._doc.CommandEnded -= OnDoc_CommandEnded;
                this._doc.CommandFailed -= OnDoc_CommandFailed;
                this._doc.CommandCancelled -= OnDoc_CommandCancelled;

                this._documentEventsConnected = false;
            }
        }


        public void ConnectTableEvent()
        {
            if (_tableEventsConnected)
                return;

            this._objectTable.TableNewRow += OnObjectTable_TableNewRow;
            _tableEventsConnected = true;
        }

        public void DisconnectTableEvent()
        {
            if (_tableEventsConnected)
            {
                this._objectTable.TableNewRow -= OnObjectTable_TableNewRow;
                _tableEventsConnected = false;
            }
        }

        public void ConnectEditorEvent()
        {
            if (_editorEventsConnected)
                return;

            this._doc.Editor.PromptingForPoint += OnEditor_PromptingForPoint;
            _editorEventsConnected = true;
        }

        public void DisconnectEditorEvent()
        {
            if (_editorEventsConnected && this._doc != null)
            {
                this._doc.Editor.PromptingForPoint -= OnEditor_PromptingForPoint;

                this._editorEventsConnected = false;
            }
        }

        /// <summary>
        /// Builds a Tool for a symbol style. The AssetToolXml resource is filled with a new
        /// brace-formatted GUID and the style name, then written to a temp file because
        /// CatalogItem.FromFile loads from a path. The file is then loaded with LoadFlags.Insert.
        /// </summary>
        public static Tool CreateToolData(string styleName)
        {
            Tool myTool = null;
            string tempPath = null;
            try
            {
                string xmlStr = String.Format(PlantToolsResources.AssetToolXml, Guid.NewGuid().ToString("B"), styleName);

                tempPath = System.IO.Path.GetTempFileName();
                System.IO.File.WriteAllText(tempPath, xmlStr, System.Text.Encoding.UTF8);

                // The as cast yields null when the loaded item is not a Tool, and that null is
                // returned to the caller.
                myTool = CatalogItem.FromFile(tempPath, true, LoadFlags.Insert) as Tool;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Any load or I/O error is logged and rethrown as a PSDException that carries the
                // style name.
                throw new PlantProjectConfig.Exceptions.PSDException(String.Format("Failed to insert '{0}' symbol. Error while creating tool item: {1}", styleName, ex.Message), ex, false);
            }
            finally
            {
                // The temp file is removed whether loading succeeded or not. A failure to delete
                // it is ignored, so it cannot replace the result or the original exception.
                try
                {
                    if (tempPath != null && System.IO.File.Exists(tempPath))
                    {
                        System.IO.File.Delete(tempPath);
                    }
                }
                catch (Exception) { }
            }
            return myTool;
        }

        /// <summary>
        /// Builds a Tool for a spec part from the PartToolXml resource by the same temp-file route
        /// as the symbol overload. The XML is filled with a new GUID, the part type, size, spec
        /// name, part family id and size record id.
        /// </summary>
        public static Tool CreateToolData(string partType, string size, string specName, string partFamilyId, string sizeRecordId)
        {
            Tool myTool = null;
            string tempPath = null;
            try
            {
                tempPath = System.IO.Path.GetTempFileName();
                // Only the size is escaped, with quotes turned into XML entities; for example, a
                // size of 2" is written as 2&quot; in the generated XML.
                string parameterizedSizeForToolName = size.Replace("\"", "&quot;").Replace("'", "&apos;");
                string xmlStr = string.Format(PlantToolsResources.PartToolXml,
                    System.Guid.NewGuid().ToString("B"),
                    partType, parameterizedSizeForToolName, specName, partFamilyId, sizeRecordId);

                System.IO.File.WriteAllText(tempPath, xmlStr, System.Text.Encoding.UTF8);

                myTool = CatalogItem.FromFile(tempPath, true, LoadFlags.Insert) as Tool;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw new PlantProjectConfig.Exceptions.PSDException($"Failed to insert '{partType}', '{size}', '{specName}' symbol. Error while creating tool item: {ex.Message}", ex, false);
            }
            finally
            {
                try
                {
                    if (tempPath != null && System.IO.File.Exists(tempPath))
                    {
                        System.IO.File.Delete(tempPath);
                    }
                }
                catch (Exception) { }
            }
            return myTool;
        }

        #region Connection Part
        /// <summary>
        /// Answers the tool's point prompt by typing the insert position as text on the command
        /// line.
        /// </summary>
        public virtual void OnEditor_PromptingForPoint(object sender, PromptPointOptionsEventArgs e)
        {
            Editor myEditor = sender as Editor;
            if (myEditor == null)
                return;

            string xy;
            // XScale and YScale is inserted by Tool
            if (_scaleOnInsert)
            {
                // The invariant culture keeps the decimal separator a period, so a position of
                // (12.5, 3) becomes "12.5,3". Only X and Y are sent. The second newline answers
                // one more prompt with Enter.
                xy = string.Format(CultureInfo.InvariantCulture, "{0},{1}\n\n", _insertPosition.X, _insertPosition.Y);
            }
            else
            {
                // Without scaling on insert, a single newline submits only the point.
                xy = string.Format(CultureInfo.InvariantCulture, "{0},{1}\n", _insertPosition.X, _insertPosition.Y);
            }

            object cmdnames = Application.GetSystemVariable("CMDNAMES");

            // The handler unhooks itself before sending, so later point prompts, including those
            // raised by the queued input, are not answered again.
            DisconnectEditorEvent();
            // echoCommand is true here, so the typed coordinates appear on the command line.
            myEditor.Document.SendStringToExecute(xy, false, false, true);
        }

        public void OnObjectTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            // Only the first new row is recorded. Unhooking right away keeps any later rows from
            // replacing the id.
            this._insertedObjId = e.Row.RowId;
            DisconnectTableEvent();
        }

        public virtual void OnDoc_CommandWillStart(object sender, CommandEventArgs e)
        {
        }

        public virtual void OnDoc_CommandEnded(object sender, CommandEventArgs e)
        {
            // Only the end of EXECUTETOOL decides success, and other commands that end in between
            // are ignored.
            if (!e.GlobalCommandName.Equals("EXECUTETOOL", StringComparison.InvariantCultureIgnoreCase))
                return;

            // Unhooks before the disposed check, so a disposed placer still releases its handlers
            // and its tool.
            CleanUp();

            if (_isDisposed)
                return;

            if (sender as Document == null)
                return;

            // For example, if TableNewRow gave row 57, Completed reports Success with 57. If no
            // row arrived, Fail with -1 is reported.
            if (this._insertedObjId != null)
                RaiseInsertSucceeded(this._insertedObjId.Value);
            else
                RaiseInsertFailed();
        }

        /// <summary>
        /// Neither this handler nor OnDoc_CommandFailed filters by command name, so any command
        /// cancelled or failed while hooked ends the placement.
        /// </summary>
        public virtual void OnDoc_CommandCancelled(object sender, CommandEventArgs e)
        {
            CleanUp();
            RaiseInsertCancelled();
        }

        public void OnDoc_CommandFailed(object sender, CommandEventArgs e)
        {
            CleanUp();
            RaiseInsertFailed();
        }
        #endregion
    }
}
