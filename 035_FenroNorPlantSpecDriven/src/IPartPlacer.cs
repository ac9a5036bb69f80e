/*
 * Contract for a disposable placer that inserts into an AutoCAD Document and raises Completed when
 * placing ends.
 */
using System;
using FenroNor.ElriTor;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace FenroNor.PlantSpecDriven {
  internal interface IPartPlacer : IDisposable
  {
    event EventHandler<PlacingCompletedEventArgs> Completed;

    PlantObjectId PnIdObjId { get; }

    Document Document { get; }

    void Insert();
  }
}
