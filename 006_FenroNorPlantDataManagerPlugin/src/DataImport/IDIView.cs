/*
 * Declares the contract for data-import views and the reasons a view is asked to refresh, passed
 * with any event arguments to UpdateView.
 */
using FenroNor.PlantTools.PELBERAPlantDataManager2025;
using FenroNor.PlantTools.PELBERAPlantProjectSetup2020.DataCacheSetup;
using System;
using DevExpress.XtraGrid.Views.Grid;

namespace FenroNor.PlantDataManagerPlugin.DataImport {
    internal enum DIUpdateReason {
        ActiveProjectChanged
      , ActivePartChanged
      , ActiveDataViewChanged
      , ActiveNodeViewChanged
      , SelectedDrawingsChanged
      , DataCacheFilesChanged
      , CurrentDataCacheChanged
      , ShowRevisionCloudsFlagChanged
      , ShowAllObjectsFlagChanged
      , HighlightColorChanged
      , ZoomFlagChanged
      , HideEmptyColumnsFlagChanged
    };

    internal interface IDIView
    {
        /// <summary>
        /// Write-only, so views are told whether they are active but cannot be asked.
        /// </summary>
        bool IsActive { set; }
        void CleanUp();
        void UpdateView( DIUpdateReason updateReason , EventArgs e );
        void Localize();
        void UpdateControlsSizes();
    }
}
