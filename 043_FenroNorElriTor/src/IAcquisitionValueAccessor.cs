/*
 * Two contracts: one reads a value together with its acquisition mode, source and read-only flag,
 * and the other is a cell with a settable acquisition mode.
 */
using FenroNor.PlantToolsCommon;

namespace FenroNor.ElriTor
{
  public interface IAcquisitionValueAccessor
  {
    AcquisitionMode GetAcquisitionMode();

    void SetAcquisitionMode(AcquisitionMode mode);

    object GetValue();

    string GetAcquisitionSource();

    bool IsPropertyReadOnly { get; }
  }

  public interface IAcquisitionCell
  {
    AcquisitionMode AcquisitionMode { get; set; }
  }
}
