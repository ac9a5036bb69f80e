/*
 * Outcome of a placing operation: success, failure or cancellation.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace FenroNor.PlantSpecDriven
{
    internal enum PlacingStatus
    {
        Success,
        Fail,
        Cancel
    }
}
