using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Runs the autopipe steps for the assets and nozzles of the given rows, one after the other:
    /// the NPO rules of each object, then its opposing flanges. A flange step that places parts
    /// finishes asynchronously; the next object follows when it reports Completed.
    /// </summary>
    internal class Autopipe : IDisposable
    {
        private static log4net.ILog Log => LogHelper.Log();

        private readonly ProjectPartManager _prjPartMng;
        private readonly Document _doc;
        private readonly SpecDrivenClassLink _specLink;
        private readonly Queue<int> _rowIds;
        private readonly bool _isUserInitiated;
        private AutopipeFlangeHandler _currentFlangeHandler;

        public Autopipe(ProjectPartManager prjPartMng, Document doc, SpecDrivenClassLink specLink, List<int> objRowIds, bool isUserInitiated)
        {
            _prjPartMng = prjPartMng;
            _doc = doc;
            _specLink = specLink;
            _rowIds = new Queue<int>(objRowIds ?? new List<int>());
            _isUserInitiated = isUserInitiated;
        }

        public event EventHandler Completed;

        /// <summary>Starts the run; willTriggerCompleteEvent tells whether Completed comes later.</summary>
        public void Start(out bool willTriggerCompleteEvent)
        {
            willTriggerCompleteEvent = ProcessNext();
        }

        /// <summary>Processes rows until one continues asynchronously (true) or the queue is empty (false).</summary>
        private bool ProcessNext()
        {
            DataLinksManager dlm = _prjPartMng.DataLinksManager;
            while (_rowIds.Count > 0)
            {
                ObjectId objId = dlm.RowIdToObjectId(_rowIds.Dequeue());
                if (objId.IsNull || objId.IsErased) continue;

                using (AutopipeNPOHandler npoHandler = new AutopipeNPOHandler(_prjPartMng, _doc, _specLink, objId))
                {
                    npoHandler.Start();
                }

                AutopipeFlangeHandler flangeHandler = new AutopipeFlangeHandler(_doc, dlm, _specLink, objId, _isUserInitiated);
                flangeHandler.AutopipeFlangeStart(out bool continuesAsync);
                if (continuesAsync)
                {
                    _currentFlangeHandler = flangeHandler;
                    flangeHandler.Completed += OnFlangeHandler_Completed;
                    return true;
                }
                flangeHandler.Dispose();
            }
            return false;
        }

        private void OnFlangeHandler_Completed(object sender, EventArgs e)
        {
            ReleaseFlangeHandler();
            bool continuesAsync = false;
            try
            {
                continuesAsync = ProcessNext();
            }
            catch (Exception ex)
            {
                Log.Error("[Autopipe] - ex", ex);
            }
            if (!continuesAsync) Completed?.Invoke(this, EventArgs.Empty);
        }

        private void ReleaseFlangeHandler()
        {
            if (_currentFlangeHandler == null) return;
            _currentFlangeHandler.Completed -= OnFlangeHandler_Completed;
            _currentFlangeHandler.Dispose();
            _currentFlangeHandler = null;
        }

        public void Dispose()
        {
            ReleaseFlangeHandler();
            _rowIds.Clear();
        }
    }
}
