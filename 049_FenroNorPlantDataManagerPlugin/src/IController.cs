/*
 * Defines a controller that exposes its view control and supports activation, data refresh,
 * resizing, colour updates and cleanup.
 */
using System.Windows.Forms;

namespace FenroNor.PlantDataManagerPlugin
{
  internal interface IController
  {
    Control ViewControl { get; }
    bool IsActive { set; }

    void CleanUp();

    void RefreshData();

    void UpdateControlsSizes();

    void UpdateColors();
  }
}
