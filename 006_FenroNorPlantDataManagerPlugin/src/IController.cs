using System.Windows.Forms;
using FenroNor.DataCacheLibrary;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Data View controllers type.
    /// </summary>
   internal enum DataViewType 
   {
      /// <summary>
      /// Project Data Controllers.
      /// </summary>
      ProjectData,

      /// <summary>
      /// Drawing Data Controller.
      /// </summary>
      DrawingData,

      /// <summary>
      /// Project Reports Controller.
      /// </summary>
      ProjectReports,

      /// <summary>
      /// Custom Data Controller.
      /// </summary>
      CustomView,

      /// <summary>
      /// Project Area Data Controller.
      /// </summary>
      ProjectAreaData,

      /// <summary>
      /// Drawing Area Data Controller.
      /// </summary>
      DrawingAreaData
    }

    /// <summary>
    /// Interface for Data View Controllers.
    /// </summary>
    internal interface IController
    {
        /// <summary>
        /// Gets the Data View Controller control.
        /// </summary>
        /// <value>The view control.</value>
        Control ViewControl { get; }

        /// <summary>
        /// Sets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> - the controller is currently using for the view; otherwise, <c>false</c>.</value>
        bool IsActive { set; }

        /// <summary>
        /// Cleans up (destroys) Data View Controller objects.
        /// </summary>
        void CleanUp();

        /// <summary>
        /// Refreshes the data.
        /// </summary>
        void RefreshData();
        
        /// <summary>
        /// Updates the controls sizes.
        /// </summary>
        void UpdateControlsSizes();

        /// <summary>
        /// Updates the Data View Controller colors.
        /// </summary>
        void UpdateColors();
    }
}
