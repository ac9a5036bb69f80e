/*
 * Defines the contract for a data import view: activation, refresh on a given reason,
 * localization, resizing and cleanup.
 */
using System;

namespace FenroNor.PlantDataManagerPlugin.DataImport
{
  internal interface IDIView
  {
    bool IsActive { set; }

    void CleanUp();

    void UpdateView(DIUpdateReason updateReason, EventArgs e);

    void Localize();

    void UpdateControlsSizes();
  }
}
