/*
 * Contract for a disposable placer tied to an AutoCAD Document and a PnIdObjId. Callers run Insert
 * and get the outcome through Completed, which carries PlacingCompletedEventArgs.
 */
using System;
using FenroNor.ElriTor;
using Autodesk.AutoCAD.ApplicationServices;

namespace FenroNor.PlantSpecDriven
{
   interface IPartPlacer : IDisposable
   {
      #region Public Events

      event EventHandler<PlacingCompletedEventArgs> Completed;

      #endregion Public Events

      #region Public Properties

      PlantObjectId PnIdObjId { get; }

      Document Document { get; }

      #endregion Public Properties

      #region Public Methods


      void Insert();

      #endregion Public Methods
   }
}
