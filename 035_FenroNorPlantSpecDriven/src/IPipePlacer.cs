/*
 * Contract for a disposable pipe placer tied to a Document and a plant object id, whose Insert
 * returns a bool and whose Completed event reports the end of placing.
 */
using System;
using FenroNor.ElriTor;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;

namespace FenroNor.PlantSpecDriven
{
    internal interface IPipePlacer : IDisposable
    {
        event EventHandler<PlacingCompletedEventArgs> Completed;

        PlantObjectId PnIdObjId { get; }

        Document P3DDocument { get; }

        bool Insert();
    }
}
