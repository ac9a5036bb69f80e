/*
 * Erases one drawing object, found by its handle, through the AutoCAD ERASE command and reports
 * when that command is over. Start hooks the document's command events and then queues the command
 * string. SendStringToExecute runs the command only after the current code returns, so the outcome
 * arrives later through CommandEnded, CommandCancelled or CommandFailed. Each of these handlers
 * unhooks the events and raises Completed. Dispose also unhooks and silences any later Completed,
 * so a caller that disposes early gets no callback.
 */
using System;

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
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PlantSpecDriven
{
    internal class ObjectEraser : IDisposable
    {
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        readonly Autodesk.AutoCAD.ApplicationServices.Document _doc;
        readonly Autodesk.AutoCAD.DatabaseServices.ObjectId _objId;

        /// <summary>
        /// Keeps ConnectDocEvents from hooking the same handlers twice, which would raise Completed
        /// more than once for a single command.
        /// </summary>
        private bool _documentEventsConnected;

        public ObjectEraser(Autodesk.AutoCAD.ApplicationServices.Document doc, Autodesk.AutoCAD.DatabaseServices.ObjectId objId)
        {
            _doc = doc;
            _objId = objId;
        }

        private bool _isDisposed;

        public event EventHandler Completed;

        public void Start()
        {
            try
            {
                ConnectDocEvents();

                // Clears the pickfirst selection so ERASE prompts for objects instead of erasing
                // whatever the user had already selected.
                this._doc.Editor.SetImpliedSelection(new Autodesk.AutoCAD.DatabaseServices.ObjectId[0]);
                // When this LISP handent expression is typed at the Select objects prompt, it
                // turns the handle string back into an entity.
                string cmd = "(handent \"" + this._objId.Handle.ToString() + "\")";
                // The dot and underscore prefixes call the built-in English command name. The
                // first newline submits the entity and the second ends object selection, so the
                // erase then runs.
                _doc.SendStringToExecute("._erase " + cmd + "\n\n", false, false, false);
            }
            catch (System.Exception ex)
            {
                Log.Error("[Insert]", ex);
                throw;
            }
        }
        public void Dispose()
        {
            this._isDisposed = true;
            CleanUp();
        }

        private void RaiseCompleted()
        {
            if (_isDisposed)
                return;

            if (Completed != null)
            {
                // Handler exceptions are logged and not rethrown, because this code runs inside a
                // document event that AutoCAD raises.
                try
                {
                    Log.Debug("[RaiseCompleted]");
                    Completed(this, EventArgs.Empty);
                }
                catch (System.Exception ex)
                {
                    Log.Error("[Completed]", ex);
                }
            }
        }

        private void CleanUp()
        {
            try
            {
                DisconnectDocEvents();
            }
            catch (System.Exception ex)
            {
                Log.Error("[CleanUp] - caught away ex", ex);
            }
        }

        private void ConnectDocEvents()
        {
            if (_documentEventsConnected)
                return;

            this._doc.CommandEnded += OnDoc_CommandEnded;
            this._doc.CommandFailed += OnDoc_CommandFailed;
            this._doc.CommandCancelled += OnDoc_CommandCancelled;
            _documentEventsConnected = true;
        }

        private void DisconnectDocEvents()
        {
            if (_documentEventsConnected && this._doc != null)
            {
                this._doc.CommandEnded -= OnDoc_CommandEnded;
                this._doc.CommandFailed -= OnDoc_CommandFailed;
                this._doc.CommandCancelled -= OnDoc_CommandCancelled;

                this._documentEventsConnected = false;
            }
        }
        private void OnDoc_CommandEnded(Object sender, CommandEventArgs e)
        {
            // Other commands can also end while the handlers are attached, and only the end of
            // ERASE counts as completion.
            if (!e.GlobalCommandName.Equals("ERASE", System.StringComparison.InvariantCultureIgnoreCase))
                return;

            // Unhooks before the disposed check, so the handlers are detached even when no event
            // will be raised.
            CleanUp();

            if (_isDisposed)
            {
                Log.Debug("[OnDoc_CommandEnded] - is disposed");
                return;
            }

            RaiseCompleted();
        }

        /// <summary>
        /// Unlike CommandEnded, this handler and OnDoc_CommandFailed have no command-name filter,
        /// so any command cancelled or failed while hooked completes the eraser.
        /// </summary>
        private void OnDoc_CommandCancelled(Object sender, CommandEventArgs e)
        {
            CleanUp();
            RaiseCompleted();
        }

        private void OnDoc_CommandFailed(Object sender, CommandEventArgs e)
        {
            CleanUp();
            RaiseCompleted();
        }
    }
}
