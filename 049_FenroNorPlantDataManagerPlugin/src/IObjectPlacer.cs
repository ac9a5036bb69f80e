/*
 * Defines a disposable placer with place and evaluate steps that reports insertion success,
 * failure or cancellation through events.
 */
using System;


namespace FenroNor.PlantDataManagerPlugin
{
  internal interface IObjectPlacer : IDisposable
  {
    void Place();

    void Eval();

    event EventHandler InsertFailed;

    event EventHandler InsertSucceeded;

    event EventHandler InsertCancelled;
  }
}
