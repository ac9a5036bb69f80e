using System;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Settings for P3D paths synchronization.
    /// </summary>
    public class P3DPathsSyncInfo : ISyncInfo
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
                // True when at least one of the five P3D paths is selected.
                return _p3dEquipmentTemplateDirectory || _p3DimportExportPath || _p3DSpecSheetDirectory || _p3DdwgDirectory || _p3DdwtPath;
            }
        }
        #endregion

        //*******************************************************************
        bool _p3DimportExportPath;
        bool _p3DSpecSheetDirectory;
        bool _p3dEquipmentTemplateDirectory;
        bool _p3DdwgDirectory;
        bool _p3DdwtPath;

        //*******************************************************************
        /// <summary>
        /// Determine if the P3D Equipment Template Directory option is synchronized.
        /// </summary>
        public bool P3DEquipmentTemplateDirectory
        {
            get
            {
                return _p3dEquipmentTemplateDirectory;
            }
            set
            {
                if (_p3dEquipmentTemplateDirectory != value)
                {
                    _p3dEquipmentTemplateDirectory = value;
                    RaiseValueChangedEvent();
                }
            }
        }


        //*******************************************************************
        /// <summary>
        /// Determine if the import/export path is synchronized.
        /// </summary>
        public bool P3DImportExportPath
        {

            get
            {
                return _p3DimportExportPath;
            }
            set
            {
                if (_p3DimportExportPath != value)
                {
                    _p3DimportExportPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determine if the P3D Spec Sheet directory option is synchronized.
        /// </summary>
        public bool P3DSpecSheetDirectory
        {
            get
            {
                return _p3DSpecSheetDirectory;
            }
            set
            {
                if (_p3DSpecSheetDirectory != value)
                {
                    _p3DSpecSheetDirectory = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determine if the P3D export drawings directory option is synchronized.
        /// </summary>
        public bool P3DDwgDirectory
        {
            get
            {
                return _p3DdwgDirectory;
            }
            set
            {
                if (_p3DdwgDirectory != value)
                {
                    _p3DdwgDirectory = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************
        /// <summary>
        /// Determine if the P3D DWT path is synchronized.
        /// </summary>
        public bool P3DDwtPath
        {
            get
            {
                return _p3DdwtPath;
            }
            set
            {
                if (_p3DdwtPath != value)
                {
                    _p3DdwtPath = value;
                    RaiseValueChangedEvent();
                }
            }
        }

        //*******************************************************************

        private void RaiseValueChangedEvent()
        {
            // Raises Changed once per effective change, with empty event arguments.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
    }
}
