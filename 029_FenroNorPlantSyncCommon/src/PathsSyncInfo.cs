using System;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Settings for PID paths synchronization.
    /// </summary>
    public class PathsSyncInfo : ISyncInfo
    {
        #region ISyncInfo implementation.
        public event EventHandler Changed;
        
        //*******************************************************************
        /// <summary>
        /// Returns true if the current options should be synchronized (the user has selected at least one of the path).
        /// </summary>
        public bool Synchronize
        {
            get
            {
                // True when at least one of the five paths is selected; all false means nothing to
                // synchronize.
                return _reportsPath || _importExportPath || _prjSymbolStylePath || _dwgDirectory || _dwtPath;
            }
        }
        #endregion

        //*******************************************************************
                
        bool _importExportPath;
        bool _prjSymbolStylePath;
        bool _reportsPath;
        bool _dwgDirectory;
        bool _dwtPath;

        //*******************************************************************
        /// <summary>
        /// Determine if the reports paths are synchronized.
        /// </summary>
        public bool ReportsPath
        {
            get
            {
                return _reportsPath;
            }
            set
            {
                if (_reportsPath != value)
                {
                    _reportsPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determine if the import/export path is synchronized.
        /// </summary>
        public bool ImportExportPath
        {
            get
            {
                return _importExportPath;
            }
            set
            {
                if (_importExportPath != value)
                {
                    _importExportPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determine if the project symbol and style path are synchronized.
        /// </summary>
        public bool PrjSymbolStylePath
        {
            get
            {
                return _prjSymbolStylePath;
            }
            set
            {
                if (_prjSymbolStylePath != value)
                {
                    _prjSymbolStylePath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determine if the export drawings to dwg directory option is synchronized.
        /// </summary>
        public bool DwgDirectory
        {
            get
            {
                return _dwgDirectory;
            }
            set
            {
                if (_dwgDirectory != value)
                {
                    _dwgDirectory = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determine if the DWT path is synchronized.
        /// </summary>
        public bool DwtPath
        {
            get
            {
                return _dwtPath;
            }
            set
            {
                if (_dwtPath != value)
                {
                    _dwtPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************

        private void RaiseValueChangedEvent()
        {
            // The event is read twice, so a handler removed on another thread between the check
            // and the call can leave a null delegate.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
