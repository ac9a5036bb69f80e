/*
 * Defines a GNPO view: activation, refresh on a reason without event arguments, cleanup,
 * localization and resizing.
 */
namespace FenroNor.PlantDataManagerPlugin.GNPO
{
  internal interface IGNPOView
  {
    bool  IsActive { set; }
    void UpdateView(GNPOUpdateReason updateReason);
    void CleanUp();
    void Localize();
    void UpdateControlsSizes();
  }
}
