using System;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Settings for General PID paths and File Locations synchronization.
    /// </summary>
    public class GenPathsAndFileLocSyncInfo : ISyncInfo
    {
        #region ISyncInfo implementation.
        public event EventHandler Changed;
        #endregion

        public GenPathsAndFileLocSyncInfo() { }

        //*******************************************************************

        bool _reportsPath;
        bool _relatedFilesPath;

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
        /// Determine if the related files paths are synchronized.
        /// </summary>
        public bool RelatedFilesPath
        {
            get
            {
                return _relatedFilesPath;
            }
            set
            {
                if (_relatedFilesPath != value)
                {
                    _relatedFilesPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Returns true if the current options should be synchronized (the user has selected at least one of the path).
        /// </summary>
        public bool Synchronize
        {
            get
            {
                // True when either the reports path or the related files path is selected.
                return _reportsPath || _relatedFilesPath;
            }
        }

        //*******************************************************************

        private void RaiseValueChangedEvent()
        {
            // Raises Changed with empty event arguments whenever a flag value changes.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
