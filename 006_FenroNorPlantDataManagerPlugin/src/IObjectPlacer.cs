/*
 * Disposable placement contract whose outcome is reported through succeeded, failed or cancelled
 * events.
 */
using System;

namespace FenroNor.PlantDataManagerPlugin
{
   internal interface IObjectPlacer: IDisposable
   {
      void Place();
      void Eval();

      event EventHandler InsertFailed;
      event EventHandler InsertSucceeded;
      event EventHandler InsertCancelled;
   }

}
