/*
 * Contract for a disposable pipe placer tied to P3DDocument and a PnIdObjId. Unlike IPartPlacer,
 * Insert returns a bool, and results also arrive through Completed.
 */
using FenroNor.ElriTor;
using FenroNor.PlantSpecDriven.PlacingFeature;
using Autodesk.AutoCAD.ApplicationServices;
using System;

namespace FenroNor.PlantSpecDriven
{
   interface IPipePlacer : IDisposable
   {
      #region Public Events

      event EventHandler<PlacingCompletedEventArgs> Completed;

      #endregion Public Events

      #region Public Properties

      PlantObjectId PnIdObjId { get ; }

      Document P3DDocument { get; }

      bool Insert();

      #endregion Public Properties
   }
}
